// Stand-in for Unity's physics queries: no physics world runs, so casts hit nothing; contacts come
// from the host (EngineHost.TriggerEnter / CollisionEnter).
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Transform transform { get; set; }
        public Collider collider { get; set; }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        /// <summary>The object of the collider's rigidbody when it has one, else the collider's own.</summary>
        public GameObject gameObject => (collider.GetComponentInParent<Rigidbody>() as Component ?? collider).gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default; return false; }
    }
}
