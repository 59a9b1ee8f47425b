/*
 * Orbits a camera target with the mouse. Each LateUpdate first records whether the pointer is over
 * UI, then reads raw mouse deltas while the left button is held. It rebuilds the target's rotation
 * from the accumulated yaw and pitch. A drag that begins over UI is ignored until the button is
 * released, so pressing UI elements does not turn the view. Pitch is kept inside the serialized
 * range, while yaw is not bounded.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENBEVO.Controller
{
    public class TPSCameraController : MonoBehaviour
    {
        [SerializeField] private Transform _cameraTarget;
        [SerializeField] private float _yMinClamp = -40f;
        [SerializeField] private float _yMaxClamp = 80f;
        [SerializeField] private float _speed = 1f;

        private float _xrotation;
        private float _yrotation;

        private bool _isOverUI;
        private bool _invalidDrag;
        
        private void Start()
        {
            // Yaw starts from the target's current heading so that the first drag does not snap it
            // back to zero. Pitch starts at zero.
            _xrotation = _cameraTarget.rotation.eulerAngles.y;
            
        }

        private void LateUpdate()
        {
            // This is sampled before the input step, so the press check in UpdateInputs sees this
            // frame's pointer state.
            _isOverUI = EventSystem.current.IsPointerOverGameObject();
            
            UpdateInputs();
        }

        private void UpdateInputs()
        {
            // The invalid flag is set only on the press frame and lasts for the whole drag, even
            // after the pointer leaves the UI.
            if (Input.GetMouseButtonDown(0) && _isOverUI)
                _invalidDrag = true;

            if (Input.GetMouseButtonUp(0))
                _invalidDrag = false;

            if (Input.GetMouseButton(0) && !_invalidDrag)
            {
                var moveVal = _speed * new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
                _xrotation += moveVal.x;
                // Subtracting makes an upward mouse move lower the pitch angle. With a speed of 2
                // and a Mouse Y of 0.5, pitch drops by 1 degree.
                _yrotation -= moveVal.y;

                _yrotation = ClampAngle(_yrotation, _yMinClamp, _yMaxClamp);
                _cameraTarget.transform.rotation = Quaternion.Euler(_yrotation, _xrotation, 0);
            }
        }
        
        private static float ClampAngle(float lfAngle, float lfMin, float lfMax)
        {
            // Wraps by one 360-degree step only when the angle is beyond ±360, then clamps it.
            // With the defaults, -370 becomes -10, which is inside [-40, 80] and stays -10.
            if (lfAngle < -360f)
                lfAngle += 360f;
            if (lfAngle > 360f)
                lfAngle -= 360f;
            return Mathf.Clamp(lfAngle, lfMin, lfMax);
        }
    }
}
