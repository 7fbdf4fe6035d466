using System;
using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// Base of every popup: built from a view, closed by destroying its object; Escape is the
    /// back button.
    /// </summary>
    public class PopupBase : MonoBehaviour
    {
        /// <summary>
        /// Given by the opener; the popup reports its result through it.
        /// </summary>
        protected Action<int> m_callback;

        /// <summary>
        /// Loads the view at path (e.g. "Prefabs/PopUps/PopUpNoConnection"), instantiates it and
        /// returns its T.
        /// </summary>
        public static T ShowPopup<T>(string path, Action<int> callback = null) where T : PopupBase
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            GameObject popupObject = Instantiate(prefab);
            T popup = popupObject.GetComponent<T>();
            popup.m_callback = callback;
            return popup;
        }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackPressed();
            }
        }

        /// <summary>
        /// Back (Escape) closes the popup unless a popup handles it.
        /// </summary>
        protected virtual void OnBackPressed()
        {
            Close();
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
