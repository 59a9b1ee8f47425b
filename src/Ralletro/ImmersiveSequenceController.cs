/*
 * Runs a linear sequence of ImmersiveEvent entries. Each advance unmarks the current event, then
 * unlocks and marks the next one. If the new event has a date or hour text, the date UI is updated
 * and its animation is restarted. Past the last event, only a warning is logged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
    public class ImmersiveSequenceController : MonoBehaviour
    {
        [SerializeField] private ImmersiveEvent[] _eventSequence;

        [Header("UI")]
        [SerializeField] private Text _dateText;
        [SerializeField] private Text _hourText;
        [SerializeField] private Animator _dateAnimator;
    
        private int _currentEvent;

    

        private void Awake()
        {
        
            // The sequence needs at least one event, because index 0 is used here unconditionally.
            _eventSequence[_currentEvent].UnlockEvent();
            _eventSequence[_currentEvent].SetCurrentEvent(true);

        }

        public void NextEvent()
        {
        
            _eventSequence[_currentEvent].SetCurrentEvent(false);

            // The index keeps increasing past the end. Once it equals the length, each later call
            // still indexes the array before reaching the bounds check.
            _currentEvent++;

            if (_currentEvent < _eventSequence.Length)
            {

                IntroEvent();

                _eventSequence[_currentEvent].UnlockEvent();
                _eventSequence[_currentEvent].SetCurrentEvent(true);

            }
            else
            {
                Debug.LogWarning("No more event!");
            }
        }
        private void IntroEvent()
        {
            ImmersiveEvent evt = _eventSequence[_currentEvent];
            // The date UI is touched only when at least one of the two texts is non-empty.
            // Otherwise the previous date and hour stay on screen.
            if (evt.Date != "" || evt.Hours != "")
            {
                _dateText.text = evt.Date;
                _hourText.text = evt.Hours;
                _dateAnimator.SetTrigger("Restart");
            }
        }
    }
}
