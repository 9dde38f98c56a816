using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    [Fact]
    public void FirstStartMakesTheDeckFilesAndShowsTheMainPanel()
    {
        Start("MainMenu");
        Run("wait 3.1");
        var menu = Get<MainMenu>();
        Assert.Equal("Deck 0,0", File.ReadAllLines("AllDecks.txt")[0]);
        Assert.Equal("", File.ReadAllText("DeckNum0.txt"));
        Assert.True(menu.ChargementIcone.localScale.x < 0.1f);
        Assert.Equal(0, menu.DisplayMenu);
        Assert.Equal(960, menu.MainMenuUI.position.x, 0.5f);
    }
}
