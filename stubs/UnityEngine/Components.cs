// Stand-in for the engine's basic components and assets: colliders and rigidbodies (the host
// reports trigger contacts; no physics runs), Canvas, CanvasGroup, Sprite, Texture, Application.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
    public class CapsuleCollider : Collider { public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; public Vector3 center { get; set; } }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        /// <summary>
        /// Writes go straight to the transform; in Unity, setting Rigidbody.position moves the
        /// body, and the transform follows only after the next physics step.
        /// </summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MoveRotation(Quaternion rot) => rotation = rot;
    }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank placeholder image; the art itself is absent.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D(1, 1);
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>
        /// Settable here and placed under the temp folder; Unity's persistentDataPath is read-only
        /// and chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }
}
