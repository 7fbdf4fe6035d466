/*
 * Checks that a save without a finished tutorial opens MainScene on the tutorial screen.
 */
using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void MainSceneStartsTheTutorialOnAFreshSave()
    {
        World.StartMainScene(completedTutorial: false);
        Assert.NotNull(GameObject.Find("TutorialScreen(Clone)"));
    }
}
