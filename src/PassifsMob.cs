/*
 * Applies a creature card's passive, active and transformation effects, chosen by the creature
 * type copied from its CardMob data on Start. Start also derives the owner's index into the
 * manager's decks and the opponent's index, which passives use to reach each player's deck. Many
 * effects read or write shared global selection fields (selected mob, attacked card, selected
 * deck, last spell played), so they rely on the caller having set them. Cases that break go on to
 * clear global.DeckSelect, while cases that return, and the default, leave it set.
 */
using UnityEngine;

public class PassifsMob : MonoBehaviour
{
    [Header("Values")]
    public CardMob MyScript;
    public AllMob TypeOfMob;

    public int selfID;
    public int otherID;

    /// <summary>
    /// Counts consecutive Transformation calls made on Nether terrain. It resets to 0 on other
    /// terrain and is left unchanged when no terrain is placed.
    /// </summary>
    public int CompteurStart;

    /// <summary>
    /// The asset copied as the data of each slime spawned by the Slime passive; it is cast to
    /// BaseMob.
    /// </summary>
    [Header("Mobs")]
    public ScriptableObject SmallSlime;

    private void Start()
    {
        TypeOfMob = MyScript.Base.Mob;
        // OwnerCard 1 gives selfID 0 and otherID 1; OwnerCard 2 gives selfID 1 and otherID 0.
        selfID = MyScript.OwnerCard - 1;
        otherID = (selfID == 0) ? 1 : 0;
    }

