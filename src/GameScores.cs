/*
 * Holds static scores for the player and three AI opponents, plus the AI names, shared by any code
 * without an instance.
 */
using UnityEngine;

public static class GameScores
{
    //Collection of Players and their scores
    public static int playerScore;
    public static int ai1Score;
    public static int ai2Score;
    public static int ai3Score;

    public static string ai1Name;
    public static string ai2Name;
    public static string ai3Name;

}
