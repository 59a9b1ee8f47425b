using UnityEngine;

namespace RENBEVO.Controllers
{
    /// <summary>
    /// Top-down camera kept inside an area given by its min and max corners.
    /// </summary>
    public class RTSCameraController : MonoBehaviour
    {
        [SerializeField] private Vector3 _areaMin;
        [SerializeField] private Vector3 _areaMax;

        /// <summary>
        /// Moves the camera to the point, clamped into the area on each axis.
        /// </summary>
        public void TeleportCameraInClampedArea(Vector3 position)
        {
            transform.position = new Vector3(
                Mathf.Clamp(position.x, _areaMin.x, _areaMax.x),
                Mathf.Clamp(position.y, _areaMin.y, _areaMax.y),
                Mathf.Clamp(position.z, _areaMin.z, _areaMax.z));
        }
    }
}
