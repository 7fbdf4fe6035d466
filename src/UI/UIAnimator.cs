using System;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Plays named clips that only take time: when a clip ends (after its length in scaled time,
    /// or the next frame for an unknown or zero-length clip) its events are sent to this object
    /// with SendMessage, in order, then the caller's callback runs.
    /// </summary>
    public class UIAnimator : MonoBehaviour
    {
        [Serializable]
        public class Clip
        {
            public string name;
            public float length;
            public string[] events;
        }

        /// <summary>
        /// Played on every OnEnable when set.
        /// </summary>
        [SerializeField]
        private string m_defaultClip;

        [SerializeField]
        private Clip[] m_clips;

        private bool m_playing;
        private Clip m_clip;
        private Action m_onFinished;
        private float m_elapsed;
        private int m_startFrame;

        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(m_defaultClip))
            {
                PlayAnimation(m_defaultClip);
            }
        }

        /// <summary>
        /// Replaces the current clip; the replaced clip's events and callback never run.
        /// </summary>
        public void PlayAnimation(string clipName, Action onFinished = null)
        {
            m_clip = m_clips == null ? null : Array.Find(m_clips, c => c.name == clipName);
            m_onFinished = onFinished;
            m_elapsed = 0f;
            m_startFrame = Time.frameCount;
            m_playing = true;
        }

        private void Update()
        {
            // A clip never ends in the frame it started.
            if (!m_playing || Time.frameCount == m_startFrame)
            {
                return;
            }
            m_elapsed += Time.deltaTime;
            if (m_clip != null && m_elapsed < m_clip.length)
            {
                return;
            }

            Clip clip = m_clip;
            Action onFinished = m_onFinished;
            m_playing = false;
            m_clip = null;
            m_onFinished = null;
            if (clip != null && clip.events != null)
            {
                foreach (string animEvent in clip.events)
                {
                    gameObject.SendMessage(animEvent);
                }
            }
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
