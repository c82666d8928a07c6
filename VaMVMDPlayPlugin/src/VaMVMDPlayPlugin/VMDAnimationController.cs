/*
 * Sets up a VaM atom for VMD playback. Install adds the controller and an AutoTrack, and clones
 * the skeleton under a dummy root, pairing each dummy with its original. It also gives the core
 * code each side's twist pair and IK leg.
 */
using System.Collections.Generic;
using UnityEngine;
using VMDPlayPlugin.Core;

namespace VaMVMDPlayPlugin {
    public class VMDAnimationController : CoreVMDAnimationController<Atom> {
        public VAMPlugin vamPlugin;

        /// <summary>Clones the atom's "hip" bone tree, if any, under a dummy root as the motion skeleton.</summary>
        public static VMDAnimationController Install(Atom atom) {
            var controller = atom.gameObject.AddComponent<VMDAnimationController>();
            // VMDAnimationMgr.Instance must be set before any atom is installed.
            VMDAnimationMgr.Instance.controllers.Add(controller);
            var autoTrack = controller.autoTrack = atom.gameObject.AddComponent<AutoTrack>();
            autoTrack.controller = controller;
            var hip = atom.transform.Find("hip");
            // Without a hip child no dummy skeleton is built, the twist and IK lists stay empty
            // and the map isn't assigned here.
            if (hip == null) {
                return controller;
            }
            var dummyRoot = new GameObject("VMDDummyRoot").transform;
            dummyRoot.parent = atom.transform;
            autoTrack.map = new List<KeyValuePair<GameObject, GameObject>>();
            autoTrack.noDummyParentMap = new Dictionary<GameObject, Transform>();
            var dummy = new Dictionary<string, Transform>();
            Transform Clone(Transform orig, Transform parent) {
                // A later bone with a name already seen replaces its entry.
                var bone = dummy[orig.name] = new GameObject(orig.name).transform;
                bone.parent = parent;
                bone.localPosition = orig.localPosition;
                bone.localRotation = orig.localRotation;
                autoTrack.map.Add(new KeyValuePair<GameObject, GameObject>(bone.gameObject, orig.gameObject));
                // The dummy hips get no entry; every deeper dummy maps to its dummy parent.
                if (parent != dummyRoot) {
                    autoTrack.noDummyParentMap[bone.gameObject] = parent;
                }
                foreach (Transform child in orig) {
                    Clone(child, bone);
                }
                return bone;
            }
            controller.t_hips_orig = hip;
            controller.t_dummy_hips = Clone(hip, dummyRoot);
            foreach (var side in new[] { "l", "r" }) {
                // These lookups throw if the skeleton lacks any of the named bones.
                controller.twistBones.Add(new[] { dummy[side + "ForeArm"], dummy[side + "Hand"] });
                var target = new GameObject(side + "FootIKTarget").transform;
                // Parented to the dummy root, not the leg, so the IK's thigh and shin turns never
                // move the target.
                target.parent = dummyRoot;
                target.position = dummy[side + "Foot"].position;
                controller.footIKLegs.Add(new[] { dummy[side + "Thigh"], dummy[side + "Shin"], dummy[side + "Foot"], target });
            }
            return controller;
        }
    }

    public class AutoTrack : CoreAutoTrack<Atom> {
    }
}
