// A stand-in for the game engine (UnityEngine), not the engine: the host's side (scenes, messages, the
// frame, Instantiate and Destroy), plus Time, Screen, Application, Debug and SceneManager.
// Members marked HOST are the host's, for the example and the tests; the scripts call none of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<GameObject> ToDestroy = new List<GameObject>();
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static bool _loading;
        internal static string nextScene;

        /// <summary>HOST: the name of the loaded scene.</summary>
        public static string SceneName { get; private set; }

        /// <summary>HOST: set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>HOST: the code that builds a scene; it creates objects and sets their serialized fields.</summary>
        public static void Register(string sceneName, Action build) => Builders[sceneName] = build;

        internal static bool HasScene(string sceneName) => Builders.ContainsKey(sceneName);

        /// <summary>HOST: makes the object a prefab asset: no messages, never found, only instantiated.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.asset = true;
            return go;
        }

        /// <summary>HOST: sets a field the way the engine's loader sets a serialized one.</summary>
        public static void Set(object target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, Declared);
                if (info == null)
                    continue;
                info.SetValue(target, value);
                return;
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>HOST: the active objects of the loaded scene, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(go => InScene(go) && go.activeInHierarchy).ToList();

        /// <summary>HOST: an object's components.</summary>
        public static IReadOnlyList<Component> Components(GameObject go) => go.components;

        /// <summary>HOST: destroys the loaded scene, builds the named one, then wakes its active objects.</summary>
        public static void Load(string sceneName)
        {
            foreach (var go in objects.ToList())
                if (go.transform.parent is null && InScene(go))
                    DestroyNow(go);
            objects.Clear();
            Behaviours.Clear();
            ToDestroy.Clear();
            SceneName = sceneName;
            _loading = true;
            try
            {
                Builders[sceneName]();
            }
            finally
            {
                _loading = false;
            }

            foreach (var go in objects.ToList())
                if (InScene(go) && go.activeInHierarchy)
                    Wake(go, true);
        }

        /// <summary>
        /// HOST: one frame: Start where due, the host's UI event (a button's click) if any, Update, the
        /// destroys asked for, a scene load asked for, then the frame's input is cleared. Returns whether
        /// a scene was loaded.
        /// </summary>
        public static bool Frame(Action uiEvent = null)
        {
            foreach (var mb in Behaviours.ToList())
            {
                if (mb.started || !mb.awake || !Running(mb))
                    continue;
                mb.started = true;
                Send(mb, "Start");
            }

            uiEvent?.Invoke();

            foreach (var mb in Behaviours.ToList())
                if (mb.started && Running(mb))
                    Send(mb, "Update");

            while (ToDestroy.Count > 0)
            {
                var go = ToDestroy[0];
                ToDestroy.RemoveAt(0);
                DestroyNow(go);
            }

            var scene = nextScene;
            nextScene = null;
            if (scene != null)
                Load(scene);
            Input.EndFrame();
            return scene != null;
        }

        private static bool Running(MonoBehaviour mb) => mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && InScene(mb.gameObject);

        private static bool InScene(GameObject go)
        {
            var root = go.transform;
            while (root.parent != null)
                root = root.parent;
            return !go.destroyed && !root.gameObject.asset;
        }

        // The method the class itself declares, or else the nearest base class's, whatever its access.
        internal static void Send(MonoBehaviour mb, string message)
        {
            var key = (mb.GetType(), message);
            if (!Messages.TryGetValue(key, out var method))
            {
                for (var type = mb.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, Declared, null, Type.EmptyTypes, null);
                Messages[key] = method;
            }

            try
            {
                method?.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError($"{mb.name}: {e.InnerException?.GetType().Name}: {e.InnerException?.Message}");
            }
        }

        private static void Wake(GameObject go, bool onlyNew = false)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!onlyNew || !mb.awake)
                    Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awake)
            {
                mb.awake = true;
                Send(mb, "Awake");
            }

            if (mb.enabled && !mb.destroyed)
                Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (_loading || !InScene(go))
                return;
            foreach (var active in go.ActiveTree().ToList())
                Wake(active);
        }

        internal static void Deactivate(GameObject go)
        {
            if (_loading || !InScene(go))
                return;
            foreach (var mb in go.ActiveTree().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
                if (mb.awake && mb.enabled)
                    Send(mb, "OnDisable");
        }

        internal static Component Add(GameObject go, Type type)
        {
            var component = Attach(go, type);
            if (component is MonoBehaviour mb && !_loading && InScene(go) && go.activeInHierarchy)
                Wake(mb);
            return component;
        }

        // A new component on the object, with no message.
        private static Component Attach(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            go.components.Add(component);
            if (component is MonoBehaviour mb)
                Behaviours.Add(mb);
            return component;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            if (parent is null)
                copy.transform.localPosition = original.transform.position;
            foreach (var pair in map)
                if (pair.Value is Component component)
                    component.CopyFrom((Component)pair.Key, value => Remap(value, map));
            if (copy.activeInHierarchy)
                Activate(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeSelf = source.activeSelf };
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components.Skip(1))
                map[component] = Attach(go, component.GetType());

            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // A reference into the copied tree, also inside a list or an array, points to its copy.
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (var i = 0; i < array.Length; i++)
                        newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                        newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        // Public fields and [SerializeField] ones, of values, strings, engine objects, or lists and arrays of them.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(Declared))
                    if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))) && Serializable(field.FieldType))
                        yield return field;
        }

        private static bool Serializable(Type type) =>
            type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) ||
            (type.IsArray && Serializable(type.GetElementType())) ||
            (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]));

        internal static void DestroyLater(Object o)
        {
            if (o)
                ToDestroy.Add((GameObject)o);
        }

        // OnDisable and OnDestroy for the object, then its children, then it counts as null.
        internal static void DestroyNow(Object o)
        {
            if (!o)
                return;
            var go = (GameObject)o;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awake)
                    continue;
                if (mb.enabled && go.activeInHierarchy)
                    Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }

            foreach (var child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            go.destroyed = true;
            foreach (var component in go.components)
                component.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
            Behaviours.RemoveAll(mb => ReferenceEquals(mb.gameObject, go));
        }
    }

    public static class Time
    {
        /// <summary>The frame's length in seconds; the host sets it.</summary>
        public static float deltaTime { get; set; }
    }

    public static class Screen
    {
        /// <summary>In pixels; the host sets them.</summary>
        public static int width { get; set; }

        public static int height { get; set; }
    }

    public static class Application
    {
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (Host.HasScene(sceneName))
                Host.nextScene = sceneName;
            else
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded: no builder has that name.");
        }
    }
}
