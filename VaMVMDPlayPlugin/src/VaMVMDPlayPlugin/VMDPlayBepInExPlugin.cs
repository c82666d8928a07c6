/*
 * On load, creates the shared Settings from this plugin's config, then installs the manager on its
 * GameObject.
 */
using BepInEx;
using VMDPlayPlugin;

namespace VaMVMDPlayPlugin {
    [BepInPlugin("VaMVMDPlay", "VaMVMDPlay", "1.0.0")]
    public class VMDPlayBepInExPlugin : BaseUnityPlugin {
        private void Awake() {
            Settings.Instance = new Settings(Config);
            VMDAnimationMgr.Install(gameObject);
        }
    }
}
