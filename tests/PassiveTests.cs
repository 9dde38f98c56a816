/*
 * Checks creature passives on the table scene. These include hunger from hits on a player, an
 * upgrade after turns on the Nether terrain, and extra or on-placement draws. Thunder turns a
 * Villager into a witch with a paid active, a Blaze sets fire, and an Elder Guardian switches
 * equipment off. Counter-damage, poison, spawned small slimes and a snowball damage bonus complete
 * the set. Each pair of EndTurn calls is one full round back to player one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PassiveTests : TableTest
{
    /// <summary>
    /// Lists the names of the base objects behind a player's hand cards, in hand order, so the
    /// newest cards come last.
    /// </summary>
    static string[] HandNames(int player) => Deck(player).CardInHand.Select(t => BaseOf(t.gameObject).name).ToArray();

    [Fact]
    public void ZombieAndHuskStarveTheEnemyWhenTheyHitThePlayer()
    {
        StartGame();
        Attack(Place(1, "Zombie", 0), Deck(2).gameObject);
        Assert.Equal(1, Deck(2).GigotsHunger);
        // The Zombie adds 1 hunger and the Husk 2 more, making 3.
        Attack(Place(1, "Husk", 1), Deck(2).gameObject);
        Assert.Equal(3, Deck(2).GigotsHunger);
    }

    [Fact]
    public void AZombieBecomesItsUpgradeAfterThreeTurnsOnTheNether()
    {
        StartGame();
        var zombie = Place(1, "Zombie", 0);
        PlaceTerrain(1, "Nether");
        EndTurn(); EndTurn();
        EndTurn(); EndTurn();
        // It is still a Zombie after two rounds; the third round turns it into a Pigmen with 4
        // attack.
        Assert.Equal("ZOMBIE", zombie.Base.NameText);
        EndTurn(); EndTurn();
        Assert.Equal("PIGMEN", zombie.Base.NameText);
        Assert.Equal("4", zombie.AttackUI.text);
        Click(zombie.gameObject, "SelectCard");
        // Like any Pigmen at full health, the upgraded card offers no attack.
        Assert.False(zombie.ButtonAttack.activeSelf);
    }

    [Fact]
    public void AVillagerDrawsOneMoreCardAtItsTurnStart()
    {
        StartGame();
        Place(1, "Villager", 0);
        int hand = Deck(1).CardInHand.Count;
        EndTurn();
        EndTurn();
        // One card is the normal turn-start draw and the second comes from the Villager.
        Assert.Equal(hand + 2, Deck(1).CardInHand.Count);
    }

    [Fact]
    public void AVillagerStruckByThunderBecomesAWitchWithHerActive()
    {
        StartGame();
        var villager = Place(1, "Villager", 0);
        Cast(1, "Thunder", villager.gameObject);
        // Only the struck Villager changes, to SORCIERE with 4 health.
        Assert.Equal("SORCIERE", villager.Base.NameText);
        Assert.Equal(4, villager.Base.HealthValue);
        // One gigot is enough for the witch's active, which adds one card after 0.3 s.
        Gigots(1, 1);
        int hand = Deck(1).CardInHand.Count;
        Click(villager.gameObject, "SelectCard");
        Assert.True(villager.ButtonActif.activeSelf);
        Click(villager.gameObject, "MenuActif");
        Run("wait 0.3");
        Assert.Equal(hand + 1, Deck(1).CardInHand.Count);
        var other = Place(1, "Villager", 1);
        EndTurn();
        Attack(Place(2, "Golem", 0), other.gameObject);
        // The second Villager was not struck, so it keeps its name and dies to the Golem.
        Assert.Equal("VILLAGER", other.Base.NameText);
        Assert.Equal(0, other.Base.HealthValue);
    }

    [Fact]
    public void TheWitchsActiveBuysAPotionWithGigots()
    {
        StartGame();
        var witch = Place(1, "Witch", 0);
        Gigots(1, 0);
        int hand = Deck(1).CardInHand.Count;
        Click(witch.gameObject, "SelectCard");
        Click(witch.gameObject, "MenuActif");
        Run("wait 0.3");
        // With no gigots the active does nothing. From 2 gigots it leaves 1 and adds a potion card
        // last in the hand.
        Assert.Equal(hand, Deck(1).CardInHand.Count);
        Gigots(1, 2);
        Click(witch.gameObject, "MenuActif");
        Run("wait 0.3");
        Assert.Equal(1, Deck(1).GigotsTotal);
        Assert.IsType<BaseSpellPotion>(Deck(1).CardInHand.Last().GetComponent<CardSpellPotion>().Base);
    }

    [Fact]
    public void ABlazeSetsTheCreatureItHitsOnFireForTwoTurns()
    {
        StartGame();
        EndTurn();
        var golem = Place(2, "Golem", 0);
        var guardian = Place(2, "Guardian", 1);
        EndTurn();
        Attack(Place(1, "Strider", 1), Deck(2).gameObject);
        Attack(Place(1, "Blaze", 0), golem.gameObject);
        Assert.Equal(2, golem.FireTime);
        Assert.True(golem.PartFire.isPlaying);
        // Fire goes only to the creature a Blaze hits; the Strider's hit on player two sets none.
        Assert.Equal(0, Deck(2).FireTime);
        var blaze = Place(1, "Blaze", 2);
        Attack(blaze, guardian.gameObject);
        Assert.Equal(2, guardian.FireTime);
        // The attacking Blaze takes no fire from the Guardian it hits.
        Assert.Equal(0, blaze.FireTime);
        EndTurn();
        // At player two's turn start the golem's fire drops from 2 to 1 and its health falls to 7.
        Assert.Equal(1, golem.FireTime);
        Assert.Equal(7, golem.Base.HealthValue);
    }

    [Fact]
    public void TheElderGuardianTurnsTheEnemyEquipmentOffForThreeTurns()
    {
        StartGame();
        EndTurn();
        var zombie = Place(2, "Zombie", 0);
        Equip(2, "Epee", 0);
        // The sword raises the Zombie's 2 attack to 4.
        Assert.Equal("4", zombie.AttackUI.text);
        EndTurn();
        Place(1, "ElderGuardian", 3);
        // Placing the Elder Guardian drops the attack back to 2 at once.
        Assert.Equal("2", zombie.AttackUI.text);
        EndTurn(); EndTurn();
        // The attack is still 2 two turn starts later; by the third turn start the sword counts
        // again.
        Assert.Equal(2, zombie.Base.AttackTotal);
        EndTurn();
        Assert.Equal("4", zombie.AttackUI.text);
    }

    [Fact]
    public void StriderDunkeyAndSnowGolemDrawWhenPlaced()
    {
        StartGame();
        int hand = Deck(1).CardInHand.Count;
        Place(1, "Strider", 0);
        // The Strider draws one card at once; the Dunkey draws two more, seen after 0.3 s.
        Assert.Equal(hand + 1, Deck(1).CardInHand.Count);
        Place(1, "Dunkey", 1);
        Run("wait 0.3");
        Assert.Equal(hand + 3, Deck(1).CardInHand.Count);
        Place(1, "GolemDeNeige", 2);
        Run("wait 0.3");
        // The snow golem's two cards are SnowBall cards, last in the hand.
        Assert.Equal(new[] { "SnowBall(Clone)", "SnowBall(Clone)" }, HandNames(1).TakeLast(2));
    }

    [Fact]
    public void AGuardianHitsBackAndAPufferfishPoisonsItsAttacker()
    {
        StartGame();
        EndTurn();
        var guardian = Place(2, "Guardian", 0);
        var pufferfish = Place(2, "Pufferfish", 1);
        EndTurn();
        var drowned = Place(1, "Drowned", 0);
        Attack(drowned, guardian.gameObject);
        // Attacking the Guardian leaves both cards hurt: the Guardian at 3 and the Drowned at 2.
        Assert.Equal(3, guardian.Base.HealthValue);
        Assert.Equal(2, drowned.Base.HealthValue);
        var golem = Place(1, "Golem", 1);
        Attack(golem, pufferfish.gameObject);
        // Hitting the Pufferfish gives the attacker 2 turns of poison at power 1.
        Assert.Equal(2, golem.PoisonTime);
        Assert.Equal(1, golem.PoisonPower);
    }

    [Fact]
    public void ASlimeMakesSmallSlimesInTheFreeSlotsBesideIt()
    {
        StartGame();
        Place(1, "Golem", 3);
        var slime = Place(1, "Slime", 2);
        // With the Golem on slot 3, slot 1 is the only free slot beside the Slime on slot 2.
        var left = Board(1).CardPlaceMob[1].GetComponent<CardMob>();
        Assert.Equal("SmallSlime(Clone)", left.Base.name);
        Assert.Equal(1, left.BoardPosition);
        // Slot 1 on player one's board is at x -2.2, level in z with the Slime.
        Assert.Equal(-2.2f, left.transform.position.x, 0.01f);
        Assert.Equal(slime.transform.position.z, left.transform.position.z, 0.01f);
        Assert.True(left.CompareTag("CardPlace"));
        Assert.Equal("GOLEM", Board(1).CardPlaceMob[3].GetComponent<CardMob>().Base.NameText);
        // The Golem, the Slime and one small slime make 3 cards.
        Assert.Equal(3, Board(1).NbCardPlaceMob);
        EndTurn();
        var other = Place(2, "Slime", 0);
        var right = Board(2).CardPlaceMob[1].GetComponent<CardMob>();
        // On player two's board slot 1 is mirrored to x 2.2. A Slime on slot 0 has only that
        // neighbour, so the count is 2.
        Assert.Equal(2.2f, right.transform.position.x, 0.01f);
        Assert.Equal(2, Board(2).NbCardPlaceMob);
        Run("wait 1");
        // The small slime shows 1 health once its text is filled in after a second.
        Assert.Equal("1", right.HealthUI.text);
    }

    [Fact]
    public void AnAggressiveSnowGolemAddsSnowballDamageUntilItDies()
    {
        StartGame();
        var golem = Place(1, "GolemDeNeigeAggressif", 0);
        // The bonus lasts while the aggressive snow golem lives and returns to 0 once two Vex
        // attacks destroy it.
        Assert.Equal(1, Deck(1).BonusDamageSnowBall);
        EndTurn();
        var vex = Place(2, "Vex", 0);
        Attack(vex, golem.gameObject);
        Attack(Place(2, "Vex", 1), golem.gameObject);
        Assert.False(golem);
        Assert.Equal(0, Deck(1).BonusDamageSnowBall);
    }
}
