/*
 * Checks each kind of equipment on a two-player table: stat pieces equipped before or after their
 * creature, the TNT cannon's once-a-turn active, the totem's revival, the shield that comes back
 * each turn and sandstorms hurting the other side. Two EndTurn calls make a full round that brings
 * the turn back to player 1.
 */
using UnityEngine;
using Xunit;

public class EquipmentTests : TableTest
{
    [Fact]
    public void StatEquipmentRaisesTheCreatureInItsPairedSlotInEitherOrder()
    {
        StartGame();
        Equip(1, "Epee", 0);
        var golem = Place(1, "Golem", 0);
        // The Epee, equipped before the golem arrives, still counts: its attack is 5 both in the
        // data and in the UI text.
        Assert.Equal(5, golem.Base.AttackTotal);
        Assert.Equal("5", golem.AttackUI.text);
        var armored = Place(1, "Golem", 1);
        Equip(1, "Plastron", 1);
        Assert.Equal(4, armored.Base.ArmorTotal);
        var drowned = Place(1, "Drowned", 2);
        // A Trident gives the Drowned and a golem the same attack of 5.
        Equip(1, "8 Trident", 2);
        Assert.Equal(5, drowned.Base.AttackTotal);
        var other = Place(1, "Golem", 3);
        Equip(1, "8 Trident", 3);
        Assert.Equal(5, other.Base.AttackTotal);
    }

    [Fact]
    public void TheTntCannonGivesAFreeTntOnceATurn()
    {
        StartGame();
        var cannon = Equip(1, "CanonTnt", 0).GetComponent<CardEquipementAction>();
        EndTurn();
        EndTurn();
        // After a full round the cannon is shown as playable.
        Assert.True(cannon.CanBePlayedGameObject.activeSelf);
        Gigots(1, 3);
        Click(cannon.gameObject, "SelectCard");
        Assert.True(cannon.ButtonActif.activeSelf);
        Click(cannon.gameObject, "MenuActif");
        Run("wait 0.3");
        // Activating takes the active's cost from the 3 gigots and puts a TNT spell that costs 0
        // at the end of the hand.
        Assert.Equal(3 - cannon.Base.CostActivation, Deck(1).GigotsTotal);
        var tnt = Deck(1).CardInHand[^1].GetComponent<CardSpellBasic>();
        Assert.Equal(AllSpellBasic.Tnt, tnt.Base.TypeSpell);
        Assert.Equal("0", tnt.CoutUI.text);
        Click(cannon.gameObject, "DeselectCard");
        Click(cannon.gameObject, "SelectCard");
        // Selecting the cannon again in the same turn shows no active button, as it was used; the
        // next round brings it back.
        Assert.False(cannon.ButtonActif.activeSelf);
        EndTurn();
        EndTurn();
        Click(cannon.gameObject, "SelectCard");
        Assert.True(cannon.ButtonActif.activeSelf);
    }

    [Fact]
    public void ATotemBringsADyingCreatureBackToFullHealthAndIsUsedUp()
    {
        StartGame();
        var totem = Equip(1, "Totem", 0);
        var villager = Place(1, "Villager", 0);
        EndTurn();
        Attack(Place(2, "Golem", 0), villager.gameObject);
        Run("wait 1");
        // The villager lives on with 3 health, its full health, and the totem, used up, compares
        // false as a destroyed object.
        Assert.True(villager);
        Assert.Equal(3, villager.Base.HealthValue);
        Assert.False(totem);
    }

    [Fact]
    public void AShieldTakesTheFirstAttackEachTurnAndComesBackAtTheTurnChange()
    {
        StartGame();
        Equip(1, "Bouclier", 0);
        var villager = Place(1, "Villager", 0);
        EndTurn();
        Attack(Place(2, "Vex", 0), villager.gameObject);
        // The Vex's attack is taken by the shield, while the Drowned's next attack takes 2 of the
        // villager's 3 health; after a round the shield shows again and a new Vex attack does
        // nothing.
        Assert.Equal(3, villager.Base.HealthValue);
        Attack(Place(2, "Drowned", 1), villager.gameObject);
        Assert.Equal(1, villager.Base.HealthValue);
        EndTurn();
        EndTurn();
        Assert.True(villager.ShieldGO.activeSelf);
        Attack(Place(2, "Vex", 2), villager.gameObject);
        Assert.Equal(1, villager.Base.HealthValue);
    }

    [Fact]
    public void EachSandstormHurtsEveryEnemyCreatureAtTheTurnChange()
    {
        StartGame();
        EndTurn();
        var villager = Place(2, "Villager", 0);
        var golem = Place(2, "Golem", 1);
        EndTurn();
        Equip(1, "TempeteSable", 0);
        Equip(1, "TempeteSable", 1);
        EndTurn();
        Run("wait 1");
        // The two sandstorms take the villager from 3 to 1 when player 1 ends the turn.
        Assert.Equal(1, villager.Base.HealthValue);
        Assert.Equal(8, golem.Base.HealthValue);
    }
}
