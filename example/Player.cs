/*
 * Drives the game from text commands. Start empties the engine, sets Scenes.Build as the scene
 * builder, asks for a scene and steps two empty frames. Do turns wait into frames of FrameTime,
 * and key, click, npc and mouse into one input followed by one frame. Show prints the scene name,
 * the player's money when a GameManager exists, and each active object that has text, an image, a
 * group, a light or a button.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: loads the scenes and turns command lines into input and frames.
/// </summary>
public static class Player
{
    public static void Start(string scene)
    {
        Engine.Reset();
        Engine.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(scene);
        // The first step has no objects yet and only builds the scene at its end; the second runs
        // the new objects' Awake, Start and Update.
        Engine.Step(0f);
        Engine.Step(0f);
    }

    /// <summary>Runs one command: wait SECONDS, key KEYNAME, click NAME, npc NAME, mouse X Y or show.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line gives null and falls to default; a command without its arguments throws
        // IndexOutOfRangeException, which Program prints beside the line.
        switch (words.FirstOrDefault())
        {
            case "wait":
                Engine.Wait(Number(words[1]));
                return;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "click":
                Find(words[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "npc":
                Find(words[1]).SendMessage("OnMouseUpAsButton");
                break;
            case "mouse":
                Engine.PressMouse(new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine($"unknown command: {line}");
                return;
        }
        // The key or mouse flag set above holds for this one frame only, since Step clears it at
        // its end.
        Engine.Step(Engine.FrameTime);
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse the same on every machine, whatever its locale's
    /// decimal separator.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException($"no active object {name}");

    private static void Show()
    {
        string money = GameManager.Instance != null ? $", money {GameManager.Instance.PlayerMoney}" : "";
        Console.WriteLine($"[{Engine.SceneName}{money}]");
        foreach (Transform item in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            TMP_Text text = item.GetComponent<TMP_Text>();
            Image image = item.GetComponent<Image>();
            CanvasGroup group = item.GetComponent<CanvasGroup>();
            Light2D light = item.GetComponent<Light2D>();
            string shown = (text != null ? $" \"{text.text}\"" : "") + (image != null ? $" alpha {image.color.a:F2}" : "")
                + (group != null ? $" group alpha {group.alpha:F2}" : "")
                + (light != null ? $" colour ({light.color.r:F2}, {light.color.g:F2}, {light.color.b:F2})" : "")
                + (item.GetComponent<Button>() != null ? " button" : "");
            if (shown != "")
            {
                Console.WriteLine($"  {item.name}:{shown}");
            }
        }
    }
}
