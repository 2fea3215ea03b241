// Stand-in for Simple Waypoint System's path (SWS.PathManager): a path whose waypoints are the child
// transforms of its object, in sibling order. Not the real library.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        /// <summary>The number of waypoints: the object's children.</summary>
        public int GetWaypointCount()
        {
            return transform.childCount;
        }

        /// <summary>The world position of waypoint index (a child, in sibling order).</summary>
        internal Vector3 GetWaypointPosition(int index)
        {
            return transform.GetChild(index).position;
        }
    }
}
