// A stand-in for the Unity engine (not the engine): Object, GameObject, Component, MonoBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal readonly int m_id = ++s_nextId;
        internal bool m_destroyed;
        internal bool m_pendingDestroy;
        string m_name = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && m_destroyed); }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Clones a GameObject, or a component's GameObject returning the clone's matching component.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject) return Engine.Instantiate((GameObject)(Object)original)[original] as T;
            if (original is Component) return Engine.Instantiate(((Component)(Object)original).gameObject)[original] as T;
            // Only GameObjects and Components can be cloned; any other Object throws, unlike
            // Unity, which can also clone assets such as ScriptableObjects.
            throw new ArgumentException("Instantiate: only a GameObject or a Component can be cloned here");
        }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void DestroyObject(Object obj) { Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component ? ((Component)target).gameObject : target as GameObject;
            // A component or a child object marks its whole root as kept, unlike Unity, which
            // applies DontDestroyOnLoad only to root objects and warns for others.
            if (g != null) g.transform.root.gameObject.m_kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_template;
        internal bool m_kept;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_transform = (Transform)AddRaw(typeof(Transform));
            Engine.s_objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake runs here, on activation; no OnEnable or OnDisable is sent, unlike Unity,
            // which sends them on each switch.
            m_active = value;
            if (value) Engine.AwakeTree(this);
        }

        /// <summary>Adds without running Awake (for cloning); a RectTransform replaces the Transform, and a
        /// Graphic brings one, as the engine requires.</summary>
        internal Component AddRaw(Type type)
        {
            if (type == typeof(Transform) && m_transform != null) return m_transform;
            if (type == typeof(RectTransform) && m_transform != null)
            {
                if (m_transform is RectTransform) return m_transform;
                RectTransform rt = new RectTransform();
                rt.m_gameObject = this;
                m_transform.MoveTo(rt);
                m_components[0] = rt;
                m_transform = rt;
                return rt;
            }
            if (typeof(UI.Graphic).IsAssignableFrom(type)) AddRaw(typeof(RectTransform));
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            Component c = AddRaw(componentType);
            Engine.AwakeTree(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T && !c.m_destroyed) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (c is T && !c.m_destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        /// <summary>The first live object with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.s_objects)
                if (g.name == name && Engine.IsLive(g)) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }
        internal override string GetName() { return m_gameObject.name; }
        internal override void SetName(string value) { m_gameObject.name = value; }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
    }

    /// <summary>The engine finds Awake, Start, Update, OnGUI, OnDestroy, OnApplicationQuit and
    /// OnTriggerEnter by name, whatever their access.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
