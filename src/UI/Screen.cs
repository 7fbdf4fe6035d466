using UnityEngine;

namespace UI
{
    /// <summary>
    /// Base of the game's screens; m_uiAnimator is the UIAnimator on the screen's own object.
    /// </summary>
    public class Screen : MonoBehaviour
    {
        protected UIAnimator m_uiAnimator;

        protected virtual void Awake()
        {
            m_uiAnimator = GetComponent<UIAnimator>();
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
