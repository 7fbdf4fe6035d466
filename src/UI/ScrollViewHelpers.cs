using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Moves a ScrollRect to the place of a child among count children (0 = first). Both axes are
    /// set (vertical runs from the top), so it serves either scroll direction.
    /// </summary>
    public class ScrollViewHelpers : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect m_scrollRect;

        private Action m_onFinished;
        private float m_speed = 1f;
        private bool m_scrolling;
        private float m_target;

        /// <summary>
        /// onFinished runs after each ScrollToSiblingIndex; speed is in normalized units per second.
        /// </summary>
        public void Config(Action onFinished, float speed)
        {
            m_onFinished = onFinished;
            m_speed = speed;
        }

        private static float GetPosition(int index, int count)
        {
            return count > 1 ? Mathf.Clamp01((float)index / (count - 1)) : 0f;
        }

        private float Current { get { return m_scrollRect.horizontalNormalizedPosition; } }

        private void SetPosition(float position)
        {
            m_scrollRect.horizontalNormalizedPosition = position;
            m_scrollRect.verticalNormalizedPosition = 1f - position;
        }

        public void SnapToSiblingIndex(int index, int count)
        {
            m_scrolling = false;
            SetPosition(GetPosition(index, count));
        }

        /// <summary>
        /// Scrolls so the child sits offset before its place; stays put when that is less than
        /// threshold away. Animated over frames, else at once; then the finished action runs.
        /// </summary>
        public void ScrollToSiblingIndex(int index, int count, float offset, bool animate, float threshold)
        {
            m_target = Mathf.Clamp01(GetPosition(index, count) - offset);
            if (Mathf.Abs(m_target - Current) < threshold)
            {
                Finish();
            }
            else if (animate)
            {
                m_scrolling = true;
            }
            else
            {
                SetPosition(m_target);
                Finish();
            }
        }

        private void Update()
        {
            if (!m_scrolling)
            {
                return;
            }
            float step = m_speed * Time.deltaTime;
            float current = Current;
            float next = Mathf.Abs(m_target - current) <= step ? m_target : current + (m_target > current ? step : -step);
            SetPosition(next);
            if (next == m_target)
            {
                m_scrolling = false;
                Finish();
            }
        }

        private void Finish()
        {
            if (m_onFinished != null)
            {
                m_onFinished();
            }
        }
    }
}
