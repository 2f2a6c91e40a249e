// Stand-in for Unity's engine (UnityEngine), which no registry serves: only the members that src/ calls,
// behaving as Unity does so that the scripts run. The scene is the objects held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool IsDestroyed => destroyed;

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.IsDestroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Destroy is done at once here, as DestroyImmediate.
        public static void Destroy(Object obj)
        {
            // Only components and game objects are destroyed here; any other Object, such as a
            // Material, is left as it is, whereas Unity destroys it.
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.Kill();
            }
            else if (obj is GameObject gameObject)
            {
                gameObject.transform.Attach(null);
                gameObject.Kill();
            }
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        // The stand-in loads no scenes.
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Inactive objects are included here, unlike Unity, which leaves them out by default.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            GameObject.all.SelectMany(i => i.components).Where(type.IsInstanceOfType).ToArray();

        /// <summary>
        /// The copy keeps the original's name, while Unity appends (Clone); only GameObjects can be
        /// copied here.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy();
            foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>()) behaviour.Wake();
            return copy;
        }

        internal virtual void Kill() => destroyed = true;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) foreach (var behaviour in GetComponentsInChildren<MonoBehaviour>()) behaviour.Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Components on inactive children are returned here too; Unity skips them unless
        /// includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(i => i.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var gameObject = new GameObject(type.ToString());
            // The filter gets no mesh here, while Unity's primitive carries a cube mesh.
            gameObject.AddComponent<MeshFilter>();
            gameObject.AddComponent<MeshRenderer>().material = new Material();
            gameObject.AddComponent<BoxCollider>();
            return gameObject;
        }

        internal GameObject Copy()
        {
            var copy = new GameObject(name) { active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (var component in components.Skip(1)) copy.components.Add(component.CopyTo(copy));
            foreach (var child in transform.children) child.gameObject.Copy().transform.Attach(copy.transform);
            return copy;
        }

        internal override void Kill()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (var component in components.ToArray()) component.Kill();
            base.Kill();
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool IsDestroyed => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform i = transform; i != null; i = i.parent)
            {
                T component = i.GetComponent<T>();
                if (component != null) return component;
            }
            return default;
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            // Fields are copied shallowly, so references still point into the original's
            // hierarchy; Unity redirects references within the copied hierarchy to the copies.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        private bool awake;

        // Unity calls Awake, then Start, once the object is active.
        internal void Wake()
        {
            if (awake || !gameObject.activeInHierarchy) return;
            awake = true;
            Call("Awake");
            // Start runs right after Awake here, while Unity waits until before the object's first
            // Update.
            Call("Start");
        }

        internal override void Kill()
        {
            if (awake) Call("OnDestroy");
            base.Kill();
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awake = false;
            return copy;
        }

        private void Call(string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, flags, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    // Parents' rotation and scale are not applied; a rotation is kept as its Euler angles.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        private Vector3 origin => parent == null ? Vector3.zero : parent.position;
        public Vector3 position { get => origin + localPosition; set => localPosition = value - origin; }
        public Quaternion localRotation { get => new Quaternion { euler = eulerAngles }; set => eulerAngles = value.euler; }
        /// <summary>
        /// An empty value here, not the transform's matrix as in Unity.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => default;

        // Vector3.up turned by eulerAngles in Unity's order: Z, then X, then Y.
        public Vector3 up
        {
            get
            {
                const float radians = MathF.PI / 180;
                var rotation = System.Numerics.Quaternion.CreateFromYawPitchRoll(eulerAngles.y * radians, eulerAngles.x * radians, eulerAngles.z * radians);
                var turned = System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitY, rotation);
                return new Vector3(turned.X, turned.Y, turned.Z);
            }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }
}
