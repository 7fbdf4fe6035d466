/*
 * Pauses the game while this popup is open by zeroing the time scale and listener volume, and
 * undoes both when it is closed. A static flag keeps a second copy from opening: TryToShow sets it
 * after requesting the popup, Awake sets it again, and OnClosePressed clears it. Closing plays a
 * select sound, reports the result to any callback, then closes; the back button takes the same
 * path.
 */
using Core.Audio;
using Core.Utils;

public class PopupPausedAfterSoftReset : PopupBase
{
    #region Ancillary Classes, Structures, and Enumerations

    private const int POP_UP_CLOSED = 0;

    #endregion Ancillary Classes, Structures, and Enumerations

    #region Constants and Statics

    public const string PREFAB_NAME = "Prefabs/PopUps/PopupPausedAfterSoftReset";

    private const string MENU_SELECT_SFX = "MENU_SELECT";

    private static bool s_showing = false;

    #endregion Constants and Statics

    #region PopupBase Members

    public static void TryToShow()
    {
        if (!s_showing)
        {
            PopupBase.ShowPopup<PopupPausedAfterSoftReset>(PREFAB_NAME);
            // Set at once, so a repeat call before Awake runs opens no second popup.
            s_showing = true;
        }
    }

    public static bool IsShowing()
    {
        return s_showing;
    }

    protected override void Awake()
    {
        base.Awake();

        s_showing = true;
    }

    protected override void Start()
    {
        // A time scale of zero halts time-scaled updates until it is put back to 1 on close.
        UnityEngine.Time.timeScale = 0f;

        // Can mute the game here if wanted.
        UnityEngine.AudioListener.volume = 0f;
    }

    public void OnClosePressed()
    {
        // Volume comes back first, or the select sound below would play muted.
        UnityEngine.AudioListener.volume = 1f;

        MonoSingleton<AudioManager>.Instance.PlayOneShot(MENU_SELECT_SFX, 2, 1f);

        // Send the result back.
        if (m_callback != null)
        {
            // The callback always receives 0, the only result this popup sends.
            m_callback(POP_UP_CLOSED);
        }

        UnityEngine.Time.timeScale = 1f;
        s_showing = false;

        Close();
    }
    #endregion PopupBase Members

    protected override void OnBackPressed()
    {
        OnClosePressed();
    }
}
