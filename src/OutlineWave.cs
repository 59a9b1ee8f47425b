/*
 * Pulses an Outline's width between 0 and 5 as |sin(_waveSpeed × time)| while enabled. Hovering
 * the object off UI fixes the width at 5 and holds off the pulse for 10 seconds through _timer.
 * Leaving sets the width to 0, and that also lasts until the timer runs out.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

    public class OutlineWave:MonoBehaviour
    {
        [SerializeField]
        private Outline _outline;
        [SerializeField]
        private float _waveSpeed = 1f;

        private bool _outlineEnabled = true;
        
        /// <summary>
        /// Starts at 0, so the pulse runs from the first frame.
        /// </summary>
        private float _timer;
        
        void Update()
        {
            if (_outlineEnabled)
            {
                if (Time.time > _timer)
                {
                    _outline.OutlineWidth = Mathf.Abs((float)System.Math.Sin(_waveSpeed * Time.time) * 5f);
                }
            }
        }
        
        /// <summary>
        /// Disabling leaves the width at 0. Enabling also starts from 0, and the pulse resumes once
        /// any hover pause has run out.
        /// </summary>
        public void SetActiveOutline(bool enabled)
        {
            _outlineEnabled = enabled;
            _outline.OutlineWidth = 0;
        }

        private void OnMouseEnter()
        {
            if (!_outlineEnabled || EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            
            _outline.OutlineWidth = 5;
            _timer = Time.time + 10;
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
