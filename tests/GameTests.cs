/*
 * Drives the two-player table scene through helpers inherited from TableTest and checks deck
 * loading, turn order, gigots, drawing, placement, combat, card zoom and camera movement. Run
 * sends scripted values, triggers, keys and waits; Click calls a named handler on a card; EndTurn,
 * Place, Give and Attack wrap the common moves. Turns alternate between Deck(1) and Deck(2), so
 * each pair of EndTurn calls brings play back to the same player. Many checks come after a wait,
 * because drawing, camera swings, removal of dead cards and zooming finish over time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : TableTest
{
    [Fact]
    public void ADeckWithoutFortyCardsShowsTheWarningAndBlocksLoading()
    {
        // The deck files are written before the scene starts so the loader reads them. The second
        // entry carries 3 where the others carry 40, and choosing dropdown value 1 is expected to
        // trip the 40-card warning.
        File.WriteAllText("AllDecks.txt", "Un,40\nPetit,3\n");
        File.WriteAllText("DeckNum0.txt", "Golem (BaseMob),40\n");
        Start("Local");
        // The warning is empty before loading, so the text checked later comes from the refused
        // load.
        Assert.Equal("", Manager.WarningText[1].text);
        Run("PlayerDecks[1] value 1", "Manager LoadDecksPlayers", "wait 2");
        Assert.Equal("Le deck doit contenir 40 cartes !", Manager.WarningText[1].text);
        Assert.True(Manager.LoadDecksUi.activeSelf);
        // A refused load leaves the deck UI open and deals nothing.
        Assert.Empty(Deck(1).CardInHand);
    }

    [Fact]
    public void LoadingDealsThreeCardsEachAndStartsPlayerOnesTurn()
    {
        StartGame();
        Assert.False(Manager.LoadDecksUi.activeSelf);
        // Four cards have left player one's 40-card deck, one more than player two holds. Player
        // two also goes from 3 to 4 once its own turn has begun.
        Assert.Equal(4, Deck(1).CardInHand.Count);
        Assert.Equal(3, Deck(2).CardInHand.Count);
        Assert.Equal(36, Deck(1).CardInDeck.Count);
        // One gigot on the first turn lights only the first picture; the next turn gives 2.
        Assert.Equal(1, Deck(1).GigotsTotal);
        Assert.True(Deck(1).GigotsPictures[0].activeSelf && !Deck(1).GigotsPictures[1].activeSelf);
        Assert.True(Deck(1).MyTurn && !Deck(2).MyTurn);
    }

    [Fact]
    public void EndingTheTurnSwingsTheCameraAndStartsTheOtherPlayersTurn()
    {
        StartGame();
        Run("Manager EndTurnTrigger", "wait 1.2");
        Assert.True(Deck(2).MyTurn && !Deck(1).MyTurn);
        // After 1.2 s the camera has moved past z 6 and turned past 175 degrees toward player
        // two's side.
        Assert.True(Manager.theCam.position.z > 6);
        Assert.True(Manager.theCam.eulerAngles.y > 175);
        // The turn-start draw has not arrived at 1.2 s and lands by 1.7 s.
        Assert.Equal(3, Deck(2).CardInHand.Count);
        Run("wait 0.5");
        Assert.Equal(4, Deck(2).CardInHand.Count);
        Assert.Equal(1, Deck(2).GigotsTotal);
        EndTurn();
        Assert.Equal(2, Deck(1).GigotsTotal);
        Assert.Equal(5, Deck(1).CardInHand.Count);
    }

    [Fact]
    public void HungerTakesFromTheNextTurnsGigotsAndIsClearedWhenItEnds()
    {
        StartGame();
        EndTurn();
        // Hunger is set during player two's turn, so it applies to player one's second turn: 2
        // gigots minus 1 hunger leaves 1, and the second picture shows as hunger.
        Deck(1).GigotsHunger = 1;
        EndTurn();
        Assert.Equal(1, Deck(1).GigotsTotal);
        Assert.True(Deck(1).GigotsPictures[0].activeSelf && Deck(1).GigotsHungerPictures[1].activeSelf);
        EndTurn();
        // Hunger is cleared once the turn it affected has ended.
        Assert.Equal(0, Deck(1).GigotsHunger);
    }

    [Fact]
    public void GigotsMaxStopsAtTen()
    {
        StartGame();
        for (int turn = 1; turn <= 12; turn++)
        {
            // Each loop pass is player one's turn number; turns 11 and 12 still show 10.
            Assert.Equal(System.Math.Min(turn, 10), Deck(1).GigotsTotal);
            EndTurn();
            EndTurn();
        }
    }

    [Fact]
    public void AFullHandOfNineDrawsNothing()
    {
        StartGame();
        while (Deck(1).CardInHand.Count < 9) Give(1, "Golem");
        EndTurn();
        EndTurn();
        // Hand and deck are both unchanged after the turn start, so no card was taken from the
        // deck.
        Assert.Equal(9, Deck(1).CardInHand.Count);
        Assert.Equal(36, Deck(1).CardInDeck.Count);
    }

    [Fact]
    public void DrawingFromAnEmptyDeckEndsTheGame()
    {
        // Player two's deck holds only 3 cards, all dealt at load, so its first turn-start draw
        // finds it empty.
        StartGame(deck2: "Golem (BaseMob),3");
        Assert.Empty(Deck(2).CardInDeck);
        EndTurn();
        Assert.True(Deck(2).EndGame.activeSelf);
        // The end screen sits on Deck(2) and names player one.
        Assert.Equal("Player 1", Deck(2).namePlayer.text);
        Assert.False(Manager.canEndTurn);
    }

    [Fact]
    public void PlacingACreaturePaysItsCostAndPutsItOnTheBoard()
    {
        StartGame();
        var villager = Give(1, "Villager");
        Click(villager, "SelectCard");
        // The card must be selected before this command places it in slot 2 of player one's board.
        Run("Board1 PlaceACardMob 2");
        Assert.Same(villager, Board(1).CardPlaceMob[2]);
        Assert.True(villager.CompareTag("CardPlace"));
        // The Villager's cost uses up the single first-turn gigot.
        Assert.Equal(0, Deck(1).GigotsTotal);
        Assert.False(Deck(1).GigotsPictures[0].activeSelf);
        Assert.DoesNotContain(villager.transform, Deck(1).CardInHand);
        // The card slides into place over about two seconds; slot 2 ends at x 0 and z -1.8.
        Run("wait 2.1");
        Assert.Equal(0, villager.transform.position.x, 0.01f);
        Assert.Equal(-1.8f, villager.transform.position.z, 0.01f);
    }

    [Fact]
    public void PlacingIsRefusedOnATakenSlotOnTheOtherBoardOrWithTooFewGigots()
    {
        StartGame();
        var golem = Give(1, "Golem");
        Click(golem, "SelectCard");
        // With one gigot the Golem is refused, so the slot stays empty.
        Run("Board1 PlaceACardMob 0");
        Assert.Null(Board(1).CardPlaceMob[0]);
        var first = Place(1, "Villager", 0);
        var second = Give(1, "Villager");
        Click(second, "SelectCard");
        // The second Villager is sent to the taken slot 0 and to slot 0 on the opponent's board.
        // Both are refused, and it keeps its hand-card tag.
        Run("Board1 PlaceACardMob 0", "Board2 PlaceACardMob 0");
        Assert.Same(first.gameObject, Board(1).CardPlaceMob[0]);
        // The check uses == so that a Unity object that reports as null also passes.
        Assert.True(Board(2).CardPlaceMob[0] == null);
        Assert.True(second.CompareTag("CardInHand"));
        Assert.Equal(9, Deck(1).GigotsTotal);
    }

    [Fact]
    public void ACreatureKillsAnEnemyCreatureThenHitsThePlayerThroughResistanceOnceATurn()
    {
        StartGame();
        EndTurn();
        var villager = Place(2, "Villager", 0);
        EndTurn();
        var golem = Place(1, "Golem", 2);
        Attack(golem, villager.gameObject);
        // Health reaches 0 at once, but the card itself is removed only after the wait.
        Assert.Equal(0, villager.Base.HealthValue);
        Run("wait 0.5");
        // Unity's bool conversion of an object is false once it has been destroyed.
        Assert.False(villager);
        Assert.True(Board(2).CardPlaceMob[0] == null);
        Assert.Equal(0, Board(2).NbCardPlaceMob);
        Click(golem.gameObject, "SelectCard");
        // No attack button is offered after the golem's one attack this turn.
        Assert.False(golem.ButtonAttack.activeSelf);
        Click(golem.gameObject, "DeselectCard");
        EndTurn();
        EndTurn();
        // Two EndTurn calls later the golem can attack again; resistance on player two is set just
        // before that hit.
        Deck(2).ResistancePower = 1;
        Attack(golem, Deck(2).gameObject);
        Assert.Equal(18, Deck(2).Health);
    }

    [Fact]
    public void ArmorAndProtectionTakeDamageFirstAndVexPiercesArmor()
    {
        StartGame();
        EndTurn();
        var golem = Place(2, "Golem", 0);
        // Protection is given before the attacks so the order in which protection and health drop
        // can be read.
        golem.Base.ProtectionValue = 2;
        EndTurn();
        var vex = Place(1, "Vex", 0);
        var drowned = Place(1, "Drowned", 1);
        Attack(drowned, golem.gameObject);
        Assert.Equal(8, golem.Base.HealthValue);
        Assert.Equal(2, golem.Base.ProtectionValue);
        Attack(vex, golem.gameObject);
        Assert.Equal(0, golem.Base.ProtectionValue);
        Assert.Equal(7, golem.Base.HealthValue);
        Assert.Equal("7", golem.HealthUI.text);
    }

    [Fact]
    public void APigmenAtFullHealthOffersNoAttack()
    {
        StartGame();
        var pigmen = Place(1, "Pigmen", 0);
        Click(pigmen.gameObject, "SelectCard");
        Assert.True(pigmen.ButtonDescription.activeSelf);
        Assert.False(pigmen.ButtonAttack.activeSelf);
        Click(pigmen.gameObject, "DeselectCard");
        // Losing one health is enough to show the attack button.
        pigmen.Base.HealthValue--;
        Click(pigmen.gameObject, "SelectCard");
        Assert.True(pigmen.ButtonAttack.activeSelf);
    }

    [Fact]
    public void ThePlacedCardZoomsWithItsTextsAndRightClickPutsItBack()
    {
        StartGame();
        var golem = Place(1, "Golem", 1);
        golem.PoisonTime = 2;
        golem.PoisonPower = 1;
        Vector3 home = golem.transform.position;
        Click(golem.gameObject, "SelectCard");
        // The description menu starts the zoom. After 1 s the card is up at y 5.5 with its texts
        // filled, and ending the turn is blocked while it stays there.
        Click(golem.gameObject, "MenuDescription");
        Run("wait 1");
        Assert.Equal("GOLEM", golem.NameUI.text);
        Assert.True(golem.PoisonUI.activeSelf);
        Assert.Equal("POISON 1", golem.PoisonTitle.text);
        Assert.Equal(5.5f, golem.transform.position.y, 0.1f);
        Assert.False(Manager.canEndTurn);
        // Mouse1 is the right button; 1.1 s later the card is back and its name text is null.
        Run("key Mouse1", "wait 1.1");
        Assert.Equal(home.y, golem.transform.position.y, 0.01f);
        Assert.Null(golem.NameUI.text);
        Assert.False(golem.PoisonUI.activeSelf);
        Assert.True(Manager.canEndTurn && Deck(1).CanPlayACard);
        var nether = PlaceTerrain(1, "Nether").GetComponent<CardTerrain>();
        home = nether.transform.position;
        // A terrain card zooms on selection alone, with no menu step.
        Click(nether.gameObject, "SelectCard");
        Run("wait 1");
        Assert.Equal("NETHER", nether.NameUI.text);
        Assert.Equal(5.5f, nether.transform.position.y, 0.1f);
        Run("key Mouse1", "wait 1.1");
        Assert.Equal(home.y, nether.transform.position.y, 0.01f);
        Assert.True(Manager.canEndTurn && Deck(1).CanPlayACard);
    }

    [Fact]
    public void HoveringAHandCardLiftsItAndShowsItsText()
    {
        StartGame();
        var card = Deck(1).CardInHand[0].GetComponent<CardMob>();
        Vector3 home = card.transform.position;
        Click(card.gameObject, "HoverMouseEnter");
        Run("wait 1");
        // Hovering lifts the hand card by 1 in y and 1 in z. Leaving sets the name text to an
        // empty string rather than to null.
        Assert.Equal(home.y + 1, card.transform.position.y, 0.01f);
        Assert.Equal(home.z + 1, card.transform.position.z, 0.01f);
        Assert.Equal("GOLEM", card.NameUI.text);
        Click(card.gameObject, "HoverMouseExit");
        Run("wait 1");
        Assert.Equal(home.y, card.transform.position.y, 0.01f);
        Assert.Equal("", card.NameUI.text);
    }

    [Fact]
    public void HealthAtZeroShowsTheWinnerAndStopsPlay()
    {
        StartGame();
        var golem = Place(1, "Golem", 0);
        Deck(2).Health = 3;
        // With 3 health left, the golem's hit is enough to end the game.
        Attack(golem, Deck(2).gameObject);
        Assert.True(Deck(2).EndGame.activeSelf);
        Assert.Equal("Player 1", Deck(2).namePlayer.text);
        Assert.False(Deck(2).CanPlayACard);
        Assert.False(Manager.canEndTurn);
        // The end trigger is ignored once the game has ended: player one still has the turn 2 s
        // later.
        Run("Manager EndTurnTrigger", "wait 2");
        Assert.True(Deck(1).MyTurn);
    }

    [Fact]
    public void DamageShakesTheCameraThenPutsItBack()
    {
        StartGame();
        var golem = Place(1, "Golem", 0);
        Vector3 rest = Manager.theCam.position;
        Click(golem.gameObject, "SelectCard");
        Click(golem.gameObject, "MenuAttack");
        Run("Deck2 ClickPlayerTrigger", "wait 0.5");
        // At 0.5 s the camera is more than 0.001 but no more than 0.6 from its rest position.
        Assert.True(Vector3.Distance(rest, Manager.theCam.position) > 0.001f);
        Assert.True(Vector3.Distance(rest, Manager.theCam.position) <= 0.6f);
        Run("wait 0.3");
        // By 0.8 s it is back, equal to three decimal places.
        Assert.Equal(0, Vector3.Distance(rest, Manager.theCam.position), 3);
    }
}
