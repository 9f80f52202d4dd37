/*
 * A name-keyed registry of delegates that lets code call methods by string with zero to four typed
 * arguments, with or without a return value. Registering stores the delegate with its parameter
 * count. Invoke and InvokeR look up the name, choose a delegate type from that count and cast with
 * as. The call's generic arguments must match those used at registration, because a mismatched
 * cast yields null and invoking null throws NullReferenceException. Unknown names do nothing, and
 * InvokeR then returns default(TR).
 */
using System.Collections.Generic;



/// <summary>
/// Method holds an Action or Func of one of the supported arities as an object, and ParamsCount
/// says which one to cast it back to.
/// </summary>
public class MethodData
{
    public int ParamsCount { get; set; }    // 记录参数数量
    public object Method { get; set; }
}


public class MethodComposer
{
    // IL2CPP 虚拟机无法处理 带有不定长参数的关键字的泛型函数 如 params 因此才会有本类
    private Dictionary<string, MethodData> methodMap = new Dictionary<string, MethodData>();

    /// <summary>
    /// The first registration for a name wins. A later one with the same name, even of a different
    /// arity, is silently ignored.
    /// </summary>
    private void AddMethod(string methodName, object f, int paramsCount)
    {
        if (!methodMap.ContainsKey(methodName))
        {
            var methodData = new MethodData();
            methodData.ParamsCount = paramsCount;
            methodData.Method = f;
            methodMap.Add(methodName, methodData);
        }
    }

    #region 善意提醒！！！
    //--方法不提供异步支持；--若异步返回需求需自行提供--支持状态返回的异步方法，可参考登录流程，登录流程为指定的异步示例。
    //--当前这套方法不提供GC友好支持！！！
    //测试状态的代码，需要开发者自己保证GC无误差
    #endregion


    public void RegisterMethod(string methodName, System.Action f)
    {
        AddMethod(methodName, f, 0);
    }

    public void RegisterMethod<T>(string methodName, System.Action<T> f)
    {
        AddMethod(methodName, f, 1);
    }

    public void RegisterMethod<T0, T1>(string methodName, System.Action<T0, T1> f)
    {
        AddMethod(methodName, f, 2);
    }

    public void RegisterMethod<T0, T1, T2>(string methodName, System.Action<T0, T1, T2> f)
    {
        AddMethod(methodName, f, 3);
    }

    public void RegisterMethod<T0, T1, T2, T3>(string methodName, System.Action<T0, T1, T2, T3> f)
    {
        AddMethod(methodName, f, 4);
    }

    public void RegisterMethodR<TR>(string methodName, System.Func<TR> f)
    {
        AddMethod(methodName, f, 0);
    }

    public void RegisterMethodR<T, TR>(string methodName, System.Func<T, TR> f)
    {
        AddMethod(methodName, f, 1);
    }

    public void RegisterMethodR<T0, T1, TR>(string methodName, System.Func<T0, T1, TR> f)
    {
        AddMethod(methodName, f, 2);
    }

    public void RegisterMethodR<T0, T1, T2, TR>(string methodName, System.Func<T0, T1, T2, TR> f)
    {
        AddMethod(methodName, f, 3);
    }

    public void RegisterMethodR<T0, T1, T2, T3, TR>(string methodName, System.Func<T0, T1, T2, T3, TR> f)
    {
        AddMethod(methodName, f, 4);
    }

