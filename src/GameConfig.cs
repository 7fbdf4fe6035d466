/*
 * Editor-creatable asset holding the CustomerData and RequestLevel arrays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/GameConfig", order = 1)]
public class GameConfig : ScriptableObject
{
    public CustomerData[] customers;
    public RequestLevel[] levels;
}
