/*
 * Marks a spot for walking agents, and its type chooses the pose a humanoid takes there.
 */
using UnityEngine;

namespace Ralletro.Wandering 
{
    public class Waypoint : MonoBehaviour
    {
        public enum WaypointType {Idle, Repair, Speak}
        public WaypointType type = WaypointType.Idle;
    }
}
