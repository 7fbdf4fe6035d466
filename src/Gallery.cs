/*
 * Serializable pair of an offline earning amount and a cost, so Unity can store and show it.
 */
using UnityEngine;

[System.Serializable]
public struct Gallery
{
    public int offlineEarning;
    public int cost;
}
