/*
 * Drives a NavMeshAgent by hand, one step per call. It recalculates and assigns a path when the
 * destination has moved more than 0.1 m or the agent has no path. It then moves toward the agent's
 * steering target by at most speed times deltaTime, turns the caller's rotation toward that
 * movement, and reports arrival near the path's last stored corner. The caller owns PathInfo,
 * which carries the last destination, the path and its corner buffer between calls.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Undying
{
    public class PathFindingUtils
    {
        public static bool MoveToward(NavMeshAgent navMeshAgent, Vector3 currentPosition, 
            Vector3 destination, float speed, float deltaTime, float stopDistance, ref PathInfo pathInfo, ref Quaternion rotation)
        {
            if (!navMeshAgent.isActiveAndEnabled)
            {
                return false;
            }
            
            // If the new path cannot be computed, the old path and stored destination stay in
            // place.
            if (Vector3.Distance(destination, pathInfo.Destination) > 0.1f || !navMeshAgent.hasPath)
            {
                if (CalculatePath(navMeshAgent, destination, pathInfo.Path))
                {
                    navMeshAgent.ResetPath();
                    pathInfo.Destination = destination;
                    // GetCornersNonAlloc copies only as many corners as the buffer holds. With a
                    // short buffer, PathEndPos is the last corner that fit rather than the true
                    // end.
                    pathInfo.CornerCount = pathInfo.Path.GetCornersNonAlloc(pathInfo.Corners);
                    navMeshAgent.SetPath(pathInfo.Path);
                }
            }


            var currentV = navMeshAgent.steeringTarget - currentPosition;
            var moveV = currentV.normalized;
            var step = speed * deltaTime;
            // Clamps the step so the agent does not overshoot the steering corner. For example,
            // speed 4 and deltaTime 0.02 give 0.08 m, which is cut to 0.05 m if the corner is that
            // close.
            if (step > currentV.magnitude)
            {
                step = currentV.magnitude;
            }

            navMeshAgent.Move(moveV * step);

            if (moveV.magnitude > 0)
            {
                moveV.y = 0f;
                // Turns at most 360 degrees per second. Height is removed first so the rotation
                // stays upright.
                rotation = Quaternion.RotateTowards(rotation, Quaternion.LookRotation(moveV, Vector3.up), 360 * deltaTime);
            }

            Debug.DrawLine(currentPosition, currentPosition + moveV);

            // Arrival compares the caller's position with the stored path end rather than using
            // the agent's remaining distance.
            var arrived = Vector3.Distance(currentPosition, pathInfo.PathEndPos) < stopDistance;
            if (arrived)
            {
                navMeshAgent.ResetPath();
            }

            return arrived;
        }

        private static bool CalculatePath(NavMeshAgent navmeshAgent,
            Vector3 destination, NavMeshPath path)
        {
            return navmeshAgent.CalculatePath(destination, path);
        }
    }

    public struct PathInfo
    {
        public Vector3 Destination;
        public NavMeshPath Path;
        public Vector3[] Corners;
        public int CornerCount;

        public Vector3 PathEndPos
        {
            get
            {
                // With zero corners, the index clamps to 0 and the first buffer entry is returned.
                var index = Mathf.Clamp(CornerCount - 1, 0, Corners.Length);
                return Corners[index];
            }
        }
    }
}
