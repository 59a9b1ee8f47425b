/*
 * Copies the main camera's orientation every frame, so the object stays parallel to the view
 * rather than pointing at the camera's position.
 */
using UnityEngine;

    public class LookAtCamera : MonoBehaviour
    {
        private Transform _cameraTransform;

        private void Start()
        {
            _cameraTransform = Camera.main.transform;
        }

        private void Update()
        {
            transform.LookAt(transform.position + _cameraTransform.rotation * Vector3.forward, _cameraTransform.rotation * Vector3.up);
        }
    }
