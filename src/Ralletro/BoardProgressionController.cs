/*
 * Counts completion events from its serialized completables. Once the count reaches their number,
 * it colors the header board text with the completion color and raises onBoardCompleted with its
 * scene index; before that, the text is set to white. It wires itself up in Awake through the
 * "ApplicationContext" object.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ralletro
{
    public class BoardProgressionController : MonoBehaviour
    {
        [SerializeField] private Completable[] _completables;
        [SerializeField] private int _sceneIndex;

        private HeaderController _headerController;
        ApplicationController _applicationController;

        private int _progression;
        private int _progressionMax;
        
        private void Awake()
        {
            Initialize(GameObject.Find("ApplicationContext").GetComponent<MainContext>());
        }

        public void Initialize(MainContext context)
        {
            _headerController = context.HeaderController;
            _applicationController = context.ApplicationController;

            // The target is the array length, so with zero completables no event ever fires and
            // CheckProgression never runs.
            _progressionMax = _completables.Length;
            print(_progressionMax);
            
            foreach (var completable in _completables)
            {
                completable.OnCompleted += (() =>
                {
                    // This counts events, not distinct completables, so one completable firing
                    // twice adds two.
                    _progression++;
                    CheckProgression();
                });
            }
        }

        private void CheckProgression()
        {
            print($"progression {_progression}/{_progressionMax}");
            // Uses >= so that every event after the target, for example a fourth event with three
            // completables, colors the header and raises onBoardCompleted again.
            if (_progression >= _progressionMax)
            {
                _headerController.SetHeaderBoardTextColor(Settings.COMPLETION_COLOR);
                _applicationController.onBoardCompleted?.Invoke(_sceneIndex);

            }
            else
            {
                _headerController.SetHeaderBoardTextColor(Color.white);
            }
        }
    }
}
