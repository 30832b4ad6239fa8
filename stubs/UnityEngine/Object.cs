// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): the object model that src/ calls, run by World and driven by UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name ?? string.Empty; set => _name = value; }

        // A destroyed object equals null and converts to false, as in Unity.
        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => World.Destroy(obj, false);
        public static void DestroyImmediate(Object obj) => World.Destroy(obj, true);
        public static void DontDestroyOnLoad(Object target) => World.Keep(target);

        public static Object Instantiate(Object original) => World.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)World.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Instantiate(original, null, null, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)World.Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)World.Instantiate(original, position, rotation, parent);

        /// <summary>Objects on active GameObjects only, as in Unity.</summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => World.All<T>(false).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal Transform _transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, asset, keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform { go = this };
            components.Add(_transform);
            World.objects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && !asset && activeSelf_ && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => World.SetActive(this, value);
        public T AddComponent<T>() where T : Component => (T)World.AddComponent(this, typeof(T));
        public Component AddComponent(Type type) => World.AddComponent(this, type);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => World.Tree(this)
            .Where(g => includeInactive || g.activeInHierarchy || g.asset).SelectMany(g => g.components.OfType<T>()).ToArray();
        /// <summary>
        /// Unlike Unity, which skips inactive objects unless asked, this walks every parent whether
        /// it is active or not.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
                if (t.gameObject.GetComponent<T>() is T found && found != null) return found;
            return default;
        }

        /// <summary>An active scene object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in World.objects.Where(g => g.activeInHierarchy && g.name == parts[0]))
            {
                var t = go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>Calls the named method on every MonoBehaviour here, at any access level.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                Messages.Send(c, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject => go;
        public Transform transform => go?._transform;
        public override string name { get => go?.name ?? base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true, enabledCalled;
        public bool enabled { get => enabled_; set => World.SetEnabled(this, value); }
        public bool isActiveAndEnabled => enabled_ && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.Cancel(this, null);
        public void CancelInvoke(string methodName) => Scheduler.Cancel(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => Scheduler.StartCoroutine(this, Messages.Send(this, methodName, new object[0]) as IEnumerator);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Unlike Unity, position and rotation are stored as given and do not follow the parent, so
        /// moving a parent leaves its children where they were.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform p) => World.SetParent(this, p);
        /// <summary>
        /// worldPositionStays is ignored, unlike Unity, where false keeps the local offset and so
        /// moves the object under its new parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays) => World.SetParent(this, p);

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        /// <summary>
        /// This loops over a copy of the child list, so children added or moved during the loop
        /// don't change it; Unity's enumerator reads the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax, anchoredPosition;
    }
}
