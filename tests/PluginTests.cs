using System;
using System.IO;
using UnityEngine;
using VaMScriptLoadFixBepInEx;
using Xunit;

// The stand-ins keep global state (frames, singletons), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    private static StringWriter CaptureLog()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    [Fact]
    public void ScriptLoadFixLogsTheCompiledDummyScriptType()
    {
        var log = CaptureLog();
        new GameObject("BepInEx").AddComponent<VaMScriptLoadFixPlugin>();
        Assert.Contains("[Debug:VaMScriptLoadFix] Loading DummyScript for avoid dynamic script compilation problem. DummyScript", log.ToString());
    }

    [Fact]
    public void ScriptLoadFixLogsABrokenScriptAsErrorAndGoesOn()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "DummyScript.cs");
        string script = File.ReadAllText(path);
        File.WriteAllText(path, "public class DummyScript {");
        try
        {
            var log = CaptureLog();
            new GameObject("BepInEx").AddComponent<VaMScriptLoadFixPlugin>();
            Assert.Contains("[Error:VaMScriptLoadFix] System.InvalidOperationException: Cannot compile", log.ToString());
        }
        finally
        {
            File.WriteAllText(path, script);
        }
    }
}
