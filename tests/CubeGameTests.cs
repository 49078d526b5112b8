/*
 * Drives a cube-merging board game through SceneTest and Host, feeding input one frame at a time
 * and asserting on the board, the camera, the custom cursor, the pause and settings menus, the
 * audio and the saved preferences. A move takes three clicks. The first picks the source slot. The
 * second picks the target and shows its spinner. The third, on the target again, commits the move.
 * Frames then lets the slide or merge play out. Press names a button to click, and Heard gives the
 * sound lines as text such as "plays slide".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class CubeGameTests : SceneTest
{
    /// <summary>
    /// Read on every use, so after a new game loads the tests reach the new UImanager and not the
    /// destroyed one.
    /// </summary>
    private static UImanager UI => UImanager.instance;

    [Fact]
    public void StartStaysBehindRefusedVerification()
    {
        // IsVerifyed always returns false, so fifty frames without Begin must leave the game held:
        // time stopped, the verification and pause panels up, and the system cursor shown in place
        // of the custom one.
        Frames(50);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UI.zalbevexPanel.activeSelf);
        Assert.True(UI.pausepanel.activeSelf);
        Assert.False(Cursor.instance.gameObject.activeSelf);
        Assert.True(UnityEngine.Cursor.visible);
    }

    [Fact]
    public void NewBoardHoldsTwoCubesOfTwoFacingTheCamera()
    {
        Frames(1);
        var filled = Slots.Where(s => s.gamecube).ToArray();
        Assert.Equal(2, filled.Length);
        Assert.Equal(2, Cubes.Length);
        foreach (var slot in filled)
        {
            Assert.False(slot.Blocked);
            Assert.Equal(2, slot.gamecube.Value);
            // Each cube's first child is the label that carries the Display text, and its forward
            // axis must point straight at the camera.
            var label = slot.gamecube.transform.GetChild(0);
            Assert.Equal(label, slot.gamecube.Display.transform.parent);
            Assert.Equal("2", slot.gamecube.Display.text);
            Assert.True(Near(label.forward, (Camera.main.transform.position - label.position).normalized));
        }
    }

    [Fact]
    public void ClicksSlideACubeToAnEmptyNeighbour()
    {
        Begin();
        var from = Slot(-1, 0, -1);
        var to = Slot(0, 0, -1);
        Arrange((from, 2));
        ClickSlot(from);
        // Picking the source lights it with its ShineColor. The first click on the target only
        // shows the spinner, and the second commits the move.
        Assert.Equal(from.gamecube.ShineColor, Tint(from));
        ClickSlot(to);
        Assert.True(to.spiner.activeSelf);
        ClickSlot(to);
        Assert.False(to.spiner.activeSelf);
        // Only from held a cube, so a count of two after the move shows that one new cube was
        // spawned.
        Assert.Equal(2, Cubes.Length);
        Assert.Contains("plays slide", Heard());
        var cube = to.gamecube;
        // The slide is still under way after 12 frames and done after 25.
        Frames(12);
        Assert.False(Near(to.transform.position, cube.transform.position));
        Frames(13);
        Assert.True(Near(to.transform.position, cube.transform.position));
        Assert.False(UI.NoMovePanel.activeSelf);
    }

    [Fact]
    public void RefusedAndCancelledMovesSpawnNothing()
    {
        Begin();
        var a = Slot(-1, 0, -1);
        var b = Slot(0, 0, -1);
        var far = Slot(1, 0, -1);
        var other = Slot(-1, 1, -1);
        // other is one unit up from a but holds 4, while far is two units along x.
        Arrange((a, 2), (other, 4));

        // PlayTo refuses a target more than one unit away and one holding another Value.
        foreach (var target in new[] { far, other })
        {
            // Each refused target, clicked twice, must drop the pick, so a returns to its
            // NormalColor.
            ClickSlot(a);
            ClickSlot(target);
            ClickSlot(target);
            Assert.Equal(a.gamecube.NormalColor, Tint(a));
        }

        // The source clicked again drops it; another slot cancels both picks; nothing clears.
        ClickSlot(a);
        // A second click on a drops the pick, so b then shows no spinner.
        ClickSlot(a);
        ClickSlot(b);
        Assert.False(b.spiner.activeSelf);
        ClickSlot(a);
        ClickSlot(b);
        // Clicking far while b's spinner shows cancels the whole move.
        ClickSlot(far);
        Assert.False(b.spiner.activeSelf);
        Assert.Equal(a.gamecube.NormalColor, Tint(a));
        ClickSlot(a);
        // A click elsewhere on the screen also drops the pick of a.
        Click(new Vector2(960f, 100f));
        Assert.Equal(a.gamecube.NormalColor, Tint(a));
        ClickSlot(b);
        Assert.False(b.spiner.activeSelf);

        // After thirty frames nothing may have changed: two cubes, a still 2, and no slide sound.
        Frames(30);
        Assert.Equal(2, Cubes.Length);
        Assert.Equal(2, a.gamecube.Value);
        Assert.DoesNotContain("plays slide", Heard());
    }

    [Fact]
    public void EqualCubesMergeIntoTheirSumAndScore()
    {
        Begin();
        var from = Slot(-1, 0, -1);
        var to = Slot(0, 0, -1);
        Arrange((from, 2), (to, 2));
        ClickSlot(from);
        ClickSlot(to);
        ClickSlot(to);
        // Two 2s make 4 in the target. The merge leaves one cube and a spawn brings the count back
        // to two.
        Frames(25);
        Assert.Equal(4, to.gamecube.Value);
        Assert.Equal("4", to.gamecube.Display.text);
        Assert.Equal(2, Cubes.Length);
        var label = to.gamecube.transform.GetChild(0);
        // The merged cube's label must no longer face the camera, unlike a new cube's label.
        Assert.False(Near(label.forward, (Camera.main.transform.position - label.position).normalized));
        Assert.Contains("plays break", Heard());
        // The sum 4 becomes both score and highscore, and the highscore is saved under the
        // Highscore key.
        Assert.Equal("Score :4", UI.ScoreT.text);
        Assert.Equal("Highscore :4", UI.HighscoreT.text);
        Assert.Equal(4, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void NoMovePanelShowsOnlyWhenNoMoveIsLeft()
    {
        // With all Values distinct, the full board has no merge left and the panel must show. One
        // equal pair keeps a move open and keeps the panel hidden.
        Assert.True(FillBoardByMove(withPair: false));
        Assert.False(FillBoardByMove(withPair: true));
    }

    // Fills every playable slot but one with distinct Values, then moves a cube into the empty
    // one, so that the new cube fills the board.
    private bool FillBoardByMove(bool withPair)
    {
        // The scene is loaded afresh so the second call does not start from the first call's full
        // board.
        Host.Load(0);
        Host.Frame();
        Begin();
        var to = Slot(0, 0, -1);
        // Values 100, 101 and so on are all distinct, so no two cubes can merge.
        Arrange(Slots.Where(s => !s.Blocked && s != to).Select((s, i) => (s, 100 + i)).ToArray());
        if (withPair)
        {
            // (1,1,0) and (1,1,1) are one unit apart in z, so giving them the same Value leaves
            // one merge on the full board.
            Slot(1, 1, 0).gamecube.Value = Slot(1, 1, 1).gamecube.Value;
        }

        // Sliding (-1,0,-1) into to frees the source slot. A count of 26 cubes afterwards means
        // the spawn filled that one empty slot.
        ClickSlot(Slot(-1, 0, -1));
        ClickSlot(to);
        ClickSlot(to);
        Frames(25);
        Assert.Equal(26, Cubes.Length);
        return UI.NoMovePanel.activeSelf;
    }

    [Fact]
    public void RightDragOrbitsTheCameraAroundTheBoard()
    {
        Begin();
        var camera = Camera.main.transform;
        var board = UI.gameBoard.transform.position;
        var start = camera.position;
        // With the right button held, a Mouse X of -10 must swing the camera sideways at the same
        // height.
        Host.Hold(KeyCode.Mouse1, true);
        Host.Axis("Mouse X", -10f);
        Host.Frame();
        Assert.False(Near(start, camera.position));
        Assert.Equal(start.y, camera.position.y, 3);
        // A Mouse Y step must change the height while the distance to the board stays the same.
        Host.Axis("Mouse Y", 5f);
        Host.Frame();
        Host.Hold(KeyCode.Mouse1, false);
        Assert.NotEqual(start.y, camera.position.y, 1);
        Assert.Equal((start - board).magnitude, (camera.position - board).magnitude, 3);
        // The board must still project to the screen centre, 960 by 540 on the default 1920 by
        // 1080 screen, so the camera keeps looking at it.
        var centre = Camera.main.WorldToScreenPoint(board);
        Assert.Equal(Screen.width / 2f, centre.x, 1);
        Assert.Equal(Screen.height / 2f, centre.y, 1);
    }

    [Fact]
    public void CustomCursorMirrorsClampsTogglesAndClicks()
    {
        Begin();
        var cursor = Cursor.instance.transform;
        var at = cursor.position;
        // Axis values 3 and 2 must move the cursor by -30 and +20 pixels: ten pixels per unit,
        // with x reversed.
        Host.Axis("Mouse X", 3f);
        Host.Axis("Mouse Y", 2f);
        Host.Frame();
        Assert.True(Near(new Vector3(at.x - 30f, at.y + 20f, 0f), cursor.position));
        // A value of -1000 on both axes would carry the cursor far past the edges. With x
        // reversed, x clamps at Screen.width and y clamps at 0.
        Host.Axis("Mouse X", -1000f);
        Host.Axis("Mouse Y", -1000f);
        Host.Frame();
        Assert.True(Near(new Vector3(Screen.width, 0f, 0f), cursor.position));
        // Each Escape toggles the system cursor: the first shows it and the second hides it again.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(UnityEngine.Cursor.visible);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(UnityEngine.Cursor.visible);
        Press("Pause");
        Assert.True(UI.pausepanel.activeSelf);
    }

    [Fact]
    public void PauseMenuPausesAndSetsExposureAndVolume()
    {
        Begin();
        Assert.False(UI.pausepanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Press("Pause");
        Assert.True(UI.pausepanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        var menu = UI.pausepanel.GetComponent<GeneralGameMenu>();
        Camera.main.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out ColorGrading grading);
        // Five steps up must leave postExposure at 2 with the label at 10. One step down must give
        // the label 7.5.
        for (var i = 0; i < 5; i++)
        {
            Press("Exposure +");
        }

        Assert.Equal(2f, grading.postExposure.value);
        Assert.Equal("10", menu.ExposureText.text);
        Press("Exposure -");
        Assert.Equal("7.5", menu.ExposureText.text);
        // One step down reads 90 and sets the source volume to 0.9. Two steps up must not pass
        // 100, and 1 is saved under musicvolume.
        Press("Volume -");
        Assert.Equal("Volume :90", menu.VolumeText.text);
        Assert.Equal(0.9f, menu.audioSource.volume, 4);
        Press("Volume +");
        Press("Volume +");
        Assert.Equal("Volume :100", menu.VolumeText.text);
        Assert.Equal(1f, PlayerPrefs.GetFloat("musicvolume"), 4);
        // Settings opens the menu's panel, and Continue closes the pause panel and restarts time.
        // Exit must reach Application.Quit, which sets Host.quit.
        Press("Settings");
        Assert.True(menu.panel.activeSelf);
        Press("Continue");
        Assert.False(UI.pausepanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Press("Pause");
        Press("Exit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SettingsStepWithinTheirRanges()
    {
        Begin();
        Press("Pause");
        Press("Settings");
        var settings = UI.pausepanel.GetComponent<GeneralGameMenu>().panel.GetComponent<Settings>();
        settings.postProcessVolume.sharedProfile.TryGetSettings(out ColorGrading grading);
        // One step gives an exposure of 0.1 labelled 0.25, and two steps down from there must stop
        // at 0.
        Press("Settings exposure +");
        Assert.Equal(0.1f, grading.postExposure.value, 4);
        Assert.Equal("0.25", settings.ExposureText.text);
        Press("Settings exposure -");
        Press("Settings exposure -");
        Assert.Equal(0f, grading.postExposure.value);
        // Brightness goes to RenderSettings.ambientIntensity: 0.1, labelled 0.5.
        Press("Settings brightness +");
        Assert.Equal(0.1f, RenderSettings.ambientIntensity, 4);
        Assert.Equal("0.5", settings.BrightnessText.text);
        // Eleven steps up must stop saturation at 1, labelled 5.
        for (var i = 0; i < 11; i++)
        {
            Press("Settings saturation +");
        }

        Assert.Equal(1f, grading.saturation.value);
        Assert.Equal("5", settings.SaturationText.text);
        // One step down must leave contrast at 0, labelled 0.
        Press("Settings contrast -");
        Assert.Equal(0f, grading.contrast.value);
        Assert.Equal("0", settings.ContrastText.text);
    }

    [Fact]
    public void NewGameRebuildsTheSceneKeepingTheHighscore()
    {
        Begin();
        // A score of 8 becomes the highscore before the new game starts.
        UI.AddScore(8);
        var old = UI;
        Press("Pause");
        Press("New game");
        // LoadScene only takes effect on the next frame, so one frame is run before the checks.
        Host.Frame();
        // The old UImanager must now be destroyed, which the Object bool conversion turns into
        // false.
        Assert.False(old);
        Assert.NotSame(old, UI);
        Assert.Equal("Score :0", UI.ScoreT.text);
        // The score starts again at 0 while the highscore of 8 is kept.
        Assert.Equal("Highscore :8", UI.HighscoreT.text);
        Assert.Equal(2, Cubes.Length);
    }

    [Fact]
    public void AudioPlaysEffectsByNameAndCyclesMusic()
    {
        // A first run plays at full volume.
        var audio = AudioManager.instance;
        // Two effects in one frame must give one line: break is heard and bump is not.
        audio.PlaySoundFX("break");
        audio.PlaySoundFX("bump");
        Assert.Equal("AudioSource Effects plays break at volume 1", Heard().Trim());
        Frames(60);
        Assert.Contains("plays music 1 at volume 1", Heard());
        // An effects volume of 3 is stored as 1, and the music volume of -1 set below is stored as
        // 0.
        audio.SetFXVolume(3f);
        audio.PlayNextMusic();
        Frames(60);
        Assert.Contains("plays music 2", Heard());
        audio.PlayPreviousMusic();
        Frames(60);
        Assert.Contains("plays music 1", Heard());
        // Once the cycle stops, 250 frames must pass in silence.
        audio.StopMusicCycle();
        Frames(250);
        Assert.Equal("", Heard());
        audio.SetMusicVolume(-1f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("fxvolume"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("musicvolume"));
    }

    [Fact]
    public void CameraStaysMirroredInX()
    {
        var camera = Camera.main;
        // A negative m00 mirrors x, so a point at x = 1 must land left of the screen centre, and
        // one frame must not undo the mirroring.
        var mirrored = camera.projectionMatrix.m00;
        Assert.True(mirrored < 0f);
        Host.Frame();
        Assert.Equal(mirrored, camera.projectionMatrix.m00);
        Assert.True(camera.WorldToScreenPoint(new Vector3(1f, 0f, 0f)).x < Screen.width / 2f);
    }

    [Fact]
    public void ShownSpinnerTurnsAboutYWithItsTilt()
    {
        Begin();
        Arrange();
        var slot = Slot(1, 1, 1);
        // Selecting the slot shows its spinner, which after 50 frames must sit at Euler(45, 90,
        // 45).
        slot.Select(true);
        Frames(50);
        var expected = Quaternion.Euler(45f, 90f, 45f);
        var turned = slot.spiner.transform.rotation;
        // Forward and up are compared rather than the quaternions, since q and -q are the same
        // rotation and two axes fix it.
        Assert.True(Near(expected * Vector3.forward, turned * Vector3.forward));
        Assert.True(Near(expected * Vector3.up, turned * Vector3.up));
    }
}
