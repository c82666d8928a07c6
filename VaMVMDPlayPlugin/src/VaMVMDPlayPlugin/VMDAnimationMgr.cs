/*
 * Runs one shared VMD animation manager inside the host app and links it to the app's scene and
 * UI. Install creates the single instance on a given object, with a child camera manager and a
 * hidden GUI, and later calls return that same instance. After each frame's updates, LateUpdate
 * copies each controller's settings into its plugin's storables unless a scene is loading. Other
 * methods apply one speed everywhere, open a plugin's UI on its Plugins tab, and create or reuse a
 * scene atom that hosts the plugin.
 */
using MVR.FileManagement;
using MeshVR;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VMDPlayPlugin.Core;
using Object = UnityEngine.Object;

namespace VaMVMDPlayPlugin {
    public class VMDAnimationMgr : CoreVMDAnimationMgr<Atom> {
        public string lastLoadedFile = "";

        /// <summary>
        /// Set only by Install and stays null until the first call.
        /// </summary>
        private static VMDAnimationMgr _instance;
        public static VMDAnimationMgr Instance => _instance;

        public static VMDAnimationMgr Install(GameObject container) {
            // Later calls skip all setup and ignore their container argument.
            if (_instance == null) {
                _instance = container.AddComponent<VMDAnimationMgr>();

                // The camera manager gets its own child object at the container's local origin.
                GameObject cameraMgrObject = new GameObject("CameraMgr");
                DontDestroyOnLoad(cameraMgrObject);
                cameraMgrObject.transform.parent = container.transform;
                cameraMgrObject.transform.localPosition = Vector3.zero;
                cameraMgrObject.transform.localRotation = Quaternion.identity;

                _instance.CameraMgr = VMDCameraMgr.Install(cameraMgrObject);
                _instance.gui = _instance.CreateGUI();
            }
            return _instance;
        }

        protected override CoreVMDGUI<Atom> CreateGUI() {
            var gui = new GameObject("GUI").AddComponent<VAMVMDGUI>();
            DontDestroyOnLoad(gui.gameObject);
            gui.transform.parent = transform;
            gui.visibleGUI = false;
            gui.RestoreControllerGUIShow();
            return gui;
        }

        protected override CoreCustomSoundMgr CreateCustomSoundMgr() {
            return new VAMCustomSoundMgr();
        }

        /// <summary>
        /// One value goes to the sound manager, every controller and the camera manager, so none
        /// keeps an old speed.
        /// </summary>
        public void SetSpeedAll(float speed) {
            SoundMgr.Speed = speed;
            foreach (var controller in controllers) {
                controller.speed = speed;
            }
            CameraMgr.Speed = speed;
        }

        private void LateUpdate() {
            // Skipped while no SuperController exists or a scene is loading. Null entries and
            // entries whose GameObject is gone are passed over, and controllers without a plugin
            // are left alone.
            if (SuperController.singleton && !SuperController.singleton.isLoading) {
                for (int i = 0; i < controllers.Count; i++) {
                    var controller = controllers[i];
                    if (controller != null && controller.gameObject != null) {
                        var vamController = controller as VMDAnimationController;
                        if (vamController.vamPlugin != null) {
                            vamController.vamPlugin.SyncVMDControllerParamToJSONStorable();
                        }
                    }
                }
            }
        }

        public void OpenVAMPluginUI(MVRScript script) {
            var freeController = script.GetMainController();
            SuperController.singleton.SelectController(freeController, false, true, true, true);
            script.UITransform.gameObject.SetActive(true);
            // The tab is picked later in a coroutine, after the controller is selected and its UI
            // is shown.
            StartCoroutine(SelectPluginTabCo(freeController));
        }

        private IEnumerator SelectPluginTabCo(FreeControllerV3 mainController) {
            yield return null;
            yield return null; // Needed to show Plugin tab
            // If no tab selector is found, the UI stays on whatever tab it already shows.
            var uiTabSelector = mainController.UITransform.GetComponentInChildren<UITabSelector>();
            if (uiTabSelector != null) {
                uiTabSelector.SetActiveTab("Plugins");
            }
        }

        public void CreateSceneControllerAtom(Action callback) {
            StartCoroutine(CreateSceneControllerAtomCo(callback));
        }

        private IEnumerator CreateSceneControllerAtomCo(Action callback) {
            // An existing atom with this uid is reused, so repeated calls add no duplicate atoms.
            var controllerAtom = SuperController.singleton.GetAtomByUid("VMDPlayScene");
            if (controllerAtom == null) {
                // Waits for the add to finish, then looks the new atom up again by its uid.
                yield return SuperController.singleton.AddAtomByType("Empty", "VMDPlayScene", true, false, false);
                controllerAtom = SuperController.singleton.GetAtomByUid("VMDPlayScene");
            }
            // The plugin is installed whether the atom is new or reused. The callback runs after
            // that and may be null.
            VAMPluginHandler.InstallPluginToPerson(controllerAtom);
            callback?.Invoke();
        }
    }

    public class VAMVMDGUI : CoreVMDGUI<Atom> {
    }

    public class VAMCustomSoundMgr : CoreCustomSoundMgr {
    }
}
