/*
 * Plays a basic spell card's effect as a coroutine, chosen by the card's spell type, then pays its
 * cost and removes the card. Each entry point starts a coroutine that activates the manager's
 * AntiClique object, turns off board indications and runs the effect, with waits timed to the
 * summoned visual. It then deducts the card's CoutValue from the deck's gigots, takes the card out
 * of the hand, clears the global selection, destroys this object and deactivates AntiClique.
 * Targets are read from shared global selection fields (selected mob, deck, terrain or stat
 * equipment), which must be set before the call. The second entry point serves spells that offer a
 * choice, passed as an int.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PassifSpellBasic : MonoBehaviour
{
    /// <summary>
    /// The spell card this component acts for. Its Base supplies type, power and cost, and its
    /// MyBoard, MyDeck and MyManager reach the caster's board, deck and manager.
    /// </summary>
    public CardSpellBasic Card;

    /// <summary>
    /// Returns at once. The effect for each listed type waits before applying, so the cost is not
    /// yet paid and the card still exists when this returns.
    /// </summary>
    public void PlayPassif()
    {
        StartCoroutine(PlayPassifAction());
    }

    public IEnumerator PlayPassifAction()
    {
        Card.MyManager.AntiClique.SetActive(true);
        // Stored before any hit lands, so passives reacting to the hit, such as the Villager's,
        // can read which spell caused it.
        global.LastCardSelectCardSpellBasic = Card;
        Card.MyBoard.IndicationOff();

        switch (Card.Base.TypeSpell)
        {
            // The visual starts 2 units above the caster's player indication and is aimed at the
            // target. Against a mob, the distance between the two is passed as the last argument;
            // against the enemy player, a fixed 20 is passed instead. The 1.2 s and 1.5 s waits
            // delay the damage accordingly.
            case AllSpellBasic.Arrow:
                if (!Card.TargetPlayer) //false c'est un mob
                {
                    Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 2, Card.MyBoard.IndicationPlayer.transform.position.z), global.CardSelectCardMob.transform, Vector3.Distance(Card.MyBoard.IndicationPlayer.transform.position, global.CardSelectCardMob.transform.position));
                    yield return new WaitForSeconds(1.2f);
                    global.CardSelectCardMob.ReceiverAttackTrigger(Card.Base.Power, false);
                }
                else
                {
                    Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 2, Card.MyBoard.IndicationPlayer.transform.position.z), Card.MyBoard.EnemyBoard.IndicationPlayer.transform, 20);
                    yield return new WaitForSeconds(1.5f);
                    global.DeckSelect.ReceiverAttack(Card.Base.Power, false);
                }
                break;
            // After a 2 s wait, clears the whole enemy board: each of the five equipment and mob
            // slots, then the terrain.
            case AllSpellBasic.Void:
                Card.ObjecSpellSummon(new Vector3(0.0f, 0.5f, 0.0f), null, 0);
                yield return new WaitForSeconds(2);

                for (int i = 0; i < 5; i++)
                {
                    if (Card.MyBoard.EnemyBoard.CardPlaceEquipement[i] != null)
                    {
                        // An equipment slot holds either an action or a stat equipment. The action
                        // component is tried first, and the stat one is assumed otherwise.
                        if (Card.MyBoard.EnemyBoard.CardPlaceEquipement[i].GetComponent<CardEquipementAction>() != null)
                        {
                            Card.MyBoard.EnemyBoard.CardPlaceEquipement[i].GetComponent<CardEquipementAction>().DestroyCardTrigger();
                        }
                        else
                        {
                            Card.MyBoard.EnemyBoard.CardPlaceEquipement[i].GetComponent<CardEquipementStat>().DestroyCardTrigger();
                        }
                    }
                    if (Card.MyBoard.EnemyBoard.CardPlaceMob[i] != null)
                    {
                        Card.MyBoard.EnemyBoard.CardPlaceMob[i].GetComponent<CardMob>().DestroyCardTrigger();
                    }
                }
                if (Card.MyBoard.EnemyBoard.CardPlaceTerrain != null)
                {
                    Card.MyBoard.EnemyBoard.CardPlaceTerrain.GetComponent<CardTerrain>().DestroyCardTrigger();
                }
                break;
            // Draws 3 random potion cards when the caster's own terrain is End, otherwise 2,
            // including when no terrain is placed.
            case AllSpellBasic.BrewingStand:
                Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 1, Card.MyBoard.IndicationPlayer.transform.position.z), null, 0);
                yield return new WaitForSeconds(1.6f);
                if (Card.MyBoard.CardPlaceTerrain != null && Card.MyBoard.CardPlaceTerrain.GetComponent<CardTerrain>().Base.ElementCard == Elements.End)
                {
                    Card.MyDeck.DrawRandomPotionCardTrigger(3);
                }
                else
                {
                    Card.MyDeck.DrawRandomPotionCardTrigger(2);
                }
                break;
            case AllSpellBasic.Chest:
                Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 1, Card.MyBoard.IndicationPlayer.transform.position.z), null, 0);
                yield return new WaitForSeconds(1.6f);
                Card.MyDeck.DrawTrigger(2);
                break;
            case AllSpellBasic.FireBall:
                // Damage is the card's power, plus 2 on the caster's Nether terrain; for example,
                // power 4 deals 6 there. Targeting and timing then follow the Arrow case.
                int dmg = Card.Base.Power;
                if (Card.MyBoard.CardPlaceTerrain != null && Card.MyBoard.CardPlaceTerrain.GetComponent<CardTerrain>().Base.ElementCard == Elements.Nether)
                {
                    dmg = Card.Base.Power + 2;
                }
                if (!Card.TargetPlayer) //false c'est un mob
                {
                    Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 2, Card.MyBoard.IndicationPlayer.transform.position.z), global.CardSelectCardMob.transform, Vector3.Distance(Card.MyBoard.IndicationPlayer.transform.position, global.CardSelectCardMob.transform.position));
                    yield return new WaitForSeconds(1.2f);
                    global.CardSelectCardMob.ReceiverAttackTrigger(dmg, false);
                }
                else
                {
                    Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 2, Card.MyBoard.IndicationPlayer.transform.position.z), Card.MyBoard.EnemyBoard.IndicationPlayer.transform, 20);
                    yield return new WaitForSeconds(1.5f);
                    global.DeckSelect.ReceiverAttack(dmg, false);
                }
                break;
            case AllSpellBasic.Portal:
                // The terrain acted on is global.CardSelectTerrain, which must be set. Its board's
                // terrain element is set to None before the terrain card itself is destroyed.
                Card.ObjecSpellSummon(new Vector3(Card.MyBoard.EnemyBoard.IndicationTerrain.transform.position.x, 0.7f, Card.MyBoard.EnemyBoard.IndicationTerrain.transform.position.z), null, 0);
                yield return new WaitForSeconds(1.6f);
                global.CardSelectTerrain.MyBoard.TerrainChangeTrigger(Elements.None);
                global.CardSelectTerrain.DestroyCardTrigger();
                break;
            case AllSpellBasic.Rain:
                Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 1, Card.MyBoard.IndicationPlayer.transform.position.z), null, 0);
                yield return new WaitForSeconds(1.6f);
                // Buffs every mob on the caster's own board, never the enemy's. The base attack of
                // each rises by the power, plus 1 on Ocean terrain.
                int power = Card.Base.Power;
                if (Card.MyBoard.CardPlaceTerrain != null && Card.MyBoard.CardPlaceTerrain.GetComponent<CardTerrain>().Base.ElementCard == Elements.Ocean)
                {
                    power = Card.Base.Power + 1;
                }
                for (int i = 0; i < 5; i++)
                {
                    if (Card.MyBoard.CardPlaceMob[i] != null)
                    {
                        CardMob cMob = Card.MyBoard.CardPlaceMob[i].GetComponent<CardMob>();
                        cMob.Base.AttackValue += power;
                        // The total is base + potion bonus + equipment bonus − malus, floored at
                        // 0. For example, base 5, bonuses 1 and 0, and malus 7 give −1, which is
                        // stored and shown as 0.
                        cMob.Base.AttackTotal = cMob.Base.AttackValue + cMob.Base.AttackBonusPotion + cMob.Base.AttackBonusEquipement - cMob.Base.AttackMalus;
                        if (cMob.Base.AttackTotal < 0)
                        {
                            cMob.Base.AttackTotal = 0;
                        }
                        cMob.AttackUI.text = cMob.Base.AttackTotal.ToString();
                        // Resets FireTime, the same counter the Blaze passive raises by 2, on each
                        // mob reached.
                        cMob.FireTime = 0;
                    }
                }

                break;
            case AllSpellBasic.Thunder:
                if (!Card.TargetPlayer) //false c'est un mob
                {
                    // Unlike Arrow and FireBall, the visual appears straight over the target, with
                    // 0 passed as the last argument.
                    Card.ObjecSpellSummon(new Vector3(global.CardSelectCardMob.transform.position.x, 2, global.CardSelectCardMob.transform.position.z), null, 0);
                    yield return new WaitForSeconds(1.8f);
                    // The card waits for its hit to land, so a Villager struck by it still finds
                    // it as the last spell; once destroyed, no later hit does.
                    yield return global.CardSelectCardMob.StartCoroutine(global.CardSelectCardMob.ReceiverAttack(Card.Base.Power, false));
                }
                else
                {
                    Card.ObjecSpellSummon(new Vector3(Card.MyBoard.EnemyBoard.IndicationPlayer.transform.position.x, 2, Card.MyBoard.EnemyBoard.IndicationPlayer.transform.position.z), null, 0);
                    yield return new WaitForSeconds(1.8f);
                    global.DeckSelect.ReceiverAttack(Card.Base.Power, false);
                }
                break;
            case AllSpellBasic.Tnt:
                if (!Card.TargetPlayer) //false c'est un mob
                {
                    // Placed like Thunder but 5 units up. Here the mob's hit is started without
                    // waiting for it to finish.
                    Card.ObjecSpellSummon(new Vector3(global.CardSelectCardMob.transform.position.x, 5, global.CardSelectCardMob.transform.position.z), null, 0);
                    yield return new WaitForSeconds(1.6f);
                    global.CardSelectCardMob.ReceiverAttackTrigger(Card.Base.Power, false);
                }
                else
                {
                    Card.ObjecSpellSummon(new Vector3(Card.MyBoard.EnemyBoard.IndicationPlayer.transform.position.x, 5, Card.MyBoard.EnemyBoard.IndicationPlayer.transform.position.z), null, 0);
                    yield return new WaitForSeconds(1.6f);
                    global.DeckSelect.ReceiverAttack(Card.Base.Power, false);
                }
                break;
            case AllSpellBasic.Anvil:
                // Replaces the selected stat equipment with a fresh copy of its prefab, whose data
                // is a new instance of the old data's FuturUpgrade. The copy takes over the old
                // card's deck, owner, board, slot, position and rotation.
                Card.ObjecSpellSummon(new Vector3(global.CardSelectCardEquipementStat.transform.position.x, 5, global.CardSelectCardEquipementStat.transform.position.z), null, 0);
                yield return new WaitForSeconds(1.6f);
                // The rotation given here is overwritten a few lines below by the old card's
                // angles.
                GameObject g = Instantiate(global.CardSelectCardEquipementStat.Base.CardPrefab, transform.position, Quaternion.Euler(60, Card.MyDeck.OwnerDeck == 1 ? 0 : 180, 0));
                CardEquipementStat c = g.GetComponent<CardEquipementStat>();
                c.Base = Instantiate(global.CardSelectCardEquipementStat.Base.FuturUpgrade as BaseEquipementStats);
                c.MyDeck = global.CardSelectCardEquipementStat.MyDeck;
                c.OwnerCard = global.CardSelectCardEquipementStat.OwnerCard;
                c.MyBoard = global.CardSelectCardEquipementStat.MyBoard;
                g.transform.position = global.CardSelectCardEquipementStat.transform.position;
                g.transform.eulerAngles = global.CardSelectCardEquipementStat.transform.eulerAngles;
                g.tag = "CardPlace";
                c.BoardPosition = global.CardSelectCardEquipementStat.BoardPosition;
                c.SaveTransform();
                Card.MyBoard.IndicationOff();
                // The old card is reached through the board slot, which still holds it, and
                // destroyed; the slot then points to the new card. Mob stats are refreshed
                // afterwards so they take in the new equipment.
                Card.MyBoard.CardPlaceEquipement[global.CardSelectCardEquipementStat.BoardPosition].GetComponent<CardEquipementStat>().DestroyCardTrigger();
                Card.MyBoard.CardPlaceEquipement[global.CardSelectCardEquipementStat.BoardPosition] = g;
                Card.MyBoard.UpdateStatsEquipementMobs();
                break;
                case AllSpellBasic.WallPlanks:
                Card.ObjecSpellSummon(new Vector3(global.CardSelectCardMob.transform.position.x, 5, global.CardSelectCardMob.transform.position.z), null, 0);
                yield return new WaitForSeconds(1.6f);
                // Adds the power to the selected mob's protection, plus 1 on the caster's
                // Overworld terrain, then shows the protection display.
                int armor = Card.Base.Power;
                if ( Card.MyBoard.CardPlaceTerrain != null && Card.MyBoard.CardPlaceTerrain.GetComponent<CardTerrain>().Base.ElementCard == Elements.Overworld)
                {
                    armor++;
                }
                global.CardSelectCardMob.Base.ProtectionValue += armor;
                global.CardSelectCardMob.ProtectionUI.text = global.CardSelectCardMob.Base.ProtectionValue.ToString();
                global.CardSelectCardMob.ProtectionGO.SetActive(true);

                break;
                case AllSpellBasic.SnowBall:
                Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 2, Card.MyBoard.IndicationPlayer.transform.position.z), global.CardSelectCardMob.transform, Vector3.Distance(Card.MyBoard.IndicationPlayer.transform.position, global.CardSelectCardMob.transform.position));
                yield return new WaitForSeconds(1.2f);
                // Hits are counted on the caster's deck, not per target. The first two hits each
                // deal power plus the deck's snowball bonus and add 2 to the target's malus. The
                // third hit deals one more, sets the malus to 1000 and resets the count to 0. For
                // example, power 1 with bonus 1 deals 2, 2, then 3.
                Card.MyDeck.CountSnowBall++;
                if (Card.MyDeck.CountSnowBall == 3)
                {
                    Card.MyDeck.CountSnowBall = 0;
                    global.CardSelectCardMob.Base.AttackMalus = 1000;
                    global.CardSelectCardMob.ReceiverAttackTrigger(Card.Base.Power + 1 + Card.MyDeck.BonusDamageSnowBall, false);
                    Card.MyDeck.SnowBallGO.SetActive(false);
                }
                else
                {
                    Card.MyDeck.SnowBallUI.text = Card.MyDeck.CountSnowBall.ToString();
                    Card.MyDeck.SnowBallGO.SetActive(true);
                    global.CardSelectCardMob.Base.AttackMalus += 2;
                    global.CardSelectCardMob.ReceiverAttackTrigger(Card.Base.Power + Card.MyDeck.BonusDamageSnowBall, false);
                }
                // The target's attack total is recomputed after the hit, with the same formula and
                // 0 floor as Rain. A malus of 1000 floors it to 0 unless the other terms exceed
                // 1000.
                global.CardSelectCardMob.Base.AttackTotal = global.CardSelectCardMob.Base.AttackValue + global.CardSelectCardMob.Base.AttackBonusPotion + global.CardSelectCardMob.Base.AttackBonusEquipement - global.CardSelectCardMob.Base.AttackMalus;
                if (global.CardSelectCardMob.Base.AttackTotal < 0)
                {
                    global.CardSelectCardMob.Base.AttackTotal = 0;
                }
                global.CardSelectCardMob.AttackUI.text = global.CardSelectCardMob.Base.AttackTotal.ToString();


                break;
        }

        // The cost is paid only after the effect. A type with no case here skips the effect but
        // still pays and is discarded.
        Card.MyDeck.GigotsTotal -= Card.Base.CoutValue;
        Card.MyDeck.ActuGigots();
        Card.MyDeck.CardInHand.Remove(gameObject.transform);
        Card.MyDeck.UpdateCardInHand();

        global.CardDeselect();
        global.CardSelectRemove();
        // Destroy takes effect at the end of the frame, so the lines after it still run:
        // AntiClique is released and the selected deck cleared.
        GameObject go = gameObject;
        Destroy(go);
        Card.MyManager.AntiClique.SetActive(false);
        global.DeckSelect = null;

    }

    public void PlayPassifChoix(int choix)
    {
        StartCoroutine(PlayPassifChoixAction(choix));
    }

    /// <summary>
    /// Unlike PlayPassifAction, the cost is taken before the effect. LastCardSelectCardSpellBasic
    /// is not set, and global.DeckSelect is not cleared.
    /// </summary>
    public IEnumerator PlayPassifChoixAction(int choix)
    {
        Card.MyManager.AntiClique.SetActive(true);
        Card.MyBoard.IndicationOff();

        Card.MyDeck.GigotsTotal -= Card.Base.CoutValue;

        switch (Card.Base.TypeSpell)
        {
            case AllSpellBasic.SnowPowderBucket:
                // With choice 1, the selected mob and each occupied neighbour slot get 2 more
                // malus, and each total is recomputed and floored at 0. Any other choice draws
                // cards and refunds 3 gigots instead.
                Card.ObjecSpellSummon(new Vector3(Card.MyBoard.IndicationPlayer.transform.position.x, 1, Card.MyBoard.IndicationPlayer.transform.position.z), null, 0);
                // Even a zero wait yields, so the rest runs no earlier than the next frame.
                yield return new WaitForSeconds(0);
                if (choix == 1)
                {
                    //passif
                    CardMob referenceCard = global.CardSelectCardMob;
                    global.CardSelectCardMob.Base.AttackMalus += 2;
                    global.CardSelectCardMob.Base.AttackTotal = global.CardSelectCardMob.Base.AttackValue + global.CardSelectCardMob.Base.AttackBonusPotion + global.CardSelectCardMob.Base.AttackBonusEquipement - global.CardSelectCardMob.Base.AttackMalus;
                    if (global.CardSelectCardMob.Base.AttackTotal < 0)
                    {
                        global.CardSelectCardMob.Base.AttackTotal = 0;
                    }
                    global.CardSelectCardMob.AttackUI.text = global.CardSelectCardMob.Base.AttackTotal.ToString();

                    // Neighbours are found from the saved reference, because
                    // global.CardSelectCardMob is reassigned to each neighbour and left on the
                    // last one changed. Slot 0 has no left neighbour and slot 4 no right one.
                    if( referenceCard.BoardPosition != 0 && referenceCard.MyBoard.CardPlaceMob[referenceCard.BoardPosition - 1] != null)
                    {
                        global.CardSelectCardMob = referenceCard.MyBoard.CardPlaceMob[referenceCard.BoardPosition - 1].GetComponent<CardMob>();
                        global.CardSelectCardMob.Base.AttackMalus += 2;
                        global.CardSelectCardMob.Base.AttackTotal = global.CardSelectCardMob.Base.AttackValue + global.CardSelectCardMob.Base.AttackBonusPotion + global.CardSelectCardMob.Base.AttackBonusEquipement - global.CardSelectCardMob.Base.AttackMalus;
                        if (global.CardSelectCardMob.Base.AttackTotal < 0)
                        {
                            global.CardSelectCardMob.Base.AttackTotal = 0;
                        }
                        global.CardSelectCardMob.AttackUI.text = global.CardSelectCardMob.Base.AttackTotal.ToString();
                    }

                    if (referenceCard.BoardPosition != 4 && referenceCard.MyBoard.CardPlaceMob[referenceCard.BoardPosition + 1] != null)
                    {
                        global.CardSelectCardMob = referenceCard.MyBoard.CardPlaceMob[referenceCard.BoardPosition + 1].GetComponent<CardMob>();
                        global.CardSelectCardMob.Base.AttackMalus += 2;
                        global.CardSelectCardMob.Base.AttackTotal = global.CardSelectCardMob.Base.AttackValue + global.CardSelectCardMob.Base.AttackBonusPotion + global.CardSelectCardMob.Base.AttackBonusEquipement - global.CardSelectCardMob.Base.AttackMalus;
                        if (global.CardSelectCardMob.Base.AttackTotal < 0)
                        {
                            global.CardSelectCardMob.Base.AttackTotal = 0;
                        }
                        global.CardSelectCardMob.AttackUI.text = global.CardSelectCardMob.Base.AttackTotal.ToString();
                    }


                }
                else
                {
                    //ne pas me donner le passif
                    Card.MyDeck.DrawSpecificCardTrigger(2, 3);
                    // The 3 gigots come back after the cost was taken at the start, and ActuGigots
                    // below shows the net result. For example, a cost of 2 leaves the player 1
                    // ahead.
                    Card.MyDeck.GigotsTotal += 3;
                }
                break;
        }

        Card.MyDeck.CardInHand.Remove(gameObject.transform);
        Card.MyDeck.UpdateCardInHand();
        Card.MyDeck.ActuGigots();

        global.CardDeselect();
        global.CardSelectRemove();

        GameObject go = gameObject;
        Destroy(go);
        Card.MyManager.AntiClique.SetActive(false);

    }

}
