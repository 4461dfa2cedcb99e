// Stand-in for Unity's rendering components and assets: renderers, meshes, materials, shaders,
// cameras and 3D text record what the scripts set; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Mesh : Object { }
    public class Material : Object { }

    public static class Shader
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static void SetGlobalVectorArray(string name, List<Vector4> values) => globals[name] = values.ToArray();
        public static void SetGlobalVectorArray(string name, Vector4[] values) => globals[name] = values;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public static Vector4[] GetGlobalVectorArray(string name) => globals.TryGetValue(name, out var v) && v is Vector4[] a ? a : null;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] materials { get; set; } = new Material[0];
        /// <summary>
        /// Reading or setting materials and sharedMaterials reaches the same array in this stub,
        /// unlike Unity, where reading materials gives the renderer its own copies of the shared
        /// materials.
        /// </summary>
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public bool allowOcclusionWhenDynamic { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        /// <summary>
        /// mesh and sharedMesh are the same Mesh here, unlike Unity, where reading mesh gives the
        /// filter its own copy of the shared mesh.
        /// </summary>
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;

        /// <summary>A perspective projection through the camera's transform onto the Screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float depth = Mathf.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((local.x / (depth * tan * aspect) + 1f) / 2f * Screen.width,
                (local.y / (depth * tan) + 1f) / 2f * Screen.height, local.z);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightProbeUsage { Off, BlendProbes, UseProxyVolume = 4, CustomProvided }
}
