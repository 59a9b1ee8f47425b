/*
 * Moves a Cinemachine tracked-dolly camera along a smooth path, one whole path position per step.
 * The _sceneDuration entry at the same index gives the look-at target, an optional popup text, and
 * in auto-play the wait before the next step. The left and right buttons step by hand and turn
 * auto-play off for good. Steps are limited to one per 0.5 s, and position 2 is skipped in both
 * directions. After each step the buttons are updated so the direction at an end is disabled.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
    public class NarrativeTrackController : MonoBehaviour
    {
        /// <summary>
        /// One entry per path position. The duration is in seconds and is used only in auto-play.
        /// An empty description shows no popup.
        /// </summary>
        [Serializable]
        public struct SceneTrackPoint
        {
            public float duration;
            public Transform lookAt;
            public string description;
        }
        [SerializeField] private BoardSceneController _boardScene;
        [SerializeField] private CinemachineVirtualCamera _camera;
        [SerializeField] private CinemachineSmoothPath _path;

        [SerializeField] private Button _moveLeftButton;
        [SerializeField] private Button _moveRightButton;

        [SerializeField] private bool _autoPlay;
        
        private CinemachineTrackedDolly _trackedDolly;
        private float _changePathPositionTimer;
        /// <summary>
        /// Minimum seconds between steps. _changePathPositionTimer holds the absolute time after
        /// which the next step is allowed.
        /// </summary>
        private float _changePathPositionDelay = 0.5f;
        /// <summary>
        /// Indexed by the integer path position, so it needs an entry for every position the dolly
        /// can reach.
        /// </summary>
        [SerializeField] private SceneTrackPoint[] _sceneDuration;
        
        
        private void Awake()
        {
            _trackedDolly = _camera.GetCinemachineComponent<CinemachineTrackedDolly>();
        
            _moveLeftButton.onClick.AddListener(() =>
            {
                _autoPlay = false;
                // Cancels any pending auto-step before stepping by hand, so a scheduled
                // NextPathPosition cannot move the camera again.
                CancelInvoke();
                
                LastPathPosition();
            });
            _moveRightButton.onClick.AddListener(() =>
            {
                _autoPlay = false;
                CancelInvoke();
                
                NextPathPosition();
            });

            // The first automatic step waits for entry 0's duration.
            if (_autoPlay)
                Invoke(nameof(NextPathPosition), _sceneDuration[0].duration);
            
            // Shows entry 0 whatever the dolly's starting position is.
            UpdateNarrative(0);
            UpdateButtonDisplay();
        }

        private void LastPathPosition()
        {
            if (Time.time > _changePathPositionTimer)
            {
                if (_trackedDolly.m_PathPosition > 0)
                {
                    _trackedDolly.m_PathPosition -= 1;
                    
                    // Going back from 3 lands on 2 and is moved on to 1, so position 2 is never a
                    // stop.
                    if (_trackedDolly.m_PathPosition == 2)
                        _trackedDolly.m_PathPosition -= 1;
                    
                    UpdateNarrative((int)_trackedDolly.m_PathPosition);
                    UpdateButtonDisplay();
                    _changePathPositionTimer = Time.time + _changePathPositionDelay;
                }
            }
        }

        private void NextPathPosition()
        {
            if (Time.time > _changePathPositionTimer) 
            {
                // Stops at the last waypoint index. With 5 waypoints, the highest position is 4.
                if (_trackedDolly.m_PathPosition < _path.m_Waypoints.Length - 1)
                {
                    _trackedDolly.m_PathPosition += 1;
                    
                    // Going forward from 1 lands on 2 and is moved on to 3.
                    if (_trackedDolly.m_PathPosition == 2)
                        _trackedDolly.m_PathPosition += 1;    
                    
                    UpdateNarrative((int)_trackedDolly.m_PathPosition);
                    UpdateButtonDisplay();
                    _changePathPositionTimer = Time.time + _changePathPositionDelay;
                }
            }

            // Auto-play reschedules itself from the current position's duration, even when this
            // call was held back by the throttle. Scheduling ends once the last waypoint is
            // reached.
            if (_autoPlay && _trackedDolly.m_PathPosition < _path.m_Waypoints.Length - 1)
                Invoke(nameof(NextPathPosition), _sceneDuration[(int)_trackedDolly.m_PathPosition].duration);
            
        }

        private void UpdateNarrative(int pathPosition)
        {
            string text = _sceneDuration[pathPosition].description;
            // The null check covers a popup controller that BoardSceneController has not resolved
            // yet, since it does that in Start.
            if (text != "" && _boardScene.LabelPopupController != null)
            {
                _boardScene.LabelPopupController.DisplayPopup(text);
            }

            _camera.LookAt = _sceneDuration[pathPosition].lookAt;
        }

        private void UpdateButtonDisplay()
        {
            // Left is disabled at position 0 and right at the last waypoint index. Both are
            // enabled at every position in between.
            if (_trackedDolly.m_PathPosition == 0)
            {
                _moveLeftButton.interactable = false;
                _moveRightButton.interactable = true;
            }
            else if (_trackedDolly.m_PathPosition == _path.m_Waypoints.Length - 1)
            {
                _moveLeftButton.interactable = true;
                _moveRightButton.interactable = false;
            }
            else
            {
                _moveLeftButton.interactable = true;
                _moveRightButton.interactable = true;
            }
        }
    }
}
