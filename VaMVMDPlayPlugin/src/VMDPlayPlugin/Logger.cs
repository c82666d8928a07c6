/*
 * Sends error messages to one BepInEx log source named VMDPlay, created once for the class.
 */
using BepInEx.Logging;

namespace VMDPlayPlugin
{
    public static class Logger
    {
        private static readonly ManualLogSource logSource = BepInEx.Logging.Logger.CreateLogSource("VMDPlay");

        public static void LogError(object data) => logSource.LogError(data);
    }
}
