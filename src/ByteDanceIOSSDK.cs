using App;
using UnityEngine;
using UnityEngine.UI;
using Scripts;
using UnityEngine.SceneManagement;

public class ByteDanceIOSSDK : ByteDanceSDK
{
    public static bool sdkEnable
    {
        get
        {
            #if UNITY_IOS && HERMES
            return true;
            #else
            return false;
            #endif
        }
    }
}
