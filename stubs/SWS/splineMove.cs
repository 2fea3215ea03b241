// Stand-in for Simple Waypoint System's mover (SWS.splineMove): moves its object along a PathManager's
// waypoints in straight lines at a steady speed, one frame step at a time. Not the real library.
using UnityEngine;

namespace SWS
{
    /// <summary>
    /// Moves its transform from waypoint to waypoint of pathContainer at speed (world units a second),
    /// in Update with Time.deltaTime. currentPoint is the index of the waypoint last reached: it starts
    /// on the first waypoint of the trip and steps as each next one is reached. Going forward the trip
    /// runs from waypoint 0 to the last; with reverse set it runs from the last back to 0. With
    /// LoopType.none the mover stops on the trip's final waypoint.
    /// </summary>
    public class splineMove : MonoBehaviour
    {
        /// <summary>What the mover does at the end of a trip.</summary>
        public enum LoopType
        {
            /// <summary>Stops on the final waypoint.</summary>
            none,
        }

        /// <summary>The path to follow; SetPath sets it.</summary>
        public PathManager pathContainer;

        /// <summary>The index (in path order) of the waypoint last reached.</summary>
        public int currentPoint;

        /// <summary>World units a second.</summary>
        public float speed = 5f;

        /// <summary>When set, a trip begins by moving from where the object stands to its first
        /// waypoint; otherwise the object is placed on it at once.</summary>
        public bool moveToPath;

        /// <summary>Runs the path from its last waypoint back to its first.</summary>
        public bool reverse;

        public LoopType loopType = LoopType.none;

        // Frame steps are floats; a waypoint this close counts as reached.
        const float ArriveDistance = 1e-4f;

        // The waypoint being moved toward; -1 while not moving.
        int targetPoint = -1;

        /// <summary>Takes path as pathContainer and starts a trip along it.</summary>
        public void SetPath(PathManager path)
        {
            pathContainer = path;
            StartMove();
        }

        /// <summary>
        /// Starts a trip along pathContainer from its first waypoint (its last with reverse). A path
        /// without waypoints leaves the mover still.
        /// </summary>
        public void StartMove()
        {
            targetPoint = -1;
            if (pathContainer == null)
                return;
            int count = pathContainer.GetWaypointCount();
            if (count == 0)
                return;

            int first = reverse ? count - 1 : 0;
            if (moveToPath)
            {
                // currentPoint still names the waypoint reached before; the first one is the target.
                targetPoint = first;
            }
            else
            {
                transform.position = pathContainer.GetWaypointPosition(first);
                currentPoint = first;
                targetPoint = Next(first, count);
            }
        }

        void Update()
        {
            if (targetPoint < 0 || pathContainer == null)
                return;
            int count = pathContainer.GetWaypointCount();
            if (targetPoint >= count)
            {
                targetPoint = -1;
                return;
            }

            float step = speed * Time.deltaTime;
            // Several waypoints may be passed in one frame when they lie close together.
            while (targetPoint >= 0)
            {
                Vector3 position = transform.position;
                Vector3 target = pathContainer.GetWaypointPosition(targetPoint);
                float dx = target.x - position.x, dy = target.y - position.y, dz = target.z - position.z;
                float distance = Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
                if (distance > step + ArriveDistance)
                {
                    float f = step / distance;
                    transform.position = new Vector3(position.x + dx * f, position.y + dy * f, position.z + dz * f);
                    return;
                }

                transform.position = target;
                step = Mathf.Max(0f, step - distance);
                currentPoint = targetPoint;
                targetPoint = Next(currentPoint, count);
            }
        }

        // The waypoint after index on this trip, or -1 at the end (LoopType.none stops there).
        int Next(int index, int count)
        {
            int next = reverse ? index - 1 : index + 1;
            return next >= 0 && next < count ? next : -1;
        }
    }
}
