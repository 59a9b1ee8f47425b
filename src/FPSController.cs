/*
 * First-person controller. Update moves the CharacterController along the body's right and forward
 * from the Horizontal and Vertical axes, and also stores the raw mouse axes in _mouseDelta.
 * LateUpdate scales that delta into camera pitch and body yaw.
 */
using System;
using UnityEngine;

public class FPSController:MonoBehaviour
{
	[SerializeField]
	private CharacterController _characterController;
	
	[SerializeField]
	private float _walkSpeed = 1f;
	[SerializeField]
	private float _runSpeed = 2f;
	[SerializeField]
	private float _mouseSensitivity = 10f;
	
	[SerializeField]
	private Transform _camera;
	[SerializeField]
	private float _rotationYMin = -90f;
	[SerializeField]
	private float _rotationYMax = 90f;

	private float _rotationY;
	
	private Vector2 _mouseDelta;
	
	private void Update()
	{
		Vector2 move = new Vector2(Input.GetAxisRaw("Horizontal"),Input.GetAxisRaw("Vertical"));
		// Normalizing keeps diagonal input from being faster: (1, 1) of length about 1.41 becomes
		// length 1.
		move.Normalize();

		_mouseDelta=new Vector2(Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y"));

		// Holding Left Shift switches to _runSpeed.
		float speed = Input.GetKey(KeyCode.LeftShift) ? _runSpeed : _walkSpeed;

		Vector3 movement = transform.right*move.x + transform.forward * move.y;
		_characterController.Move(speed * Time.deltaTime * movement);
	}

	private void LateUpdate()
	{
		// With sensitivity 10 at 60 fps, a Mouse X of 0.5 gives 1/60 × 10 × 100 × 0.5 ≈ 8.3° this
		// frame.
		_mouseDelta = Time.deltaTime * _mouseSensitivity * 100f * _mouseDelta;

		// Subtracting makes upward mouse motion lower the X angle, which tilts the camera up. The
		// clamp stops it at ±90° by default.
		_rotationY -= _mouseDelta.y;
		_rotationY = Mathf.Clamp(_rotationY, _rotationYMin, _rotationYMax);

		_camera.localRotation = Quaternion.Euler(_rotationY, 0f, 0f);
		
		// Yaw turns the whole body, so the next Update's movement follows the view direction.
		transform.Rotate(0, _mouseDelta.x, 0);
	}
}
