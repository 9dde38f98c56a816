/*
 * Checks the main-menu scene: the deck files are created on a first start and reused later, the
 * panels and buttons slide, quality and screen settings are saved in PlayerPrefs.txt, and a scene
 * change or quit waits one second after its trigger. Waits of about 3 s let the opening loading
 * animation finish before any button is pressed.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void FirstStartMakesTheDeckFilesAndShowsTheMainPanel()
    {
        Start("MainMenu");
        Run("wait 3.1");
        var menu = Get<MainMenu>();
        // With no files present, the start writes a single default deck line and an empty card
        // list.
        Assert.Equal("Deck 0,0", File.ReadAllLines("AllDecks.txt")[0]);
        Assert.Equal("", File.ReadAllText("DeckNum0.txt"));
        // After 3.1 s the loading icon has shrunk below 0.1 and the main panel is centred at x
        // 960.
        Assert.True(menu.ChargementIcone.localScale.x < 0.1f);
        Assert.Equal(960, menu.MainMenuUI.position.x, 0.5f);
    }

    [Fact]
    public void ASecondStartKeepsTheDeckFiles()
    {
        File.WriteAllText("AllDecks.txt", "Mine,40\n");
        File.WriteAllText("DeckNum0.txt", "Zombie (BaseMob),40\n");
        Start("MainMenu");
        Run("wait 3.1");
        Assert.Equal("Mine,40\n", File.ReadAllText("AllDecks.txt"));
        Assert.Equal("Zombie (BaseMob),40\n", File.ReadAllText("DeckNum0.txt"));
    }

    [Theory]
    [InlineData("Play", "PlayUI")]
    [InlineData("ResearchGame", "ResearchGameUI")]
    [InlineData("Settings", "SettingsUI")]
    [InlineData("ReturnToPlay", "PlayUI")]
    [InlineData("ReturnToMainMenu", "MainMenuUI")]
    public void EachMenuButtonSlidesItsPanelInAndTheOthersOut(string button, string panel)
    {
        Start("MainMenu");
        // ReturnToMainMenu is pressed from the Play panel and every other button from Settings,
        // with a 1 s wait after each slide.
        Run("wait 3", "MainMenu " + (button == "ReturnToMainMenu" ? "Play" : "Settings"), "wait 1", "MainMenu " + button, "wait 1");
        foreach (var name in new[] { "MainMenuUI", "PlayUI", "ResearchGameUI", "SettingsUI" })
            Assert.Equal(name == panel ? 960 : 960 - 1620, Program.Find(name).transform.position.x, 0.5f);
    }

    [Fact]
    public void AMenuButtonSlidesRightOnHoverAndBack()
    {
        Start("MainMenu");
        Run("wait 3", "PlayButton MouseEnter", "wait 1");
        var button = Program.Find("PlayButton").transform;
        // Hovering moves the button 70 to the right in local space; leaving returns it to 0.
        Assert.Equal(70, button.localPosition.x, 0.5f);
        Run("PlayButton MouseExit", "wait 1");
        Assert.Equal(0, button.localPosition.x, 0.5f);
    }

    [Fact]
    public void SettingsSetQualityAndScreenModeAndTheNextStartShowsTheScreenMode()
    {
        Start("MainMenu");
        Run("PresetSettings value 2", "DisplaySettings value 0", "DisplaySettings value 1", "DisplaySettings value 2");
        Assert.Contains("quality: 2", Output.ToString());
        Assert.Contains("screen: 1920x1080 ExclusiveFullScreen", Output.ToString());
        // Only the last mode chosen, value 2 or FullScreenWindow, ends the output, and it is saved
        // as Screen=2.
        Assert.EndsWith("screen: 1920x1080 FullScreenWindow", Output.ToString().Trim());
        Assert.Equal("Screen=2", File.ReadAllText("PlayerPrefs.txt").Trim());
        // A second start in the same test reads the saved mode back into the dropdown; value 0
        // then gives Windowed.
        Start("MainMenu");
        Assert.Equal(2, Get<MainMenu>().DisplaySettings.value);
        Run("DisplaySettings value 0");
        Assert.EndsWith("screen: 1920x1080 Windowed", Output.ToString().Trim());
    }

    [Theory]
    [InlineData("LocalTrigger", "Local")]
    [InlineData("CoopVsIaTrigger", "Coop vs IA")]
    [InlineData("DeckConstructorTrigger", "DeckConst")]
    public void LeavingGrowsTheIconThenLoadsTheSceneASecondLater(string trigger, string scene)
    {
        Start("MainMenu");
        Run("wait 3", "MainMenu " + trigger, "wait 0.9");
        // The scale passes 29 at 0.9 s, but the scene changes only at 1.0 s.
        Assert.True(Get<MainMenu>().ChargementIcone.localScale.x > 29);
        Run("wait 0.1");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ExitSavesThePrefsAndQuitsASecondLater()
    {
        Start("MainMenu");
        Run("MainMenu ExitTrigger");
        // The prefs file is written at once, while the quit waits a second.
        Assert.True(File.Exists("PlayerPrefs.txt"));
        Assert.False(Engine.QuitRequested);
        Run("wait 1");
        Assert.True(Engine.QuitRequested);
        Assert.EndsWith("quit", Output.ToString().Trim());
    }
}
