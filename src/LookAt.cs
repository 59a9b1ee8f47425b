/*
 * Turns this object toward an assignable target transform on each physics step instead of each
 * frame.
 */
using UnityEngine;

    public class LookAt:MonoBehaviour
    {
        [SerializeField] private Transform _target;

        public Transform Target
        {
            get => _target;
            set => _target = value;
        }

        private void FixedUpdate()
        {
            transform.LookAt(Target);
        }
    }
