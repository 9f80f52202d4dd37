/*
 * Hides the base `sdkEnable` with an iOS-only check; calls made through the `TaiyouSdk` type still
 * use the base check.
 */
using UnityEngine;
using App;
using GameTaiyou;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using SDK;

public class TaiyouSdkIOS : TaiyouSdk
{
    public static new bool sdkEnable
    {
        get { return SymbolDefines.Has("USE_TAIYOU") && SymbolDefines.Has("UNITY_IOS"); }
    }
}
