// Unity engine stand-in: what src/Assets and the example call; Engine plays the frames.
global using Matrix4x4 = System.Numerics.Matrix4x4;
global using Quaternion = System.Numerics.Quaternion;
global using Vector3 = System.Numerics.Vector3;
global using Vector4 = System.Numerics.Vector4;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Rendering;

namespace Unity.Collections { }

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public enum Space { World, Self }

    public static class Numerics
    {
        const float Radians = MathF.PI / 180;

        extension(Vector3 v)
        {
            public float x => v.X;
            public float z => v.Z;
            public Vector3 normalized => v == Vector3.Zero ? v : Vector3.Normalize(v);
            public static Vector3 up => Vector3.UnitY;
            public static Vector3 Scale(Vector3 a, Vector3 b) => a * b;
        }

        extension(Quaternion)
        {
            public static Quaternion Euler(float x, float y, float z) => Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians);
            public static Quaternion LookRotation(Vector3 forward) => forward == Vector3.Zero ? Quaternion.Identity : Quaternion.CreateFromRotationMatrix(Matrix4x4.CreateWorld(Vector3.Zero, -forward, Vector3.UnitY));
            public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.Transform(point, rotation);
        }

        extension(Matrix4x4)
        {
            public static Matrix4x4 identity => Matrix4x4.Identity;
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Unity names the copy with a (Clone) suffix and copies the whole hierarchy. This copies
        /// only the root's components, each shallowly, so a copy has no children and shares every
        /// reference-type field with the original.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name);
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            copy.components.ForEach(c => c.gameObject = copy);
            copy.transform.children = new();
            copy.transform.SetParent(parent);
            return copy;
        }

        /// <summary>
        /// Unity leaves out components on inactive objects by default. This lists every T on
        /// objects in Engine.Scene, whether active or not.
        /// </summary>
        public static T[] FindObjectsOfType<T>() => Engine.Of<T>(Engine.Scene).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            foreach (var behaviour in Engine.Of<Behaviour>(Tree()))
            {
                behaviour.Notify();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public new string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => Engine.Of<T>(gameObject.Tree()).ToArray();
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool started, notified;

        public bool enabled
        {
            get => on;
            set { on = value; Notify(); }
        }

        internal bool Active => on && gameObject.activeInHierarchy;

        internal void Notify()
        {
            if (started && Active != notified)
            {
                notified = !notified;
                Engine.Send(this, notified ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.One;
        /// <summary>
        /// This is a plain field: unlike in Unity, it is not combined with the parent's rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.Identity;
        public Transform parent;
        internal List<Transform> children = new();

        public Vector3 position
        {
            // Unlike Unity, the getter ignores the parent's scale, and the setter stores the value
            // as the local position without undoing the parent's transform.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = value;
        }

        public Vector3 forward => rotation * Vector3.UnitZ;

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            var turn = Quaternion.Euler(x, y, z);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Unity removes the child from its old parent and by default keeps its world position;
        /// this does neither.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }
    }

    public class Camera : Behaviour
    {
        public List<CommandBuffer> buffers = new();

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) => buffers.Add(buffer);
        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) => buffers.Remove(buffer);
    }

    public class Texture(int width, int height) : Object
    {
        public int width = width, height = height;
        public Vector4[] pixels = new Vector4[width * height];
    }

    public class Texture2D(int width, int height) : Texture(width, height) { }

    public class RenderTexture(int width, int height, int depth) : Texture(width, height)
    {
        public void Release() => pixels = null;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            for (int i = 0; i < dest.pixels.Length; i++)
            {
                dest.pixels[i] = source.pixels[i / dest.width * source.height / dest.height * source.width + i % dest.width * source.width / dest.width];
            }
        }
    }

    public class Shader : Object { }

    public class Material(Shader shader) : Object
    {
        public Dictionary<string, object> values = new();

        public void SetTexture(string name, Texture value) => values[name] = value;
        public void SetInt(string name, int value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class Mesh : Object
    {
        public int subMeshCount;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public static class Input
    {
        public static HashSet<string> keys = new();
        public static Dictionary<string, float> axes = new();

        public static bool GetKey(string name) => keys.Contains(name);
        public static bool GetMouseButton(int button) => keys.Contains("mouse " + button);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed, where Unity measures the time of each frame.
        /// </summary>
        public static float deltaTime = 1 / 60f;
    }

    public static class Application
    {
        public static string streamingAssetsPath;
    }

    public static class Engine
    {
        public static List<GameObject> Scene = new();

        internal static IEnumerable<T> Of<T>(IEnumerable<GameObject> objects) => objects.SelectMany(g => g.components).OfType<T>();

        /// <summary>
        /// Only non-public methods are found, while Unity also calls public message methods; Awake
        /// is never sent.
        /// </summary>
        internal static void Send(Behaviour behaviour, string message) => behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);

        static List<Behaviour> Active() => Of<Behaviour>(Scene).Where(b => b.Active).ToList();

        public static void Frame()
        {
            for (Behaviour fresh; (fresh = Active().Find(b => !b.started)) != null;)
            {
                fresh.started = true;
                fresh.Notify();
                Send(fresh, "Start");
            }
            Active().ForEach(b => Send(b, "Update"));
            Active().ForEach(b => Send(b, "LateUpdate"));
        }

        public static void Quit()
        {
            var started = Of<Behaviour>(Scene).Where(b => b.started).ToList();
            started.ForEach(b => b.enabled = false);
            started.ForEach(b => Send(b, "OnDestroy"));
            Scene.Clear();
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent { BeforeSkybox, AfterForwardOpaque }

    public enum MeshTopology { Points }

    public class CommandBuffer
    {
        public string name;
        public List<(Material material, int vertexCount)> draws = new();

        public void DrawProcedural(Matrix4x4 matrix, Material material, int shaderPass, MeshTopology topology, int vertexCount, int instanceCount) => draws.Add((material, vertexCount));
        public void DrawRenderer(MeshRenderer renderer, Material material, int submeshIndex) => draws.Add((material, 0));
        public void Clear() => draws.Clear();
    }
}

namespace UnityEngine.Video
{
    // Decodes nothing
    public class VideoPlayer : Behaviour
    {
        public string url;
        public long frame = -1;

        public void Play() => frame = 0;

        void Update() => frame += frame < 0 ? 0 : 1;
    }
}
