// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object tree and messages, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object u ? this == u : o is null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destruction happens at once in this stub, with OnDisable, OnDestroy and removal from the
        /// tree all before Destroy returns, unlike Unity, which waits until after the current
        /// frame's update loop to destroy the object.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go) go.DestroyTree();
            else if (o is Component c) c.DestroyComponent();
            else o.destroyed = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && c is Behaviour b) b.Wake();
            return c;
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return transform.ChildComponents<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.ChildComponents<T>(includeInactive); }

        public void SetActive(bool value)
        {
            if (value == active) return;
            var before = transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToList();
            active = value;
            foreach (var t in transform.Subtree())
            {
                bool now = t.gameObject.activeInHierarchy, was = before.Contains(t);
                if (now == was) continue;
                foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (now) b.Wake(); else b.Sleep();
                }
            }
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (var root in all.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]).ToList())
            {
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1)
                return all.FirstOrDefault(g => g.name == path && g.activeInHierarchy);
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

        internal void DestroyTree()
        {
            transform.SetParent(null);
            foreach (var t in transform.Subtree().ToList())
            {
                foreach (var c in t.gameObject.components.Skip(1).ToList()) c.DestroyComponent();
                t.gameObject.destroyed = t.destroyed = true;
                all.Remove(t.gameObject);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return transform.ChildComponents<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.ChildComponents<T>(includeInactive); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        internal virtual void DestroyComponent()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, live;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken) return;
                if (value && gameObject.activeInHierarchy) Enable();
                else if (!value && live) Disable();
            }
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Message("Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (isEnabled) Enable();
        }
        internal void Sleep()
        {
            if (live) Disable();
            if (this is MonoBehaviour m) m.StopAllCoroutines();
        }
        void Enable() { live = true; Message("OnEnable"); }
        void Disable() { live = false; Message("OnDisable"); }

        internal override void DestroyComponent()
        {
            if (live) Disable();
            Message("OnDestroy");
            base.DestroyComponent();
            if (this is MonoBehaviour m) { m.StopAllCoroutines(); m.CancelInvoke(); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }
        internal object Message(string name, params object[] args)
        {
            MethodInfo m = Method(GetType(), name);
            if (m == null) return null;
            object[] pass = m.GetParameters().Length == 0 ? null : args;
            try { return m.Invoke(this, pass); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string method, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = method, due = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string method, float time, float repeatRate) { Host.invokes.Add(new Host.Invocation { owner = this, method = method, due = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string method) { Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == method); }
        public bool IsInvoking(string method) { return Host.invokes.Any(i => i.owner == (object)this && i.method == method); }
        public bool IsInvoking() { return Host.invokes.Any(i => i.owner == (object)this); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string method) { var c = StartCoroutine((IEnumerator)Message(method)); c.method = method; return c; }
        public void StopAllCoroutines() { foreach (var c in Host.coroutines.Where(c => c.owner == (object)this)) c.done = true; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The min and max arguments are dropped in this stub, unlike Unity, whose RangeAttribute keeps
    /// them in public min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// The menu name is dropped in this stub, unlike Unity, which keeps it in the attribute's
    /// menuItem field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
