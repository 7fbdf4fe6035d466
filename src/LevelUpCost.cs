/*
 * Editor-creatable asset holding one integer array named cost.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/LevelUpCost", order = 1)]
public class LevelUpCost : ScriptableObject
{
    public int[] cost;
}
