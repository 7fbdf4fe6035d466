// Stands in for UnityEngine.Component, Behaviour, MonoBehaviour (lifecycle by reflection) and coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken, m_onEnabled, m_started, m_destroying;

        /// <summary>OnEnable/OnDisable run when this changes on an active object.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled != value) { m_enabled = value; Refresh(); } }
        }

        /// <summary>Brings the callbacks in line with the state: Awake once when first active, OnEnable/OnDisable.</summary>
        internal void Refresh()
        {
            bool active = !m_destroyed && !m_destroying && m_gameObject.Running;
            if (active && !m_awoken)
            {
                m_awoken = true;
                EngineHost.Call(this, "Awake");
                active = !m_destroyed && !m_destroying && m_gameObject.Running;
            }
            bool run = active && m_enabled;
            if (run && !m_onEnabled)
            {
                m_onEnabled = true;
                EngineHost.Call(this, "OnEnable");
            }
            else if (!run && m_onEnabled)
            {
                m_onEnabled = false;
                EngineHost.Call(this, "OnDisable");
            }
            if (!active) EngineHost.StopCoroutines(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; stepped by the player loop after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_gameObject.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = this, m_routine = routine };
            EngineHost.s_coroutines.Add(c);
            c.Advance();
            return c;
        }

        /// <summary>Stops the coroutine; null is ignored.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (!ReferenceEquals(routine, null)) routine.m_stopped = true;
        }
    }

    public class YieldInstruction { }

    /// <summary>Waits this many seconds of scaled time (never ends while timeScale is 0).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>Waits this many seconds of unscaled time.</summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        /// <summary>
        /// Unity derives this class from CustomYieldInstruction; here it is a plain
        /// YieldInstruction that Ready checks against the unscaled clock.
        /// </summary>
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done, m_stopped;
        private object m_wait;
        private int m_frame;
        private double m_until;

        internal bool Finished => m_done || m_stopped;

        internal bool Ready()
        {
            if (Time.frameCount <= m_frame) return false;
            switch (m_wait)
            {
                case WaitForSeconds _: return Time.s_time >= m_until - 1e-5;
                case WaitForSecondsRealtime _: return Time.s_realtime >= m_until - 1e-5;
                case Coroutine w: return w.m_done;
                // Any other yielded value resumes the next frame here, including a nested
                // IEnumerator or an AsyncOperation, which Unity would wait on until it finishes.
                default: return true;
            }
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(EngineHost.Trace(e));
                more = false;
            }
            if (m_stopped) return;
            if (!more)
            {
                m_done = true;
                return;
            }
            m_frame = Time.frameCount;
            m_wait = m_routine.Current;
            switch (m_wait)
            {
                case WaitForSeconds w: m_until = Time.s_time + w.m_seconds; break;
                case WaitForSecondsRealtime r: m_until = Time.s_realtime + r.waitTime; break;
            }
        }
    }
}
