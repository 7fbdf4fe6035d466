using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// MonoBehaviour with overridable Awake and OnDestroy.
    /// </summary>
    public class BaseBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
