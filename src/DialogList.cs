/*
 * Editor-creatable asset holding string arrays of dialog lines, one array per situation.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Canvas/Dialog", order = 1)]
public class DialogList : ScriptableObject
{
    public string[] request;
    public string[] notTopGuess;
    public string[] notGoodEnough;
    public string[] moreStrikesNeeded;
    public string[] success;
    public string[] offerTaken;
    public string[] perfectTaken;
}
