// Stand-in for Cinemachine's virtual camera, tracked dolly and smooth path: they hold what the scripts set and read; no camera is driven.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineTrackedDolly : CinemachineComponentBase
    {
        public float m_PathPosition;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform LookAt { get; set; }

        /// <summary>The pipeline component of that type, on this object or its children.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>();
    }

    public class CinemachineSmoothPath : MonoBehaviour
    {
        [System.Serializable]
        public struct Waypoint
        {
            public Vector3 position;
            public float roll;
        }

        public Waypoint[] m_Waypoints = new Waypoint[0];
    }
}
