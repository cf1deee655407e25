// Plain stand-in for the Unity engine (not Unity itself): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int startSerial = Engine.stepSerial;
    }

    public class Object
    {
        string _name = "";
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }

        internal virtual bool IsDestroyed => _destroyed;
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Returns the bare name; Unity's ToString adds the type in parentheses after the name.
        /// </summary>
        public override string ToString() => name;

        internal Object CloneRaw() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, Quaternion.identity);

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.pendingDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Marks the root of whatever object is passed; Unity keeps only root objects this way
            // and warns about the others.
            if (go != null) go.transform.root.gameObject._dontDestroy = true;
        }
        public static Object FindObjectOfType(Type t)
        {
            foreach (var go in Engine.all)
            {
                if (go._destroyed || !go.activeInHierarchy || go.IsPrefab) continue;
                foreach (var c in go.components) if (t.IsInstanceOfType(c) && !c._destroyed) return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool _active = true, _dontDestroy, _isPrefabRoot;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool makeTransform)
        {
            this.name = name;
            if (makeTransform) { _transform = new Transform(); _transform._go = this; components.Add(_transform); }
            Engine.Register(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _active;
        public bool activeInHierarchy
        {
            get { for (var t = _transform; t != null; t = t._parent) if (!t._go._active) return false; return true; }
        }
        internal bool IsPrefab => _transform.root.gameObject._isPrefabRoot;
        internal bool IsLiveScene => !_destroyed && !IsPrefab;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _active = value;
            if (!was && activeInHierarchy && IsLiveScene && !Engine.building) Engine.ActivateHierarchy(this);
            // Deactivation sends no OnDisable in this stub, unlike Unity; only the coroutines of
            // the objects that went inactive are stopped.
            if (was && !value) // coroutines of objects that went inactive stop
                foreach (var co in Engine.coroutines) if (!co.owner._go.activeInHierarchy) co.done = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t == typeof(RectTransform) && !(_transform is RectTransform)) ReplaceTransform(new RectTransform());
                return _transform;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            c._go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            if (!Engine.building && IsLiveScene && activeInHierarchy) Engine.AwakeComponent(c);
            return c;
        }

        void ReplaceTransform(Transform n)
        {
            var o = _transform;
            n._go = this; n._parent = o._parent; n._children = o._children;
            n.localPosition = o.localPosition; n.localScale = o.localScale; n.rotation = o.rotation;
            foreach (var ch in n._children) ch._parent = n;
            if (o._parent != null) o._parent._children[o._parent._children.IndexOf(o)] = n;
            components[components.IndexOf(o)] = n;
            _transform = n;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (t.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>()
        {
            var l = new List<T>(); Collect(this, l, false, true); return l.Count > 0 ? l[0] : default(T);
        }
        static bool Collect<T>(GameObject go, List<T> l, bool inactive, bool first)
        {
            if (!inactive && !go.activeInHierarchy) return false;
            foreach (var c in go.components) if (c is T t && !c._destroyed) { l.Add(t); if (first) return true; }
            foreach (var ch in go._transform._children) if (Collect(ch._go, l, inactive, first) && first) return true;
            return false;
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.all)
            {
                if (!go.IsLiveScene || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go._transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t._parent; ok = t != null && t._go.name == parts[i]; }
                if (ok && rooted && t._parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.all.Where(g => g.IsLiveScene && g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject _go;
        internal bool _awoken;
        internal override bool IsDestroyed => _destroyed || _go == null || _go._destroyed;
        public GameObject gameObject => _go;
        public Transform transform => _go._transform;
        public string tag { get => _go.tag; set => _go.tag = value; }
        public override string name { get => _go.name; set => _go.name = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(Type t) => _go.GetComponent(t);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
        internal virtual void OnCloned() { }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Rotation is ignored: world position uses only the parents' positions and scales,
            // while Unity also applies the parents' rotation.
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale);
        }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => _children.Count;
        public Transform GetChild(int i) => _children[i];
        /// <summary>
        /// Matches only a direct child by exact name; Unity's Transform.Find also takes a
        /// slash-separated path to deeper children.
        /// </summary>
        public Transform Find(string n) => _children.FirstOrDefault(c => c._go.name == n);
        public Transform FindChild(string n) => Find(n);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t._parent) if (t == this) return; // no cycles
            Vector3 wp = position, ws = lossyScale;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays) { position = wp; localScale = p == null ? ws : Div(ws, p.lossyScale); }
        }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 v) => position = position + v;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These values are only stored; nothing here lays out or moves the transform by them, as
        /// Unity's UI layout does.
        /// </summary>
        public Vector2 anchorMin, anchorMax, anchoredPosition, sizeDelta;
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                bool was = _enabled; _enabled = value;
                // Disabling sends no OnDisable here, unlike Unity; only re-enabling an awoken
                // behaviour sends OnEnable.
                if (!was && value && _awoken && !IsDestroyed && _go.IsLiveScene && _go.activeInHierarchy && !Engine.building)
                    Engine.Message(this, "OnEnable");
            }
        }
        public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;
        internal override void OnCloned() { _started = false; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.ResumeCoroutine(co);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }
    }
}
