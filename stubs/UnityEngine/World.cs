// Stand-in for the Unity engine: the one process-wide world of scene objects, with Unity's lifecycle
// rules (Awake when first active in the hierarchy, OnEnable/OnDisable, OnDestroy), the serialized-field
// filling of Unity's loader, Instantiate and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool inFrame;

        internal static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

        internal static IEnumerable<T> All<T>(bool includeInactive)
        {
            var live = objects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy)).ToArray();
            if (typeof(T) == typeof(GameObject)) return live.Cast<T>();
            return live.SelectMany(g => g.components.OfType<T>());
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform) && !(go._transform is RectTransform))
                return Swap(go, new RectTransform());
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            Serialization.Fill(c, 0);
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static Component Swap(GameObject go, RectTransform rt)
        {
            var old = go._transform;
            rt.go = go; rt._parent = old._parent; rt.children = old.children;
            rt.position = old.position; rt.rotation = old.rotation;
            foreach (var c in rt.children) c._parent = rt;
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = rt;
            go.components[go.components.IndexOf(old)] = rt;
            go._transform = rt;
            return rt;
        }

        // Awake and OnEnable are sent together for each component, as Unity does.
        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Messages.Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled_ && !b.enabledCalled && !c.destroyed && c.go.activeInHierarchy)
            {
                b.enabledCalled = true;
                Messages.Send(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (c is Behaviour b && b.enabledCalled)
            {
                b.enabledCalled = false;
                Messages.Send(c, "OnDisable");
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.destroyed || go.activeSelf_ == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelf_ = value;
            if (was != go.activeInHierarchy) Changed(go, !was);
        }

        static void Changed(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                foreach (var c in go.components.ToArray())
                {
                    if (!go.activeInHierarchy) return;
                    if (!c.destroyed) Wake(c);
                }
            }
            else
            {
                foreach (var c in go.components.ToArray()) Sleep(c);
                Scheduler.StopCoroutines(go);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf_ && (!nowActive || go.activeInHierarchy)) Changed(child.gameObject, nowActive);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            b.enabled_ = value;
            if (b.destroyed || b.go == null || !b.go.activeInHierarchy || !b.awoken) return;
            if (value && !b.enabledCalled) { b.enabledCalled = true; Messages.Send(b, "OnEnable"); }
            else if (!value) Sleep(b);
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            for (var p = parent; p != null; p = p._parent)
                if (p == t) { Debug.LogError("Cannot set the parent of " + t.name + " to itself or one of its children."); return; }
            bool was = t.gameObject.activeInHierarchy;
            t._parent?.children.Remove(t);
            t._parent = parent;
            parent?.children.Add(t);
            if (was != t.gameObject.activeInHierarchy) Changed(t.gameObject, !was);
        }

        /// <summary>Only root objects (or components on them) survive a scene load, as in Unity.</summary>
        internal static void Keep(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (Object.IsNull(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.keep = true;
        }

        /// <summary>Destroy waits for the end of the current frame; outside a frame it is at once.</summary>
        internal static void Destroy(Object o, bool immediate)
        {
            if (Object.IsNull(o)) return;
            if (!immediate && inFrame) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); return; }
            DestroyNow(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Changed(go, false);
                go.transform._parent?.children.Remove(go.transform);
                foreach (var g in Tree(go).Reverse().ToArray())
                {
                    foreach (var c in g.components.ToArray()) Remove(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component.");
            else if (o is Component c)
            {
                Sleep(c);
                Remove(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c is MonoBehaviour) Messages.Send(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb) { Scheduler.Cancel(mb, null); Scheduler.StopCoroutines(mb); }
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void Clear()
        {
            foreach (var g in objects.ToArray()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear();
            pendingDestroy.Clear();
        }

        /// <summary>Clones the whole hierarchy; references inside it point into the clone.</summary>
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // All non-readonly instance fields are copied here (all is true), private
                // non-serialized ones included. Unity's Instantiate carries over only serialized
                // data.
                Serialization.Copy(original, copy, new Dictionary<Object, Object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(root, map);
            clone.name = root.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && !(src is Transform))
                    Serialization.Copy(src, (Component)pair.Value, map, src.GetType().Namespace?.StartsWith("UnityEngine") == true);
            var t = clone.transform;
            t.position = position ?? root.transform.position;
            t.rotation = rotation ?? root.transform.rotation;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            foreach (var g in Tree(clone)) g.asset = false;
            if (clone.activeInHierarchy) Changed(clone, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, asset = true, activeSelf_ = src.activeSelf_ };
            map[src] = go;
            if (src._transform is RectTransform srt)
            {
                var rt = (RectTransform)Swap(go, new RectTransform());
                rt.offsetMin = srt.offsetMin; rt.offsetMax = srt.offsetMax; rt.anchoredPosition = srt.anchoredPosition;
            }
            map[src._transform] = go._transform;
            go._transform.position = src._transform.position;
            go._transform.rotation = src._transform.rotation;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                if (c is Behaviour b) ((Behaviour)copy).enabled_ = b.enabled_;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src._transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc._transform._parent = go._transform;
                go._transform.children.Add(cc._transform);
            }
            return go;
        }
    }

    /// <summary>Unity's messages: found by name at any access level, most derived first.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (cache.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return cache[(type, name, args)] = m;
        }

        /// <summary>Exceptions are logged and the frame goes on, as in Unity.</summary>
        internal static object Send(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length) ?? (args.Length == 1 ? Find(c.GetType(), name, 0) : null);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (name == "Start" && result is IEnumerator e) Scheduler.StartCoroutine((MonoBehaviour)c, e);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var c in World.All<MonoBehaviour>(false).ToArray())
                if (!c.destroyed) Send(c, name, args);
        }
    }

    /// <summary>Unity's loader: serialized fields get empty values; references to engine objects stay null.</summary>
    internal static class Serialization
    {
        static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static bool PlainClass(Type t) => t.IsClass && !t.IsAbstract && t.IsSerializable && t.Assembly == typeof(World).Assembly
            && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;

        static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (all ? !f.IsInitOnly : Serialized(f)) yield return f;
        }

        internal static void Fill(object target, int depth)
        {
            // Nested plain classes are filled only down to depth 7 here. Unity's serializer allows
            // nesting up to its limit of 10 levels.
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType(), false))
            {
                var value = f.GetValue(target);
                var t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string)) value = string.Empty;
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) value = Activator.CreateInstance(t);
                    else if (PlainClass(t)) value = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(target, value);
                }
                if (PlainClass(t)) Fill(value, depth + 1);
            }
        }

        internal static void Copy(object src, object dst, Dictionary<Object, Object> map, bool all)
        {
            foreach (var f in Fields(src.GetType(), all))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    return list;
                case UnityEventBase e: return e.CloneEvent();
            }
            if (!PlainClass(value.GetType())) return value;
            var copy = Activator.CreateInstance(value.GetType());
            Copy(value, copy, map, false);
            return copy;
        }
    }
}
