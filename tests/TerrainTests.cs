/*
 * Checks terrain cards: placing one fills the board slot and charges gigots at once, and the
 * background and replacement of the old terrain follow after a delay. A second test places each
 * terrain and then casts the spell it boosts, comparing the result with the unboosted values in
 * SpellTests.
 */
using UnityEngine;
using Xunit;

public class TerrainTests : TableTest
{
    // Selects the terrain and clicks the board, without waiting, to look at the change as it goes.
    static GameObject StartPlacingTerrain(int player, string terrain)
    {
        var card = Give(player, terrain);
        Gigots(player, 5);
        Click(card, "SelectCard");
        Run($"Board{player} PlaceACardTerrain");
        return card;
    }

    [Fact]
    public void ATerrainReplacesTheOldOneAndTheBackgroundChangesAfterTwoSeconds()
    {
        StartGame();
        var overworld = StartPlacingTerrain(1, "Overworld");
        // The slot is filled and 1 gigot paid at once, but no card can be played until the
        // two-second change ends.
        Assert.Same(overworld, Board(1).CardPlaceTerrain);
        Assert.Equal(4, Deck(1).GigotsTotal);
        Assert.False(Deck(1).CanPlayACard);
        Run("wait 2");
        Assert.Equal("Overworld", Background(1));
        Assert.True(Deck(1).CanPlayACard);
        var nether = StartPlacingTerrain(1, "Nether");
        Run("wait 1");
        // One second in, the old terrain and background are still shown. They are only replaced
        // after the second second.
        Assert.True(overworld);
        Assert.Equal("Overworld", Background(1));
        Run("wait 1");
        Assert.False(overworld);
        Assert.Same(nether, Board(1).CardPlaceTerrain);
        Assert.Equal("Nether", Background(1));
    }

    [Fact]
    public void EachTerrainGivesItsSpellABonus()
    {
        StartGame();
        EndTurn();
        var enemy = Place(2, "Golem", 0);
        EndTurn();
        var mine = Place(1, "Villager", 0);
        PlaceTerrain(1, "Nether");
        Cast(1, "FireBall", enemy.gameObject);
        // FireBall alone leaves a Golem at 7. Nether makes it 8 - 3 = 5.
        Assert.Equal(5, enemy.Base.HealthValue);
        PlaceTerrain(1, "Ocean");
        Cast(1, "Rain", Deck(1).gameObject, "ClickPlayerTrigger");
        // Rain normally gives +1; Ocean takes the Villager from 1 to 3.
        Assert.Equal(3, mine.Base.AttackTotal);
        PlaceTerrain(1, "Overworld");
        Cast(1, "WallPlanks", mine.gameObject);
        Assert.Equal(3, mine.Base.ProtectionValue);
        PlaceTerrain(1, "End");
        int hand = Deck(1).CardInHand.Count;
        Cast(1, "BrewingStand", Deck(1).gameObject, "ClickPlayerTrigger", 3);
        // End adds a third card to the Brewing Stand's two, and the longer wait lets all three
        // draws finish.
        Assert.Equal(hand + 3, Deck(1).CardInHand.Count);
    }
}
