/*
 * Shows the equipped character on the time-up panel and moves to the results screen, either from
 * an animation event or when the ad manager reports a finished interstitial whose type is
 * AnimEvent.
 */
using Assests.SDKManager.Scripts.Services.Extentions;
using UnityEngine;
using UnityEngine.UI;

public class TimeUp : Core.Utils.BaseBehaviour
{
    [SerializeField]
    Image m_image;

    [SerializeField]
    GameObject m_interstitialBlocker;

    protected override void Awake()
    {
        base.Awake();

        CharacterThemeAccessor equippedCharacter = DrawItThemeUtils.Instance.GetCurrentlyEquippedCharacter();
        // With no equipped character, the image keeps its serialized sprite.
        if (equippedCharacter != null)
        {
            m_image.sprite = equippedCharacter.m_characterUnlock;
            m_image.SetNativeSize();
        }

        Assests.SDKManager.Scripts.Services.Ads.AdManager.InstertitalFinished += ShowResult;
    }

    //animation event
    public void AnimEventTriggerResults()
    {
        DrawItScreenManager.ReplaceAllScreens(
            DrawItScreenManager.Screen.RESULTS_SCREEN);
    }

    public void ShowResult(string type)
    {
        Debug.Log("关闭插屏");
        // Any other type leaves the screen as it is.
        if (type == "AnimEvent")
        {
            DrawItScreenManager.ReplaceAllScreens(
            DrawItScreenManager.Screen.RESULTS_SCREEN);
        }
    }

    protected override void OnDestroy()
    {
        Assests.SDKManager.Scripts.Services.Ads.AdManager.InstertitalFinished -= ShowResult;
    }
}
