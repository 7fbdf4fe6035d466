/*
 * Shows the won pack by passing its code and colors to an inner gatcha cell, and when its reward
 * animation ends, hands control back to the parent screen's CelebrationAnimFinished.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordUnlockedCelebration : MonoBehaviour
{
    [SerializeField]
    WordPackGatchaCell m_gatchaCell;
    [SerializeField]
    WordPacksScreen m_parentScreen;

    public void Configure(string invItemCode, Color commonColor, Color rareColor)
    {
        DrawItServerObject.WordPacks.Pack packArgs = WordsManager.Instance.GetPack(invItemCode);
        WordPackAccessor wordPackAccessor =
            WordsManager.Instance.GetPackAccessor(packArgs.name);

        m_gatchaCell.Configure(invItemCode, commonColor, rareColor);
    }

    //animation event
    public void AnimEventFinishedReward()
    {
        m_parentScreen.CelebrationAnimFinished();
    }
}
