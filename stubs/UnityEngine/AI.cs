// Stand-in for Unity's NavMeshAgent: with no navigation mesh, the agent moves straight toward its
// destination at its speed each frame, turning to face where it moves (an agent with speed 0 only
// measures the distance).
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        public Vector3 destination;
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    /// <summary>With no baked mesh, every point counts as walkable.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// maxDistance and areaMask are ignored and it always succeeds at the source point; Unity
        /// returns false when no mesh lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : MonoBehaviour
    {
        Vector3? destination;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool pathPending => false;
        public bool hasPath => destination.HasValue;
        public float remainingDistance => destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public bool CalculatePath(Vector3 target, NavMeshPath path)
        {
            path.destination = target;
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool SetPath(NavMeshPath path) => SetDestination(path.destination);

        void Update()
        {
            if (!destination.HasValue || isStopped) return;
            var target = destination.Value;
            var position = transform.position;
            // Turns at once, ignoring angularSpeed; a Unity agent turns at that rate.
            if (speed > 0 && target - position != Vector3.zero) transform.rotation = Quaternion.LookRotation(new Vector3(target.x - position.x, 0, target.z - position.z));
            transform.position = Vector3.MoveTowards(position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) <= Mathf.Max(stoppingDistance, 0.01f)) destination = null;
        }
    }
}
