/*
 * Two BepInEx config entries under General, AlwaysApplyBoneTransform defaulting to false and
 * ShowControllerGUI to true, shared through a static Instance that stays null until assigned.
 */
using BepInEx.Configuration;

namespace VMDPlayPlugin
{
    public class Settings
    {
        public static Settings Instance;

        public ConfigEntry<bool> AlwaysApplyBoneTransform;
        public ConfigEntry<bool> ShowControllerGUI;

        public Settings(ConfigFile config)
        {
            AlwaysApplyBoneTransform = config.Bind("General", "AlwaysApplyBoneTransform", false);
            ShowControllerGUI = config.Bind("General", "ShowControllerGUI", true);
        }
    }
}
