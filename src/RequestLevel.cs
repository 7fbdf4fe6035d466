/*
 * Editor-creatable asset with a min and max reward and WordWeight entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/RequestLevel", order = 1)]
public class RequestLevel : ScriptableObject
{
    public int minReward;
    public int maxReward;
    public WordWeight[] levelWords;
}
