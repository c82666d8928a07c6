// Stand-in for the BepInEx mod loader: the members called; config entries hold their defaults.
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public readonly string Name;
        public BepInPlugin(string GUID, string Name, string Version) => this.Name = Name;
    }

    public class PluginInfo { public string Location; }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public PluginInfo Info => new() { Location = GetType().Assembly.Location };
        protected ManualLogSource Logger => field ??= BepInEx.Logging.Logger.CreateLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
        protected readonly ConfigFile Config = new();
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        /// <summary>
        /// Section and key are ignored and each call makes a new entry; BepInEx returns the value
        /// saved in its config file.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue) => new() { Value = defaultValue };
    }

    public class ConfigEntry<T> { public T Value; }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);
    }

    public class ManualLogSource(string sourceName)
    {
        public void LogDebug(object data) => Console.WriteLine($"[Debug:{sourceName}] {data}");
        public void LogError(object data) => Console.WriteLine($"[Error:{sourceName}] {data}");
    }
}
