// Stand-in for the engine (UnityEngine): UnityEngine.AI — no navigation mesh is baked, so the whole ground counts as walkable and every path is the straight line between its ends.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathInvalid = 2 }

    public enum NavMeshObstacleShape { Box = 1 }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];

        public NavMeshPath() { status = NavMeshPathStatus.PathInvalid; }

        public Vector3[] corners { get { return m_corners; } }
        public NavMeshPathStatus status { get; internal set; }

        internal void SetStraight(Vector3 from, Vector3 to)
        {
            m_corners = new Vector3[] { from, to };
            status = NavMeshPathStatus.PathComplete;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static float avoidancePredictionTime { get; set; } = 2f;

        /// <summary>The straight line from source to target: corners [source, target], complete.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path == null) return false;
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; }
        public bool carving { get; set; }
    }

    /// <summary>
    /// Walks its transform in a straight line toward the destination at speed (game time) and stops
    /// within stoppingDistance. Steering, acceleration and avoidance are not simulated.
    /// </summary>
    public sealed class NavMeshAgent : Behaviour
    {
        NavMeshPath m_path = new NavMeshPath();
        bool m_hasPath;
        Vector3 m_destination;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float radius { get; set; } = 0.5f;
        public float stoppingDistance { get; set; }

        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool isOnOffMeshLink { get { return false; } }

        public NavMeshPath path
        {
            get
            {
                if (m_hasPath) m_path.SetStraight(transform.position, m_destination);
                return m_path;
            }
            set
            {
                m_path = value ?? new NavMeshPath();
                m_hasPath = m_path.status != NavMeshPathStatus.PathInvalid && m_path.corners.Length > 0;
                if (m_hasPath) m_destination = m_path.corners[m_path.corners.Length - 1];
            }
        }

        /// <summary>Speed toward the destination while farther than stoppingDistance, else zero.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_hasPath) return Vector3.zero;
                Vector3 d = m_destination - transform.position;
                if (d.magnitude <= stoppingDistance || d.sqrMagnitude < 1e-8f) return Vector3.zero;
                return d.normalized * speed;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            m_destination = target;
            m_hasPath = true;
            return true;
        }

        /// <summary>Puts the agent at position and clears its path.</summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_hasPath = false;
            return true;
        }

        public void Move(Vector3 offset)
        {
            if (!isOnNavMesh) return;
            transform.position = transform.position + offset;
        }

        // Called each frame by the engine loop.
        void Update()
        {
            if (!m_hasPath) return;
            Vector3 pos = transform.position;
            Vector3 d = m_destination - pos;
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            Vector3 dir = d / dist;
            transform.position = pos + dir * step;
            if (dir.x != 0f || dir.z != 0f)
                transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }
}
