/*
 * Editor-creatable asset with a min and max in seconds and a Gallery array.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/GallerySizes", order = 1)]
public class GallerySizes : ScriptableObject
{
    public int minTimeSeconds;
    public int maxTimeSeconds;
    public Gallery[] galleries;
}
