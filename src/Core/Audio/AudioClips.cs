/// <summary>
/// Names of the sound clips (Resources "Audio/" + name).
/// </summary>
public static class AudioClips
{
    /// <summary>
    /// Each value equals its constant's name and is joined to "Audio/" to load the clip, so
    /// renaming a value means renaming the matching file in Resources/Audio, or the load fails to
    /// find it.
    /// </summary>
    public const string DRAW = "DRAW";
    public const string CLEAR = "CLEAR";
    public const string SKIP = "SKIP";
    public const string AUDIO_SFX_CONFIRM = "AUDIO_SFX_CONFIRM";
    public const string AUDIO_BACK = "AUDIO_BACK";
    public const string FANFARE = "FANFARE";
    public const string MENU_MUSIC = "MENU_MUSIC";
    public const string COUNT_DOWN = "COUNT_DOWN";
    public const string WORDS_IN = "WORDS_IN";
    public const string WORDS_TO_BOARD = "WORDS_TO_BOARD";
    public const string CORRECT_ROBOT_GUESS = "CORRECT_ROBOT_GUESS";
    public const string ROBOT_GUESS = "ROBOT_GUESS";
    public const string GACHA_SPIN = "GACHA_SPIN";
    public const string GACHA_STOPPED = "GACHA_STOPPED";
    public const string GACHA_AWARDED = "GACHA_AWARDED";
}
