/*
 * Plays the casino scene through the Player and Engine harness and checks the clock, pausing, the
 * guest menu and its kill payouts, the balance labels over guests and the cycling lights.
 * Component tests instead build bare objects, step the engine by hand and read logged errors from
 * Errors. Cheater() asks GameManager which of the three guests cheats, so each test holds
 * whichever one it picks.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

public class CasinoTests : GameTest
{
    private static readonly string[] Guests = { "Vera", "Sam", "Otto" };

    private static NPCController Guest(string name) => Find(name).GetComponent<NPCController>();
    private static string Cheater() => Guests.First(name => GameManager.Instance.IsCheater(Guest(name).NPCId));
    private static TMP_Text[] Label(string name) =>
        Object.FindObjectsOfType<TMP_Text>().Where(text => text.transform.parent == Find("Balance" + name).transform).ToArray();

    [Fact]
    public void ClockCountsDownAsMinutesAndSeconds()
    {
        Player.Start("Game");
        Assert.Equal("10:00", Text("Timer"));
        // 600 s minus 60.5 s leaves 539.5 s, shown as 08:59, so the fraction of a second is
        // dropped, not rounded up.
        Player.Do("wait 60.5");
        Assert.Equal("08:59", Text("Timer"));
    }

    [Fact]
    public void ClockStopsAtZeroAndResets()
    {
        TimerCounter timer = Scenes.Text("Timer", null, "").gameObject.AddComponent<TimerCounter>();
        // 1000 steps of 0.7 s make 700 s, more than the 600 s on the clock, so the display must
        // stop at 00:00.
        for (int i = 0; i < 1000; i++)
        {
            Engine.Step(0.7f);
        }
        Assert.Equal("00:00", Text("Timer"));
        timer.ResetTimer();
        Assert.Equal("10:00", Text("Timer"));
        Engine.Step(1f);
        Assert.Equal("09:59", Text("Timer"));
    }

    [Fact]
    public void EscapePausesTheGameAndItsClock()
    {
        Player.Start("Game");
        Player.Do("key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("PausePanel"));
        string clock = Text("Timer");
        // Forcing timeScale back to 1 shows the clock is held by the pause itself, not only by
        // time scale being zero.
        Time.timeScale = 1f;
        Player.Do("wait 2");
        Assert.Equal(clock, Text("Timer"));
        Player.Do("click Resume");
        Assert.Null(Find("PausePanel"));
        Player.Do("wait 2");
        Assert.NotEqual(clock, Text("Timer"));
        // Two presses pause and unpause; the third leaves the game paused, and loading the main
        // menu from there must still leave time running.
        Player.Do("key Escape");
        Player.Do("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Player.Do("key Escape");
        SceneManager.LoadScene("MainMenu");
        Engine.Step(0f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void KillingAGuestPaysForACheaterAndCostsForAnInnocent()
    {
        Player.Start("Game");
        string cheater = Cheater(), innocent = Guests.First(name => name != cheater);
        Player.Do("npc " + cheater);
        Assert.StartsWith("Name: " + cheater + " ", Text("Name"));
        Assert.All(new[] { "Age", "Job", "Hobby" }, name => Assert.StartsWith(name + ": ", Text(name)));
        Assert.True(Guest(cheater).IsPaused);
        Assert.True(NPCMenuUI.ShouldPreventPlayerMovement());
        Player.Do("click Kill");
        // The cheater pays $500, so money goes from 0 to 500; the innocent then costs $1000,
        // leaving -500.
        Assert.Equal(500f, GameManager.Instance.PlayerMoney);
        Assert.Equal("You got $500 for catching a cheater!", Text("ResultText"));
        Assert.Null(Find(cheater));
        Assert.Null(Find("Balance" + cheater));
        Player.Do("npc " + innocent);
        Player.Do("click Kill");
        Assert.Equal(-500f, GameManager.Instance.PlayerMoney);
        Assert.Equal("Oh no! They were innocent! You lost $1000!", Text("ResultText"));
        // The result panel stays about five seconds: still blocking movement at 4.9 s and gone by
        // 5.1 s.
        Player.Do("wait 4.9");
        Assert.True(NPCMenuUI.ShouldPreventPlayerMovement());
        Player.Do("wait 0.2");
        Assert.Null(Find("ResultPanel"));
        Assert.False(NPCMenuUI.ShouldPreventPlayerMovement());
    }

    [Fact]
    public void MenuClosesOnEscapeOrAClickOutsideWithoutPausing()
    {
        Player.Start("Game");
        Player.Do("npc Vera");
        // A click inside the menu keeps it open with the guest paused; a click near the corner
        // closes it.
        Player.Do("mouse 480 270");
        Assert.True(Guest("Vera").IsPaused);
        Player.Do("mouse 10 10");
        Assert.Null(Find("MenuPanel"));
        Assert.False(Guest("Vera").IsPaused);
        Player.Do("npc Vera");
        Player.Do("key Escape");
        Assert.Null(Find("MenuPanel"));
        Assert.Null(Find("PausePanel"));
        Assert.False(NPCMenuUI.ShouldPreventPlayerMovement());
    }

    [Fact]
    public void LabelsFollowTheirGuestsAndShowTheCheaterWinning()
    {
        Player.Start("Game");
        Player.Do("wait 2");
        // After two seconds Vera's label sits at (180, 320) and is visible, while Otto's is hidden
        // at alpha 0.
        Assert.Equal(new Vector2(180f, 320f), (Vector2)Find("BalanceVera").transform.position);
        Assert.Equal(0f, Find("BalanceOtto").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, Find("BalanceVera").GetComponent<CanvasGroup>().alpha);
        // Order -1 draws the label canvas behind canvases left at the default order 0.
        Assert.Equal(-1, Find("BalanceCanvas").GetComponent<Canvas>().sortingOrder);
        TMP_Text[] vera = Label("Vera");
        Assert.Matches(@"^\+\$\d+$", vera[0].text);
        Assert.Matches(@"^-\$\d+$", vera[1].text);
        Assert.Equal(Color.green, vera[0].color);
        Assert.Equal(Color.red, vera[1].color);
        Player.Do("npc Vera");
        string shown = vera[0].text + vera[1].text;
        Player.Do("wait 3");
        Assert.Equal(shown, vera[0].text + vera[1].text);
        Player.Do("key Escape");

        foreach (string name in Guests)
        {
            Scenes.Set(Guest(name), "isAtMachine", true);
        }
        Player.Do("wait 60");
        string cheater = Cheater();
        int Winnings(string name) => int.Parse(Label(name)[0].text.Substring(2));
        Assert.All(Guests.Where(name => name != cheater), name => Assert.True(Winnings(cheater) > Winnings(name)));
    }

    [Fact]
    public void LabelErrorsAreLogged()
    {
        // With no TextMeshProUGUI children the label logs an error on its first step; each
        // Initialize call then hits a different failure: a null target, a target lacking
        // NPCController, and a valid guest while the label is not under a Canvas.
        NPCBalanceUI label = Add<NPCBalanceUI>("Label");
        Engine.Step(0f);
        label.Initialize(null);
        label.Initialize(new GameObject("Stranger").transform);
        label.Initialize(Add<NPCController>("Guest").transform);
        Assert.Contains("Missing required TextMeshProUGUI", Errors.ToString());
        Assert.Contains("initialize NPCBalanceUI with null target", Errors.ToString());
        Assert.Contains("No NPCController found on target Stranger", Errors.ToString());
        Assert.Contains("must be a child of a Canvas", Errors.ToString());
    }

    [Fact]
    public void LightsChangeColour()
    {
        Player.Start("Game");
        Light2D light = Find("Light").GetComponent<Light2D>();
        Color before = light.color;
        Player.Do("wait 0.3");
        Assert.NotEqual(before, light.color);
    }

    [Fact]
    public void LightMovesHoldsWrapsAndKeepsItsLimits()
    {
        Light2D light = Add<Light2D>("Light");
        LightColorChanger changer = Scenes.Set(light.gameObject.AddComponent<LightColorChanger>(),
            "baseColors", new[] { Color.red, Color.blue }, "colorVariation", 0f, "randomizeStartColor", false);
        void Expect(float red, float blue)
        {
            Assert.Equal(red, light.color.r, 3);
            Assert.Equal(blue, light.color.b, 3);
        }
        // With red and blue, no variation and no random start, half a second reaches halfway,
        // (0.5, 0.5), so a full change takes one second at the default speed.
        Engine.Step(0.5f);
        Expect(0.5f, 0.5f);
        Engine.Step(0.5f);
        // Blue is reached after one second and then held, so 0.4 s later the light is still (0,
        // 1).
        Engine.Step(0.4f);
        Expect(0f, 1f);
        Engine.Step(0.2f);
        // After the hold it wraps from blue, the last colour, back to red, and is a quarter of the
        // way there at (0.25, 0.75).
        Engine.Step(0.25f);
        Expect(0.25f, 0.75f);
        // Speed 0 does not freeze the light: one second moves progress from 0.25 to 0.35, so the
        // speed is held to a lower limit of 0.1 per second.
        changer.SetTransitionSpeed(0f);
        Engine.Step(1f);
        Expect(0.35f, 0.65f);

        // A changer with no Light2D and one with a single colour both log an error and disable
        // themselves.
        Add<LightColorChanger>("Dark");
        Scenes.Set(Add<Light2D>("Lone").gameObject.AddComponent<LightColorChanger>(), "baseColors", new[] { Color.red });
        Engine.Step(0f);
        Assert.Contains("No Light2D component found", Errors.ToString());
        Assert.Contains("Need at least 2 colors", Errors.ToString());
        Assert.False(Find("Dark").GetComponent<LightColorChanger>().enabled);
        Assert.False(Find("Lone").GetComponent<LightColorChanger>().enabled);
    }
}
