/*
 * Makes a clickable boat on the campaign table. While its outline is enabled, the width pulses
 * over time, and hovering fixes it for ten seconds. A click that is not over UI reports _boatId to
 * the one callback set through RegisterOnMouseDown.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ralletro
{
    public class CampaignTable : MonoBehaviour
    {
        /// <summary>
        /// Passed to the click callback; it stays -1 unless set in the inspector.
        /// </summary>
        [SerializeField] private int _boatId = -1;
        [SerializeField] private float _waveSpeed = 1;
        [SerializeField] private Outline _outline;

        private bool _outlineEnabled = true;
        private Action<int> _onMouseDown;
        private float _timer = 0;
        
        private void Update()
        {
            // Hovering pushes _timer 10 s ahead, which pauses the pulse. The width is
            // |sin(speed·t)|·5, so it ranges from 0 to 5; speed 1 at t = π/2 gives 5.
            if (_outlineEnabled && Time.time > _timer)
            {
                _outline.OutlineWidth = Mathf.Abs((float)Math.Sin(_waveSpeed * Time.time))* 5;
            }
        }

        public void RegisterOnMouseDown(Action<int> onMouseDown)
        {
            // Replaces any earlier callback rather than adding to it.
            _onMouseDown = onMouseDown;
        }

        public void SetActiveOutline(bool enabled)
        {
            _outlineEnabled = enabled;
            // The width is zeroed either way. Enabling resumes pulsing on the next Update unless a
            // hover pause is still running.
            _outline.OutlineWidth = 0;
        }
        
        private void OnMouseDown()
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                _onMouseDown?.Invoke(_boatId);
            }
        }
        
        private void OnMouseEnter()
        {
            if (!_outlineEnabled || EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            _outline.OutlineWidth = 5;
            _timer = Time.time + 10f;
        }

        private void OnMouseExit()
        {
            if (!_outlineEnabled || EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            _outline.OutlineWidth = 0;
        }
    }
}
