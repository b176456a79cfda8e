// A stand-in for the game engine (UnityEngine), not the engine: objects, components and the hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        // The engine's null rule: a destroyed object counts as null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static GameObject Instantiate(GameObject original) => Host.Clone(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent) => Host.Clone(original, parent);

        public static void Destroy(Object o) => Host.DestroyLater(o);

        public static void DestroyImmediate(Object o) => Host.DestroyNow(o);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.SceneObjects().SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.InChildren().OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            // Unity's GetComponentInParent returns only components on active GameObjects by
            // default; this stub checks every ancestor, active or not.
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (found != null)
                    return found;
            }

            return default;
        }

        // What Instantiate copies from the original component.
        internal virtual void CopyFrom(Component source, System.Func<object, object> remap) { }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awake && !destroyed && gameObject.activeInHierarchy)
                    Host.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        internal override void CopyFrom(Component source, System.Func<object, object> remap) =>
            isEnabled = ((Behaviour)source).isEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal override void CopyFrom(Component source, System.Func<object, object> remap)
        {
            base.CopyFrom(source, remap);
            foreach (var field in Host.SerializedFields(GetType()))
                field.SetValue(this, remap(field.GetValue(source)));
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            if (!value && activeInHierarchy)
                Host.Deactivate(this);
            activeSelf = value;
            if (value && activeInHierarchy)
                Host.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)Host.Add(this, typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => InChildren().OfType<T>().FirstOrDefault();

        // This object's components, then those of its active children, depth first.
        internal IEnumerable<Component> InChildren() =>
            components.Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.InChildren()));

        // This object and the children that are active under it: what activating it wakes.
        internal IEnumerable<GameObject> ActiveTree() =>
            new[] { this }.Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.ActiveTree()));
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        /// <summary>
        /// Unlike Unity, the parent's rotation and scale play no part: world position is just the
        /// sum of local positions up the chain, so a parent at (2, 0, 0) and a local (1, 1, 0) give
        /// (3, 1, 0).
        /// </summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        // Keeps the world position.
        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) => localPosition += translation;
    }
}
