/*
 * Builds each scene's objects in code when the engine loads a scene by name, then fills their
 * private serialized fields by reflection through Set, so the components get the references a
 * loaded scene would give them. Canvas, UI, Panel, Text, Button and Cover make named UI objects
 * under a parent. BuildGame adds the camera, the clock, the pause and guest menus, three guests
 * with their balance labels, and a light. Everything is built and wired at the end of a step,
 * before the next step runs Awake and Start.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the scenes Splash, MainMenu and Game hold, and sets their serialized fields as a
/// scene load does. The Unity scenes themselves are not part of this project.
/// </summary>
public static class Scenes
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "Splash":
                Transform splash = Canvas("Canvas");
                Text("Logo", splash, "Casino");
                Set(new GameObject("SplashScreen").AddComponent<SplashScreenManager>(), "uiFader", Cover(splash));
                break;
            case "MainMenu":
                Transform menuCanvas = Canvas("Canvas");
                // Both panels start active; MainMenuManager's Start then hides the credits panel
                // and shows the main one.
                GameObject mainPanel = Panel("MainPanel", menuCanvas), creditsPanel = Panel("CreditsPanel", menuCanvas);
                GameObject menu = new GameObject("Menu");
                Set(menu.AddComponent<MainMenuManager>(), "mainMenuPanel", mainPanel, "creditsPanel", creditsPanel);
                Set(menu.AddComponent<MainMenuUI>(), "playButton", Button("Play", mainPanel), "creditsButton", Button("Credits", mainPanel),
                    "quitButton", Button("Quit", mainPanel), "backFromCreditsButton", Button("Back", creditsPanel),
                    "creditsText", Text("CreditsText", creditsPanel.transform, "Made with Unity"));
                break;
            case "Game":
                BuildGame();
                break;
            default:
                // An unknown name only logs, so the engine still switches to that scene name,
                // which then has no objects at all.
                Debug.LogError($"Scenes: no scene named {name}");
                break;
        }
    }

    private static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        Transform canvas = Canvas("Canvas");
        // TimerCounter goes on the Timer text object, and GameManager receives that component as
        // timerCounter, which its PauseGame and ResumeGame need.
        TimerCounter timer = Text("Timer", canvas, "").gameObject.AddComponent<TimerCounter>();
        Set(new GameObject("GameManager").AddComponent<GameManager>(), "timerCounter", timer);

        GameObject pausePanel = Panel("PausePanel", canvas);
        Set(new GameObject("PauseMenu").AddComponent<PauseMenuManager>(), "pausePanel", pausePanel, "resumeButton", Button("Resume", pausePanel),
            "mainMenuButton", Button("MainMenu", pausePanel), "quitButton", Button("Quit", pausePanel), "transitionFader", Cover(canvas));

        GameObject menuPanel = Panel("MenuPanel", canvas), resultPanel = Panel("ResultPanel", canvas);
        Transform menu = menuPanel.transform;
        Set(new GameObject("NPCMenu").AddComponent<NPCMenuUI>(), "fullNameText", Text("Name", menu, ""), "ageText", Text("Age", menu, ""),
            "jobText", Text("Job", menu, ""), "hobbyText", Text("Hobby", menu, ""), "killButton", Button("Kill", menuPanel),
            "menuPanel", menuPanel, "resultPanel", resultPanel, "resultText", Text("ResultText", resultPanel.transform, ""));

        Transform labels = Canvas("BalanceCanvas");
        // Vera and Sam stand at a machine and bet. Otto's isAtMachine is false, so his Update
        // returns at once and his balance never changes.
        Guest(new NPCData { firstName = "Vera", lastName = "Lind", age = 34, job = "Dentist", hobby = "Chess" }, new Vector3(-3f, 0f), true, labels);
        Guest(new NPCData { firstName = "Sam", lastName = "Okafor", age = 52, job = "Baker", hobby = "Fishing" }, new Vector3(0f, 1f), true, labels);
        Guest(new NPCData { firstName = "Otto", lastName = "Berg", age = 27, job = "Pilot", hobby = "Jazz" }, new Vector3(3f, -1f), false, labels);

        GameObject light = new GameObject("Light");
        light.AddComponent<Light2D>();
        light.AddComponent<LightColorChanger>();
    }

    private static void Guest(NPCData data, Vector3 position, bool atMachine, Transform labels)
    {
        // The guest object is named by first name, which is what the npc command finds, and its
        // label is named after it as well, for example BalanceVera under BalanceCanvas.
        GameObject guest = new GameObject(data.firstName);
        guest.transform.position = position;
        GameObject label = UI("Balance" + data.firstName, labels);
        NPCBalanceUI balance = Set(label.AddComponent<NPCBalanceUI>(), "winningsText", Text("Winnings", label.transform, ""),
            "lossesText", Text("Losses", label.transform, ""));
        Set(guest.AddComponent<NPCController>(), "personalData", data, "isAtMachine", atMachine, "balanceUI", balance);
    }

    /// <summary>Sets serialized fields, given as name and value pairs, as a scene load does.</summary>
    public static T Set<T>(T target, params object[] fields) where T : Component
    {
        // Fields alternate between name and value: Set(x, "a", 1, "b", 2) sets a to 1, then b to
        // 2. An odd count throws IndexOutOfRangeException on the last name. GetField returns null
        // for a name that T does not declare as a non-public instance field, which then throws
        // NullReferenceException. A value of the wrong type fails in SetValue.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
        return target;
    }

    public static GameObject UI(string name, Transform parent)
    {
        // Passing typeof(RectTransform) makes the object's transform a RectTransform, which Panel
        // then casts in order to set sizeDelta.
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.parent = parent;
        return gameObject;
    }

    public static Transform Canvas(string name)
    {
        GameObject canvas = UI(name, null);
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    // A panel in the middle of the screen, 300 x 200
    private static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = UI(name, parent);
        // 480, 270 is the centre of the stub camera's 960 x 540 screen. With sizeDelta 300 x 200,
        // RectangleContainsScreenPoint counts x from 330 to 630 and y from 170 to 370 as inside.
        panel.transform.position = new Vector3(480f, 270f);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(300f, 200f);
        return panel;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        TextMeshProUGUI label = UI(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    private static Button Button(string name, GameObject panel) => UI(name, panel.transform).AddComponent<Button>();

    private static UIFader Cover(Transform canvas)
    {
        GameObject cover = UI("Cover", canvas);
        cover.AddComponent<Image>();
        return cover.AddComponent<UIFader>();
    }
}
