/*
 * Shows a text label that fades in, stays, then fades out, using a DOTween sequence. ResetView
 * empties the label and makes it invisible right away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro 
{
    public class LabelPopupView : View
    {
        [SerializeField] private Text _label;

        private Sequence currentSeq;
        
        public void Initialize(MainContext context)
        {
            ResetView();
        }
    
        public override void ResetView()
        {
            _label.text = "";
            // A zero-duration fade makes the label fully transparent.
            _label.DOFade(0,0);
        }

        public void DisplayPopup(string text, float duration, float transitionDuration)
        {
            _label.text = text;

            // A popup already running is killed without completing, so the new one starts fading
            // in from the label's current alpha instead of snapping to its end state.
            if (currentSeq != null)
            {
                currentSeq.Kill(false);
            }
            currentSeq = DOTween.Sequence();
            // The total time is twice the transition plus the duration. With a duration of 2 and a
            // transition of 0.5, the label fades in over 0.5 s, holds for 2 s and fades out over
            // 0.5 s, taking 3 s.
            currentSeq
                .Append(_label.DOFade(1, transitionDuration))
                .AppendInterval(duration)
                .Append(_label.DOFade(0, transitionDuration));
        }
    }
}
