/*
 * Sets up a fresh round and then waits before opening the game screen. Scores are reset, and three
 * opponent names are picked. A localised tip is shown, and the word pairs are reshuffled. The
 * delay comes from gameplay.findingPlayersScreenDuration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core.Localisation;
using Assests.SDKManager.Scripts.Services.Extentions;

/// <summary>
/// Matches the player with three opponents, shows a tip and prepares the words, then opens the game.
/// </summary>
public class FindingPlayersScreen : UI.Screen
{
    [SerializeField]
    private string[] m_opponentNames;
    [SerializeField]
    private Text m_tipText;

    protected override void Start()
    {
        base.Start();
        DrawItServerObject.DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();

        // These are reset here so that the game screen starts every round from zero.
        GameScores.playerScore = 0;
        GameScores.ai1Score = 0;
        GameScores.ai2Score = 0;
        GameScores.ai3Score = 0;

        // Three distinct names at random.
        List<string> names = new List<string>(m_opponentNames);
        // m_opponentNames needs at least three entries for the indexes below.
        names.Shuffle<string>();
        GameScores.ai1Name = names[0];
        GameScores.ai2Name = names[1];
        GameScores.ai3Name = names[2];

        string[] tips = settings.gameplay.findingPlayersTips;
        // Each tip is a locale key. Random.Range with ints excludes the upper bound, so any index
        // is valid, but the array must not be empty.
        m_tipText.text = TextManager.Get(tips[Random.Range(0, tips.Length)]);

        DrawingDataParse.Instance.PrepareWordPairs();
        // The duration is in milliseconds; for example, 3000 becomes a 3 second wait.
        StartCoroutine(OpenGame(settings.gameplay.findingPlayersScreenDuration / 1000f));
    }

    private IEnumerator OpenGame(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.GAME_SCREEN);
    }
}
