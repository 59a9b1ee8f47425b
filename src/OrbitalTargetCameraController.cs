/*
 * Orbits the camera around the offset point of the current CameraTargetAnchor and lets a click
 * switch anchors. Update treats a left-button release off UI within 20 pixels of its press as a
 * click. It raycasts for the nearest CameraTarget-tagged collider other than the current anchor,
 * tweens the camera there with DOTween and passes the new anchor's data to BoardSceneController.
 * LateUpdate, skipped while _changeTarget marks that tween, turns drags into yaw and pitch and the
 * scroll wheel into a clamped, smoothed distance. It then places the camera at that distance from
 * the anchor.
 */
using DG.Tweening;
using Ralletro;
using UnityEngine;
using UnityEngine.EventSystems;

public class OrbitalTargetCameraController:MonoBehaviour
{
	[SerializeField]
	private CameraTargetAnchor _target;
	
	[SerializeField]
	private float _distance = 5f;
	[SerializeField]
	private float _maxDistance = 20f;
	[SerializeField]
	private float _minDistance = .6f;
	[SerializeField]
	private float _speedDistance = 5f;
	[SerializeField]
	private float _mouseSpeed = 10f;

	[SerializeField]
	private int _yMinLimit = -40;
	[SerializeField]
	private int _yMaxLimit = 80;

	[SerializeField]
	private float _zoomRate = 40;
	[SerializeField]
	private float _zoomDamping = 5;
	[SerializeField]
	private float _targetHeight;
	[SerializeField]
	private BoardSceneController _boardSceneController;

	/// <summary>
	/// Yaw in degrees, built up from horizontal drags.
	/// </summary>
	private float _xRotation;
	/// <summary>
	/// Pitch in degrees, clamped to _yMinLimit.._yMaxLimit every LateUpdate.
	/// </summary>
	private float _yRotation;

	/// <summary>
	/// _desiredDistance follows the scroll wheel, _correctedDistance copies it each frame, and
	/// _currentDistance eases toward it.
	/// </summary>
	private float _currentDistance;
	private float _desiredDistance;
	private float _correctedDistance;

	/// <summary>
	/// True while the move tween to a new anchor runs. LateUpdate stops driving the camera until
	/// OnComplete clears it.
	/// </summary>
	private bool _changeTarget = false;
	/// <summary>
	/// Set when a press starts over UI, so that drag does not orbit until the button is released.
	/// </summary>
	private bool _invalidDrag = false;

	/// <summary>
	/// Screen position of the last left-button press made off UI, used to tell a click from a drag.
	/// </summary>
	private Vector3 _startMousePosition;
	
	void Start()
	{
		_currentDistance = _distance;
		_desiredDistance = _distance;
		_correctedDistance = _distance;

		// The current anchor's icon is hidden. On a switch, the anchor being left gets its icon
		// shown again.
		_target.DisplayIcon(false);
	}

