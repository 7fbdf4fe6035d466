using UnityEngine;

/// <summary>
/// The skipped-word kangaroo: its animation ends by sending TriggerSkipWord.
/// </summary>
public class Kangaroo : MonoBehaviour
{
    private const string ANIM_IN = "KangarooIn";

    public void PlayIn()
    {
        GetComponent<UI.UIAnimator>().PlayAnimation(ANIM_IN, GameEvents.SendTriggerSkipWord);
    }
}
