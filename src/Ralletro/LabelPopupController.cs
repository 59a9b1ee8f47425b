/*
 * Passes popup requests to LabelPopupView. By default each popup shows for 1 s with 0.2 s
 * transitions.
 */
using UnityEngine;

namespace Ralletro
{
    public class LabelPopupController : MonoBehaviour
    {
        private LabelPopupView _view;

        public void Initialize(MainContext context)
        {
            _view = context.LabelPopupView;
        }

        public void DisplayPopup(string text, float duration = 1f, float transitionDuration = 0.2f)
        {
            _view.DisplayPopup(text, duration, transitionDuration);
        }
    }
}
