using UnityEngine;

/// <summary>
/// The hand shown on a correct guess.
/// </summary>
public class CorrectHand : MonoBehaviour
{
    private const string ANIM_IN = "CorrectHandIn";

    public void PlayIn()
    {
        GetComponent<UI.UIAnimator>().PlayAnimation(ANIM_IN);
    }
}
