/*
 * Scene-level checks on three things: where the render-texture rig places its object and what it
 * renders, the tutorial-complete flag, and whether the doodle background is present around a game.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class MiscTests
{
    [Fact]
    public void RenderTextureRigPlacesTheObjectAheadOfItsCameraAndRendersTheAskedSize()
    {
        World.Reset();
        var cam = new GameObject("Cam").AddComponent<Camera>();
        var rig = new GameObject("Rig").AddComponent<RenderTextureRig>();
        // The rig's camera field is private, so it is set by reflection before Init uses it.
        typeof(RenderTextureRig).GetField("m_camera", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rig, cam);
        rig.Init(new GameObject("Doodle"), 64, 32);
        Transform placed = cam.transform.GetChild(0);
        Assert.Equal("Doodle(Clone)", placed.name);
        // Init puts a clone of the given object under the camera, 1000 units ahead along local z.
        Assert.Equal(1000f, placed.localPosition.z);
        var before = RenderTexture.active = new RenderTexture(1, 1, 0);
        Texture2D image = rig.Render();
        Assert.Equal((64, 32), (image.width, image.height));
        // Render returns an image of the size given to Init and restores whatever
        // RenderTexture.active was before the call.
        Assert.Same(before, RenderTexture.active);
    }

    [Fact]
    public void TutorialFlagIsSetByCompletingIt()
    {
        World.Reset();
        Assert.False(TutorialManager.IsTutorialCompleted());
        TutorialManager.CompleteTutorial();
        Assert.True(TutorialManager.IsTutorialCompleted());
    }

    [Fact]
    public void BackgroundWithDoodlesIsOffDuringTheGameAndOnAgainAfter()
    {
        World.StartMainScene();
        Assert.NotNull(GameObject.Find("Background(Clone)/Doodles/BackgroundDoodle(Clone)"));
        World.Send("StartScreen", "OnPlayPressed");
        EngineHost.Run(3.5f);
        Assert.NotNull(GameObject.Find("GameScreen(Clone)"));
        // The background is gone while the game screen shows.
        Assert.Null(GameObject.Find("Background(Clone)"));
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
        EngineHost.Step();
        // Going back to the start screen brings it back within one step.
        Assert.NotNull(GameObject.Find("Background(Clone)"));
    }
}