    /// <summary>
    /// This casts straight to Action without checking the count, so it only works for names
    /// registered through the parameterless RegisterMethod.
    /// </summary>
    public void Invoke(string methodName)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            (method.Method as System.Action)();
        }
    }

    public void Invoke<T>(string methodName, T arg)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            // The stored count decides how many of the supplied arguments are passed. A method
            // registered with more parameters than this overload supplies matches no case and is
            // not called.
            switch (method.ParamsCount)
            {
                case 0: (method.Method as System.Action)(); break;
                case 1: (method.Method as System.Action<T>)(arg); break;
            }
        }
    }

    public void Invoke<T0, T1>(string methodName, T0 arg0, T1 arg1)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            switch (method.ParamsCount)
            {
                case 0: (method.Method as System.Action)(); break;
                // A one-parameter method receives only the first argument and arg1 is dropped; it
                // must have been registered with exactly type T0.
                case 1: (method.Method as System.Action<T0>)(arg0); break;
                case 2: (method.Method as System.Action<T0, T1>)(arg0, arg1); break;
            }
        }
    }

    public void Invoke<T0, T1, T2>(string methodName, T0 arg0, T1 arg1, T2 arg2)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            switch (method.ParamsCount)
            {
                case 0: (method.Method as System.Action)(); break;
                case 1: (method.Method as System.Action<T0>)(arg0); break;
                case 2: (method.Method as System.Action<T0, T1>)(arg0, arg1); break;
                case 3: (method.Method as System.Action<T0, T1, T2>)(arg0, arg1, arg2); break;
            }
        }
    }

    public void Invoke<T0, T1, T2, T3>(string methodName, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            switch (method.ParamsCount)
            {
                case 0: (method.Method as System.Action)(); break;
                case 1: (method.Method as System.Action<T0>)(arg0); break;
                case 2: (method.Method as System.Action<T0, T1>)(arg0, arg1); break;
                case 3: (method.Method as System.Action<T0, T1, T2>)(arg0, arg1, arg2); break;
                case 4: (method.Method as System.Action<T0, T1, T2, T3>)(arg0, arg1, arg2, arg3); break;
            }
        }
    }

    /// <summary>
    /// Like Invoke(string), this casts straight to Func&lt;TR&gt;, so it only suits methods
    /// registered with no parameters.
    /// </summary>
    public TR InvokeR<TR>(string methodName)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            return (method.Method as System.Func<TR>)();
        }

        return default(TR);
    }

    public TR InvokeR<T, TR>(string methodName, T arg)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            // A method registered with more parameters than supplied matches no case, and
            // default(TR) is returned as if the name were unknown.
            switch (method.ParamsCount)
            {
                case 0: return (method.Method as System.Func<TR>)();
                case 1: return (method.Method as System.Func<T, TR>)(arg);
            }
        }

        return default(TR);
    }

    public TR InvokeR<T0, T1, TR>(string methodName, T0 arg0, T1 arg1)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            switch (method.ParamsCount)
            {
                case 0: return (method.Method as System.Func<TR>)();
                case 1: return (method.Method as System.Func<T0, TR>)(arg0);
                case 2: return (method.Method as System.Func<T0, T1, TR>)(arg0, arg1);
            }
        }

        return default(TR);
    }

    public TR InvokeR<T0, T1, T2, TR>(string methodName, T0 arg0, T1 arg1, T2 arg2)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            switch (method.ParamsCount)
            {
                case 0: return (method.Method as System.Func<TR>)();
                case 1: return (method.Method as System.Func<T0, TR>)(arg0);
                case 2: return (method.Method as System.Func<T0, T1, TR>)(arg0, arg1);
                // For example, DataMatrixTool registers GetTempleImage as Func<string, int, int,
                // Texture2D> with count 3. InvokeR<string, int, int, Texture2D>("GetTempleImage",
                // text, w, h) therefore lands here and returns the texture.
                case 3: return (method.Method as System.Func<T0, T1, T2, TR>)(arg0, arg1, arg2);
            }
        }

        return default(TR);
    }

    public TR InvokeR<T0, T1, T2, T3, TR>(string methodName, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
    {
        MethodData method = null;
        methodMap.TryGetValue(methodName, out method);
        if (method != null)
        {
            switch (method.ParamsCount)
            {
                case 0: return (method.Method as System.Func<TR>)();
                case 1: return (method.Method as System.Func<T0, TR>)(arg0);
                case 2: return (method.Method as System.Func<T0, T1, TR>)(arg0, arg1);
                case 3: return (method.Method as System.Func<T0, T1, T2, TR>)(arg0, arg1, arg2);
                case 4: return (method.Method as System.Func<T0, T1, T2, T3, TR>)(arg0, arg1, arg2, arg3);
            }
        }

        return default(TR);
    }

    /// <summary>
    /// This is true for any registered name, whatever its arity, so it does not tell which Invoke
    /// overload will work.
    /// </summary>
    public bool HasMethod(string methodName)
    {
        return methodMap.ContainsKey(methodName);
    }
}
