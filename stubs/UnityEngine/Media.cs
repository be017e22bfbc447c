// Stand-in for the Unity engine's animation, audio and particles: nothing is shown or heard, but each
// keeps the play state, parameters and timing the scripts set and read back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        public AnimationClip clip { get { return m_Clip; } }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length;
        internal float m_NormalizedTime;

        public bool IsName(string name) { return m_Name == name; }
        public float length { get { return m_Length; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    // A state machine of four states driven by the parameters the scripts use: Dead (IsDead or the Dead
    // trigger), Attack (IsAttack or the Attack trigger, for one clip), Idle (IsIdle), else Walk.
    public class Animator : Behaviour, ITicking
    {
        [NonSerialized] private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] private string m_State = "Idle";
        [NonSerialized] private float m_StateTime;
        [NonSerialized] private bool m_TriggeredAttack;
        [NonSerialized] private bool m_TriggeredDead;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        // Length of each state's clip, in seconds.
        public float clipLength { get; set; } = 1f;

        public void SetBool(string name, bool value) { m_Bools[name] = value; Evaluate(); }

        public bool GetBool(string name)
        {
            bool v;
            return m_Bools.TryGetValue(name, out v) && v;
        }

        public void SetTrigger(string name)
        {
            // Only the Attack and Dead triggers do anything here; Unity sets whichever trigger
            // parameter its controller defines.
            if (name == "Attack")
                m_TriggeredAttack = true;
            if (name == "Dead")
                m_TriggeredDead = true;
            Evaluate();
        }

        private void Evaluate()
        {
            // Changes state the moment a parameter or trigger is set, through a fixed four-state
            // graph; Unity's Animator follows its controller asset and applies transitions during
            // its own update.
            string next = m_TriggeredDead || GetBool("IsDead") ? "Dead"
                : GetBool("IsAttack") || m_TriggeredAttack ? "Attack"
                : GetBool("IsIdle") ? "Idle" : "Walk";
            // The Dead trigger is cleared only when the state is not Dead, which cannot happen
            // while it is set, so once fired the state stays Dead; a Unity trigger is consumed by
            // the transition that uses it.
            if (next != "Dead")
                m_TriggeredDead = false;
            if (next != m_State)
            {
                m_State = next;
                m_StateTime = 0f;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State, m_Length = clipLength / Math.Max(speed, 1e-3f), m_NormalizedTime = m_StateTime / clipLength };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { m_Clip = new AnimationClip { name = m_State, length = clipLength } } };
        }

        void ITicking.Tick(float dt)
        {
            if (!enabled)
                return;
            m_StateTime += dt * speed;
            if (m_TriggeredAttack && m_State == "Attack" && m_StateTime >= clipLength)
            {
                m_TriggeredAttack = false;
                Evaluate();
            }
        }

        void ITicking.Activated() { }
    }

    public class AnimationState : IEngineCopy
    {
        public string name { get; set; }
        public float length { get; set; } = 1f;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool loop { get; set; }

        object IEngineCopy.Copy() { return new AnimationState { name = name, length = length, speed = speed, loop = loop }; }
    }

    // The legacy animation component: its clips in order; Play runs one clip for its length at its speed.
    public class Animation : Behaviour, IEnumerable, ITicking
    {
        public List<AnimationState> clips = new List<AnimationState>();
        [NonSerialized] private AnimationState m_Playing;

        public AnimationState this[string name] { get { return clips.FirstOrDefault(c => c.name == name); } }

        public bool isPlaying { get { return m_Playing != null; } }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
                return false;
            s.time = 0f;
            m_Playing = s;
            return true;
        }

        /// <summary>
        /// Plays the first clip in the list; Unity's parameterless Play plays the component's
        /// default clip.
        /// </summary>
        public bool Play() { return clips.Count > 0 && Play(clips[0].name); }

        public void Stop() { m_Playing = null; }

        public bool IsPlaying(string name) { return m_Playing != null && m_Playing.name == name; }

        public IEnumerator GetEnumerator() { return clips.GetEnumerator(); }

        void ITicking.Tick(float dt)
        {
            if (m_Playing == null || !enabled)
                return;
            m_Playing.time += dt * m_Playing.speed;
            if (!m_Playing.loop && m_Playing.time >= m_Playing.length)
                m_Playing = null;
        }

        void ITicking.Activated() { }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour, ITicking
    {
        private float m_PlayTime = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return m_PlayTime >= 0f && gameObject.activeInHierarchy && enabled; } }

        public void Play()
        {
            if (clip != null)
                m_PlayTime = 0f;
        }

        public void Stop() { m_PlayTime = -1f; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip == null ? 0f : clip.length);
        }

        /// <summary>
        /// Play time keeps running while the source is disabled or its object inactive, and
        /// isPlaying turns true again when it comes back; Unity stops a source when it is disabled.
        /// </summary>
        void ITicking.Tick(float dt)
        {
            if (m_PlayTime < 0f || AudioListener.pause)
                return;
            m_PlayTime += dt;
            if (clip == null || m_PlayTime >= clip.length)
                m_PlayTime = loop && clip != null && clip.length > 0f ? m_PlayTime - clip.length : -1f;
        }

        void ITicking.Activated()
        {
            if (playOnAwake && clip != null)
                Play();
        }
    }

    public class ParticleSystem : Component, ITicking
    {
        private bool m_Playing;
        private float m_Time;
        private bool m_Emitting = true;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;

        public bool isPlaying { get { return m_Playing && gameObject.activeInHierarchy; } }
        public bool isStopped { get { return !isPlaying; } }

        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public bool enabled { get { return m_System.m_Emitting; } set { m_System.m_Emitting = value; } }
        }

        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = true;
                ps.m_Time = 0f;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                ps.m_Playing = false;
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void ITicking.Tick(float dt)
        {
            if (!m_Playing)
                return;
            m_Time += dt;
            if (!loop && m_Time >= duration + startLifetime)
                m_Playing = false;
        }

        void ITicking.Activated()
        {
            if (playOnAwake)
            {
                m_Playing = true;
                m_Time = 0f;
            }
        }
    }
}
