/*
 * Checks potion cards. Covered are aiming at a creature or a player, and duration, power and
 * splash options that change the shown cost. Paying and applying the effect, refusal when gigots
 * run short, and effects acting at later turn starts are covered too, along with the slots a
 * splash reaches and potions on players. Aim and Drink hold the shared steps, and Drink always
 * confirms, so each effect is checked after payment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PotionTests : TableTest
{
    /// <summary>Gives the potion and enough gigots, selects it and clicks its target.</summary>
    static CardSpellPotion Aim(int player, string potion, GameObject target)
    {
        var card = Give(player, potion).GetComponent<CardSpellPotion>();
        Gigots(player, 10);
        Click(card.gameObject, "SelectCard");
        // Targets with a Deck component are players and take the player trigger; creatures are
        // selected like cards.
        Click(target, target.GetComponent<Deck>() ? "ClickPlayerTrigger" : "SelectCard");
        return card;
    }

    /// <summary>Aims the potion, presses its options, then clicks it again to pay and apply it.</summary>
    static void Drink(int player, string potion, GameObject target, params string[] options)
    {
        var card = Aim(player, potion, target);
        foreach (var option in options) Click(card.gameObject, option);
        Click(card.gameObject, "SelectCard");
        // The wait lets the potion finish before the next step.
        Run("wait 0.6");
    }

    [Fact]
    public void APotionIsAimedThenItsOptionsAreChosenThenItIsPaidAndApplied()
    {
        StartGame();
        var golem = Place(1, "Golem", 0);
        var potion = Aim(1, "Regeneration", golem.gameObject);
        // After aiming, the option buttons show and the turn cannot be ended.
        Assert.True(potion.AllButtons.activeSelf);
        Assert.False(Manager.canEndTurn);
        Click(potion.gameObject, "AddTime");
        Click(potion.gameObject, "AddPower");
        Assert.Equal("4", potion.CoutUI.text);
        // Only the green channel is compared with yellow.
        Assert.Equal(Color.yellow.g, potion.CoutUI.color.g);
        Click(potion.gameObject, "AddPower");
        Click(potion.gameObject, "SetSplash");
        Click(potion.gameObject, "SetSplash");
        // After a second AddPower and two SetSplash presses, the card shows cost 3, duration 3 and
        // power 2.
        Assert.Equal(new[] { "3", "3", "2" }, new[] { potion.CoutUI.text, potion.DurationValueUI.text, potion.PowerValueUI.text });
        Click(potion.gameObject, "SelectCard");
        // Paying 3 of the 10 gigots leaves 7, and the golem gets the chosen duration and power.
        Assert.Equal(7, Deck(1).GigotsTotal);
        Assert.Equal(3, golem.RegenerationTime);
        Assert.Equal(2, golem.RegenerationPower);
        Assert.True(golem.PartRegeneration.isPlaying);
        Run("wait 0.1");
        // The spent potion is destroyed by 0.1 s.
        Assert.False(potion);
        Assert.True(Deck(1).CanPlayACard && Manager.canEndTurn);
    }

    [Fact]
    public void WithTooFewGigotsNothingIsPaidAndRightClickPutsThePotionBack()
    {
        StartGame();
        var golem = Place(1, "Golem", 0);
        var potion = Aim(1, "Poison", golem.gameObject);
        Vector3 hand = potion.LastPosition;
        // Set after aiming, so the confirming click finds only one gigot and is refused.
        Deck(1).GigotsTotal = 1;
        Click(potion.gameObject, "SelectCard");
        Assert.Equal(1, Deck(1).GigotsTotal);
        Assert.Equal(0, golem.PoisonTime);
        // Right-clicking sends the card back to its hand position within 1.1 s and frees play
        // again.
        Run("key Mouse1", "wait 1.1");
        Assert.True(potion);
        Assert.False(potion.AllButtons.activeSelf);
        Assert.Equal(hand.z, potion.transform.position.z, 0.01f);
        Assert.True(Deck(1).CanPlayACard && Manager.canEndTurn);
        Assert.Contains(potion.transform, Deck(1).CardInHand);
    }

    [Fact]
    public void DurationPotionsOnACreatureActAtItsOwnersTurnStartsUntilTheyRunOut()
    {
        StartGame();
        var regenerating = Place(1, "Golem", 0);
        regenerating.Base.HealthValue = 5;
        var resistant = Place(1, "Golem", 1);
        var levitating = Place(1, "Golem", 2);
        var poisoned = Place(1, "Golem", 3);
        var strong = Place(1, "Villager", 4);
        // Player one applies five default potions, one per creature, and player two then sets its
        // own golem on fire.
        Drink(1, "Regeneration", regenerating.gameObject);
        Drink(1, "Resistance", resistant.gameObject);
        Drink(1, "Levitation", levitating.gameObject);
        Drink(1, "Poison", poisoned.gameObject);
        Drink(1, "Force", strong.gameObject);
        EndTurn();
        var burning = Place(2, "Golem", 0);
        Drink(2, "Feu", burning.gameObject);
        EndTurn();
        Run("wait 2");
        // At player one's next turn start, the regenerating golem has climbed from 5 to 7,
        // levitation holds attack at 0 and the poisoned golem has dropped to 7.
        Assert.Equal(7, regenerating.Base.HealthValue);
        Assert.Equal(3, resistant.Base.ArmorTotal);
        Assert.Equal(0, levitating.Base.AttackTotal);
        Assert.Equal(7, poisoned.Base.HealthValue);
        Assert.Equal(3, strong.Base.AttackTotal);
        Assert.Equal(8, burning.Base.HealthValue);
        EndTurn();
        EndTurn();
        Run("wait 2");
        // One round later the regenerating golem stops at 8, the Golem's cap seen in the healing
        // test, and levitation has ended, so attack is back to 3.
        Assert.Equal(8, regenerating.Base.HealthValue);
        Assert.Equal(3, levitating.Base.AttackTotal);
        Assert.Equal(6, poisoned.Base.HealthValue);
        Assert.Equal(7, burning.Base.HealthValue);
        EndTurn();
        EndTurn();
        Run("wait 2");
        // After a third round, resistance and strength have ended. Poison has run out at 6 with
        // its particles off, and the burning golem is down to 6.
        Assert.Equal(2, resistant.Base.ArmorTotal);
        Assert.Equal(1, strong.Base.AttackTotal);
        Assert.Equal(6, poisoned.Base.HealthValue);
        Assert.False(poisoned.PartPoison.isPlaying);
        Assert.Equal(6, burning.Base.HealthValue);
    }

    [Fact]
    public void HealingStopsAtMaxAndInstantDamageIgnoresArmor()
    {
        StartGame();
        var golem = Place(1, "Golem", 0);
        golem.Base.HealthValue = 6;
        Drink(1, "Soin", golem.gameObject);
        // Healing from 6 stops at 8.
        Assert.Equal(8, golem.Base.HealthValue);
        Drink(1, "Degats", golem.gameObject);
        // Instant damage takes 3, from 8 to 5, and the health text follows.
        Assert.Equal(5, golem.Base.HealthValue);
        Assert.Equal("5", golem.HealthUI.text);
    }

    [Fact]
    public void ASplashPotionReachesTheNeighboursAndTheMirroredEnemySlot()
    {
        StartGame();
        EndTurn();
        var enemies = Enumerable.Range(0, 5).Select(i => Place(2, "Golem", i)).ToArray();
        EndTurn();
        var mine = Enumerable.Range(0, 5).Select(i => Place(1, "Golem", i)).ToArray();
        Drink(1, "Force", mine[0].gameObject, "SetSplash");
        // A splash on own slot i reaches whichever of slots i-1, i and i+1 exist on that board,
        // plus enemy slot 4 - i. So slot 0 reaches own slots 0 and 1 and enemy slot 4.
        Assert.Equal(new[] { 2, 2, 0, 0, 0 }, mine.Select(m => m.StrengthTime));
        Assert.Equal(new[] { 0, 0, 0, 0, 2 }, enemies.Select(m => m.StrengthTime));
        // The splash Force costs 3 of the 10 gigots.
        Assert.Equal(7, Deck(1).GigotsTotal);
        Drink(1, "Poison", mine[2].gameObject, "SetSplash");
        Assert.Equal(new[] { 0, 2, 2, 2, 0 }, mine.Select(m => m.PoisonTime));
        Assert.Equal(new[] { 0, 0, 2, 0, 0 }, enemies.Select(m => m.PoisonTime));
        Drink(1, "Regeneration", mine[4].gameObject, "SetSplash");
        Assert.Equal(new[] { 0, 0, 0, 2, 2 }, mine.Select(m => m.RegenerationTime));
        Assert.Equal(new[] { 2, 0, 0, 0, 0 }, enemies.Select(m => m.RegenerationTime));
        Drink(1, "Feu", enemies[1].gameObject, "SetSplash");
        // Aimed at enemy slot 1, the fire spreads over enemy slots 0 to 2 and to player one's slot
        // 3.
        Assert.Equal(new[] { 2, 2, 2, 0, 0 }, enemies.Select(m => m.FireTime));
        Assert.Equal(new[] { 0, 0, 0, 2, 0 }, mine.Select(m => m.FireTime));
    }

    [Fact]
    public void PotionsOnAPlayer()
    {
        StartGame();
        Deck(1).Health = 15;
        Drink(1, "Soin", Deck(1).gameObject);
        // Healing a player gives 4, from 15 to 19.
        Assert.Equal(19, Deck(1).Health);
        Drink(1, "Regeneration", Deck(1).gameObject);
        Drink(1, "Resistance", Deck(1).gameObject);
        Drink(1, "Poison", Deck(2).gameObject, "AddPower");
        Drink(1, "Feu", Deck(2).gameObject);
        // No player stays selected after the potions.
        Assert.Null(global.DeckSelect);
        EndTurn();
        // At player two's turn start, poison and fire bring player two's health to 17.
        Assert.Equal(17, Deck(2).Health);
        EndTurn();
        // At player one's turn start, regeneration brings 19 up to 20.
        Assert.Equal(20, Deck(1).Health);
        Attack(Place(2, "Golem", 0), Deck(1).gameObject);
        // With resistance on player one, the golem's hit costs 2.
        Assert.Equal(18, Deck(1).Health);
        Deck(2).Health = 2;
        Drink(1, "Degats", Deck(2).gameObject);
        // Instant damage takes the last 2 health and ends the game.
        Assert.Equal(0, Deck(2).Health);
        Assert.True(Deck(2).EndGame.activeSelf);
    }
}
