using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Creates the asset from the Assets menu path given here.
/// </summary>
[CreateAssetMenu(fileName = "DefineSymbolSettings", menuName = "ScriptableObjects/DefineSymbolSettings", order = 1)]
public class DefineSymbolSettings : ScriptableObject
{


    /// <summary>
    /// BuildTarget 类型为 Android 时 为所有 平台需要统一的 宏变量
    /// </summary>
    [ReadOnly]
    public List<string> Common = new List<string>();

    /// <summary>
    /// BuildTarget 类型为 Android 时 为 Android & OCULUS_NA & HUAWEI_NA 等多平台的定制宏 
    /// </summary>
    [ReadOnly]
    public List<string> Custom = new List<string>();


    /// <summary>
    /// 返回 Common/ Custom 中是否包含该宏
    /// </summary>
    /// <param name="symbol"></param>
    /// <returns></returns>

    public bool Has(string symbol)
    {
        // A symbol counts if it is in either list. Custom is checked first, and a duplicate in
        // both lists changes nothing.
        return Custom.Contains(symbol) || Common.Contains(symbol);
    }


    /// <summary>
    /// Has reads only Common and Custom, never these per-target sets.
    /// </summary>
    public DefineSymbolSet PC = new DefineSymbolSet();
    public DefineSymbolSet Android = new DefineSymbolSet();
    public DefineSymbolSet IOS = new DefineSymbolSet();
}

[Serializable]
public class DefineSymbolSet
{
    public RuntimePlatform buildTargetGroup = RuntimePlatform.Android;
    public bool BEHAVIAC_RELEASE = true;

    public bool ILRuntime = true;
    public bool DISABLE_ILRUNTIME_DEBUG = true;
    public bool USE_DEBUG = true;

    public bool USE_GUIDE = true;
    public bool AB_MODE = true;

    public bool USE_IXMETRA = true;

    public bool USE_IXMETRA_THIRD = true;

    public string LOGIN_SERVER = "LOGIN_TW021";



    [Header("宏"), ReadOnly]
    public string MOC = "";

    public string _Others = "";
}
