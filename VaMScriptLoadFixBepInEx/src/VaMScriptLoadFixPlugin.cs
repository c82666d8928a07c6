/*
 * A BepInEx plugin that, when Unity wakes it, compiles and loads a script file into a new script
 * domain, then logs the loaded type at debug level or any exception as an error.
 */
using System;
using System.IO;
using BepInEx;
using DynamicCSharp;

namespace VaMScriptLoadFixBepInEx
{
    [BepInPlugin(GUID, NAME, VERSION)]
    public class VaMScriptLoadFixPlugin : BaseUnityPlugin
    {
        public const string NAME = "VaMScriptLoadFix";
        public const string GUID = "VaMScriptLoadFix";
        public const string VERSION = "1.0.0";

        public void Awake()
        {
            try
            {
                // Compiles DummyScript.cs from this plugin's own folder, so the file must sit
                // beside the plugin assembly.
                var dummyScriptType = ScriptDomain.CreateDomain("DUMMY", true).CompileAndLoadScriptFile(Path.Combine(Path.GetDirectoryName(Info.Location), "DummyScript.cs"));
                Logger.LogDebug(string.Format("Loading DummyScript for avoid dynamic script compilation problem. {0}", dummyScriptType));
            }
            catch (Exception e)
            {
                // Any exception from creating the domain or compiling, such as a missing file, is
                // logged instead of thrown, so Awake returns normally either way.
                Logger.LogError(e);
            }
        }
    }
}
