using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads scene 0 as the start builds it, from an empty PlayerPrefs file, and drives it through
/// the stand-in's input and frames. What the speaker prints lands in output.
/// </summary>
public abstract class SceneTest
{
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        System.Console.SetOut(output);
        Host.Register(0, Scene0.Build);
        Host.Load(0);
        Host.Frame();
    }

    protected static GameCube[] Cubes => Object.FindObjectsOfType<GameCube>();

    // Begins behind the verification check by calling the callback UImanager registered, then
    // closes the pause menu.
    protected void Begin()
    {
        Zalbevex.instance.onverification();
        Host.Frame();
        Press("Continue");
    }

    // Moves the custom cursor there with mouse deltas (it mirrors x) and clicks in the same frame.
    protected static void Click(Vector2 screen)
    {
        Vector2 at = Cursor.instance.transform.position;
        Host.Axis("Mouse X", -(screen.x - at.x) / Cursor.sensivity);
        Host.Axis("Mouse Y", (screen.y - at.y) / Cursor.sensivity);
        Host.Press(KeyCode.Mouse0);
        Host.Frame();
    }

    protected static void Press(string button) => Click(GameObject.Find(button).transform.position);

    protected static void ClickSlot(GCSlot slot) => Click(Camera.main.WorldToScreenPoint(slot.transform.position));

    protected static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    protected static GCSlot[] Slots => UImanager.instance.gameBoard.GetComponentsInChildren<GCSlot>();

    protected static GCSlot Slot(int x, int y, int z) => Slots.First(s => s.transform.position == new Vector3(x, y, z));

    protected static Color Tint(GCSlot slot) => slot.gamecube.GetComponent<MeshRenderer>().materials[0].color;

    protected static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-3f;

    // Empties the board, then puts cubes of these Values in these slots.
    protected static void Arrange(params (GCSlot slot, int value)[] cubes)
    {
        foreach (var cube in Cubes)
        {
            Object.Destroy(cube.gameObject);
        }

        Host.Frame();
        foreach (var (slot, value) in cubes)
        {
            slot.InsertIfEmpty(UImanager.instance.gameBoard.GameCubePrefab);
            slot.gamecube.Value = value;
        }

        Host.Frame();
    }

    protected string Heard()
    {
        var heard = output.ToString();
        output.GetStringBuilder().Clear();
        return heard;
    }
}