    /// <summary>
    /// choix selects between two variants, and only the Villager reads it: 0 adds a draw, and any
    /// other value tries the transformation.
    /// </summary>
    public void PlayPassif(int choix = 0)
    {
        switch (TypeOfMob)
        {
            case AllMob.Zombie:
                // Raises the opponent's GigotsHunger by 1; the Husk below raises it by 2.
                MyScript.MyManager.Decks[otherID].GigotsHunger++;
                break;
            case AllMob.Skeleton:
                return;
            case AllMob.Witch:
                return;
            case AllMob.Villager:
                if(choix == 0)
                {
                    MyScript.MyManager.nbDraw += 1;
                }
                else
                {
                    // The transformation happens only on a Thunder's own hit, as the card is
                    // destroyed once that hit has landed; the new health is raised by that spell's
                    // power minus the new armor total.
                    if (global.LastCardSelectCardSpellBasic != null && global.LastCardSelectCardSpellBasic.Base.TypeSpell == AllSpellBasic.Thunder)
                    {
                        // The creature becomes its upgrade: a copy of Base.Upgrade replaces its
                        // data, Reset runs, and TypeOfMob is re-read so later passives use the new
                        // type.
                        MyScript.Base = Instantiate(MyScript.Base.Upgrade);
                        MyScript.Reset();
                        TypeOfMob = MyScript.Base.Mob;
                        // For example, power 5 with a new armor total of 2 adds 3 health, and an
                        // armor total above the power lowers it.
                        MyScript.Base.HealthValue += global.LastCardSelectCardSpellBasic.Base.Power - MyScript.Base.ArmorTotal;
                        MyScript.MyBoard.UpdateStatsEquipementMobs();
                        global.CardSelectCardSpellBasic = null;
                        global.CardSelectType = 0;
                    }
                }
                break;
            case AllMob.Golem:
                break;
            case AllMob.Spider:
                return;
            case AllMob.Creeper:
                return;
            case AllMob.Blaze:
                // Sets fire on the attacked card when no deck is selected, otherwise on the
                // selected deck. Each call adds 2 to FireTime, and the particles start only when
                // FireTime was 0.
                if (global.DeckSelect == null)
                {
                    if (global.CardSelectAttacked.FireTime == 0)
                    {
                        global.CardSelectAttacked.PartFire.Play();
                    }
                    global.CardSelectAttacked.FireTime += 2;
                }
                else
                {
                    if(global.DeckSelect.FireTime == 0)
                    {
                        global.DeckSelect.PartFire.Play();
                    }
                    global.DeckSelect.FireTime += 2;
                }
                break;
            case AllMob.MagmaCube:
                break;
            case AllMob.Ghast:
                return;
            case AllMob.Hoglin:
                return;
            case AllMob.PiglinBrute:
                break;
            case AllMob.Piglin:
                return;
            case AllMob.Stray:
                return;
            case AllMob.Husk:
                MyScript.MyManager.Decks[otherID].GigotsHunger += 2;
                break;
            case AllMob.Pigmen:
                return;
            case AllMob.Strider:
                MyScript.MyDeck.DrawTrigger(1);
                break;
            case AllMob.SkeletonHorse:
                break;
            case AllMob.Dog:
                break;
            case AllMob.Axolot:
                break;
            case AllMob.Guardian:
                // Strikes back at the selected mob with its own total attack, unless the selected
                // mob is this creature.
                if(global.CardSelectCardMob != MyScript)
                {
                    global.CardSelectCardMob.ReceiverAttackTrigger(MyScript.Base.AttackTotal, false);
                    // The hit back leaves this creature as the one attacked, which the attacker's
                    // own passive (the Blaze) reads afterwards.
                    global.CardSelectAttacked = MyScript;
                }
                break;
            case AllMob.ElderGuardian:
                // Sets the enemy board's equipment timer to 3, replacing any earlier value rather
                // than adding, and refreshes that board's mob stats.
                MyScript.MyBoard.EnemyBoard.EquipmentDisabledTimer = 3;
                MyScript.MyBoard.EnemyBoard.UpdateStatsEquipementMobs();
                break;
            case AllMob.Drowned:
                return;
            case AllMob.Squid:
                break;
            case AllMob.Pufferfish:
                // Poisons the selected mob unless it is this creature. A first poison sets
                // PoisonPower to 1 and plays the particles, and every call adds 2 to PoisonTime.
                if(global.CardSelectCardMob != null && global.CardSelectCardMob != MyScript)
                {
                    if (global.CardSelectCardMob.PoisonTime == 0)
                    {
                        global.CardSelectCardMob.PartPoison.Play();
                        global.CardSelectCardMob.PoisonPower = 1;
                    }
                    global.CardSelectCardMob.PoisonTime += 2;
                }
                break;
            case AllMob.Turtle:
                return;
            case AllMob.Evoker:
                return;
            case AllMob.Vex:
                return;
            case AllMob.Enderman:
                break;
            case AllMob.Endermite:
                break;
            case AllMob.Shulker:
                return;
            case AllMob.EnderDragon:
                break;
            case AllMob.EndCrystal:
                break;
            case AllMob.Dolphin:
                break;
            case AllMob.Wither:
                break;
            case AllMob.Illager:
                return;
            case AllMob.Goat:
                return;
            case AllMob.PolarBear:
                break;
            case AllMob.WitherSkeleton:
                return;
            case AllMob.Slime:
                GameObject g1 = null;
                GameObject g2 = null;

                // Fills each free slot beside this creature's slot with a new mob from the deck's
                // template. At an end slot only the inner side is checked; for example, slot 0
                // with slot 1 empty spawns one mob on the right.
                if (MyScript.BoardPosition == 0 && MyScript.MyBoard.CardPlaceMob[1] == null)
                {
                    g2 = Instantiate(MyScript.MyDeck.MobTemplate, transform.position, transform.rotation);
                }
                else if (MyScript.BoardPosition == 4 && MyScript.MyBoard.CardPlaceMob[3] == null)
                {
                    g1 = Instantiate(MyScript.MyDeck.MobTemplate, transform.position, transform.rotation);
                }
                else
                {
                    if (MyScript.BoardPosition != 0 && MyScript.MyBoard.CardPlaceMob[MyScript.BoardPosition - 1] == null)
                    {
                        g1 = Instantiate(MyScript.MyDeck.MobTemplate, transform.position, transform.rotation);
                    }
                    if (MyScript.BoardPosition != 4 && MyScript.MyBoard.CardPlaceMob[MyScript.BoardPosition + 1] == null)
                    {
                        g2 = Instantiate(MyScript.MyDeck.MobTemplate, transform.position, transform.rotation);
                    }
                }
                if (g1)
                {
                    CardMob c1 = g1.GetComponent<CardMob>();
                    c1.MyDeck = MyScript.MyDeck;
                    c1.OwnerCard = MyScript.OwnerCard;
                    c1.MyBoard = MyScript.MyBoard;
                    // New slimes get the small slime's data and stand in the free slot beside this
                    // one: the slot this creature is being placed on (FuturPosition) moved 2.2 along
                    // the row, mirrored for the second player as on the board.
                    c1.Base = Instantiate(SmallSlime as BaseMob);
                    g1.transform.position = MyScript.FuturPosition - new Vector3(MyScript.OwnerCard == 1 ? 2.2f : -2.2f, 0, 0);
                    g1.transform.eulerAngles = MyScript.FuturRotation;
                    g1.tag = "CardPlace";
                    // The left slime takes slot − 1 and the right slime slot + 1, which are the
                    // slots found empty above. The board's mob count rises by one per spawn.
                    c1.BoardPosition = MyScript.BoardPosition - 1;
                    c1.SaveTransform();
                    MyScript.MyBoard.CardPlaceMob[c1.BoardPosition] = g1;
                    MyScript.MyBoard.NbCardPlaceMob++;
                }
                if (g2)
                {
                    CardMob c2 = g2.GetComponent<CardMob>();
                    c2.MyDeck = MyScript.MyDeck;
                    c2.OwnerCard = MyScript.OwnerCard;
                    c2.MyBoard = MyScript.MyBoard;
                    c2.Base = Instantiate(SmallSlime as BaseMob);
                    g2.transform.position = MyScript.FuturPosition + new Vector3(MyScript.OwnerCard == 1 ? 2.2f : -2.2f, 0, 0);
                    g2.transform.eulerAngles = MyScript.FuturRotation;
                    g2.tag = "CardPlace";
                    c2.BoardPosition = MyScript.BoardPosition + 1;
                    c2.SaveTransform();
                    MyScript.MyBoard.CardPlaceMob[c2.BoardPosition] = g2;
                    MyScript.MyBoard.NbCardPlaceMob++;
                }

                break;
            case AllMob.Dunkey:
                MyScript.MyDeck.DrawTrigger(2);
                break;
            case AllMob.ArmorStand:
                break;
            case AllMob.GolemDeNeige:
                MyScript.MyDeck.DrawSpecificCardTrigger(2, 2);
                break;
            case AllMob.GolemDeNeigeAggressif:
                // The bonus stays on the deck and is added to the damage of every later SnowBall
                // hit.
                MyScript.MyDeck.BonusDamageSnowBall += 1;
                break;
            default:
                return;
        }
        global.DeckSelect = null;
    }

