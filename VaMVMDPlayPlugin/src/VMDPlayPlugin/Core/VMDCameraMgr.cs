/*
 * Camera manager with a playback speed; every Install call adds another component.
 */
using UnityEngine;

namespace VMDPlayPlugin.Core
{
    public class VMDCameraMgr : MonoBehaviour
    {
        public float Speed = 1f;

        public static VMDCameraMgr Install(GameObject container) => container.AddComponent<VMDCameraMgr>();
    }
}
