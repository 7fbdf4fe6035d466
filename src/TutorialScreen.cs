/*
 * Runs the first-time tutorial screen. The play button stays disabled while the tutorial video
 * animation plays; OnPlayPressed then stores a completion flag, moves to finding players and
 * records the elapsed time.
 */
using UnityEngine;
using UI;

public class TutorialScreen : UI.Screen
{
    private const string ANIM_TUTORIAL = "tutorial";
    private const string ANIM_TUTORIALVIDEO = "TutorialVideo";
    private const string ANIM_TUTORIALPLAYBUTTON = "TutorialPlayButton";
    private const string ANIM_PLAYBUTTON = "PlayButton";
    private const string ANIM_DEFAULT = "Default";
    private const string ANIM_PLAYBUTTON_DISABLED = "PlayButton-Disabled";

    [SerializeField]
    private UnityEngine.UI.Button m_playButton;
    [SerializeField]
    UIAnimator m_buttonAnim;
    [SerializeField]
    UIAnimator m_anim;
    private bool m_bannersEnabled;

    protected override void Start()
    {
        // The button is locked before base.Start, so it cannot be pressed until the callback below
        // enables it again.
        m_playButton.interactable = false;
        m_buttonAnim.PlayAnimation(ANIM_PLAYBUTTON_DISABLED);

        base.Start();
        BackgroundManager.Instance.TurnBackgroundOff();
        Core.Audio.AudioManager.Instance.Play(AudioClips.MENU_MUSIC);
        m_anim.PlayAnimation(ANIM_TUTORIALVIDEO, () => {
            m_playButton.interactable = true;
            m_buttonAnim.PlayAnimation(ANIM_PLAYBUTTON);
        });
    }

    public void OnPlayPressed()
    {
        Core.Utils.SaveDataManager.SetBool("COMPLETED_FTUE", true);
        DrawItScreenManager.ReplaceAllScreens(
            DrawItScreenManager.Screen.FINDING_PLAYERS_SCREEN);
        // Real time since startup in milliseconds, for example 12.5 s becomes 12500; the cast
        // drops any fraction.
        DrawItGameSettingsManager.Instance.SetTutorialTime((long)(Time.realtimeSinceStartup * 1000));

        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }
}
