/*
 * Builds scene 0 in code. It creates a camera that carries a post-processing volume and the camera
 * scripts, and a 3×3×3 board of slots whose centre is blocked. It also makes a game-cube prefab,
 * input and audio objects, and a canvas of labels, panels and buttons whose clicks go to
 * UImanager, GeneralGameMenu, Settings and AudioManager methods. Host.Load runs Build while its
 * building flag is set, so the scripts get Awake and OnEnable only after every field here has been
 * assigned. Each panel is filled first and switched off last, so it starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The host's part: scene 0 as its scene file would hold it, built in code. Audio clips, the
/// material and the verification panel's text are blank placeholders for missing art.
/// </summary>
public static class Scene0
{
    public static void Build()
    {
        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.transform.position = new Vector3(0f, 0f, -7f);
        // The profile gets a ColorGrading entry, and the volume that holds it is later handed to
        // Settings as its postProcessVolume.
        var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.AddSettings<ColorGrading>();
        camera.AddComponent<PostProcessVolume>().sharedProfile = profile;
        var cameraController = camera.AddComponent<CameraController>();
        camera.AddComponent<ReverseDisplay>();

        var board = new GameObject("Board");
        // The camera controller turns about the board's position.
        cameraController.target = board.transform;
        var gameBoard = board.AddComponent<GameBoard>();
        // Makes 27 slots, one for each integer point from -1 to 1 on each axis, named by their
        // coordinates, for example "Slot -1 0 1".
        for (var x = -1; x <= 1; x++)
        {
            for (var y = -1; y <= 1; y++)
            {
                for (var z = -1; z <= 1; z++)
                {
                    var slot = Child(board.transform, "Slot " + x + " " + y + " " + z, new Vector3(x, y, z));
                    slot.AddComponent<BoxCollider>();
                    var gcSlot = slot.AddComponent<GCSlot>();
                    gcSlot.shiner = slot.AddComponent<ParticleSystem>();
                    gcSlot.shiner.startColor = new Color(1f, 0.9f, 0.3f);
                    gcSlot.HighlightedColor = new Color(0.3f, 0.8f, 1f);
                    // Only the slot at (0, 0, 0) is blocked.
                    gcSlot.Blocked = x == 0 && y == 0 && z == 0;
                    // The spinner is a child of the slot and is placed at the slot's own position.
                    gcSlot.spiner = Child(slot.transform, "Spinner", slot.transform.position);
                    gcSlot.spiner.AddComponent<spiner>().rotationSpeed = 90f;
                    // The spinner starts inactive, after its rotation speed is set.
                    gcSlot.spiner.SetActive(false);
                }
            }
        }

        // The cube is built like any scene object, then passed to Host.Prefab. That takes it and
        // its Canvas and Label children out of the host's object list, so its scripts never run;
        // GameBoard keeps it only as a template.
        var cube = new GameObject("GameCube");
        cube.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "Placeholder", color = new Color(1f, 1f, 1f) } };
        var gameCube = cube.AddComponent<GameCube>();
        gameCube.Value = 2;
        gameCube.ShineColor = new Color(1f, 0.9f, 0.3f);
        gameCube.NormalColor = new Color(1f, 1f, 1f);
        // The Text sits two levels down, on Label under Canvas under the cube.
        gameCube.Display = Child(Child(cube.transform, "Canvas", Vector3.zero).transform, "Label", Vector3.zero).AddComponent<Text>();
        Host.Prefab(cube);
        gameBoard.GameCubePrefab = cube;

        var eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        var cursor = new GameObject("Cursor").AddComponent<Cursor>();
        // The cursor gets the event system here and the canvas raycaster once the canvas exists.
        cursor.m_EventSystem = eventSystem;

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        Child(audio.transform, "Effects", Vector3.zero).AddComponent<AudioSource>();
        var music = Child(audio.transform, "Music", Vector3.zero).AddComponent<AudioSource>();
        // Clip lengths come from Clip below: 0.5 seconds for each effect and 3 seconds for each
        // music track.
        audio.soundEffects = new List<AudioClip> { Clip("slide", 0.5f), Clip("break", 0.5f) };
        audio.musicClips = new List<AudioClip> { Clip("music 1", 3f), Clip("music 2", 3f), Clip("music 3", 3f) };

        var canvas = new GameObject("Canvas");
        cursor.m_Raycaster = canvas.AddComponent<GraphicRaycaster>();
        var ui = new GameObject("UImanager").AddComponent<UImanager>();
        ui.gameBoard = gameBoard;
        // Label x and y are used directly as the object's position, so (150, 1040) places the
        // score near the top left of a 1920 × 1080 layout.
        ui.ScoreT = Label(canvas, "Score", 150f, 1040f);
        ui.HighscoreT = Label(canvas, "Highscore", 450f, 1040f);
        // The Pause button toggles through ui.EnableDisable.
        Button(canvas, "Pause", 1820f, 1030f, ui.EnableDisable);

        ui.NoMovePanel = Child(canvas.transform, "NoMovePanel", Vector3.zero);
        Label(ui.NoMovePanel, "No move left", 960f, 1040f).text = "No move left";
        Button(ui.NoMovePanel, "New game", 960f, 980f, ui.NewGame);
        // The panel is switched off only after its children are added.
        ui.NoMovePanel.SetActive(false);

        ui.zalbevexPanel = Child(canvas.transform, "VerificationPanel", Vector3.zero);
        Label(ui.zalbevexPanel, "Verification", 960f, 980f).text = "Please verify this copy of the game.";
        ui.zalbevexPanel.SetActive(false);

        var pausePanel = Child(canvas.transform, "PausePanel", Vector3.zero);
        ui.pausepanel = pausePanel;
        var menu = pausePanel.AddComponent<GeneralGameMenu>();
        menu.exposureRadius = 2f;
        menu.ExposureText = Label(pausePanel, "Exposure", 400f, 840f);
        menu.VolumeText = Label(pausePanel, "Volume", 400f, 720f);
        menu.audioSource = music;
        // Pause-menu buttons stack 60 units apart downward from y0: Continue at 900, Settings at
        // 840, and so on down to Exit at 300.
        var y0 = 900f;
        Button(pausePanel, "Continue", 150f, y0, menu.Continue);
        Button(pausePanel, "Settings", 150f, y0 - 60f, menu.OpenPanel);
        // Menu exposure changes in steps of 0.5 and volume in steps of 0.1.
        Button(pausePanel, "Exposure -", 150f, y0 - 120f, () => menu.ChangeExposure(-0.5f));
        Button(pausePanel, "Exposure +", 150f, y0 - 180f, () => menu.ChangeExposure(0.5f));
        Button(pausePanel, "Volume -", 150f, y0 - 240f, () => menu.SetVolume(-0.1f));
        Button(pausePanel, "Volume +", 150f, y0 - 300f, () => menu.SetVolume(0.1f));
        Button(pausePanel, "Next music", 150f, y0 - 360f, audio.PlayNextMusic);
        Button(pausePanel, "Previous music", 150f, y0 - 420f, audio.PlayPreviousMusic);
        Button(pausePanel, "Stop music", 150f, y0 - 480f, audio.StopMusicCycle);
        Button(pausePanel, "New game", 150f, y0 - 540f, ui.NewGame);
        Button(pausePanel, "Exit", 150f, y0 - 600f, menu.Exit);
        pausePanel.SetActive(false);

        var settingsPanel = Child(canvas.transform, "SettingsPanel", Vector3.zero);
        // The settings panel is the one the menu's OpenPanel button acts on.
        menu.panel = settingsPanel;
        var settings = settingsPanel.AddComponent<Settings>();
        settings.postProcessVolume = camera.GetComponent<PostProcessVolume>();
        settings.maxExposure = 2f;
        settings.maxBrightness = 2f;
        settings.maxSaturation = 1f;
        settings.maxContrast = 1f;
        settings.ExposureText = Label(settingsPanel, "Settings exposure", 1550f, 900f);
        settings.BrightnessText = Label(settingsPanel, "Settings brightness", 1550f, 780f);
        settings.SaturationText = Label(settingsPanel, "Settings saturation", 1550f, 660f);
        settings.ContrastText = Label(settingsPanel, "Settings contrast", 1550f, 540f);
        // Each setting gets a minus button and, 60 lower, a plus button, with 120 between
        // settings: exposure at 930/870, brightness at 810/750, saturation at 690/630 and contrast
        // at 570/510.
        var y1 = 930f;
        foreach (var (setting, change) in new (string, System.Action<float>)[] { ("exposure", settings.ChangeExposure), ("brightness", settings.ChangeBrightness), ("saturation", settings.ChangeSaturation), ("contrast", settings.ChangeContrast) })
        {
            // A foreach variable is fresh on each pass, so each lambda keeps its own change
            // delegate and calls its own setting with -1 or +1.
            Button(settingsPanel, "Settings " + setting + " -", 1770f, y1, () => change(-1f));
            Button(settingsPanel, "Settings " + setting + " +", 1770f, y1 - 60f, () => change(1f));
            y1 -= 120f;
        }

        settingsPanel.SetActive(false);

        // GameManager gets the same board and the pause panel that UImanager uses.
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.gameBoard = gameBoard;
        gameManager.pausemenu = pausePanel;
    }

    /// <summary>
    /// Creates an object with the given component types, makes it a child of parent, then sets its
    /// position.
    /// </summary>
    private static GameObject Child(Transform parent, string name, Vector3 position, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    private static Text Label(GameObject parent, string name, float x, float y)
    {
        return Child(parent.transform, name, new Vector3(x, y, 0f)).AddComponent<Text>();
    }

    private static void Button(GameObject parent, string name, float x, float y, UnityAction onClick)
    {
        // Passing RectTransform at creation makes the cast on the next line valid; each button is
        // sized 200 × 50.
        var go = Child(parent.transform, name, new Vector3(x, y, 0f), typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(200f, 50f);
        go.AddComponent<Button>().onClick.AddListener(onClick);
    }

    private static AudioClip Clip(string name, float seconds)
    {
        // Builds a mono clip at 44100 Hz whose sample count gives the wanted length, for example
        // 0.5 s → 22050 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
