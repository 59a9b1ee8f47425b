/*
 * Drives a humanoid Animator from the walking AI's callbacks. While moving, it sets the speed and
 * clears the hold and talk flags. On arrival, it zeroes the speed and sets the flag matching the
 * waypoint type.
 */
using UnityEngine;

namespace Ralletro.Wandering
{
    public class HumanoidWalkingAI : WalkingAI
    {
        [SerializeField] private Animator _animator;
        
        /// <summary>
        /// Parameter names are hashed once per instance so each frame's calls avoid string lookups.
        /// </summary>
        private readonly int _animSpeedHash = Animator.StringToHash("Speed");
        private readonly int _animHoldHash = Animator.StringToHash("HoldFlag");
        private readonly int _animTalkHash = Animator.StringToHash("Talking");
        
        public override void MovingAnimation(float speed)
        {
            _animator.SetFloat(_animSpeedHash, speed);
            // These flags are cleared on every moving frame, so a repair or talk pose ends as soon
            // as the agent moves again.
            _animator.SetBool(_animHoldHash, false);
            _animator.SetBool(_animTalkHash, false);
        }

        public override void StopingAnimation(Waypoint currentWaypoint)
        {
            _animator.SetFloat(_animSpeedHash, 0);
            switch (currentWaypoint.type)
            {
                case Waypoint.WaypointType.Repair:
                   _animator.SetBool(_animHoldHash, true);
                   break;
                case Waypoint.WaypointType.Speak:
                   _animator.SetBool(_animTalkHash, true);
                   break;
                // Idle waypoints set no flag, and the flags stay false from the last moving frame.
                default:
                    break;
            }
        }
    }
}
