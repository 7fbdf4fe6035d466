/*
 * Editor-creatable asset holding a plain array of word strings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/RequestList", order = 1)]
public class RequestList : ScriptableObject
{
    public string[] words;
}
