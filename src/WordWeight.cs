/*
 * Serializable pairing of a RequestList with a float weight, so Unity can store and show it.
 */
using UnityEngine;

[System.Serializable]
public struct WordWeight
{
    public RequestList list;
    public float weight;
}
