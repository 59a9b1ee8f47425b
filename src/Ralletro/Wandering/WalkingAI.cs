/*
 * Moves a NavMeshAgent through a set of waypoints, either in order or at random, and pauses at
 * each for a random delay. Update re-targets the current waypoint each frame, turns the body
 * toward the agent's desired velocity and reports speed through MovingAnimation. On arrival it
 * calls StopingAnimation, picks the next waypoint and sets the wait timer. Subclasses override the
 * two animation hooks, which do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Ralletro.Wandering
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class WalkingAI : MonoBehaviour
    {
        [SerializeField] private Waypoint[] _waypoints;
        [SerializeField] private float _minDstToNextDestination = 0.01f;
        /// <summary>
        /// x and y are the minimum and maximum pause in seconds, used with the float Random.Range,
        /// which includes both ends.
        /// </summary>
        [SerializeField] private Vector2 _waitForNextDestinationDelayRange;
        [SerializeField] private bool _randomOrder;

        private NavMeshAgent _agent;
        private int _currentWaypointIndex;
        private float _waitForNextDestinationTimer;
        
        private void Start()
        {
            _agent = GetComponent<NavMeshAgent>();
            _currentWaypointIndex = 0;
        }

        private void Update()
        {
            // During a pause Update returns before anything else, so the stopping animation set on
            // arrival stays in place.
            if (Time.time < _waitForNextDestinationTimer)
                return;

            _agent.SetDestination(_waypoints[_currentWaypointIndex].transform.position);

            if (_agent.desiredVelocity.magnitude > 0f)
            {
                // The lerp factor is 10 times the frame time, about 0.17 at 60 frames per second,
                // which eases the turn over several frames.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(_agent.desiredVelocity), 10f * Time.deltaTime);
            }

            MovingAnimation(_agent.desiredVelocity.magnitude);

            // pathPending is checked because remainingDistance is not up to date while a path is
            // still being computed.
            if (!_agent.pathPending && _agent.remainingDistance < _minDstToNextDestination)
            {
                StopingAnimation(_waypoints[_currentWaypointIndex]);
                // The next waypoint is chosen now, but it only becomes the destination once the
                // pause set below has ended.
                SelectNextDestination();
                _waitForNextDestinationTimer = Time.time + Random.Range(_waitForNextDestinationDelayRange.x, _waitForNextDestinationDelayRange.y);
            }
        }

        private void SelectNextDestination()
        {
            if (_randomOrder)
            {
                List<int> indexes = new List<int>();
                for ( int i = 0; i < _waypoints.Length; i++)
                {
                    indexes.Add(i);
                }
                // The current index is removed so the same waypoint is never picked twice in a
                // row.
                indexes.Remove(_currentWaypointIndex);
                // The integer Random.Range excludes its upper bound, so it returns an index within
                // the shorter list. With 4 waypoints and current index 2, the list is [0, 1, 3]
                // and a pick of 0 to 2 gives waypoint 0, 1 or 3.
                _currentWaypointIndex = indexes[Random.Range(0, _waypoints.Length-1)];
            }
            else
            { 
                // Wraps around, so with 4 waypoints the order is 0, 1, 2, 3, 0.
                _currentWaypointIndex = (_currentWaypointIndex + 1) % _waypoints.Length;
            }
        }

        public virtual void MovingAnimation(float speed) { }
        public virtual void StopingAnimation(Waypoint currentWaypoint) { }
    }
}
