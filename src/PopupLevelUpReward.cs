/*
 * Fills its label once at Start from the saved level, so it shows whatever level XPManager holds
 * when the popup opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Localisation;
using Core.Utils;

/// <summary>
/// Shows the level just reached.
/// </summary>
public class PopupLevelUpReward : PopupBase
{
    [SerializeField]
    private Text m_levelText;

    protected override void Start()
    {
        base.Start();
        // The localised string needs a {0} placeholder for the level number.
        m_levelText.text = string.Format(TextManager.Get("PopupLevelUpReward.Level"), MonoSingleton<Core.XP.XPManager>.Instance.GetLevel());
    }

    public void OnClosePressed()
    {
        Close();
    }
}
