using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>A game scene with both players' decks loaded from deck files written for the test.</summary>
public abstract class TableTest : GameTest
{
    protected static Manager Manager => Get<Manager>();
    protected static Deck Deck(int player) => Manager.Decks[player - 1];
    protected static Board Board(int player) => Manager.Boards[player - 1];

    /// <summary>Both players choose their deck and load: 3 cards each, then player 1's turn.</summary>
    protected void StartGame(string deck1 = "Golem (BaseMob),40", string deck2 = "Golem (BaseMob),40", string scene = "Local")
    {
        File.WriteAllText("AllDecks.txt", "Un,40\nDeux,40\n");
        File.WriteAllText("DeckNum0.txt", deck1.Replace(";", "\n") + "\n");
        File.WriteAllText("DeckNum1.txt", deck2.Replace(";", "\n") + "\n");
        Start(scene);
        Run("PlayerDecks[1] value 1", "Manager LoadDecksPlayers", "wait 1.5");
    }

    /// <summary>The player draws that card through the game's own draw.</summary>
    protected static GameObject Give(int player, string card)
    {
        var deck = Deck(player);
        var rest = deck.CardInDeck.ToList();
        deck.CardInDeck.Clear();
        deck.CardInDeck.Add(Assets.Cards[card]);
        deck.DrawTrigger(1);
        deck.CardInDeck.AddRange(rest);
        Run("wait 0.3");
        return deck.CardInHand.Last().gameObject;
    }

    protected static void Gigots(int player, int count)
    {
        Deck(player).GigotsTotal = count;
        Deck(player).ActuGigots();
        Deck(player).UpdateCanBePlayedHand();
    }

    /// <summary>Gives the card and enough gigots, selects it, and types the board command that puts it down.</summary>
    static GameObject FromHand(int player, string card, string place)
    {
        var placed = Give(player, card);
        Gigots(player, 10);
        Click(placed, "SelectCard");
        Run($"Board{player} {place}", "wait 2.1");
        return placed;
    }

    protected static CardMob Place(int player, string card, int slot) => FromHand(player, card, $"PlaceACardMob {slot}").GetComponent<CardMob>();

    protected static GameObject Equip(int player, string card, int slot) => FromHand(player, card, $"PlaceACardEquipement {slot}");

    protected static GameObject PlaceTerrain(int player, string terrain) => FromHand(player, terrain, "PlaceACardTerrain");

    /// <summary>The sprite name of the board's background image.</summary>
    protected static string Background(int player) => ((UnityEngine.UI.Image)typeof(Board)
        .GetField("TerrainImage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Board(player))).sprite?.name;

    /// <summary>Gives the card, enough gigots, selects it and clicks the target; the spell has run after the wait.</summary>
    protected static void Cast(int player, string card, GameObject target, string click = "SelectCard", float wait = 2.5f)
    {
        var spell = Give(player, card);
        Gigots(player, 10);
        Click(spell, "SelectCard");
        Click(target, click);
        Run("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    protected static void EndTurn() => Run("Manager EndTurnTrigger", "wait 2");

    /// <summary>Opens the creature's menu, presses attack, then clicks the target.</summary>
    protected static void Attack(CardMob attacker, GameObject target)
    {
        Click(attacker.gameObject, "SelectCard");
        Click(attacker.gameObject, "MenuAttack");
        Click(target, target.GetComponent<Deck>() ? "ClickPlayerTrigger" : "SelectCard");
        Run("wait 1.3");
    }
}
