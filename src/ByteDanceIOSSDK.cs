using App;
using UnityEngine;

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
