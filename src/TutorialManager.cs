/*
 * Stores tutorial completion as a PlayerPrefs int; an unset key reads as 0, which means not
 * completed.
 */
using UnityEngine;

public static class TutorialManager
{
    private const string FTUE_COMPLETED = "FtureCompleted";

    public static bool IsTutorialCompleted()
    {
        return PlayerPrefs.GetInt(FTUE_COMPLETED, 0) > 0;
    }

    public static void CompleteTutorial()
    {
        PlayerPrefs.SetInt(FTUE_COMPLETED, 1);
    }
}
