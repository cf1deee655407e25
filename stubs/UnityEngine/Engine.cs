// Plain stand-in for the Unity engine (not Unity itself): frame loop, messages, Instantiate, scenes and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> all = new List<GameObject>();           // live objects (scene and prefab), creation order
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool building;
        internal static List<GameObject> buildList;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingLoad;
        internal static int stepSerial;   // counts Step calls; a coroutine started during a Step is not resumed in that Step
        static HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Action<string> Log = Console.WriteLine;
        public static IEnumerable<GameObject> Objects => all.Where(g => g.IsLiveScene).ToList();

        internal static void Register(GameObject go)
        {
            all.Add(go);
            if (building) buildList.Add(go);
        }

        public static void Reset()
        {
            foreach (var go in all) { go._destroyed = true; foreach (var c in go.components) c._destroyed = true; }
            all.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); overlaps.Clear();
            scenes.Clear(); pendingLoad = null; building = false; buildList = null;
            Time.time = 0; Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.ResetAll();
            Application.loadedLevelName = "";
            Log = Console.WriteLine;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        internal static bool HasScene(string name) => name != null && scenes.ContainsKey(name);

        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go._isPrefabRoot = true;
            buildList?.Remove(go);
            return go;
        }

        public static void LoadScene(string name)
        {
            if (!HasScene(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded (not registered)"); return; }
            foreach (var go in all.ToList())
                if (go.IsLiveScene && go._transform._parent == null && !go._dontDestroy) DestroyNow(go);
            building = true; buildList = new List<GameObject>();
            try { scenes[name](); }
            catch (Exception e) { Debug.LogError("Scene build '" + name + "' failed: " + e); }
            var list = buildList;
            building = false; buildList = null;
            foreach (var go in list)
            {
                if (!go.IsLiveScene || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList()) if (!c._awoken && !c._destroyed) AwakeComponent(c);
            }
            Application.loadedLevelName = name;
            CleanUp();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60);
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>
        /// Each step runs only Start, Update, coroutines, animators and trigger enters. Unlike
        /// Unity, no FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnTriggerStay2D or
        /// OnTriggerExit2D messages are sent.
        /// </summary>
        public static void Step()
        {
            stepSerial++;
            // 1. input edges
            Input.BeginFrame();
            // 2. Start
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in behaviours.ToList())
                {
                    if (mb._started || !mb._awoken || mb.IsDestroyed || !mb._go.IsLiveScene || !mb.isActiveAndEnabled) continue;
                    mb._started = true; any = true;
                    Message(mb, "Start");
                }
            }
            // 3. Update
            foreach (var mb in behaviours.ToList())
                if (mb._started && !mb.IsDestroyed && mb._go.IsLiveScene && mb.isActiveAndEnabled) Message(mb, "Update");
            // 4. coroutines
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.startSerial == stepSerial) continue;
                var o = co.owner;
                if (o.IsDestroyed || !o._go.activeInHierarchy) { co.done = true; continue; }
                ResumeCoroutine(co);
            }
            coroutines.RemoveAll(c => c.done);
            // 5. animators
            foreach (var go in all.ToList())
            {
                if (!go.IsLiveScene || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                    if (c is Animator a && a.enabled && !a._destroyed) a.Advance(Time.deltaTime * a.speed);
            }
            // 6. triggers
            CheckTriggers();
            // 7. pending destroys
            var pd = pendingDestroy.ToList(); pendingDestroy.Clear();
            foreach (var o in pd)
            {
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c && !(c is Transform) && !c._destroyed) { c._destroyed = true; c._go.components.Remove(c); }
            }
            // 8. scene load
            if (pendingLoad != null) { var n = pendingLoad; pendingLoad = null; LoadScene(n); }
            CleanUp();
            // 9. time
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        static void CleanUp()
        {
            behaviours.RemoveAll(b => b.IsDestroyed);
            coroutines.RemoveAll(c => c.done || c.owner.IsDestroyed);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go._destroyed) return;
            go._transform._parent?._children.Remove(go._transform);
            go._transform._parent = null;
            MarkDestroyed(go);
        }
        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            all.Remove(go);
            foreach (var c in go.components) c._destroyed = true;
            foreach (var ch in go._transform._children) MarkDestroyed(ch._go);
        }

        static void CheckTriggers()
        {
            var cols = new List<BoxCollider2D>();
            foreach (var go in all)
                if (go.IsLiveScene && go.activeInHierarchy)
                    foreach (var c in go.components) if (c is BoxCollider2D b && b.enabled && !b._destroyed) cols.Add(b);
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var enter = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    // A pair counts when either collider is a trigger; Unity also requires a
                    // Rigidbody2D on one of the two before it sends OnTriggerEnter2D.
                    if (a._go == b._go || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!overlaps.Contains((a, b))) enter.Add((a, b));
                }
            overlaps = now;
            foreach (var (a, b) in enter)
            {
                if (a.IsDestroyed || b.IsDestroyed) continue;
                foreach (var mb in a._go.components.OfType<MonoBehaviour>().ToList()) Message(mb, "OnTriggerEnter2D", b);
                foreach (var mb in b._go.components.OfType<MonoBehaviour>().ToList()) Message(mb, "OnTriggerEnter2D", a);
            }
        }
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            a.Box(out var ac, out var ah); b.Box(out var bc, out var bh);
            return Math.Abs(ac.x - bc.x) < ah.x + bh.x && Math.Abs(ac.y - bc.y) < ah.y + bh.y;
        }

        // ---- messages ----
        static Dictionary<(Type, string), MethodInfo> msgCache = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMessage(Type type, string name, int argc)
        {
            if (msgCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            msgCache[(type, name)] = m;
            return m;
        }
        internal static void Message(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var m = FindMessage(c.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                var ie = e.InnerException ?? e;
                Debug.LogError(ie.GetType().Name + ": " + ie.Message + " (in " + c.GetType().Name + "." + name + ")");
            }
        }

        internal static void AwakeComponent(Component c)
        {
            if (c._awoken) return;
            c._awoken = true;
            Message(c, "Awake");
            if (c is Behaviour b && !b.enabled) return;
            if (!c.IsDestroyed && c._go.activeInHierarchy) Message(c, "OnEnable");
        }
        internal static void ActivateHierarchy(GameObject go)
        {
            if (go._destroyed || !go._active) return;
            foreach (var c in go.components.ToList())
            {
                if (c._destroyed) continue;
                if (!c._awoken) AwakeComponent(c);
                else if (!(c is Behaviour b) || b.enabled) Message(c, "OnEnable");
            }
            foreach (var ch in go._transform._children.ToList()) ActivateHierarchy(ch._go);
        }

        internal static void ResumeCoroutine(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + " (in coroutine of " + co.owner.GetType().Name + ")");
                    co.done = true; return;
                }
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Any yielded value that is not an IEnumerator, WaitForSeconds included, waits
                // exactly one step; Unity waits for the time or event that such yield objects
                // describe.
                return; // wait one frame
            }
            co.done = true;
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Vector3? pos, Quaternion rot)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) { var c = original.CloneRaw(); c._destroyed = false; return c; }
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy._dontDestroy = false;
            copy._transform.localPosition = pos ?? src._transform.position;
            copy._transform.rotation = pos.HasValue ? rot : src._transform.rotation;
            foreach (var kv in map)
                if (kv.Value is Component cc && !(cc is Transform)) Remap(cc, map);
            foreach (var kv in map) if (kv.Value is Component cc) cc.OnCloned();
            if (!building && copy.activeInHierarchy) ActivateHierarchy(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag; go._active = src._active;
            var t = (Transform)src._transform.CloneRaw();
            t._go = go; t._parent = null; t._children = new List<Transform>(); t._awoken = false; t._destroyed = false;
            go._transform = t;
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c._destroyed) continue;
                if (c == (object)src._transform) { go.components.Add(t); map[c] = t; continue; }
                // MemberwiseClone copies every field, including private ones without
                // SerializeField. Unity's Instantiate copies only serialized fields and leaves the
                // others at their initial values.
                var cc = (Component)c.CloneRaw();
                cc._go = go; cc._awoken = false; cc._destroyed = false;
                go.components.Add(cc);
                map[c] = cc;
                if (cc is MonoBehaviour mb) behaviours.Add(mb);
            }
            if (parent != null) { t._parent = parent; parent._children.Add(t); }
            foreach (var ch in src._transform._children) CloneTree(ch._go, t, map);
            return go;
        }

        static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = l.ToArray();
        }
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (var f in FieldsOf(c.GetType()))
            {
                var v = f.GetValue(c);
                // Only single Object fields and one-dimensional Object arrays are remapped to the
                // copies. References inside lists still point at the source objects, unlike Unity,
                // which remaps serialized lists too.
                if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                else if (v is Array arr && arr.Rank == 1 && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    var na = (Array)arr.Clone();
                    for (int i = 0; i < na.Length; i++)
                        if (na.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) na.SetValue(ne, i);
                    f.SetValue(c, na);
                }
            }
        }
    }
}
