using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one screen open at a time: each screen is the view Prefabs/Screens/&lt;Name&gt;.
/// </summary>
public static class DrawItScreenManager
{
    public enum Screen { START_SCREEN, TUTORIAL_SCREEN, FINDING_PLAYERS_SCREEN, GAME_SCREEN, RESULTS_SCREEN, CUSTOMISE_SCREEN, WORD_PACKS_SCREEN }

    private static readonly string[] s_viewNames =
        { "StartScreen", "TutorialScreen", "FindingPlayersScreen", "GameScreen", "ResultsScreen", "CustomiseScreen", "WordPacksScreen" };

    private static readonly List<GameObject> s_openScreens = new List<GameObject>();

    /// <summary>
    /// Destroys every open screen (at the end of the frame, as Unity does) and opens the given one.
    /// </summary>
    public static void ReplaceAllScreens(Screen screen)
    {
        foreach (GameObject open in s_openScreens)
        {
            if (open != null)
            {
                Object.Destroy(open);
            }
        }
        s_openScreens.Clear();
        s_openScreens.Add(Object.Instantiate(Resources.Load<GameObject>("Prefabs/Screens/" + s_viewNames[(int)screen])));
    }
}
