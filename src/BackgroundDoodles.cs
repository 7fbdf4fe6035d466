/*
 * On Awake, spawns one copy of the m_bg prefab as a child of this object.
 */
using UnityEngine;

public class BackgroundDoodles : MonoBehaviour
{

    [SerializeField]
    private GameObject m_bg;

    private void Awake()
    {
        Instantiate(m_bg, this.transform);
    }
}
