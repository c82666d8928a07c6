/*
 * Abstract base for the playback manager, holding the per-character controllers and the sound,
 * camera and GUI managers; Awake fills SoundMgr from the subclass's CreateCustomSoundMgr.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VMDPlayPlugin.Core
{
    public abstract class CoreVMDAnimationMgr<T> : MonoBehaviour where T : MonoBehaviour
    {
        public List<CoreVMDAnimationController<T>> controllers = new List<CoreVMDAnimationController<T>>();
        public CoreCustomSoundMgr SoundMgr;
        public VMDCameraMgr CameraMgr;
        public CoreVMDGUI<T> gui;

        private void Awake() => SoundMgr = CreateCustomSoundMgr();

        protected abstract CoreVMDGUI<T> CreateGUI();

        protected abstract CoreCustomSoundMgr CreateCustomSoundMgr();
    }
}
