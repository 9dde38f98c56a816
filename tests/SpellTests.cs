/*
 * Checks spell cards in a running game through the TableTest helpers. Most tests call StartGame,
 * pass the turn so player 2 can put down creatures, pass it back, and then have player 1 cast
 * through Cast or by clicking. Cast and Gigots set player 1's gigots to a known amount, so a cost
 * reads as that amount minus GigotsTotal. Unity's overloaded bool on a GameObject is false once
 * the object is destroyed, so Assert.False(card) checks that a card is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellTests : TableTest
{
    /// <summary>
    /// Instantiated copies carry the "(Clone)" suffix, so the asset name gets it appended. A hand
    /// card without CardSpellBasic yields null and never matches.
    /// </summary>
    static bool InHand(int player, string card) => Deck(player).CardInHand.Any(t => t.GetComponent<CardSpellBasic>()?.Base.name == card + "(Clone)");

    [Theory]
    [InlineData("Arrow", 2)]
    [InlineData("FireBall", 3)]
    [InlineData("Thunder", 3)]
    [InlineData("Tnt", 4)]
    public void ADamageSpellHitsACreatureOrThePlayerAndIsPaidAndGone(string spell, int power)
    {
        StartGame();
        EndTurn();
        var villager = Place(2, "Golem", 0);
        EndTurn();
        Cast(1, spell, villager.gameObject);
        // A creature loses power minus 2 while the player loses the full power. Arrow (2) leaves
        // the Golem at 8 and takes player 2 from 20 to 18; Tnt (4) leaves 6 and 16.
        Assert.Equal(8 - (power - 2), villager.Base.HealthValue);
        Assert.Equal(10 - ((BaseSpellBasic)Assets.Cards[spell]).CoutValue, Deck(1).GigotsTotal);
        Assert.False(InHand(1, spell));
        Assert.False(Manager.AntiClique.activeSelf);
        Cast(1, spell, Deck(2).gameObject, "ClickPlayerTrigger");
        Assert.Equal(20 - power, Deck(2).Health);
        // After the second cast no deck stays selected.
        Assert.Null(global.DeckSelect);
    }

    [Fact]
    public void SnowballsLowerAttackAndTheThirdFreezesWithOneMoreDamage()
    {
        StartGame();
        EndTurn();
        var golem = Place(2, "Golem", 0);
        var villager = Place(2, "Villager", 1);
        EndTurn();
        Cast(1, "SnowBall", villager.gameObject);
        Assert.Equal("1", Deck(1).SnowBallUI.text);
        Assert.True(Deck(1).SnowBallGO.activeSelf);
        // The first snowball shows a counter of 1 and takes the Villager's attack to 0 without
        // touching its health.
        Assert.Equal(0, villager.Base.AttackTotal);
        Assert.Equal(2, villager.Base.HealthValue);
        Cast(1, "SnowBall", golem.gameObject);
        // Golem attack 3 minus 2 gives 1.
        Assert.Equal(1, golem.Base.AttackTotal);
        Assert.Equal(8, golem.Base.HealthValue);
        Cast(1, "SnowBall", golem.gameObject);
        // The third cast resets the counter to 0, hides its indicator and freezes the Golem with
        // an AttackMalus of 1000.
        Assert.Equal(0, Deck(1).CountSnowBall);
        Assert.False(Deck(1).SnowBallGO.activeSelf);
        Assert.Equal(1000, golem.Base.AttackMalus);
        Assert.Equal(8, golem.Base.HealthValue);
        EndTurn();
        // On player 2's turn the frozen Golem has 0 attack. Back on player 1's turn it is at its
        // base 3, so both the freeze and the earlier -2 have ended.
        Assert.Equal(0, golem.Base.AttackTotal);
        EndTurn();
        Assert.Equal(3, golem.Base.AttackTotal);
    }

    [Fact]
    public void TheSnowPowderBucketChillsTheTargetAndItsNeighboursOrGivesThreeSnowballs()
    {
        StartGame();
        EndTurn();
        var left = Place(2, "Golem", 0);
        var target = Place(2, "Golem", 1);
        var away = Place(2, "Golem", 3);
        EndTurn();
        var bucket = Give(1, "SnowPowderBucket").GetComponent<CardSpellBasic>();
        Gigots(1, 5);
        Click(bucket.gameObject, "SelectCard");
        Click(target.gameObject, "SelectCard");
        // The wait lets the two-choice panel open in place of the card face.
        Run("wait 0.5");
        Assert.True(bucket.Choix1Card.activeSelf && !bucket.SelfCard.activeSelf);
        Assert.Equal("-2 attaque a la cible et a ses voisins.", bucket.Choix1Text.text);
        Click(bucket.gameObject, "ChoixPassif 1");
        Run("wait 0.1");
        // Slots 0 and 1 are neighbours and drop from 3 to 1. Slot 3 is not next to slot 1 and
        // keeps 3.
        Assert.Equal(new[] { 1, 1, 3 }, new[] { left, target, away }.Select(m => m.Base.AttackTotal));
        // 5 - 2 = 3 gigots paid for the first choice.
        Assert.Equal(2, Deck(1).GigotsTotal);
        Assert.False(bucket);
        var second = Give(1, "SnowPowderBucket");
        Gigots(1, 5);
        int hand = Deck(1).CardInHand.Count;
        Click(second, "SelectCard");
        Click(target.gameObject, "SelectCard");
        Run("wait 0.5");
        Click(second, "ChoixPassif 0");
        Run("wait 1");
        Assert.Equal(5, Deck(1).GigotsTotal);
        // Hand was counted with the bucket in it. Losing the bucket (-1) and gaining three
        // snowballs (+3) gives +2, and the gigots stay at 5.
        Assert.Equal(hand + 2, Deck(1).CardInHand.Count);
        Assert.True(Deck(1).CanPlayACard);
    }

    [Fact]
    public void VoidFromTheAllButtonClearsTheEnemyBoard()
    {
        StartGame();
        EndTurn();
        var golem = Place(2, "Golem", 0);
        var sword = Equip(2, "Epee", 1);
        var terrain = PlaceTerrain(2, "Ocean");
        EndTurn();
        var mine = Place(1, "Villager", 0);
        var voidCard = Give(1, "Void");
        Gigots(1, 10);
        Click(voidCard, "SelectCard");
        // ButtonAll plays the selected Void against the whole enemy board rather than one target.
        Run("Manager ButtonAll", "wait 2.6");
        Assert.False(golem || sword || terrain);
        Assert.Equal(0, Board(2).NbCardPlaceMob);
        Assert.True(mine);
        // 10 - 2 = 8 gigots for Void.
        Assert.Equal(2, Deck(1).GigotsTotal);
    }

    [Fact]
    public void TheBrewingStandGivesTwoPotionsAndTheChestTwoCards()
    {
        StartGame();
        int hand = Deck(1).CardInHand.Count;
        Cast(1, "BrewingStand", Deck(1).gameObject, "ClickPlayerTrigger");
        Assert.Equal(hand + 2, Deck(1).CardInHand.Count);
        // The last card added is one of the brewed potions.
        Assert.NotNull(Deck(1).CardInHand.Last().GetComponent<CardSpellPotion>());
        Cast(1, "Chest", Deck(1).gameObject, "ClickPlayerTrigger");
        Assert.Equal(hand + 4, Deck(1).CardInHand.Count);
        // Give puts the rest of the deck back after drawing only the card it inserts, so the deck
        // of 40 shrinks only through the game's own draws.
        Assert.Equal(34, Deck(1).CardInDeck.Count);
    }

    [Fact]
    public void APortalDestroysATerrainAndTheBackgroundGoesBackToNone()
    {
        StartGame();
        var terrain = PlaceTerrain(1, "Nether");
        Assert.Equal("Nether", Background(1));
        Cast(1, "Portal", terrain, wait: 4);
        Assert.False(terrain);
        // Compared with == rather than Assert.Null, because Unity's == reports a destroyed object
        // as null while the reference itself stays non-null.
        Assert.True(Board(1).CardPlaceTerrain == null);
        Assert.Equal("None", Background(1));
    }

    [Fact]
    public void RainRaisesTheAttackOfEveryOwnCreatureAndPutsOutFire()
    {
        StartGame();
        var golem = Place(1, "Golem", 0);
        var villager = Place(1, "Villager", 1);
        villager.FireTime = 2;
        Cast(1, "Rain", Deck(1).gameObject, "ClickPlayerTrigger");
        // Rain adds 1: Golem 3 to 4 and Villager 1 to 2, read here from its UI text.
        Assert.Equal(4, golem.Base.AttackTotal);
        Assert.Equal("2", villager.AttackUI.text);
        Assert.Equal(0, villager.FireTime);
    }

    [Fact]
    public void AnAnvilReplacesUpgradableEquipmentByItsUpgradeInPlace()
    {
        StartGame();
        var sword = Equip(1, "Epee", 0);
        var golem = Place(1, "Golem", 0);
        // The sword is in equipment slot 0, alongside the Golem in creature slot 0.
        Cast(1, "Anvil", sword);
        Run("wait 0.5");
        Assert.False(sword);
        var upgrade = Board(1).CardPlaceEquipement[0].GetComponent<CardEquipementStat>();
        Assert.Equal("EpeeDiamant(Clone)", upgrade.Base.name);
        Assert.True(upgrade.CompareTag("CardPlace"));
        Assert.Equal(0, upgrade.BoardPosition);
        // Golem base 3 plus 4 from the diamond sword.
        Assert.Equal(7, golem.Base.AttackTotal);
    }

    [Fact]
    public void WallPlanksGiveProtection()
    {
        StartGame();
        var golem = Place(1, "Golem", 0);
        Cast(1, "WallPlanks", golem.gameObject);
        Assert.Equal(2, golem.Base.ProtectionValue);
        Assert.Equal("2", golem.ProtectionUI.text);
        Assert.True(golem.ProtectionGO.activeSelf);
    }

    [Fact]
    public void ASpellOnATargetItsFlagsDoNotAllowDoesNothing()
    {
        StartGame();
        EndTurn();
        var enemy = Place(2, "Golem", 0);
        EndTurn();
        var mine = Place(1, "Golem", 0);
        var plastron = Equip(1, "Plastron", 1);
        foreach (var (spell, target) in new[] { ("WallPlanks", enemy.gameObject), ("SnowBall", mine.gameObject), ("Anvil", plastron) })
        {
            var card = Give(1, spell);
            Gigots(1, 10);
            Click(card, "SelectCard");
            // 5 is the selection type held while a spell waits for a target.
            Assert.Equal(5, global.CardSelectType);
            Click(target, "SelectCard");
            Run("wait 2.5");
            Assert.True(card);
            // Mouse1 cancels the selection so the next card in the loop can be selected.
            Run("key Mouse1", "wait 1");
        }
        Assert.Equal(0, enemy.Base.ProtectionValue);
        Assert.Equal(3, mine.Base.AttackTotal);
        Assert.True(plastron);
        Assert.True(InHand(1, "WallPlanks") && InHand(1, "SnowBall") && InHand(1, "Anvil"));
        // Each pass resets gigots to 10, so the final 10 means the last refused spell was not paid
        // for.
        Assert.Equal(10, Deck(1).GigotsTotal);
    }
}
