/*
 * Base for objects that complete once. Complete tints the optional billboard sprite with the
 * completion colour, runs the OnCompleted callback and sets the flag, so later calls do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ralletro
{
    public class Completable : MonoBehaviour, ICompletable
    {
        [SerializeField] protected SpriteRenderer _billboardRenderer;

        private UnityAction _onCompleted;
        private bool _completed;

        /// <summary>
        /// Holds a single delegate, so assigning replaces it, while += through the property
        /// combines handlers.
        /// </summary>
        public UnityAction OnCompleted
        {
            get => _onCompleted;
            set => _onCompleted = value;
        }

        public bool Completed => _completed;

        public void Complete()
        {
            if (_completed)
                return;

            if (_billboardRenderer)
            {
                _billboardRenderer.color = Settings.COMPLETION_COLOR;
            }

            _onCompleted?.Invoke();
            // Set only after the callback returns, so the callback still sees Completed as false.
            _completed = true;
        }
    }
}
