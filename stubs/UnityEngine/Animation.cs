// Stand-in for the engine (UnityEngine): Animator (parameters, the state last played with normalizedTime advancing in game time, and
// the state machine of its controller asset when it has one), legacy Animation, clips and state infos. No pose is computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1 }

    public enum HumanBodyBones
    {
        Spine = 7
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
    }

    /// <summary>A state as the stand-in animator reports it: tag and looping from its controller's state (none without a controller).</summary>
    public struct AnimatorStateInfo
    {
        internal int m_fullPath, m_shortName, m_tag;
        internal float m_normalizedTime, m_length;
        internal bool m_loop;

        public int shortNameHash { get { return m_shortName; } }
        public float normalizedTime { get { return m_normalizedTime; } }
        public float length { get { return m_length; } }
        public int tagHash { get { return m_tag; } }
        public bool loop { get { return m_loop; } }

        /// <summary>The name (short, or layer-qualified "Layer.State") hashes to this state.</summary>
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h != 0 && (h == m_fullPath || h == m_shortName);
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip, float weight) { this.clip = clip; this.weight = weight; }
        public AnimationClip clip { get; }
        public float weight { get; }
    }

    public struct AnimatorTransitionInfo
    {
        public bool anyState { get; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    /// <summary>
    /// A controller asset: the base layer's states (name, tag, length in seconds, looping) and the
    /// transitions between them, from a state or from any state (from empty), taken when every
    /// condition on the parameters holds (If, IfNot, Greater, Less, Equals, NotEqual) and, with an
    /// exit time, once the state has played that far; a trigger is used up by the transition it fires.
    /// A state may name the clip it plays (its events are the game's own timeline data).
    /// Shipped as a text asset of its fields (Resources: ".asset").
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        [Serializable] public class State { public string name; public string tag; public float length = 1f; public bool loop; public string clip; }
        [Serializable] public class Condition { public string param; public string mode; public float threshold; }
        [Serializable] public class Transition { public string from; public string to; public float exitTime = -1f; public List<Condition> conditions = new List<Condition>(); }

        public string defaultState;
        public List<State> states = new List<State>();
        public List<Transition> transitions = new List<Transition>();

        internal State Find(int hash)
        {
            foreach (State s in states) if (Animator.StringToHash(s.name) == hash) return s;
            return null;
        }
    }

    /// <summary>
    /// Without a controller asset the animator has the one base layer and knows the states it was
    /// told to play. Parameters are kept by name hash; Play switches the current state at once,
    /// CrossFadeInFixedTime at the controller's next update (at once without one); a controller transition
    /// switches at once and is in transition till the next update;
    /// its normalizedTime runs with game time (Time.time) times speed over a 1 s length. There are no clips.
    /// </summary>
    public class Animator : Behaviour
    {
        const string BaseLayerName = "Base Layer";

        readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        readonly HashSet<int> m_knownStates = new HashSet<int>();
        readonly Dictionary<int, string> m_stateNames = new Dictionary<int, string>();
        float m_layerWeight = 1f;
        float m_speed = 1f;

        int m_state;            // hash the state was played by (short name or full path)
        float m_stateTime0;     // normalized time at m_stateClock0
        float m_stateClock0;    // game time of the last (re)base
        int m_crossFade;        // the state a cross-fade goes to (0: none asked) and its start in seconds
        float m_crossFadeOffset;
        bool m_inTransition;    // a controller transition fired at the last update (it lasts till the next)

        public Animator() { m_stateClock0 = Time.time; }

        RuntimeAnimatorController m_controller;
        float m_evalClock;

        // With a controller, time moves when the animator updates (once a frame, after the scripts'
        // Update), as the engine's does; without one it runs with game time.
        float Now { get { return m_controller != null ? m_evalClock : Time.time; } }

        /// <summary>The controller asset; setting one enters its default state.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_controller; }
            set
            {
                m_evalClock = Time.time;
                m_controller = value;
                if (value == null) return;
                foreach (RuntimeAnimatorController.State s in value.states) Remember(s.name);
                if (!string.IsNullOrEmpty(value.defaultState)) Play(value.defaultState, 0, 0f);
            }
        }

        /// <summary>Runs the controllers' state machines once a frame, after the scripts' Update (as the engine does).</summary>
        internal static void UpdateAll()
        {
            foreach (Component c in Engine.s_components.ToArray())
            {
                Animator a = c as Animator;
                if (a == null || a.m_controller == null || a.m_destroyed || !a.isActiveAndEnabled) continue;
                a.m_evalClock = Time.time;
                a.Evaluate();
            }
        }

        void Evaluate()
        {
            m_inTransition = false;
            if (m_crossFade != 0)
            {
                BeginCrossFade();
                return;
            }
            RuntimeAnimatorController.State current = m_controller.Find(m_state);
            float time = CurrentNormalizedTime();
            foreach (bool any in new[] { true, false })
                foreach (RuntimeAnimatorController.Transition t in m_controller.transitions)
                {
                    if (string.IsNullOrEmpty(t.from) != any) continue;
                    if (any ? (current != null && current.name == t.to) : (current == null || current.name != t.from)) continue;
                    if (t.exitTime >= 0f && time < t.exitTime) continue;
                    if (!t.conditions.TrueForAll(Holds)) continue;
                    foreach (RuntimeAnimatorController.Condition k in t.conditions)
                        if (k.mode == "If" && IsTrigger(k.param)) ResetTrigger(k.param);
                    Play(t.to, 0, 0f);
                    m_inTransition = true;
                    return;
                }
        }

        // Triggers are named trg_/Trg by the controllers' convention (the stand-in keeps them as bools).
        static bool IsTrigger(string name) { return name.StartsWith("trg", StringComparison.OrdinalIgnoreCase); }

        bool Holds(RuntimeAnimatorController.Condition k)
        {
            int id = StringToHash(k.param);
            float v = m_ints.ContainsKey(id) ? GetInteger(id) : GetFloat(id);
            switch (k.mode)
            {
                case "If": return GetBool(id);
                case "IfNot": return !GetBool(id);
                case "Greater": return v > k.threshold;
                case "Less": return v < k.threshold;
                case "Equals": return Mathf.Approximately(v, k.threshold);
                case "NotEqual": return !Mathf.Approximately(v, k.threshold);
            }
            return false;
        }

        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public int layerCount { get { return 1; } }

        public float speed
        {
            get { return m_speed; }
            set { m_stateTime0 = CurrentNormalizedTime(); m_stateClock0 = Now; m_speed = value; }
        }

        /// <summary>CRC-32 of the UTF-8 name, as a signed int (the hashes the game stores as constants).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        // ---- parameters ----
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { m_floats[id] = value; }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
        public float GetFloat(int id) { float v; return m_floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { m_ints[id] = value; }
        public int GetInteger(int id) { int v; return m_ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { m_bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_bools.TryGetValue(id, out v) && v; }
        // A trigger is a bool that stays set until reset (no transition consumes it here).
        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetTrigger(int id) { SetBool(id, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void ResetTrigger(int id) { SetBool(id, false); }

        // ---- layers ----
        public int GetLayerIndex(string layerName) { return layerName == BaseLayerName ? 0 : -1; }
        public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? m_layerWeight : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex == 0) m_layerWeight = weight; }

        // ---- states ----
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Remember(stateName); Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer > 0) return;
            bool same = stateNameHash == m_state;
            m_state = stateNameHash;
            m_inTransition = false;
            m_knownStates.Add(stateNameHash);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (same) return;
                normalizedTime = 0f;
            }
            m_stateTime0 = normalizedTime;
            m_stateClock0 = Now;
        }

        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            if (layer > 0) return;
            m_crossFade = stateHashName;
            m_crossFadeOffset = fixedTimeOffset;
            // With a controller the cross-fade begins at the animator's update, after the scripts' Update.
            if (m_controller == null) BeginCrossFade();
        }

        void BeginCrossFade()
        {
            m_state = m_crossFade;
            m_crossFade = 0;
            m_knownStates.Add(m_state);
            m_stateTime0 = m_crossFadeOffset / StateLength();
            m_stateClock0 = Now;
        }

        /// <summary>True for a state this animator has played (there is no controller asset to ask).</summary>
        public bool HasState(int layerIndex, int stateID) { return layerIndex == 0 && (m_knownStates.Contains(stateID) || (m_controller != null && m_controller.Find(stateID) != null)); }

        public bool IsInTransition(int layerIndex) { return layerIndex == 0 && m_inTransition; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (layerIndex != 0) return info;
            string name;
            int shortHash = m_state, fullHash = m_state;
            if (m_stateNames.TryGetValue(m_state, out name))
            {
                int dot = name.LastIndexOf('.');
                if (dot >= 0) shortHash = StringToHash(name.Substring(dot + 1));
                else fullHash = StringToHash(BaseLayerName + "." + name);
            }
            info.m_shortName = shortHash;
            info.m_fullPath = fullHash;
            info.m_normalizedTime = CurrentNormalizedTime();
            info.m_length = StateLength();
            RuntimeAnimatorController.State state = m_controller != null ? m_controller.Find(shortHash) : null;
            if (state != null) { info.m_tag = StringToHash(state.tag ?? ""); info.m_loop = state.loop; }
            return info;
        }

        // The state a controller transition goes to is current at once: in transition it is the next one too.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return IsInTransition(layerIndex) ? GetCurrentAnimatorStateInfo(layerIndex) : new AnimatorStateInfo(); }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            RuntimeAnimatorController.State state = m_controller != null && layerIndex == 0 ? m_controller.Find(m_state) : null;
            if (state == null || string.IsNullOrEmpty(state.clip)) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo(new AnimationClip { name = state.clip, length = StateLength() }, 1f) };
        }
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        /// <summary>The object of that bone: a descendant named after it, else a blank child made for it.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            string boneName = humanBoneId.ToString();
            Transform found = FindDeep(transform, boneName);
            if (found != null) return found;
            GameObject bone = new GameObject(boneName);
            bone.transform.SetParent(transform, false);
            return bone.transform;
        }

        static Transform FindDeep(Transform t, string name)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.name == name) return c;
                Transform d = FindDeep(c, name);
                if (d != null) return d;
            }
            return null;
        }

        void Remember(string stateName) { if (stateName != null) m_stateNames[StringToHash(stateName)] = stateName; }

        float StateLength()
        {
            RuntimeAnimatorController.State state = m_controller != null ? m_controller.Find(m_state) : null;
            return state != null && state.length > 0f ? state.length : 1f;
        }

        float CurrentNormalizedTime()
        {
            return m_stateTime0 + (Now - m_stateClock0) * m_speed / StateLength();
        }
    }

    /// <summary>A clip's playback in a legacy Animation; time runs with game time while it plays.</summary>
    public class AnimationState
    {
        internal bool m_playing;
        float m_time0, m_clock0, m_speed = 1f;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public int layer { get; set; }

        public float speed
        {
            get { return m_speed; }
            set { float t = time; m_speed = value; m_time0 = t; m_clock0 = Time.time; }
        }

        public float time
        {
            get { return m_playing ? m_time0 + (Time.time - m_clock0) * m_speed : m_time0; }
            set { m_time0 = value; m_clock0 = Time.time; }
        }

        /// <summary>A clip with no length (a blank placeholder) is at its end as soon as it plays.</summary>
        public float normalizedTime
        {
            get { return length > 0f ? time / length : m_playing ? 1f : 0f; }
            set { time = value * length; }
        }

        internal void Start(float t) { m_time0 = t; m_clock0 = Time.time; m_playing = true; }
        internal void Pause() { m_time0 = time; m_playing = false; }
        // A clip plays once: past its end it counts as stopped.
        internal bool Running { get { return m_playing && (length <= 0f ? false : time < length); } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_states) if (s.name == name) return s;
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states) if (s.Running) return true;
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = this[newName];
            if (s == null) { s = new AnimationState { name = newName }; m_states.Add(s); }
            s.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public int GetClipCount() { return m_states.Count; }

        public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }

        /// <summary>Plays the default clip (there is one layer: the others stop); false when there is none.</summary>
        public bool Play(PlayMode mode = PlayMode.StopSameLayer)
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        /// <summary>Starts the named clip from its start and stops the others; false when no such clip.</summary>
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null) return false;
            foreach (AnimationState s in m_states) if (s != target) s.Pause();
            target.Start(0f);
            return true;
        }

        /// <summary>As Play(animation): there is one layer, so every mode stops the other clips.</summary>
        public bool Play(string animation, PlayMode mode) { return Play(animation); }

        public void CrossFade(string animation) { Play(animation); }

        /// <summary>Starts the named clip alongside the others.</summary>
        public void Blend(string animation)
        {
            AnimationState s = this[animation];
            if (s != null && !s.Running) s.Start(0f);
        }

        public void Stop() { foreach (AnimationState s in m_states) { s.Pause(); s.time = 0f; } }
        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) { s.Pause(); s.time = 0f; }
        }

        public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }

        public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }
    }
}
