// Stand-in for Unity's NavMesh (UnityEngine.AI): a flat open plane where every point is walkable
// and every path is straight. The NavMeshAgent is moved only through Move, like an agent driven by code.
using System;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = Array.Empty<Vector3>();

        public int GetCornersNonAlloc(Vector3[] results)
        {
            var count = Math.Min(corners.Length, results.Length);
            Array.Copy(corners, results, count);
            return count;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3[] _corners;

        public Vector3 destination { get; private set; }
        public bool pathPending => false;
        public bool hasPath => _corners != null;

        /// <summary>The next corner of a straight path: its end.</summary>
        public Vector3 steeringTarget => hasPath ? destination : transform.position;

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);
        }

        public bool SetPath(NavMeshPath path)
        {
            _corners = path.corners;
            destination = _corners[^1];
            return true;
        }

        public void ResetPath()
        {
            _corners = null;
        }

        public void Move(Vector3 offset)
        {
            transform.position += offset;
        }
    }
}
