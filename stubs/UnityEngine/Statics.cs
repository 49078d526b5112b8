// Stand-in for the Unity engine, which is not available here: time, screen, input, saved
// preferences, waits and the other static services. The host (Host) sets input and advances time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time { get; internal set; }

        public static float realtimeSinceStartup { get; internal set; }
    }

    public struct Resolution
    {
        public int width;

        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// These setters are settable here, while Unity's Screen.width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;

        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    // What the host set for this frame: presses and axes last one frame, held keys until released.
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        internal static readonly HashSet<string> buttons = new HashSet<string>();

        public static Vector3 mousePosition { get; internal set; }

        public static Vector2 mouseScrollDelta { get; internal set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;

        /// <summary>
        /// Both calls return the value the host set, with no smoothing. Unity's GetAxis smooths
        /// keyboard and joystick axes and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button) || GetMouseButtonDown(button);

        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);

        internal static void EndFrame()
        {
            axes.Clear();
            down.Clear();
            buttons.Clear();
            mouseScrollDelta = Vector2.zero;
        }
    }

    // Kept in a plain text file in the working directory, read at first use and written at each Set.
    public static class PlayerPrefs
    {
        private const string Path = "PlayerPrefs.txt";

        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs => prefs ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(line => line.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Prefs.TryGetValue(key, out var s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            File.Delete(Path);
        }

        private static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(Path, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1f;
    }

    public static class GL
    {
        /// <summary>
        /// The body is empty, so backface culling is never inverted, whereas Unity flips it while
        /// the flag is true.
        /// </summary>
        public static void SetRevertBackfacing(bool revertBackFaces)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Draws nothing, like Debug.DrawLine below, while in Unity both show in the Scene view.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Application
    {
        // Ends the host's run.
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.quit = true;
        }
    }

    // The system cursor; the project's own Cursor class is another one.
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
