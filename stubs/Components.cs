// Stand-in for the Unity engine, written from the game's calls (not Unity's code): the built-in components.
// Nothing is drawn or played: renderers keep their data, audio does nothing, the animator keeps its parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class MeshRenderer : Component
    {
        // how far from the main camera, on the ground plane, a renderer counts as seen
        public static float visibleDistance = 30f;

        [SerializeField]
        Material shared;
        bool instanced;

        // as in Unity, reading it gives this renderer its own copy
        public Material material
        {
            get
            {
                if (!instanced && shared != null)
                {
                    // Unity appends " (Instance)" to the copy's name and copies every property;
                    // this copy keeps the name and copies only the color.
                    shared = new Material(shared);
                    instanced = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                instanced = false;
            }
        }

        /// <summary>
        /// Unity reports whether any camera renders it; here it is a ground-plane distance test
        /// against the main camera, and false when there is no main camera.
        /// </summary>
        public bool isVisible
        {
            get
            {
                Camera camera = Camera.main;
                Vector3 d = camera ? transform.position - camera.transform.position : Vector3.zero;
                return camera && new Vector3(d.x, 0, d.z).magnitude <= visibleDistance;
            }
        }
    }

    public class LineRenderer : Component
    {
        [SerializeField]
        Vector3[] positions = new Vector3[2];
        public Material material;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetPositions(Vector3[] newPositions) => positions = (Vector3[])newPositions.Clone();
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }
        public void Stop() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly List<(float time, string message)> due = new List<(float, string)>();
        [SerializeField]
        List<(string trigger, float time, string message)> events = new List<(string, float, string)>();

        public static int StringToHash(string name) => name.Aggregate(17, (h, c) => h * 31 + c);

        // host: an animation clip's event, sent to this object's scripts a time after the trigger fires
        public void AddEvent(string trigger, float time, string message) => events.Add((trigger, time, message));

        public void SetTrigger(string name)
        {
            // The trigger stays set here until overwritten, whereas in Unity a transition consumes
            // it.
            parameters[StringToHash(name)] = true;
            due.AddRange(events.Where(e => e.trigger == name).Select(e => (e.time, e.message)));
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => parameters.TryGetValue(id, out var v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => parameters.TryGetValue(StringToHash(name), out var v) ? (float)v : 0f;

        internal void Tick()
        {
            for (int i = 0; i < due.Count; i++) due[i] = (due[i].time - Time.deltaTime, due[i].message);
            foreach (var e in due.Where(e => e.time <= 0).ToList())
            {
                due.Remove(e);
                Engine.SendToObject(gameObject, e.message);
            }
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        // no nav mesh: the agent goes where it is moved
        public void Move(Vector3 offset) => transform.position += offset;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        /// <summary>
        /// Unity picks by the Navigation setting, by default from on-screen positions; here only
        /// active siblings under the same parent count, in child order.
        /// </summary>
        public Selectable FindSelectableOnLeft() => Sibling(-1);
        public Selectable FindSelectableOnRight() => Sibling(1);

        // the nearest active selectable sibling that way
        Selectable Sibling(int step)
        {
            Transform p = transform.parent;
            for (int i = p ? p.children.IndexOf(transform) + step : -1; i >= 0 && i < p.childCount; i += step)
            {
                Selectable s = p.GetChild(i).GetComponent<Selectable>();
                if (s && s.gameObject.activeSelf) return s;
            }
            return null;
        }
    }

    public class Button : Selectable { }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>
        /// Unity also sends OnDeselect to the old selection; here only the new one gets OnSelect.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            currentSelectedGameObject = selected;
            if (selected) selected.components.OfType<ISelectHandler>().ToList().ForEach(h => h.OnSelect(new BaseEventData()));
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
