/*
 * Works on a dummy skeleton for VMD playback. It offsets the dummy hips and undoes the offset,
 * spreads hand twist into the forearm, and bends the legs toward foot targets by CCD. It stores
 * dummy world poses that ApplyBoneTransformToOriginal copies onto the paired originals, keyed by
 * dummy transform, so the latest store wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VMDPlayPlugin.Core
{
    public abstract class CoreVMDAnimationController<T> : MonoBehaviour where T : MonoBehaviour
    {
        public bool VMDAnimEnabled = true;
        public bool FaceOnly;
        public bool useBoneTransformUpdate;
        public float speed = 1f;
        public Vector3 centerPosAdjust;
        public Transform t_dummy_hips;
        public Transform t_hips_orig;
        public CoreAutoTrack<T> autoTrack;
        // Dummy bones: (forearm, hand) and (thigh, shin, foot, IK target).
        public List<Transform[]> twistBones = new List<Transform[]>();
        public List<Transform[]> footIKLegs = new List<Transform[]>();

        private Vector3 savedMoveBonePosition;
        private readonly Dictionary<Transform, (Vector3 position, Quaternion rotation)> boneGlobalTransforms = new Dictionary<Transform, (Vector3, Quaternion)>();

        public bool IsVMDAnimeActive() => VMDAnimEnabled && speed > 0;

        public bool IsMoveBone(Transform t) => t == t_hips_orig;

        public void AdjustMoveBonePosition()
        {
            // Pair each call with RestoreAdjustedMoveBonePosition; a second call made first would
            // save the already shifted position.
            savedMoveBonePosition = t_dummy_hips.localPosition;
            t_dummy_hips.localPosition += centerPosAdjust;
        }

        public void RestoreAdjustedMoveBonePosition() => t_dummy_hips.localPosition = savedMoveBonePosition;

        /// <summary>Moves half of the hand's twist into the forearm; the hand's world rotation stays.</summary>
        public void DoSmoothTwistAngles()
        {
            foreach (var arm in twistBones)
            {
                Quaternion handRotation = arm[1].rotation, local = arm[1].localRotation;
                Vector3 axis = arm[1].localPosition;
                // The vector part along the axis is the sine of half the twist, so atan(twist / w)
                // is that half: 60° gives 0.5 / 0.866, and the forearm turns 30°.
                float twist = Vector3.Dot(new Vector3(local.x, local.y, local.z), axis.normalized);
                arm[0].rotation *= Quaternion.AngleAxis(Mathf.Atan(twist / local.w) * Mathf.Rad2Deg, axis);
                // Putting the world rotation back leaves the other half in the hand's local
                // rotation.
                arm[1].rotation = handRotation;
            }
        }

        /// <summary>CCD turns shin and thigh until the foot reaches its target; stores the legs' poses again.</summary>
        public void ProcessFootIK()
        {
            foreach (var leg in footIKLegs)
            {
                for (int pass = 0; pass < 40; pass++)
                {
                    // Shin goes before thigh, nearest the foot first; each turn aims the
                    // joint-to-foot direction along the joint-to-target one, forty times with no
                    // convergence check.
                    for (int i = 1; i >= 0; i--)
                    {
                        Transform joint = leg[i];
                        joint.rotation = Quaternion.FromToRotation(leg[2].position - joint.position, leg[3].position - joint.position) * joint.rotation;
                    }
                }
                Array.ForEach(leg, StoreBoneTransform);
            }
        }

        public void UpdateBoneTransformGlobalPositionAndRotation() => autoTrack.map.ForEach(pair => StoreBoneTransform(pair.Key.transform));

        public void ApplyBoneTransformToOriginal()
        {
            foreach (var pair in autoTrack.map)
            {
                // The indexer throws if this dummy was never stored.
                var stored = boneGlobalTransforms[pair.Key.transform];
                var orig = pair.Value.transform;
                // Only the move bone takes the dummy's position; other bones keep theirs and
                // follow from the copied rotations.
                orig.SetPositionAndRotation(IsMoveBone(orig) ? stored.position : orig.position, stored.rotation);
            }
        }

        private void StoreBoneTransform(Transform bone) => boneGlobalTransforms[bone] = (bone.position, bone.rotation);
    }
}
