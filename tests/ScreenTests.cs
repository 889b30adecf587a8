/*
 * Checks the splash, main menu and pause-menu flows in full scenes, and UIFader and missing
 * references on bare objects. The Cover image's alpha is read to follow each fade.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    private static float Alpha(string name) => Find(name).GetComponent<Image>().color.a;

    [Fact]
    public void SplashFadesOutShowsThenFadesInAndLoadsMainMenu()
    {
        Player.Start("Splash");
        // At 11.9 s the splash has faded its cover out and is still showing; by 12.25 s it is
        // fading back in, and by 12.65 s the main menu has loaded.
        Player.Do("wait 11.9");
        Assert.Equal(0f, Alpha("Cover"));
        Assert.Equal("Splash", Engine.SceneName);
        Player.Do("wait 0.35");
        Assert.InRange(Alpha("Cover"), 0.2f, 0.8f);
        Player.Do("wait 0.4");
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void FadeWaitsItsDelayEasesAndANewFadeKillsTheOld()
    {
        Image image = Add<Image>("Cover");
        UIFader fader = Scenes.Set(image.gameObject.AddComponent<UIFader>(), "fadeOnStart", false);
        Engine.Step(0f);
        fader.SetFadeSettings(10f, 0.5f);
        fader.FadeIn();
        Engine.Step(0.4f);
        // 0.4 s is still inside the 0.5 s delay, so alpha has not moved.
        Assert.Equal(0f, image.color.a);
        Engine.Step(2.6f);
        // 2.5 s into the 10 s fade is a quarter of the way; (1 − cos(π·0.25))/2 ≈ 0.146 rather
        // than 0.25, so the fade eases in.
        Assert.Equal(0.146f, image.color.a, 3);
        fader.SetFadeSettings(0.5f, 0f);
        // Were the old fade-in still running it would keep raising alpha; alpha 0 after two
        // seconds shows FadeOut stopped it.
        fader.FadeOut();
        Engine.Step(1f);
        Engine.Step(1f);
        Assert.Equal(0f, image.color.a);
    }

    [Fact]
    public void MissingReferencesAreLogged()
    {
        Add<SplashScreenManager>("Splash");
        UIFader fader = Add<UIFader>("Cover");
        MainMenuUI menu = Add<MainMenuUI>("Menu");
        Engine.Wait(13f);
        Assert.Contains("No MainMenuManager found", Errors.ToString());
        Assert.False(menu.enabled);
        Assert.Contains("No UIFader component found", Errors.ToString());
        // With no UIFader the splash never loads a next scene.
        Assert.Null(Engine.SceneName);
        Assert.Contains("UIFader: No Image component found", Errors.ToString());
        Assert.False(fader.enabled);
    }

    [Fact]
    public void MainMenuButtons()
    {
        Player.Start("MainMenu");
        Player.Do("click Credits");
        Assert.Null(Find("Play"));
        Assert.NotNull(Find("CreditsText"));
        Player.Do("click Back");
        Assert.Null(Find("CreditsText"));
        Player.Do("click Quit");
        Assert.True(Engine.HasQuit);
        Player.Do("click Play");
        Assert.Equal("Game", Engine.SceneName);
    }

    [Fact]
    public void PauseMenuLeavesAfterTheCoverFades()
    {
        Player.Start("Game");
        Player.Do("key Escape");
        Player.Do("click Quit");
        // Quit restores time scale at once so the cover can fade; the game quits only after the
        // fade, between 0.3 s and 0.6 s.
        Assert.Equal(1f, Time.timeScale);
        Player.Do("wait 0.3");
        Assert.InRange(Alpha("Cover"), 0.2f, 0.8f);
        Assert.False(Engine.HasQuit);
        Player.Do("wait 0.3");
        Assert.True(Engine.HasQuit);

        Player.Start("Game");
        Player.Do("wait 1");
        Player.Do("key Escape");
        Player.Do("click MainMenu");
        Player.Do("wait 0.3");
        Assert.InRange(Alpha("Cover"), 0.2f, 0.8f);
        Player.Do("wait 0.3");
        Assert.Equal("MainMenu", Engine.SceneName);
    }
}
