/*
 * Abstract GUI base; RestoreControllerGUIShow resets controller-panel visibility from the
 * ShowControllerGUI setting, so Settings.Instance must be set first.
 */
using UnityEngine;

namespace VMDPlayPlugin.Core
{
    public abstract class CoreVMDGUI<T> : MonoBehaviour where T : MonoBehaviour
    {
        public bool visibleGUI = true;
        public bool visibleControllerGUI;

        public void RestoreControllerGUIShow() => visibleControllerGUI = Settings.Instance.ShowControllerGUI.Value;
    }
}
