/*
 * A VaM script whose Init installs a VMD controller on its containingAtom, which must already be
 * set, and links it back; the sync method copies enabled, face-only and speed into the storables.
 */
namespace VaMVMDPlayPlugin {
    public class VAMPlugin : MVRScript {
        public VMDAnimationController controller;
        public JSONStorableBool enabledJSON = new JSONStorableBool("Enabled", true);
        public JSONStorableBool faceOnlyJSON = new JSONStorableBool("Face Only", false);
        public JSONStorableFloat speedJSON = new JSONStorableFloat("Speed", 1f);

        public override void Init() {
            controller = VMDAnimationController.Install(containingAtom);
            controller.vamPlugin = this;
        }

        public void SyncVMDControllerParamToJSONStorable() {
            enabledJSON.val = controller.VMDAnimEnabled;
            faceOnlyJSON.val = controller.FaceOnly;
            speedJSON.val = controller.speed;
        }
    }
}
