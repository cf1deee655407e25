// Plain stand-in for the Unity engine (not Unity itself): a plain state-machine Animator driven by a host-built AnimatorController.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorController
    {
        internal class St { public string name, next; public float length; public Vector3 move; }
        internal class Tr { public string param, to, from; public bool isBool, value; }
        internal readonly string defaultState;
        internal readonly Dictionary<string, St> states = new Dictionary<string, St>();
        internal readonly List<Tr> transitions = new List<Tr>();

        public AnimatorController(string defaultState) { this.defaultState = defaultState; }
        public AnimatorController State(string name, float length = 0f, string next = null, Vector3 move = default(Vector3))
        {
            states[name] = new St { name = name, length = length, next = next, move = move };
            return this;
        }
        public AnimatorController Trigger(string trigger, string to, string from = null)
        {
            transitions.Add(new Tr { param = trigger, to = to, from = from });
            return this;
        }
        public AnimatorController Bool(string name, bool value, string to, string from = null)
        {
            transitions.Add(new Tr { param = name, to = to, from = from, isBool = true, value = value });
            return this;
        }
        internal St Get(string name) => name != null && states.TryGetValue(name, out var s) ? s : null;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public float length;
        /// <summary>
        /// Compares only the bare state name; Unity's IsName also accepts the layer-qualified path,
        /// that is, the layer name, a dot and the state name.
        /// </summary>
        public bool IsName(string n) => name == n;
    }

    public class Animator : Behaviour
    {
        public AnimatorController controller;
        public float speed = 1f;
        string current;
        float time;
        bool started;
        Vector3 moveSum;
        HashSet<string> triggers = new HashSet<string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Transform[] restChildren;   // direct children and their rest localPositions (remapped by Instantiate)
        Vector3[] restPositions;

        void EnsureStarted()
        {
            if (started || controller == null) return;
            started = true;
            current = controller.defaultState; time = 0; moveSum = Vector3.zero;
            if (restChildren == null)
            {
                var t = transform;
                restChildren = new Transform[t.childCount]; restPositions = new Vector3[t.childCount];
                for (int i = 0; i < t.childCount; i++) { restChildren[i] = t.GetChild(i); restPositions[i] = restChildren[i].localPosition; }
            }
        }

        internal void Advance(float dt)
        {
            if (controller == null) return;
            EnsureStarted();
            if (speed == 0 || dt == 0) return;
            foreach (var tr in controller.transitions)
            {
                if (tr.isBool || !triggers.Contains(tr.param) || (tr.from != null && tr.from != current)) continue;
                triggers.Remove(tr.param);
                Enter(tr.to);
                return;
            }
            foreach (var tr in controller.transitions)
            {
                if (!tr.isBool || tr.to == current || (tr.from != null && tr.from != current)) continue;
                if (bools.TryGetValue(tr.param, out var v) && v == tr.value) { Enter(tr.to); return; }
            }
            time += dt;
            var st = controller.Get(current);
            if (st == null) return;
            if (st.next != null && (st.length <= 0 || time >= st.length))
            {
                if (st.move != Vector3.zero) { moveSum += st.move; Place(Vector3.zero); }
                Enter(st.next);
            }
            else if (st.move != Vector3.zero) Place(st.move * (st.length > 0 ? Mathf.Min(1f, time / st.length) : 1f));
        }

        void Enter(string state)
        {
            current = state; time = 0;
            var st = controller.Get(state);
            if (st != null && st.move != Vector3.zero) Place(Vector3.zero);
        }

        /// <summary>
        /// Unity plays animation clips. This stub instead slides only the recorded direct children
        /// by the state's move offset, linearly over the state's length, on top of the offsets of
        /// states already finished.
        /// </summary>
        void Place(Vector3 partial)
        {
            for (int i = 0; i < restChildren.Length; i++)
                if (restChildren[i] != null && restChildren[i]._parent == (object)transform)
                    restChildren[i].localPosition = restPositions[i] + moveSum + partial;
        }

        internal override void OnCloned()
        {
            started = false; current = null; time = 0; moveSum = Vector3.zero;
            triggers = new HashSet<string>(); bools = new Dictionary<string, bool>();
            if (restChildren != null)
            {
                restPositions = (Vector3[])restPositions.Clone();
                for (int i = 0; i < restChildren.Length; i++) if (restChildren[i] != null) restChildren[i].localPosition = restPositions[i];
            }
        }

        /// <summary>
        /// The layer argument is ignored here; Unity returns the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            EnsureStarted();
            var st = controller?.Get(current);
            float len = st?.length ?? 0f;
            return new AnimatorStateInfo { name = current, length = len, normalizedTime = len > 0 ? time / len : (time > 0 ? 1f : 0f) };
        }
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
    }
}
