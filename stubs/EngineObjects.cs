// Plain stand-in of the engine (UnityEngine): objects, game objects, components, transforms,
// behaviours and scriptable objects, with the engine's life cycle (Awake, OnEnable, OnDisable,
// OnDestroy) and Instantiate cloning a hierarchy with its components' field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // As in the engine, a destroyed object compares equal to null and is false.
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equals only matches the same reference, so a destroyed object's Equals(null) is false in
        /// this stub, while in Unity it is true, as with ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// The type appears by its short name here; Unity shows the full name, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Host.Clone(original, (position, rotation));

        public static void Destroy(Object obj) => Host.Destroy(obj);

        /// <summary>
        /// Only components of active scene objects are searched, so
        /// FindObjectsOfType&lt;GameObject&gt;() and loaded scriptable objects give an empty array
        /// here, whereas Unity returns them.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Host.Call(so, "Awake");
            Host.Call(so, "OnEnable");
            return so;
        }

        // A copy with the same field values, as the editor makes when it copies an asset.
        internal ScriptableObject Copy() => (ScriptableObject)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Host.buildingAsset;
            components.Add(new Transform { gameObject = this });
            if (!isAsset) Host.Scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
        /// in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Subtree().Where(g => g.activeInHierarchy).ToList();
            active = value;
            var after = Subtree().Where(g => g.activeInHierarchy).ToList();
            foreach (var g in before.Except(after)) Host.Deactivated(g);
            foreach (var g in after.Except(before)) Host.Activated(g);
        }

        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Subtree()));

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            var args = value == null ? new object[0] : new[] { value };
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) received |= Host.Call(c, methodName, args);
            if (!received)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also takes a path such as "Parent/Child" and
        /// walks the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            c.Reset();
            return c;
        }

        internal virtual void Reset() { }

        // Built-in components' own work in each frame (movement, playback).
        internal virtual void Tick(float dt) { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform GetChild(int i) => children[i];

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformDirection(Vector3 v) => rotation * v;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void Translate(Vector3 v, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * v : v;

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) =>
            Rotate(Quaternion.Euler(x, y, z), relativeTo);

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) =>
            Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);

        void Rotate(Quaternion q, Space relativeTo) =>
            rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal int yieldedFrame;
        internal float resumeAt;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void Reset() => coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Host.Method(GetType(), methodName, value == null ? 0 : 1);
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }

        // As in the engine, only coroutines started by name stop by name.
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.methodName == methodName)) c.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
        }

        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
    }
}
