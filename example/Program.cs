using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds and loads scene 0 as the engine would, runs a few seconds of frames (or until
/// Application.Quit) and prints the screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Register(0, Scene0.Build);
        Host.Load(0);
        Host.Run(3f);
        System.Console.WriteLine("--- screen ---");
        foreach (var text in Object.FindObjectsOfType<Text>())
        {
            System.Console.WriteLine("Text " + text.name + ": " + text.text);
        }

        foreach (var button in Object.FindObjectsOfType<Button>())
        {
            System.Console.WriteLine("Button " + button.name);
        }

        foreach (var cube in Object.FindObjectsOfType<GameCube>())
        {
            System.Console.WriteLine("GameCube " + cube.Value + " at " + Camera.main.WorldToScreenPoint(cube.transform.position));
        }
    }
}
