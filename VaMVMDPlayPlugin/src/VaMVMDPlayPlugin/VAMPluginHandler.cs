/*
 * Returns any plugin found under the atom; otherwise adds one, sets its atom before Init reads it,
 * and initializes it once.
 */
namespace VaMVMDPlayPlugin {
    public static class VAMPluginHandler {
        public static VAMPlugin InstallPluginToPerson(Atom atom) {
            var plugin = atom.GetComponentInChildren<VAMPlugin>();
            if (plugin == null) {
                plugin = atom.gameObject.AddComponent<VAMPlugin>();
                plugin.containingAtom = atom;
                plugin.Init();
            }
            return plugin;
        }
    }
}
