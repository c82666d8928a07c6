/*
 * Copies a dummy skeleton's pose onto the original skeleton in whichever of FixedUpdate, Update or
 * LateUpdate are enabled, with LateUpdate on by default. DoUpdate stops at once when the
 * controller's animation is disabled, and otherwise runs the subclass hooks ProcessBefore and
 * ProcessAfter around the bone work. In face-only mode it skips the bone work. Otherwise it shifts
 * the move bone, applies bone transforms through the controller or walks the dummy-to-original map
 * itself, and then restores the move bone in a finally block. Exceptions are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static VMDPlayPlugin.Logger;
using static VMDPlayPlugin.Settings;

namespace VMDPlayPlugin.Core
{
    public abstract class CoreAutoTrack<T> : MonoBehaviour where T : MonoBehaviour
    {
        public bool doUpdateInLateUpdate = true;
        /// <summary>
        /// Pairs each dummy (key) with its original (value); when null, ProcessBefore still runs
        /// but no bones are copied and ProcessAfter is skipped.
        /// </summary>
        public List<KeyValuePair<GameObject, GameObject>> map;

        public CoreVMDAnimationController<T> controller;

        /// <summary>
        /// Dummies missing from this map leave the original bone's rotation untouched in the manual
        /// copy path.
        /// </summary>
        public Dictionary<GameObject, Transform> noDummyParentMap;

        /// <summary>
        /// The three update flags can be combined, and each enabled one runs DoUpdate again in the
        /// same frame.
        /// </summary>
        public bool doUpdateInFixedUpdate;

        public bool doUpdateInUpdate;

        private void FixedUpdate()
        {
            if (doUpdateInFixedUpdate)
            {
                DoUpdate();
            }
        }

        private void Update()
        {
            if (doUpdateInUpdate)
            {
                DoUpdate();
            }
        }

        private void LateUpdate()
        {
            if (doUpdateInLateUpdate)
            {
                DoUpdate();
            }
        }

        protected virtual void DoUpdate()
        {
            try
            {
                if (!controller.VMDAnimEnabled)
                {
                    return;
                }

                ProcessBefore();

                if (controller.FaceOnly)
                {
                    ProcessAfter();
                    return;
                }

                if (controller.IsVMDAnimeActive())
                {
                    controller.DoSmoothTwistAngles();
                }

                if (map != null)
                {
                    if (controller.t_dummy_hips != null)
                    {
                        Vector3 pos = controller.t_dummy_hips.position;
                        if (float.IsNaN(pos.x) || float.IsNaN(pos.y) || float.IsNaN(pos.z))
                        {
                            // Returning here also skips ProcessAfter; the move bone has not been
                            // adjusted yet, so nothing needs restoring.
                            Vector3 err = new Vector3(10000, 10000, 10000);
                            controller.t_hips_orig.position = err;
                            LogError($"Position is NaN value. Temporarily move hips to ({err.x}, {err.y}, {err.z}).");
                            return;
                        }
                    }

                    controller.AdjustMoveBonePosition();

                    try
                    {
                        if (controller.useBoneTransformUpdate)
                        {
                            // Applies only while the animation is active, unless the setting
                            // forces it every frame.
                            if (controller.IsVMDAnimeActive() || Instance.AlwaysApplyBoneTransform.Value)
                            {
                                controller.UpdateBoneTransformGlobalPositionAndRotation();
                                // Foot IK runs between computing global bone poses and writing
                                // them to the original bones.
                                controller.ProcessFootIK();
                                controller.ApplyBoneTransformToOriginal();
                            }
                        }
                        else
                        {
                            controller.ProcessFootIK();
                            for (int i = 0; i < map.Count; i++)
                            {
                                var pair = map[i];
                                GameObject dummy = pair.Key;
                                GameObject orig = pair.Value;
                                if (controller.IsMoveBone(orig.transform))
                                {
                                    orig.transform.SetPositionAndRotation(dummy.transform.position, dummy.transform.rotation);
                                }
                                else
                                {
                                    if (noDummyParentMap.TryGetValue(dummy, out Transform dummy_parent))
                                    {
                                        // Expresses the dummy's world rotation relative to the
                                        // parent's world rotation; for example, with both rotated
                                        // 90° about Y, the local rotation becomes identity.
                                        orig.transform.localRotation = Quaternion.Inverse(dummy_parent.rotation) * dummy.transform.rotation;
                                    }
                                }
                            }
                        }

                        ProcessAfter();
                    }
                    finally
                    {
                        controller.RestoreAdjustedMoveBonePosition();
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Empty hook for subclasses, run before any bone work.
        /// </summary>
        protected virtual void ProcessBefore()
        {

        }

        protected virtual void ProcessAfter()
        {

        }
    }
}
