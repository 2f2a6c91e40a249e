// Stand-in for Unity's engine (UnityEngine), which no registry serves: the values, assets, renderers
// and services that src/ calls, and no more. The mesh types only let CombineLevelMesh compile.
using System;

namespace UnityEngine.Rendering { }

namespace UnityEngine
{
    /// <summary>
    /// Equality here is exact, field by field; Unity's == treats approximately equal vectors as
    /// equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public record struct Vector2Int(int x, int y)
    {
        public static Vector2Int zero => default;
        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.x + b.x, a.y + b.y);
    }

    public record struct Color(float r, float g, float b, float a = 1);

    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity => default;
    }

    public struct Matrix4x4 { }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        public void CombineMeshes(CombineInstance[] combine) { }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        public Texture mainTexture;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material shared;
        private bool ownCopy;

        // Reading gives this renderer its own copy of the material last set, once.
        public Material material
        {
            get
            {
                if (!ownCopy && shared != null)
                {
                    // The copy keeps the name as it is; Unity's instance appends (Instance) to it.
                    shared = new Material(shared);
                    ownCopy = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownCopy = false;
            }
        }

        public Material sharedMaterial
        {
            get { return shared; }
            set { material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }
    public class ParticleSystem : Component { }

    public enum PrimitiveType { Cube }

    public static class Application
    {
        /// <summary>
        /// Settable here, whereas Unity's isPlaying is read-only.
        /// </summary>
        public static bool isPlaying { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class SerializeField : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored; Unity adds the named component when one is missing.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
