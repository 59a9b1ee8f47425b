/*
 * Base for the screens. Each one shows or hides by toggling a single root object, and each
 * subclass decides what ResetView puts back.
 */
using UnityEngine;

namespace Ralletro
{
    public abstract class View : MonoBehaviour
    {
        [SerializeField] private GameObject _view;

        /// <summary>
        /// activeInHierarchy is false when any parent is inactive, even if _view itself is active.
        /// </summary>
        public bool IsOpen => _view.activeInHierarchy;
        
        public virtual void ShowView()
        {
            _view.SetActive(true);
        }

        public virtual void HideView()
        {
            _view.SetActive(false);
        }

        public abstract void ResetView();
    }
}