	private void Update()
	{
		bool overUi = EventSystem.current.IsPointerOverGameObject();

		if (Input.GetMouseButtonUp(0) && !overUi)
		{
			Vector3 pos = Input.mousePosition;

			float distance = Vector3.Distance(_startMousePosition, pos);
			// A release more than 20 pixels from the press was a drag, so no target change
			// happens.
			if (distance > 20)
			{
				return;
			}

			RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition)); 
			// Nearest first, so the target in front wins.
			System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			foreach (var hit in hits)
			{
				// A hit on the anchor already targeted fails this test, so the loop goes on to
				// farther hits.
				if (hit.collider.CompareTag("CameraTarget")&&
				    _target.transform!=hit.transform)
				{
					_target.DisplayIcon(true);
					
					CameraTargetAnchor newTarget = hit.collider.GetComponent<CameraTargetAnchor>();
					newTarget.DisplayIcon(false);
					newTarget.Complete();
					
					// Keeps the camera's offset from the old anchor's offset point and applies it
					// to the new anchor's offset point.
					Vector3 targetPosition = transform.position - _target.GetTargetAnchorOffsetPosition() +
					                      newTarget.GetTargetAnchorOffsetPosition();
					
					_target = newTarget;

					print("camera target change: " + hit.transform.name);
					
					// Set before the tween so LateUpdate does not fight it. On completion the
					// camera faces objectFocus and yaw and pitch are read back from it, so
					// orbiting resumes from that view without a jump.
					_changeTarget = true;
					transform.
						DOMove(targetPosition,.5f).
						OnComplete(() =>
						{
							if (_target.objectFocus != null)
							{
								transform.LookAt(_target.objectFocus.transform.position);
								_xRotation = transform.eulerAngles.y;
								// Signed pitch: looking up reads as negative, not as about 325.
								_yRotation = transform.eulerAngles.x > 180 ? transform.eulerAngles.x - 360 : transform.eulerAngles.x;
							}
							_changeTarget = false;
						});
					
					// The info panel is cleared on every switch and only refilled when the new
					// anchor has data.
					_boardSceneController.HideInfo();
					if (newTarget.data != null)
					{
						_boardSceneController.DisplayInfo(newTarget.data, false);
					}
					
					// Only the nearest qualifying hit is used.
					break;
				}
			}
		}

		// Recorded after the release check, so it marks the start of the next click.
		if (Input.GetMouseButtonDown(0) && !overUi)
		{
			_startMousePosition = Input.mousePosition;
		}
	}

	private void LateUpdate()
	{
		// No orbiting without a target or while the switch tween runs.
		if (!_target || _changeTarget)
		{
			return;
		}
		
		bool overUi = EventSystem.current.IsPointerOverGameObject();
		// A press that begins over UI marks the whole drag invalid until release, even once the
		// pointer leaves the UI.
		if ( Input.GetMouseButtonDown(0) & overUi)
		{
			_invalidDrag = true;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			_invalidDrag = false;
		}
		
		Vector2 mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"),Input.GetAxisRaw("Mouse Y"));

		if (Input.GetMouseButton(0) && !_invalidDrag)
		{
			Vector2 delta = mouseDelta * _mouseSpeed;
			_xRotation += delta.x;
			_yRotation -= delta.y;
		}
		//change the distance
		_desiredDistance -= Input.mouseScrollDelta.y * Time.deltaTime * _zoomRate * Mathf.Abs(_desiredDistance) * _speedDistance;
		_desiredDistance = Mathf.Clamp(_desiredDistance, _minDistance, _maxDistance);

		_yRotation = ClampAngle(_yRotation, _yMinLimit, _yMaxLimit);
		
		//calculate the final position of the camera in function of the target position		
		Quaternion rotation = Quaternion.Euler(_yRotation, _xRotation, 0);
		_correctedDistance = _desiredDistance;

		// Because this vector is subtracted below, the camera ends up _targetHeight above the
		// orbit position.
		Vector3 targetPosition = new Vector3(0, -_targetHeight, 0);
		// Exponential easing: each frame covers deltaTime × _zoomDamping of the remaining gap,
		// e.g. 0.02 × 5 = 10%.
		_currentDistance = Mathf.Lerp(_currentDistance, _correctedDistance, Time.deltaTime * _zoomDamping);
		_currentDistance = Mathf.Clamp(_currentDistance, _minDistance, _maxDistance);

		// The camera sits _currentDistance back along the rotation's forward from the anchor's
		// offset point. With zero height it looks straight at that point.
		Vector3 posCam = _target.GetTargetAnchorOffsetPosition() - (rotation * Vector3.forward * _currentDistance + targetPosition);

		transform.rotation = rotation;
		transform.position = posCam;
	}

	/// <summary>
	/// Wraps by at most one turn before clamping. For example, 400 becomes 40, which is inside the
	/// default -40 to 80 range.
	/// </summary>
	private float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}
}
