using System;
using System.Collections.Generic;
using System.Threading;
using App;
using SDK;
using UnityEngine;
using Xunit;

public class RegistryTests : Harness
{
    [Fact]
    public void RegisterSdkGivesToolsByNameAndDefaultsWithoutChannel()
    {
        SymbolDefines.Init_New();
        SDKLaunch.RegisterSDK();

        var tool = SDKManager.Instance.GetMethods("DataMatrixTool");
        Assert.NotNull(tool);
        Assert.True(tool.HasMethod("GetTempleImage"));
        Assert.Null(SDKManager.Instance.GetMethods(SDKManager.ChannelSDK));
        Assert.Null(SDKManager.Instance.ZJMethod);
        Assert.Equal("bsdk", SDKManager.Instance.ChannelOp);
        Assert.Equal("??", SDKManager.Instance.DeviceID);
        Assert.Null(tool.InvokeR<string>("Unknown"));
        Assert.Equal(0, tool.InvokeR<string, int>("Unknown", "x"));
        Assert.False(tool.HasMethod("Unknown"));
    }

    [Fact]
    public void MethodComposerCallsEachArityAndKeepsTheFirstRegistration()
    {
        var m = new MethodComposer();
        var log = "";
        m.RegisterMethod("a0", () => log += "0");
        m.RegisterMethod<int>("a1", a => log += a);
        m.RegisterMethod<int, int>("a2", (a, b) => log += a + b);
        m.RegisterMethod<int, int, int>("a3", (a, b, c) => log += a + b + c);
        m.RegisterMethod<int, int, int, int>("a4", (a, b, c, d) => log += a + b + c + d);
        m.RegisterMethod("a0", () => log += "replaced");
        m.RegisterMethodR<int, int, int, int, int>("r4", (a, b, c, d) => a * b * c * d);
        m.RegisterMethodR<int, int>("r1", a => a + 1);

        m.Invoke("a0");
        m.Invoke("a1", 1);
        m.Invoke("a2", 1, 1);
        m.Invoke("a3", 1, 1, 1);
        m.Invoke("a4", 1, 1, 1, 1);
        // A handler with fewer parameters takes the leading arguments; one with more is not run.
        m.Invoke("a1", 7, 8);
        m.Invoke("a4", 1, 2);
        m.Invoke("missing", 1);

        Assert.Equal("012347", log);
        Assert.Equal(24, m.InvokeR<int, int, int, int, int>("r4", 1, 2, 3, 4));
        Assert.Equal(6, m.InvokeR<int, int, int>("r1", 5, 9));
        Assert.Equal(0, m.InvokeR<int, int>("r4", 3));
    }

    [Fact]
    public void InitNewSetsTheLaunchFlags()
    {
        SymbolDefines.Init_New();

        foreach (var flag in new[] { "AB_MODE", "USE_GUIDE", "BEHAVIAC_RELEASE", "HybridCLR", "USE_ASSETPACK", "USE_MULTIPLE_LANGUAGE", "USE_IXMETRA", "UNITY_ANDROID" })
            Assert.True(SymbolDefines.Has(flag), flag);
#if !USE_DEBUG
        Assert.False(SymbolDefines.HasUseDebug);
        Assert.False(SymbolDefines.Has("USE_DEBUG_SERVER"));
#endif
        Assert.False(SymbolDefines.Has("USE_TAIYOU"));
    }

    class Counter : IObserver
    {
        public int Count;
        public List<int> MessageList => new List<int> { (int)NoticeConstApp.NOTICE_UPDATE_PROGRESS };
        public void OnMessage(IMessage message) => Count++;
    }

    [Fact]
    public void MessagesSentWhileAnotherThreadRegistersObserversAllArrive()
    {
        var steady = new Counter();
        ObserverEvent.RegisterCommand(steady, steady.MessageList);
        var done = false;
        var churn = new Thread(() =>
        {
            while (!Volatile.Read(ref done))
            {
                var passing = new Counter();
                ObserverEvent.RegisterCommand(passing, passing.MessageList);
                ObserverEvent.UnRegisterCommand(passing);
            }
        });
        churn.Start();
        try
        {
            for (var i = 0; i < 20000; i++)
                ObserverEvent.SendMessageCommand(NoticeConstApp.NOTICE_UPDATE_PROGRESS, i);
        }
        finally
        {
            Volatile.Write(ref done, true);
            churn.Join();
        }

        Assert.Equal(20000, steady.Count);
    }
}
