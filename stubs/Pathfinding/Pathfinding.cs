// Stand-in for the A* Pathfinding Project: with no graphs, an AIPath agent moves straight toward
// its target at maxSpeed (turning at rotationSpeed) while canMove, and stops within
// endReachedDistance. Its target is the end of the path given to SetPath when it does not search
// (canSearch false), else its destination; an infinite destination means none. A FleePath ends
// about searchLength/1000 units (plus up to spread/1000) from its start, away from the point to
// avoid, blended with a random direction as aimStrength goes below 1. AstarPath.Scan has no graph to
// build; it logs that it ran.
using UnityEngine;

namespace Pathfinding
{
    public abstract class Path
    {
        public abstract Vector3 endPoint { get; }
    }

    public class FleePath : Path
    {
        Vector3 start, avoid, end;
        int searchLength;
        bool computed;
        public float aimStrength;
        public int spread;

        public static FleePath Construct(Vector3 start, Vector3 avoid, int searchLength)
            => new FleePath { start = start, avoid = avoid, searchLength = searchLength };

        public override Vector3 endPoint
        {
            get
            {
                if (computed) return end;
                computed = true;
                float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
                var randomDirection = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));
                var away = new Vector3(start.x - avoid.x, 0, start.z - avoid.z);
                var direction = away == Vector3.zero ? randomDirection : Vector3.Lerp(randomDirection, away.normalized, aimStrength).normalized;
                end = start + direction * ((searchLength + Random.Range(0, spread)) / 1000f);
                return end;
            }
        }
    }

    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1;
        public float rotationSpeed = 360;
        public float endReachedDistance = 0.2f;
        public bool canSearch = true;
        public bool canMove = true;
        public Vector3 destination { get; set; } = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        Path path;

        static bool Finite(Vector3 v) => float.IsFinite(v.x) && float.IsFinite(v.y) && float.IsFinite(v.z);

        public bool reachedDestination => Finite(destination) && Vector3.Distance(transform.position, destination) <= endReachedDistance;

        public void SetPath(Path path) => this.path = path;

        void Update()
        {
            var target = !canSearch && path != null ? path.endPoint : destination;
            if (!canMove || !Finite(target)) return;
            var position = transform.position;
            if (Vector3.Distance(position, target) <= endReachedDistance) return;
            var heading = new Vector3(target.x - position.x, 0, target.z - position.z);
            if (heading != Vector3.zero)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(heading), rotationSpeed * Time.deltaTime);
            transform.position = Vector3.MoveTowards(position, target, maxSpeed * Time.deltaTime);
        }
    }
}

namespace Pathfinding.Examples { internal class ImportedNamespace { } }
namespace Pathfinding.ExampleScripts { internal class ImportedNamespace { } }

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    void Awake() => active = this;

    public void Scan() => Debug.Log("AstarPath: graphs scanned");
}
