// A stand-in for the Unity engine (not the engine): the scene, lifecycle calls, cloning and destroying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Object> s_pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static string s_pendingLoad;
        static HashSet<long> s_contacts = new HashSet<long>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static GameObject Root(GameObject g) { return g.m_transform.root.gameObject; }

        /// <summary>In the scene, active in the hierarchy and not part of a prefab template.</summary>
        internal static bool IsLive(GameObject g)
        {
            return !g.m_destroyed && g.activeInHierarchy && !Root(g).m_template;
        }

        internal static void Reset()
        {
            foreach (GameObject g in s_objects)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components) c.m_destroyed = true;
            }
            s_objects.Clear();
            s_pendingDestroy.Clear();
            s_scenes.Clear();
            s_pendingLoad = null;
            s_contacts = new HashSet<long>();
        }

        // ---- lifecycle ----

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            s_methods[key] = found;
            return found;
        }

        /// <summary>Calls the method if the behaviour has it; an exception is logged, as the engine does.</summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        /// <summary>Awake, once, on every behaviour of the live part of this subtree.</summary>
        internal static void AwakeTree(GameObject g)
        {
            if (!IsLive(g)) return;
            foreach (Component c in g.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_awoken || mb.m_destroyed || !IsLive(g)) continue;
                mb.m_awoken = true;
                Call(mb, "Awake");
            }
            foreach (Transform child in g.m_transform.m_children.ToArray()) AwakeTree(child.gameObject);
        }

        /// <summary>The behaviours of live objects, not being destroyed, in creation order.</summary>
        internal static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in s_objects)
                if (IsLive(g) && !g.m_pendingDestroy)
                    foreach (Component c in g.m_components)
                        if (c is MonoBehaviour && !c.m_destroyed && !c.m_pendingDestroy) list.Add((MonoBehaviour)c);
            return list;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_destroyed && !mb.m_pendingDestroy && !mb.gameObject.m_pendingDestroy && IsLive(mb.gameObject);
        }

        internal static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                List<MonoBehaviour> todo = LiveBehaviours().FindAll(mb => mb.m_awoken && !mb.m_started);
                if (todo.Count == 0) return;
                foreach (MonoBehaviour mb in todo)
                {
                    if (mb.m_started || !Runs(mb)) continue;
                    mb.m_started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.m_started && Runs(mb)) Call(mb, name);
        }

        // ---- triggers ----

        internal static void RunTriggers()
        {
            // Any two live BoxColliders on different objects raise OnTriggerEnter when they
            // overlap, with no isTrigger or Rigidbody check, unlike Unity, which needs one of the
            // pair to be a trigger and one to have a Rigidbody.
            List<BoxCollider> cols = new List<BoxCollider>();
            foreach (GameObject g in s_objects)
                if (IsLive(g) && !g.m_pendingDestroy)
                    foreach (Component c in g.m_components)
                        if (c is BoxCollider && !c.m_destroyed) cols.Add((BoxCollider)c);
            HashSet<long> now = new HashSet<long>();
            List<BoxCollider[]> enters = new List<BoxCollider[]>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    BoxCollider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    long key = ((long)Math.Min(a.m_id, b.m_id) << 32) | (uint)Math.Max(a.m_id, b.m_id);
                    now.Add(key);
                    if (!s_contacts.Contains(key)) enters.Add(new BoxCollider[] { a, b });
                }
            s_contacts = now;
            foreach (BoxCollider[] p in enters)
            {
                SendTrigger(p[0], p[1]);
                SendTrigger(p[1], p[0]);
            }
        }

        static void SendTrigger(BoxCollider to, BoxCollider other)
        {
            if (to.m_destroyed || other.m_destroyed) return;
            foreach (Component c in to.gameObject.m_components.ToArray())
                if (c is MonoBehaviour && Runs((MonoBehaviour)c)) Call((MonoBehaviour)c, "OnTriggerEnter", other);
        }

        /// <summary>
        /// Only the x and y extents are compared, so z never keeps two boxes apart, unlike Unity,
        /// which tests BoxColliders in three dimensions.
        /// </summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 pa = a.WorldCenter(), pb = b.WorldCenter(), sa = a.WorldSize(), sb = b.WorldSize();
            return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y;
        }

        // ---- destroying and loading ----

        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            obj.m_pendingDestroy = true;
            s_pendingDestroy.Add(obj);
        }

        internal static void FlushDestroys()
        {
            while (s_pendingDestroy.Count > 0)
            {
                Object[] list = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        static void Subtree(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform t in g.m_transform.m_children) Subtree(t.gameObject, into);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            GameObject g = o as GameObject;
            if (g == null)
            {
                MonoBehaviour mb = o as MonoBehaviour;
                if (mb != null && mb.m_awoken) Call(mb, "OnDestroy");
                o.m_destroyed = true;
                if (o is Component && !(o is Transform)) ((Component)o).gameObject.m_components.Remove((Component)o);
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Subtree(g, tree);
            foreach (GameObject x in tree)
                foreach (Component c in x.m_components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed) Call((MonoBehaviour)c, "OnDestroy");
            if (g.m_transform.m_parent != null) g.m_transform.m_parent.m_children.Remove(g.m_transform);
            g.m_transform.m_parent = null;
            foreach (GameObject x in tree)
            {
                x.m_destroyed = true;
                foreach (Component c in x.m_components) c.m_destroyed = true;
                s_objects.Remove(x);
            }
        }

        internal static void LoadNow(string name)
        {
            Action builder;
            if (!s_scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded: no builder registered");
                return;
            }
            foreach (GameObject g in s_objects.ToArray())
                if (!g.m_destroyed && g.m_transform.m_parent == null && !g.m_template && !g.m_kept) DestroyNow(g);
            s_contacts.Clear();
            builder();
            FlushDestroys();
        }

        // ---- cloning ----

        /// <summary>Clones the tree; returns the map from each original object/component to its clone.</summary>
        internal static Dictionary<Object, Object> Instantiate(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Shell(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
            AwakeTree(clone);
            return map;
        }

        static GameObject Shell(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            if (src.m_transform is RectTransform) g.AddRaw(typeof(RectTransform));
            g.m_active = src.m_active;
            g.m_transform.CopyValues(src.m_transform);
            if (parent != null) { g.m_transform.m_parent = parent; parent.m_children.Add(g.m_transform); }
            map[src] = g;
            map[src.m_transform] = g.m_transform;
            foreach (Component c in src.m_components)
                if (!(c is Transform) && !c.m_destroyed) map[c] = g.AddRaw(c.GetType());
            foreach (Transform child in src.m_transform.m_children) Shell(child.gameObject, g.m_transform, map);
            return g;
        }

        static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            // Every instance field of any access is copied, down to the core classes, unlike
            // Unity's Instantiate, which copies only serialized fields and leaves the others at
            // the clone's own initial values.
            for (Type t = src.GetType(); t != null && !IsCore(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map));
        }

        /// <summary>Objects of the tree go to their clones; arrays and lists are copied; other classes
        /// keep the clone's own initial value when it has one (as the engine does for unserialized state).</summary>
        static object CopyValue(object v, object fresh, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : v; }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                if (a.Rank == 1)
                    for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) l.Add(Remap(e, map));
                return l;
            }
            if (v is Delegate) return RemapDelegate((Delegate)v, map);
            if (v is UnityEvent) return ((UnityEvent)v).CloneWith(d => (UnityAction)RemapDelegate(d, map));
            return fresh ?? v;
        }

        static object Remap(object e, Dictionary<Object, Object> map)
        {
            Object m;
            return e is Object && map.TryGetValue((Object)e, out m) ? m : e;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                Object target;
                Delegate n = one.Target is Object && map.TryGetValue((Object)one.Target, out target)
                    ? Delegate.CreateDelegate(one.GetType(), target, one.Method) : one;
                result = Delegate.Combine(result, n);
            }
            return result;
        }
    }
}