    /// <summary>
    /// Only the Witch has an active, which draws one random potion card; other types do nothing.
    /// </summary>
    public void PlayActif()
    {
        switch (TypeOfMob)
        {
            case AllMob.Witch:
                MyScript.MyDeck.DrawRandomPotionCardTrigger(1);
                break;
        }
    }

    /// <summary>
    /// A Zombie upgrades on the third consecutive call on Nether terrain, using the same steps as
    /// the Villager. For example, Nether, Nether, Overworld, Nether gives counts 1, 2, 0, 1. After
    /// the upgrade the new type no longer matches this case.
    /// </summary>
    public void Transformation()
    {

        switch (TypeOfMob)
        {
            case AllMob.Zombie:
                if (MyScript.MyBoard.CardPlaceTerrain != null)
                {
                    if (MyScript.MyBoard.CardPlaceTerrain.GetComponent<CardTerrain>().Base.ElementCard == Elements.Nether)
                    {
                        CompteurStart += 1;
                        if (CompteurStart == 3)
                        {
                            MyScript.Base = Instantiate(MyScript.Base.Upgrade);
                            MyScript.Reset();
                            TypeOfMob = MyScript.Base.Mob;
                            MyScript.MyBoard.UpdateStatsEquipementMobs();
                        }
                    }
                    else
                    {
                        CompteurStart = 0;
                    }
                }
                break;
        }

    }
}
