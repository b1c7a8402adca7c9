// Stand-in for the Unity engine: game objects, their components and the scripts on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = (original as GameObject).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        /// <summary>
        /// Copies a GameObject with its children and their components, field values as they are;
        /// the copy is in the scene and takes part in the frame from then on.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            int first = Engine.objects.Count;
            GameObject copy = GameObject.Copy(original as GameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awake(first);
            return copy as T;
        }

        /// <summary>
        /// Removes the object with its children at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj as GameObject);

        public static void DontDestroyOnLoad(Object target) => (target as GameObject).root.kept = true;

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Live().SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray<Object>();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A prefab and its children are outside the scene: they get no calls and are not found.
        /// </summary>
        internal bool prefab;
        internal bool kept;
        internal bool destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;

        internal bool inScene => !root.prefab && !destroyed;

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A RectTransform takes the place of the object's Transform, as on a UI object; add it
        /// before the object gets a parent or children.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform t) {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.components.Clear();
            foreach (Component c in source.components) {
                copy.components.Add(c.CopyFor(copy));
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            foreach (Transform child in source.transform.children) {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        internal void Remove()
        {
            transform.parent?.children.Remove(transform);
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            destroyed = true;
            foreach (Transform child in transform.children) {
                child.gameObject.MarkDestroyed();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }

        public Vector3 position {
            get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        /// <summary>
        /// The rotation applied to (1, 0, 0); set, the object turns the shortest way so that its
        /// right points along the value.
        /// </summary>
        public Vector3 right {
            get => rotation * new Vector3(1, 0, 0);
            set {
                float length = value.magnitude;
                if (length == 0) {
                    return;
                }
                Vector3 d = value * (1 / length);
                float w = 1 + d.x;
                float n = (float)Math.Sqrt(w * w + d.y * d.y + d.z * d.z);
                // Pointing straight back is half a turn about y.
                rotation = n < 1e-6f ? new Quaternion(0, 1, 0, 0) : new Quaternion(0, -d.z / n, d.y / n, w / n);
            }
        }

        /// <summary>
        /// Keeps the world position and rotation, as the engine does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.GetEnumerator();

        /// <summary>
        /// Turns about the object's own axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now and goes on with it in later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A box along the world axes at its object's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y
                && Math.Abs(d.z) * 2 < size.z + other.size.z;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }
}
