// Stand-in for the Unity engine, written from the game's calls (not Unity's code): objects, components,
// prefabs, scenes and the frame that sends the scripts their messages. See shared/engine-standin.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);
        /// <summary>
        /// Only a GameObject is destroyed in this stub: for a component the cast gives null and
        /// nothing happens, unlike Unity, which removes that component.
        /// </summary>
        public static void Destroy(Object o) => Engine.Later(() => Engine.DestroyNow(o as GameObject));
        public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal string sceneName = Engine.SceneForNew; // null for a prefab
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        internal bool Live => sceneName != null && !destroyed && activeInHierarchy;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (Live) Engine.Enable(c, true);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null && child.gameObject.activeSelf) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SetActive(bool value)
        {
            bool was = Live;
            active = value;
            if (was != Live) Engine.Toggle(this, Live);
        }

        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.Live && g.name == name);

        // moves this object and its children into a scene (or out of every scene), enabling what comes alive
        internal void MoveTo(string scene)
        {
            bool was = Live;
            foreach (var g in Engine.Tree(this)) g.sceneName = scene;
            if (was != Live) Engine.Toggle(this, Live);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.Live) Engine.Send(this, value ? "OnEnable" : "OnDisable", true);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is sent to the new instance in this stub, unlike Unity's
        /// CreateInstance, which calls both.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Parent scale is ignored in this stub, unlike Unity, where a parent's scale also
            // scales the child's world position.
            get => parent ? parent.position + parent.rotation * localPosition : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Transform parent => _parent;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (p) gameObject.MoveTo(p.gameObject.sceneName);
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// The attribute has no effect in this stub, unlike Unity, which adds the required components
    /// when the script is added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type a, Type b = null) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }

    // The host's side of the stand-in: what the editor and the player loop do. The example drives it.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<string> loaded = new List<string>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static List<Action> endOfFrame = new List<Action>();
        static string active, building;
        static bool inFrame, makingPrefab;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static string SceneForNew => makingPrefab ? null : building ?? active;

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        // objects made by make belong to no scene: they never run and only serve Instantiate
        public static GameObject Prefab(Func<GameObject> make)
        {
            makingPrefab = true;
            try { return make(); }
            finally { makingPrefab = false; }
        }

        /// <summary>
        /// No LateUpdate is sent, and FixedUpdate runs exactly once each frame in this stub, unlike
        /// Unity, which sends LateUpdate after Update and runs FixedUpdate zero or more times per
        /// frame on a fixed timestep.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            Starts();
            Call("FixedUpdate");
            Physics.Step();
            Starts();
            Call("Update");
            foreach (var a in Live<Animator>()) a.Tick();
            inFrame = false;
            var work = endOfFrame.ToList();
            endOfFrame.Clear();
            work.ForEach(w => w());
            Input.NextFrame();
        }

        internal static void Later(Action a)
        {
            if (inFrame) endOfFrame.Add(a);
            else a();
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(g => g.Live).SelectMany(g => g.components).OfType<T>().ToList();

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

        static void Starts()
        {
            foreach (var m in Live<MonoBehaviour>())
            {
                if (!m.started && m.enabled && m.gameObject.Live)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
        }

        static void Call(string message)
        {
            foreach (var b in Live<Behaviour>()) Send(b, message);
        }

        internal static void Toggle(GameObject g, bool on)
        {
            foreach (var c in g.components.ToList()) Enable(c, on);
            foreach (Transform t in g.transform)
            {
                if (t.gameObject.activeSelf) Toggle(t.gameObject, on);
            }
        }

        internal static void Enable(Component c, bool on)
        {
            if (on && c is MonoBehaviour m && !m.awake)
            {
                m.awake = true; // once, when first active, even if disabled
                Send(m, "Awake", true);
            }
            if (c is Behaviour b && b.enabled) Send(b, on ? "OnEnable" : "OnDisable", true);
        }

        internal static void SendToObject(GameObject g, string message, params object[] args)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList()) Send(b, message, false, args);
        }

        // a message reaches enabled components of active scene objects, found by name on the class or a base class
        internal static void Send(Behaviour b, string message, bool evenIfOff = false, params object[] args)
        {
            if (!evenIfOff && !(b.enabled && b.gameObject.Live)) return;
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e); // as in Unity, a failing script is reported and the frame goes on
            }
        }

        internal static void DestroyNow(GameObject g)
        {
            if (!g) return;
            if (g.Live) Toggle(g, false);
            g.transform.SetParent(null);
            foreach (var o in Tree(g))
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
        }

        internal static void Load(string name, bool additive) => Later(() =>
        {
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (!additive)
            {
                loaded.ToList().ForEach(Unload);
                active = name;
            }
            loaded.Add(name);
            building = name;
            try { build(); }
            finally { building = null; }
        });

        internal static void Unload(string name)
        {
            objects.Where(g => g.sceneName == name && !g.transform.parent).ToList().ForEach(DestroyNow);
            loaded.Remove(name);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            makingPrefab = true;
            GameObject copy;
            try { copy = Copy(original, null, map); }
            finally { makingPrefab = false; }
            copy.name += "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            copy.MoveTo(building ?? active);
            return copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer };
            g.SetActive(o.activeSelf);
            map[o] = g;
            foreach (var c in o.components)
            {
                map[c] = c.GetType() == typeof(Transform) ? g.transform : g.Add((Component)Activator.CreateInstance(c.GetType()));
            }
            g.transform.SetParent(parent, false);
            foreach (Transform t in o.transform) Copy(t.gameObject, g.transform, map);
            return g;
        }

        // copies what Unity serializes: public or [SerializeField] fields, not [NonSerialized] ones
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList list)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.loaded.Count;
        public static Scene GetSceneAt(int i) => new Scene { name = Engine.loaded[i] };
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => Engine.Load(name, mode == LoadSceneMode.Additive);
        /// <summary>
        /// Returns nothing in this stub, unlike Unity, whose UnloadSceneAsync returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadSceneAsync(string name) => Engine.Later(() => Engine.Unload(name));
    }
}
