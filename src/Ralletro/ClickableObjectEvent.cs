/*
 * Runs the UnityEvent set in the inspector on every click, then marks the object completed;
 * Complete only acts the first time.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ralletro
{
    public class ClickableObjectEvent : Completable
    {
        [SerializeField] private UnityEvent _action;

        private void OnMouseDown()
        {
            _action.Invoke();
            Complete();
        }
	}
}
