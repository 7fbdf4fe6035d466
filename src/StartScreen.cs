using UnityEngine;
using UnityEngine.UI;
using Core.Localisation;
using Core.Utils;
using Evrario.Market;

/// <summary>
/// Home screen: words unlocked, the gacha hint, and the ways to play, customise and the gacha.
/// </summary>
public class StartScreen : UI.Screen
{
    [SerializeField]
    private Text m_wordsUnlockedText;
    [SerializeField]
    private GachaFTUE m_gachaFTUE;

    protected override void Start()
    {
        base.Start();

        int owns = 0;
        int total = 0;
        WordPacksScreen.GetWordPacksOwnedAndTotal(ref owns, ref total);
        m_wordsUnlockedText.text = string.Format(TextManager.Get("HomeScreen.WordsUnlocked"), owns, total);
        // Read by the results screen's analytics.
        SaveDataManager.SetInt("ownsPacks", owns);

        m_gachaFTUE.TryShowFTUE();
    }

    public void OnPlayPressed()
    {
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.FINDING_PLAYERS_SCREEN);
    }

    public void OnCustomisePressed()
    {
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.CUSTOMISE_SCREEN);
    }

    /// <summary>
    /// Opens the gacha only while a pack is left to win and the spin is affordable (or the VIP pack is due).
    /// </summary>
    public void OnWordPacksPressed()
    {
        if (WordPacksScreen.HasEnoughItemsForGatcha() &&
            (MonoSingleton<BankManager>.Instance.GetCurrencyBalance("coin") >= WordPacksScreen.GetGatchaCost() || WordsManager.Instance.IsVipPackDue()))
        {
            DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.WORD_PACKS_SCREEN);
        }
    }
}
