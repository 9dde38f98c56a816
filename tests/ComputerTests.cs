/*
 * Plays "Coop vs IA" games in which player 2 is run by the computer. Each test sets up player 2's
 * deck or hand and sometimes player 1's creatures. It then runs one or more computer turns through
 * ComputerTurn, which also checks that the turn came back to player 1. Last, it asserts on boards,
 * health, gigots and hands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComputerTests : TableTest
{
    // Hands the turn to the computer with extra gigots for its turn, and waits until it is back.
    static void ComputerTurn(int extraGigots = 0)
    {
        Deck(2).GigotsHunger = -extraGigots;
        Run("Manager EndTurnTrigger", "wait 40");
        // Both asserts must hold once the wait is over, or the computer has not handed the turn
        // back within it.
        Assert.True(Deck(1).MyTurn);
        Assert.False(Manager.AntiClique.activeSelf);
    }

    [Fact]
    public void TheComputerPlaysAttacksAndHandsTheTurnBackTurnAfterTurn()
    {
        StartGame(deck2: "Villager (BaseMob),40", scene: "Coop vs IA");
        ComputerTurn();
        Assert.Equal(1, Board(2).NbCardPlaceMob);
        // The health drops of 1, 3 and 5 match the creature counts asserted just before them
        // (20-1=19, 19-3=16, 16-5=11), so every creature on the computer's side, the new ones
        // included, hit player 1 once a turn.
        Assert.Equal(19, Deck(1).Health);
        ComputerTurn();
        Assert.Equal(3, Board(2).NbCardPlaceMob);
        Assert.Equal(16, Deck(1).Health);
        ComputerTurn();
        Assert.Equal(5, Board(2).NbCardPlaceMob);
        Assert.Equal(11, Deck(1).Health);
    }

    [Fact]
    public void TheComputerAttacksTheFirstCreatureWhoseArmorItsAttackBeats()
    {
        StartGame(deck2: "Void (BaseSpellBasic),40", scene: "Coop vs IA");
        var golem = Place(1, "Golem", 0);
        var villager = Place(1, "Villager", 1);
        Give(2, "Drowned");
        ComputerTurn(2);
        // The golem, first in line, is passed over; the villager in slot 1 loses 2 of its 3
        // health, and player 1 stays at 20, so the Drowned's one attack went to the villager.
        Assert.Equal(8, golem.Base.HealthValue);
        Assert.Equal(1, villager.Base.HealthValue);
        Assert.Equal(20, Deck(1).Health);
    }

    [Fact]
    public void TheComputerPutsACreatureOnItsEquipmentAndUsesActivesWhileGigotsRemain()
    {
        StartGame(deck2: "Void (BaseSpellBasic),40", scene: "Coop vs IA");
        Give(2, "Epee");
        Give(2, "Witch");
        ComputerTurn(6);
        // The Witch in the first slot shows attack 4 with the Epee, every gigot is spent, and two
        // potion cards are left in the computer's hand.
        var witch = Board(2).CardPlaceMob[0].GetComponent<CardMob>();
        Assert.Equal("SORCIERE", witch.Base.NameText);
        Assert.Equal(4, witch.Base.AttackTotal);
        Assert.Equal(0, Deck(2).GigotsTotal);
        Assert.Equal(2, Deck(2).CardInHand.Count(t => t.GetComponent<CardSpellPotion>()));
        Assert.Equal(16, Deck(1).Health);
    }

    [Fact]
    public void TheComputerCastsSpellsAndPotionsOnTheirTargetsAndPlaysATerrain()
    {
        StartGame(deck2: "Void (BaseSpellBasic),40", scene: "Coop vs IA");
        var villager = Place(1, "Villager", 0);
        var golem = Place(1, "Golem", 1);
        Give(2, "Arrow");
        Give(2, "Degats");
        Give(2, "Soin");
        Give(2, "Ocean");
        ComputerTurn(6);
        // Assert.False holds once the villager is destroyed, since a destroyed Object converts to
        // false.
        Assert.False(villager);
        Assert.Equal(8, golem.Base.HealthValue);
        Assert.Equal(20, Deck(2).Health);
        Assert.Equal("OCEAN", Board(2).CardPlaceTerrain.GetComponent<CardTerrain>().Base.NameText);
        Assert.Equal(4, Deck(2).CardInHand.Count);
    }
}
