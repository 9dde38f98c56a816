/*
 * Drives the deck builder and its shop. OpenDeckScreen goes through the main menu to that screen.
 * Each test then clicks cards, pages and buttons by typed commands. It checks the owned counts
 * shown on cards, the deck rows, the AllDecks.txt and DeckNum files written in the test folder,
 * the shop's offers and money, and the camera views and scene changes of the shop menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DeckScreenTests : GameTest
{
    /// <summary>
    /// Finds, among the card's scripts, the first with a public field nbCardInPossession holding a
    /// Text, and returns that text: the owned count shown on the card. Reflection lets it read any
    /// card script type.
    /// </summary>
    static string Owned(GameObject card) => card.GetComponents<MonoBehaviour>()
        .Select(c => c.GetType().GetField("nbCardInPossession")?.GetValue(c)).OfType<UnityEngine.UI.Text>().First().text;

    /// <summary>
    /// Each deck row as "label,amount", in the order of CardInDeckButtons, e.g. "Zombie,2".
    /// </summary>
    static string[] Rows() => Get<Creation>().CardInDeckButtons.Select(b => b.LibelleCard.text + "," + b.AmountCard.text).ToArray();

    // The first start of the main menu makes AllDecks.txt, then the deck screen is opened.
    void OpenDeckScreen()
    {
        Start("MainMenu");
        Run("wait 3", "MainMenu DeckConstructorTrigger", "wait 1");
    }

    [Fact]
    public void TheCollectionIsOnPagesOfFifteenTurnedByNextAndPrevious()
    {
        OpenDeckScreen();
        var creation = Get<Creation>();
        // The first page holds 15 entries and the last one 6; three NextPage commands go from the
        // first to the last.
        Assert.Equal(4, creation.AllPagesCard.Count);
        Assert.Equal(15, creation.AllPagesCard[0].transform.childCount);
        Assert.Equal("2", Owned(Card("Zombie", "CardPossession")));
        Assert.False(creation.btPrevious.activeSelf);
        Run("Creation NextPage", "Creation NextPage", "Creation NextPage");
        Assert.True(creation.AllPagesCard[3].activeSelf && !creation.AllPagesCard[0].activeSelf);
        Assert.Equal(6, creation.AllPagesCard[3].transform.childCount);
        // Next is hidden on the last page and Previous on the first.
        Assert.False(creation.btNext.activeSelf);
        Assert.True(creation.btPrevious.activeSelf);
        Run("Creation PreviousPage", "Creation PreviousPage", "Creation PreviousPage");
        Assert.True(creation.AllPagesCard[0].activeSelf && creation.btNext.activeSelf && !creation.btPrevious.activeSelf);
    }

    [Theory]
    [InlineData("Zombie", "ZOMBIE")]
    [InlineData("Plastron", "PLASTRON")]
    [InlineData("CanonTnt", "CANON A TNT")]
    public void HoveringAnOwnedCardShowsItsNameAndText(string card, string title)
    {
        OpenDeckScreen();
        var creation = Get<Creation>();
        while (!Cards(card, "CardPossession").Any()) Run("Creation NextPage");
        // Cards keeps only active cards, so the pages are turned until the card is on the shown
        // page before it is hovered.
        Click(Card(card, "CardPossession"), "HoverMouseEnter");
        Assert.Equal(title, creation.TitreHover.text);
        Assert.NotEmpty(creation.DescriptionHover.text);
        Click(Card(card, "CardPossession"), "HoverMouseExit");
        // Leaving the card sets the title to null, not to an empty string.
        Assert.Null(creation.TitreHover.text);
    }

    [Fact]
    public void CreatingADeckAddsItsLineAndFileAndSelectsIt()
    {
        OpenDeckScreen();
        Run("Creation CreateDeck");
        // With the name field still empty, CreateDeck adds no line; the file keeps only the "Deck
        // 0,0" line made at the menu's first start.
        Assert.Single(File.ReadAllLines("AllDecks.txt"));
        Run("NewNameDeck text Mon deck", "Creation CreateDeck");
        Assert.Equal(new[] { "Deck 0,0", "Mon deck,0" }, File.ReadAllLines("AllDecks.txt"));
        // The new deck is the second line, index 1, so its cards go to DeckNum1.txt, which starts
        // empty.
        Assert.Equal("", File.ReadAllText("DeckNum1.txt"));
        var creation = Get<Creation>();
        Assert.Equal("Mon deck", creation.allDecks.options[creation.allDecks.value].text);
        Assert.Equal("0", creation.nbCardInDeckUI.text);
    }

    [Fact]
    public void EditingADeckThenSavingAndChoosingItAgainGivesTheSameDeck()
    {
        OpenDeckScreen();
        Run("NewNameDeck text Mon deck", "Creation CreateDeck");
        var zombie = Card("Zombie", "CardPossession");
        Click(zombie, "SelectCard");
        Click(zombie, "SelectCard");
        Click(zombie, "SelectCard");
        Click(Card("Villager", "CardPossession"), "SelectCard");
        // Three selects add only two zombies, as two are owned; the zombie's owned count falls to
        // 0 and the deck counts 3 with the villager.
        Assert.Equal(new[] { "Zombie,2", "Villager,1" }, Rows());
        Assert.Equal("0", Owned(zombie));
        Assert.Equal("3", Get<Creation>().nbCardInDeckUI.text);
        Run("Creation SaveDeck");
        // The deck file names each card as its data asset prints, the name then the type in
        // brackets, while the rows show the bare name.
        Assert.Equal(new[] { "Zombie (BaseMob),2", "Villager (BaseMob),1" }, File.ReadAllLines("DeckNum1.txt"));
        Assert.Equal("Mon deck,3", File.ReadAllLines("AllDecks.txt")[1]);
        Run("NewNameDeck text Renomme", "Creation RenameDeck");
        Assert.Equal("Renomme,3", File.ReadAllLines("AllDecks.txt")[1]);
        // The dropdown raises onValueChanged only when its value changes; it is 1 here after the
        // new deck was selected, so going to 0 loads the first, empty deck and gives the zombies
        // back.
        Run("allDecks value 0");
        Assert.Empty(Rows());
        Assert.Equal("2", Owned(zombie));
        // The screen's start reads the list with the first deck selected.
        Get<Creation>().LoadChoixDecks(0);
        Assert.Equal("0", Get<Creation>().nbCardInDeckUI.text);
        // Back to deck 1: the saved file brings back both rows and takes their copies out of the
        // owned counts again.
        Run("allDecks value 1");
        Assert.Equal(new[] { "Zombie,2", "Villager,1" }, Rows());
        Assert.Equal("0", Owned(zombie));
        Assert.Equal("1", Owned(Card("Villager", "CardPossession")));
    }

    [Fact]
    public void RemovingACopyGivesItBackAndAnEmptyRowGoes()
    {
        OpenDeckScreen();
        Run("NewNameDeck text Mon deck", "Creation CreateDeck");
        var zombie = Card("Zombie", "CardPossession");
        Click(zombie, "SelectCard");
        Click(zombie, "SelectCard");
        Click(Card("Villager", "CardPossession"), "SelectCard");
        var row = Get<Creation>().CardInDeckButtons[0];
        // Each RemoveCard on the zombie row takes one copy out of the deck and gives it back to
        // the collection.
        Click(row.gameObject, "RemoveCard");
        Assert.Equal(new[] { "Zombie,1", "Villager,1" }, Rows());
        Assert.Equal("1", Owned(zombie));
        Click(row.gameObject, "RemoveCard");
        // The second remove empties the row, so its object is destroyed and compares false.
        Assert.False(row);
        Assert.Equal(new[] { "Villager,1" }, Rows());
        // The villager row moves up into the freed place, at y 5.45.
        Assert.Equal(5.45f, Get<Creation>().CardInDeckButtons[0].transform.localPosition.y, 0.01f);
        Assert.Equal("1", Get<Creation>().nbCardInDeckUI.text);
        // The zombie's asset key is gone from CardInDeck, not left at 0.
        Assert.False(Get<Creation>().CardInDeck.ContainsKey(((CardMob)zombie.GetComponent<CardMob>()).Base));
    }

    [Fact]
    public void AFortyCardDeckTakesNoMore()
    {
        OpenDeckScreen();
        // The appended line is the second of AllDecks.txt, index 1, so its cards come from
        // DeckNum1.txt, and LoadChoixDecks(1) selects it.
        File.AppendAllText("AllDecks.txt", "Plein,40\n");
        File.WriteAllText("DeckNum1.txt", "Golem (BaseMob),40\n");
        Get<Creation>().LoadChoixDecks(1);
        Click(Card("Zombie", "CardPossession"), "SelectCard");
        // At 40 cards the select is refused: the rows stay at 40 golems and the zombie's owned
        // count stays 2.
        Assert.Equal(new[] { "Golem,40" }, Rows());
        Assert.Equal("2", Owned(Card("Zombie", "CardPossession")));
    }

    [Fact]
    public void TheShopOffersTwelveCardsAndNeedsMoney()
    {
        OpenDeckScreen();
        var shop = Get<Shop>();
        Assert.Equal(6, shop.AllCardTableLeft.childCount);
        Assert.Equal(6, shop.AllCardTableRight.childCount);
        var offer = shop.AllCardTableLeft.GetChild(0).gameObject;
        Assert.True(offer.CompareTag("CardShop"));
        // Without money set, unlike in the next test, the select buys nothing: after a wait the
        // offer is still there and the owned counts still sum to 102.
        Click(offer, "SelectCard");
        Run("wait 1");
        Assert.True(offer);
        Assert.Equal(102, Get<CardInPossessions>().AllCardsInPossessions.Values.Sum());
    }

    [Fact]
    public void ABoughtCardJoinsTheCollectionAndIsKeptForTheNextVisit()
    {
        OpenDeckScreen();
        var offer = Get<Shop>().AllCardTableLeft.GetChild(0).gameObject;
        var bought = BaseOf(offer);
        global.Money = 3;
        Click(offer, "SelectCard");
        // The offer costs 2: money goes from 3 to 1, and its asset's owned count becomes 3.
        Assert.Equal(1, global.Money);
        Assert.Equal(3, Get<CardInPossessions>().AllCardsInPossessions[bought]);
        // After half a wait the bought offer is gone, while the offer that was not bought in the
        // test above stays after a full wait.
        Run("wait 0.5");
        Assert.False(offer);
        // With 1 left, a second offer is not bought.
        Click(Get<Shop>().AllCardTableRight.GetChild(0).gameObject, "SelectCard");
        Assert.Equal(1, global.Money);
        Run("CardInPossessions Save");
        // bought + ",3" uses Object.ToString, the asset name with its type in brackets, the form
        // the saved possessions file uses.
        Assert.Contains(bought + ",3", File.ReadAllLines("CardsSavePossessions.txt"));
        Start("DeckConst");
        while (!Cards(bought.name, "CardPossession").Any()) Run("Creation NextPage");
        // Cards matches names by prefix, so the asset itself is compared to pick the bought card
        // among others whose names begin the same way.
        Assert.Equal("3", Owned(Cards(bought.name, "CardPossession").First(c => BaseOf(c) == bought)));
    }

    [Fact]
    public void TheShopCameraTurnsBetweenThreeViewsAndTheMenuComesBack()
    {
        OpenDeckScreen();
        var menu = Get<MenuShop>();
        // The three views sit at 0, 90 and 180 degrees; the Left button hides at 0 and the Right
        // one at 180.
        Run("MenuShop Left", "wait 1");
        Assert.False(menu.BTLeft.activeSelf);
        Assert.Equal(0, menu.Cam.eulerAngles.y, 0.5f);
        Run("MenuShop Right", "MenuShop Right", "wait 1");
        Assert.True(menu.BTLeft.activeSelf);
        Assert.False(menu.BTRight.activeSelf);
        Assert.Equal(180, menu.Cam.eulerAngles.y, 0.5f);
        Run("MenuShop Left", "wait 1");
        Assert.True(menu.BTRight.activeSelf);
        Assert.Equal(90, menu.Cam.eulerAngles.y, 0.5f);
        // The menu scene comes back between the 0.9 and the 1.0 wait after BackToMenuTrigger,
        // while DeckConstMenu Return changes it at once.
        Run("MenuShop BackToMenuTrigger", "wait 0.9");
        Assert.Equal("DeckConst", SceneManager.GetActiveScene().name);
        Run("wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Start("DeckConst");
        Run("DeckConstMenu Return");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
