/*
 * Runs a two-player card game match in Unity: it fills the deck dropdowns from AllDecks.txt,
 * checks that each chosen deck holds 40 cards, builds both Deck objects from per-deck text files
 * and starts the game. Decks and Boards are indexed by player, 0 and 1. The MyTurn flags on the
 * two decks drive the camera, the turn texts and which side the turn change treats as self or
 * enemy. EndTurn runs only through EndTurnTrigger while canEndTurn is set. It flips the turn,
 * applies timed player and creature effects, and runs passives and equipment upkeep. In the AI
 * scene it then hands player 1's turn to the IA coroutine, which plays cards, attacks and uses
 * actives before ending its turn through the same trigger.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// References are wired in the inspector; the methods index Decks, Boards, PlayerTurnText,
/// EndTurnText, PlayerDecks and WarningText directly with 0 and 1, so each needs two entries.
/// </summary>
public class Manager : MonoBehaviour
{

    /// <summary>
    /// Turned on at the start of IA and turned off just before IA asks to end the turn, so it stays
    /// on for the whole scripted turn.
    /// </summary>
    public GameObject AntiClique;

    /// <summary>
    /// Moved to (0, -5, 0) at the start of every EndTurn.
    /// </summary>
    public Transform TargetPositionTarget;

    /// <summary>
    /// Decks[i] and Boards[i] belong to the same player i. EndTurn negates both MyTurn flags at
    /// once and works out the self and enemy indices from Decks[0].MyTurn.
    /// </summary>
    public Deck[] Decks;
    public Board[] Boards;

    /// <summary>
    /// Indexed by player. EndTurn shows the entry of the side whose turn begins and hides the
    /// other.
    /// </summary>
    public GameObject[] PlayerTurnText;
    public GameObject[] EndTurnText;
    public Transform theCam;
    public Shake TheCamShake;
    /// <summary>
    /// Gate for EndTurnTrigger. While it is false, every end-turn request is ignored, including the
    /// one IA makes.
    /// </summary>
    public bool canEndTurn = false;

    /// <summary>
    /// Piercing damage gathered for one creature in EndTurn from its poison and fire; it is reset
    /// to 0 before each creature is handled.
    /// </summary>
    int dmgsNeedDealPercing;
    /// <summary>
    /// Sum of the CostActivation of the TempeteSable equipment on the board whose turn just ended.
    /// It is dealt as non-piercing damage to each creature of the incoming player.
    /// </summary>
    int dmgsNeedDealNotPercing;

    public GameObject LoadDecksUi;

    /// <summary>
    /// Reset to 0 in EndTurn just before the turn-begin passives of the incoming player's creatures
    /// run. Whatever value it holds after them is passed to DrawTrigger as that player's draw
    /// count.
    /// </summary>
    public int nbDraw;

    /// <summary>
    /// PlayerDecks[x].value is used both as a line index into AllDecks.txt and as the number in the
    /// DeckNum file name. WarningText[x] is empty only while player x's deck passed CheckDeck, and
    /// LoadDecksPlayers needs both to be empty.
    /// </summary>
    [HeaderAttribute("=====Load Deck Player=====")]
    public Dropdown[] PlayerDecks;
    public Text[] WarningText;

    /// <summary>
    /// Fills both dropdowns with the first comma field of each AllDecks.txt line, in file order, so
    /// option k matches line k. CheckDeck then validates the starting selections. The file is read
    /// once for each player.
    /// </summary>
    private void Start()
    {

        for (int x = 0; x < 2; x++)
        {

            List<string> Noms = new();

            string[] Decksettings = File.ReadAllLines("AllDecks.txt");

            foreach (string i in Decksettings)
            {

                string[] cardinfo = i.Split(',');
                // A line such as "Forest,40" adds "Forest" as an option. The count after the comma
                // is read later by CheckDeck.
                Noms.Add(cardinfo[0]);

            }

            PlayerDecks[x].AddOptions(Noms);
        }
        CheckDeck();
    }

    /// <summary>
    /// Does nothing unless CheckDeck has left both warnings empty. Otherwise it hides the deck UI,
    /// fills each player's CardInDeck from the chosen deck file and then starts StartGame.
    /// </summary>
    public void LoadDecksPlayers()
    {

        if (WarningText[0].text == string.Empty && WarningText[1].text == string.Empty)
        {

            LoadDecksUi.SetActive(false);

            for (int i = 0; i < 2; i++)
            {

                //Charge le nom du fichier
                string path = "DeckNum";
                // A dropdown value of 2 for this player reads DeckNum2.txt.
                int Decknumber = (i == 0) ? PlayerDecks[0].value : PlayerDecks[1].value;
                string[] Deck = File.ReadAllLines(path + Decknumber + ".txt");

                //Pour chaque ligne on crée la carte pour l'ajouter au deck
                for (Decknumber = 0; Decknumber < Deck.Length; Decknumber++)
                {

                    // Decknumber is reused here as the line counter once the file name is built.
                    // Each line is "name,count". The name is compared with the ToString of each
                    // entry in @global.AllCardsPrefabs by a linear search that stops at the first
                    // match.
                    string[] CardToCreate = Deck[Decknumber].Split(',');

                    bool trouver = false;
                    int nbtroy = 0;

                    while (!trouver && nbtroy < @global.AllCardsPrefabs.Count)
                    {

                        if (CardToCreate[0] == @global.AllCardsPrefabs[nbtroy].ToString())
                        {

                            trouver = true;

                        }
                        else
                        {

                            nbtroy += 1;

                        }

                    }

                    // Appends the matched prefab count times, so a line "X,3" adds three
                    // references to the same entry. int.Parse throws if the count is not a number.
                    for (int n = 0; n < int.Parse(CardToCreate[1]); n++)
                    {

                        Decks[i].CardInDeck.Add(@global.AllCardsPrefabs[nbtroy]);

                    }

                }
            }
            StartCoroutine(StartGame());
        }
    }

    /// <summary>
    /// Sets or clears each player's warning from the second field of the AllDecks.txt line chosen
    /// in that player's dropdown. The check compares text with "40", so "40" passes while "040" or
    /// " 40" does not.
    /// </summary>
    public void CheckDeck()
    {

        for (int x = 0; x < 2; x++)
        {

            string[] Decksettings = File.ReadAllLines("AllDecks.txt");
            string SelectedDeck = PlayerDecks[x].value.ToString();
            // A selected line with no comma has no cardinfo[1], so the read below throws.
            string[] cardinfo = Decksettings[int.Parse(SelectedDeck)].Split(',');
            string NbCard = cardinfo[1];

            if (NbCard != "40")
            {

                // Any non-empty text here blocks LoadDecksPlayers until the selection changes and
                // CheckDeck clears it.
                WarningText[x].text = "Le deck doit contenir 40 cartes !";

            }
            else
            {

                WarningText[x].text = string.Empty;

            }
        }
    }

    /// <summary>
    /// Only in the Local scene, each physics step moves the camera 7% of the remaining distance
    /// toward the pose for whoever has the turn. For player 0 that is z = -6.5 with yaw 0; for
    /// player 1 it is z = 6.5 with yaw 180. A 10-unit gap becomes 9.3 after one step and 8.649
    /// after the next, so the motion slows as it closes in.
    /// </summary>
    private void FixedUpdate()
    {

        if (SceneManager.GetActiveScene().name == "Local")
        {

            if (Decks[0].MyTurn)
            {

                theCam.position = Vector3.Lerp(theCam.transform.position, new Vector3(0, 7.5f, -6.5f), 0.070f);
                theCam.eulerAngles = Vector3.Lerp(theCam.transform.eulerAngles, new Vector3(60, 0, 0), 0.070f);

            }
            else
            {

                theCam.position = Vector3.Lerp(theCam.transform.position, new Vector3(0, 7.5f, 6.5f), 0.070f);
                theCam.eulerAngles = Vector3.Lerp(theCam.transform.eulerAngles, new Vector3(60, 180, 0), 0.070f);

            }
        }
    }

    /// <summary>
    /// Acts only when the selection type is 5 and the selected basic spell's TypeSpell is Void. It
    /// then plays that card's passive directly, without picking a target.
    /// </summary>
    public void ButtonAll()
    {

        if (@global.CardSelectType == 5)
        {
            if (@global.CardSelectCardSpellBasic.Base.TypeSpell == AllSpellBasic.Void)
                @global.CardSelectCardSpellBasic.Passifs.PlayPassif();
        }
    }

    /// <summary>
    /// Both players draw three cards; after 1.1 seconds player 0's turn starts. LoadDecksPlayers
    /// starts this once both decks are filled.
    /// </summary>
    public IEnumerator StartGame()
    {

        Decks[0].DrawTrigger(3);
        Decks[1].DrawTrigger(3);

        yield return new WaitForSeconds(1.1f);

        Decks[0].StartTurn();

    }

    /// <summary>
    /// The way to end a turn, used by IA as well. Does nothing while canEndTurn is false.
    /// </summary>
    public void EndTurnTrigger()
    {
        if (canEndTurn)
        {
            StartCoroutine(EndTurn());
        }
    }

    /// <summary>
    /// Closes the current turn and opens the next, in this order. It clears the selection and flips
    /// MyTurn, sets up the incoming player and ticks their status effects, then resets and runs
    /// passives on both boards and draws. It refreshes equipment displays and locks, renews the
    /// outgoing player's equipment, and ticks creature effects with damage. Last, it starts IA if
    /// player 1 now plays in the AI scene.
    /// </summary>
    public IEnumerator EndTurn()
    {

        TargetPositionTarget.position = new Vector3(0, -5f, 0);
        Boards[0].IndicationOff();
        Boards[1].IndicationOff();

        // If the selection is a placed creature card, its menu, attack indicator and description
        // are closed before the turn flips, so none of them stays open into the next turn.
        if (@global.CardSelectType == 1 && @global.CardSelectCardMob.CompareTag("CardPlace"))
        {

            if (@global.CardSelectCardMob.MenuOn)
            {
                @global.CardSelectCardMob.IsSelectedGameObject.SetActive(false);
                @global.CardSelectCardMob.MenuOn = false;
                @global.CardSelectCardMob.ButtonDescription.SetActive(false);
                @global.CardSelectCardMob.ButtonAttack.SetActive(false);

                if (@global.CardSelectCardMob.Base.isActif)
                {
                    @global.CardSelectCardMob.ButtonActif.SetActive(false);
                }

                // Moves the card down by 0.02 on y as its menu closes.
                @global.CardSelectCardMob.transform.position = new Vector3(@global.CardSelectCardMob.transform.position.x, @global.CardSelectCardMob.transform.position.y - 0.02f, @global.CardSelectCardMob.transform.position.z);

            }

            if (@global.CardSelectCardMob.IsAttackingGameObject.activeSelf)
            {

                @global.CardSelectCardMob.IsAttackingGameObject.SetActive(false);
                // Turns off the attack indications on the card's own board as well.
                @global.CardSelectCardMob.MyBoard.IndicationOff();
            }

            if (@global.CardSelectCardMob.DescriptionOn)
            {

                StartCoroutine(@global.CardSelectCardMob.ReplaceCardAnimation());

            }

        }

        // Runs after the card cleanup above, because that cleanup still reads the global
        // selection.
        @global.CardSelectRemove();

        // Both flags are negated together: Decks[0] true and Decks[1] false become false and true.
        Decks[0].MyTurn = !Decks[0].MyTurn;
        Decks[1].MyTurn = !Decks[1].MyTurn;

        int DeckSelf;
        int DeckEnemy;

        // DeckSelf is the player whose turn begins and DeckEnemy the one whose turn just ended. If
        // Decks[0].MyTurn is false after the flip, DeckSelf is 1 and DeckEnemy is 0.
        if (Decks[0].MyTurn)
        {
            DeckSelf = 0;
            DeckEnemy = 1;
        }
        else
        {
            DeckSelf = 1;
            DeckEnemy = 0;
        }

        if (Decks[DeckSelf].MyTurn)
        {

            // Resets the finished player's turn state: the terrain change flag, GigotsHunger and
            // the permission to play a card.
            Decks[DeckEnemy].TheBoard.TerrainNeedChange = false;

            Decks[DeckEnemy].GigotsHunger = 0;

            Decks[DeckEnemy].CanPlayACard = false;

            PlayerTurnText[DeckSelf].SetActive(true);
            PlayerTurnText[DeckEnemy].SetActive(false);

            EndTurnText[DeckSelf].SetActive(true);
            EndTurnText[DeckEnemy].SetActive(false);

            Decks[DeckSelf].UpdateCanBePlayedPlace();

            // In the Local scene, play pauses for 1.3 seconds before StartTurn while FixedUpdate
            // swings the camera to the new side. In other scenes it carries on at once.
            if (SceneManager.GetActiveScene().name == "Local")
            {

                yield return new WaitForSeconds(1.3f);

            }

            Decks[DeckSelf].StartTurn();
            Decks[DeckEnemy].DesactiveCanBePlayedPlace();
            Decks[DeckEnemy].DesactiveCanBePlayedHand();

            // Starts at 0 and gathers this turn's poison and fire damage, so the player takes a
            // single hit below.
            Decks[DeckSelf].nbDamageTaken = 0;

            if (Decks[DeckSelf].RegenerationTime > 0)
            {

                // Player health is capped at 20: Health 18 with RegenerationPower 4 gives 20, not
                // 22.
                if (Decks[DeckSelf].Health + Decks[DeckSelf].RegenerationPower > 20)
                {

                    Decks[DeckSelf].Health = 20;

                }
                else
                {

                    Decks[DeckSelf].Health += Decks[DeckSelf].RegenerationPower;

                }

                Decks[DeckSelf].PartRegenerationUse.Play();


                // Each of the player's effects counts down one turn here. The Use particle plays
                // on every tick, and the looping particle stops when the count reaches 0.
                Decks[DeckSelf].RegenerationTime--;

                if (Decks[DeckSelf].RegenerationTime == 0)
                {

                    Decks[DeckSelf].PartRegeneration.Stop();

                }
            }

            if (Decks[DeckSelf].ResistanceTime > 0)
            {

                Decks[DeckSelf].PartResistanceUse.Play();

                Decks[DeckSelf].ResistanceTime--;

                if (Decks[DeckSelf].ResistanceTime == 0)
                {

                    // Resistance power is cleared only when its timer runs out, so the bonus holds
                    // for every remaining turn.
                    Decks[DeckSelf].ResistancePower = 0;

                    Decks[DeckSelf].PartResistance.Stop();

                }
            }

            if (Decks[DeckSelf].PoisonTime > 0)
            {

                // PoisonPower 2 plus an active fire gives nbDamageTaken 3, dealt in one call with
                // the flag set to true.
                Decks[DeckSelf].nbDamageTaken += Decks[DeckSelf].PoisonPower;


                Decks[DeckSelf].PoisonTime--;

                Decks[DeckSelf].PartPoisonUse.Play();
                if (Decks[DeckSelf].PoisonTime == 0)
                {

                    Decks[DeckSelf].PartPoison.Stop();

                }
            }

            if (Decks[DeckSelf].FireTime > 0)
            {

                // Fire deals 1 a turn, as it does to a creature; a player has no fire power.
                Decks[DeckSelf].nbDamageTaken += 1;


                Decks[DeckSelf].FireTime--;

                Decks[DeckSelf].PartFireUse.Play();

                if (Decks[DeckSelf].FireTime == 0)
                {

                    Decks[DeckSelf].PartFire.Stop();

                }
            }

            if (Decks[DeckSelf].nbDamageTaken > 0)
            {

                // Called only when there is damage, so a player with no poison or fire gets no
                // damage call.
                Decks[DeckSelf].ReceiverAttack(Decks[DeckSelf].nbDamageTaken, true);

            }

            // Refreshes the player's health display after regeneration and damage.
            Decks[DeckSelf].ActuHealth();

        }

        // For the creatures of the player whose turn ended, turn-end passives run and maluses are
        // wiped. Totals are then rebuilt from base, potion and equipment values, and the stat
        // panel is flipped. These totals are not clamped at 0 here.
        foreach (var Card in Boards[DeckEnemy].CardPlaceMob)
        {

            if (Card != null)
            {

                CardMob CM = Card.GetComponent<CardMob>();

                if (CM.Base.PassifTiming == Timings.OnTurnEnd)
                {

                    CM.Passifs.PlayPassif(0);

                }

                // Clearing both maluses first means AttackTotal becomes AttackValue plus the
                // potion and equipment bonuses, and ArmorTotal the same for armor.
                CM.Base.AttackMalus = 0;
                CM.Base.ArmorMalus = 0;

                CM.Base.AttackTotal = CM.Base.AttackValue + CM.Base.AttackBonusPotion + CM.Base.AttackBonusEquipement - CM.Base.AttackMalus;
                CM.Base.ArmorTotal = CM.Base.ArmorValue + CM.Base.ArmorBonusPotion + CM.Base.ArmorBonusEquipement - CM.Base.ArmorMalus;

                CM.AttackUI.text = CM.Base.AttackTotal.ToString();
                CM.ArmorUI.text = CM.Base.ArmorTotal.ToString();

                // AlreadyAttacked is cleared on both boards at every turn change.
                CM.AlreadyAttacked = false;


                // The panel's y is negated at every turn change, which mirrors it each time. Its z
                // and rotation depend on whether this board's index equals (Decks[0].MyTurn ? 1 :
                // 0). On player 0's turn, board 1 gets z -0.2 and rotation (60, 0, 180), and board
                // 0 gets z 0 and rotation (0, 0, 0); on player 1's turn the boards swap.
                Vector3 StatsUITargetScale = CM.StatsUI.transform.localPosition;
                float PositionZ = (DeckEnemy == ((Decks[0].MyTurn) ? 1 : 0) ? -0.2f : 0f);
                CM.StatsUI.transform.localPosition = new Vector3(StatsUITargetScale.x, StatsUITargetScale.y * -1, PositionZ);
                CM.StatsUI.transform.localEulerAngles = new Vector3(DeckEnemy == ((Decks[0].MyTurn) ? 1 : 0) ? 60 : 0, 0, DeckEnemy == ((Decks[0].MyTurn) ? 1 : 0) ? 180 : 0);

            }
        }

        // Cleared before the incoming player's turn-begin passives run. If none of them changes
        // it, DrawTrigger receives 0.
        nbDraw = 0;
        foreach (var Card in Boards[DeckSelf].CardPlaceMob)
        {

            if (Card != null)
            {

                // The incoming player's creatures run their turn-begin passives with argument 0,
                // get AlreadyAttacked cleared and have their panel flipped like the other board.
                CardMob CM = Card.GetComponent<CardMob>();

                if (CM.Base.PassifTiming == Timings.OnTurnBegin)
                {

                    CM.Passifs.PlayPassif(0);

                }

                CM.AlreadyAttacked = false;

                Vector3 StatsUITargetScale = CM.StatsUI.transform.localPosition;
                float PositionZ = (DeckSelf == ((Decks[0].MyTurn) ? 1 : 0) ? -0.2f : 0f);
                CM.StatsUI.transform.localPosition = new Vector3(StatsUITargetScale.x, StatsUITargetScale.y * -1, PositionZ);
                CM.StatsUI.transform.localEulerAngles = new Vector3(DeckSelf == ((Decks[0].MyTurn) ? 1 : 0) ? 60 : 0, 0, DeckSelf == ((Decks[0].MyTurn) ? 1 : 0) ? 180 : 0);

            }

        }

        // Passes nbDraw as it stands after the turn-begin passives.
        Decks[DeckSelf].DrawTrigger(nbDraw);

        // Stat equipment on both boards gets the same panel flip and placement as the creatures,
        // using the same board-index test.
        foreach (GameObject Card in Boards[DeckEnemy].CardPlaceEquipement)
        {

            if (Card && Card.GetComponent<CardEquipementStat>() != null)
            {

                CardEquipementStat CEST = Card.GetComponent<CardEquipementStat>();

                CEST.StatsUI.transform.localPosition = new Vector3(CEST.StatsUI.transform.localPosition.x, CEST.StatsUI.transform.localPosition.y * -1, DeckEnemy == ((Decks[0].MyTurn) ? 1 : 0) ? -0.2f : 0);
                CEST.StatsUI.transform.localEulerAngles = new Vector3(DeckEnemy == ((Decks[0].MyTurn) ? 1 : 0) ? 60 : 0, 0, DeckEnemy == ((Decks[0].MyTurn) ? 1 : 0) ? 180 : 0);

            }

        }

        foreach (GameObject Card in Boards[DeckSelf].CardPlaceEquipement)
        {

            if (Card && Card.GetComponent<CardEquipementStat>() != null)
            {

                CardEquipementStat CEST = Card.GetComponent<CardEquipementStat>();

                CEST.StatsUI.transform.localPosition = new Vector3(CEST.StatsUI.transform.localPosition.x, CEST.StatsUI.transform.localPosition.y * -1, DeckSelf == ((Decks[0].MyTurn) ? 1 : 0) ? -0.2f : 0);
                CEST.StatsUI.transform.localEulerAngles = new Vector3(DeckSelf == ((Decks[0].MyTurn) ? 1 : 0) ? 60 : 0, 0, DeckSelf == ((Decks[0].MyTurn) ? 1 : 0) ? 180 : 0);

            }

        }

        // An Elder Guardian's lock on a board's equipment counts down at each turn change; when it
        // ends, the equipment bonuses come back.
        foreach (Board B in Boards)
        {
            // The decrement runs only when the timer is positive, so a timer at 0 stays at 0. A
            // timer of 1 drops to 0 here, and the board's equipment stats are recomputed once.
            if (B.EquipmentDisabledTimer > 0 && --B.EquipmentDisabledTimer == 0)
            {
                B.UpdateStatsEquipementMobs();
            }
        }

        // Gathered from the board whose turn ended. Two TempeteSable cards with CostActivation 1
        // and 2 make 3 damage for each creature of the incoming player.
        dmgsNeedDealNotPercing = 0;

        foreach (var Card in Boards[DeckEnemy].CardPlaceEquipement)
        {

            if (Card && Card.GetComponent<CardEquipementAction>() != null)
            {

                CardEquipementAction CEAT = Card.GetComponent<CardEquipementAction>();

                if (CEAT.Base.EquipementAction == AllEquipementAction.Shield)
                {

                    // The shield, the TNT cannon and the choice abilities become usable again at
                    // the end of their owner's turn.
                    CEAT.PassifActifAvaible = true;

                    // The shield object is shown only when a creature sits in the same slot index
                    // as the equipment.
                    if (Boards[DeckEnemy].CardPlaceMob[CEAT.BoardPosition])
                    {

                        Boards[DeckEnemy].CardPlaceMob[CEAT.BoardPosition].GetComponent<CardMob>().ShieldGO.SetActive(true);

                    }
                }
                else if (CEAT.Base.EquipementAction == AllEquipementAction.TempeteSable)
                {

                    dmgsNeedDealNotPercing += CEAT.Base.CostActivation;

                }
                else if (CEAT.Base.EquipementAction == AllEquipementAction.Choix || CEAT.Base.EquipementAction == AllEquipementAction.CanonTnt)
                {

                    CEAT.PassifActifAvaible = true;

                }
            }
        }

        //Do Dmgs on sbires
        foreach (var Card in Boards[DeckSelf].CardPlaceMob)
        {

            // Each status effect on each creature of the incoming player ticks once, in slot
            // order. PartPotionUse indices 0 to 5 are regeneration, resistance, strength,
            // levitation, poison and fire.
            if (Card)
            {



                dmgsNeedDealPercing = 0;


                CardMob CM = Card.GetComponent<CardMob>();

                if (CM.RegenerationTime > 0)
                {

                    CM.PartPotionUse[0].Play();

                    // Health is capped at HealthMax: 7 of 8 with RegenerationPower 3 becomes 8.
                    if (CM.Base.HealthValue + CM.RegenerationPower > CM.Base.HealthMax)
                    {

                        CM.Base.HealthValue = CM.Base.HealthMax;

                    }
                    else
                    {

                        CM.Base.HealthValue += CM.RegenerationPower;

                    }

                    CM.RegenerationTime -= 1;
                    CM.HealthUI.text = CM.Base.HealthValue.ToString();

                    if (CM.RegenerationTime == 0)
                    {

                        CM.PartRegeneration.Stop();

                    }
                }


                if (CM.ResistanceTime > 0)
                {

                    CM.PartPotionUse[1].Play();

                    // ArmorBonusPotion is set from ResistancePower on every tick and set back to 0
                    // only on a later turn with no time left. The bonus therefore still applies on
                    // the tick where the timer reaches 0.
                    CM.Base.ArmorBonusPotion = CM.ResistancePower;

                    CM.ResistanceTime -= 1;

                    if (CM.ResistanceTime == 0)
                    {

                        CM.PartResistance.Stop();

                    }

                }
                else
                {

                    CM.Base.ArmorBonusPotion = 0;

                }

                // Armor is rebuilt and clamped at 0: ArmorValue 1 with no bonuses and ArmorMalus 3
                // gives 0, not -2.
                CM.Base.ArmorTotal = CM.Base.ArmorValue + CM.Base.ArmorBonusPotion + CM.Base.ArmorBonusEquipement - CM.Base.ArmorMalus;

                if (CM.Base.ArmorTotal < 0)
                {

                    CM.Base.ArmorTotal = 0;

                }

                CM.ArmorUI.text = CM.Base.ArmorTotal.ToString();

                if (CM.StrengthTime > 0)
                {

                    CM.PartPotionUse[2].Play();

                    // Strength works like resistance: the bonus is set on each tick and cleared on
                    // the first turn with no time left.
                    CM.Base.AttackBonusPotion = CM.StrengthPower;
                    CM.StrengthTime -= 1;

                    if (CM.StrengthTime == 0)
                    {

                        CM.PartStrength.Stop();

                    }

                }
                else
                {

                    CM.Base.AttackBonusPotion = 0;

                }

                // Attack is rebuilt and clamped at 0, the same way as armor.
                CM.Base.AttackTotal = CM.Base.AttackValue + CM.Base.AttackBonusPotion + CM.Base.AttackBonusEquipement - CM.Base.AttackMalus;

                if (CM.Base.AttackTotal < 0)
                {

                    CM.Base.AttackTotal = 0;

                }

                CM.AttackUI.text = CM.Base.AttackTotal.ToString();

                if (CM.LevitationTime > 0)
                {

                    CM.PartPotionUse[3].Play();

                    // Levitation forces attack to 0 on every turn it ticks. Without it, attack is
                    // rebuilt and clamped again, giving the same value as above.
                    CM.Base.AttackTotal = 0;
                    CM.AttackUI.text = "0";

                    CM.LevitationTime -= 1;

                    if (CM.LevitationTime == 0)
                    {

                        CM.PartLevitation.Stop();

                    }

                }
                else
                {

                    CM.Base.AttackTotal = CM.Base.AttackValue + CM.Base.AttackBonusPotion + CM.Base.AttackBonusEquipement - CM.Base.AttackMalus;

                    if (CM.Base.AttackTotal < 0)
                    {

                        CM.Base.AttackTotal = 0;

                    }

                    CM.AttackUI.text = CM.Base.AttackTotal.ToString();
                }

                if (CM.PoisonTime > 0)
                {

                    CM.PartPotionUse[4].Play();

                    // Poison and fire add to this creature's piercing total: PoisonPower 2 with an
                    // active fire gives 3.
                    dmgsNeedDealPercing += CM.PoisonPower;

                    CM.PoisonTime -= 1;

                    if (CM.PoisonTime == 0)
                    {

                        CM.PartPoison.Stop();

                    }
                }

                if (CM.FireTime > 0)
                {

                    CM.PartPotionUse[5].Play();

                    dmgsNeedDealPercing += 1;

                    CM.FireTime -= 1;

                    if (CM.FireTime == 0)
                    {

                        CM.PartFire.Stop();

                    }

                }

                if (dmgsNeedDealPercing > 0)
                {

                    // Piercing damage is dealt in one call, followed by a 1-second pause.
                    // Creatures with no piercing damage skip the pause.
                    CM.ReceiverAttackTrigger(dmgsNeedDealPercing, true);

                    yield return new WaitForSeconds(1.00f);

                }

                // Sandstorm damage is non-piercing and is skipped for a creature whose health is
                // already 0 or below, for example one killed by the poison hit just before.
                if (dmgsNeedDealNotPercing > 0 && CM.Base.HealthValue > 0)
                {
                    CM.ReceiverAttackTrigger(dmgsNeedDealNotPercing, false);

                }

            }
        }

        //IA
        if (Decks[1].MyTurn)
        {
            // The AI plays player 1 only in the "Coop vs IA" scene. It starts after all
            // turn-change damage has been applied.
            if (SceneManager.GetActiveScene().name == "Coop vs IA")
            {

                StartCoroutine(IA());

            }
        }
    }

    /// <summary>
    /// Scripted turn for player 1 in three phases. First it plays cards from hand until no playable
    /// card remains, then it attacks with each ready creature, then it uses equipment or creature
    /// actives while GigotsTotal is above 0. It ends by turning AntiClique off and calling
    /// EndTurnTrigger, so the turn ends only if canEndTurn is true at that moment.
    /// </summary>
    public IEnumerator IA()
    {
        //Pour pas refaire les action si il joue avec les  doigs
        AntiClique.SetActive(true);

        yield return new WaitForSeconds(1f);

        // TypeCard and the a-prefixed locals hold the card found by the hand scan. n is the hand
        // index the scan resumes from and is never reset between plays.
        int TypeCard = 0;
        CardMob aCardMob = null;
        CardEquipementStat aCardStat = null;
        CardEquipementAction aCardAction = null;
        CardSpellBasic aCardBasic = null;
        CardSpellPotion aCardPotion = null;
        CardTerrain aCardTerrain = null;
        bool trycard = false;
        int n = 0;
        bool CardPlace;

        //Select Card
        while (true)
        {

            trycard = false;
            // Scans the hand from n for the first card whose CanBePlayedGameObject is active. It
            // tests creature, stat equipment, action equipment, basic spell, potion and terrain in
            // that order, and TypeCard 0 to 5 records which one matched.
            while (n < Decks[1].CardInHand.Count && !trycard)
            {

                if (Decks[1].CardInHand[n].GetComponent<CardMob>() != null && Decks[1].CardInHand[n].GetComponent<CardMob>().CanBePlayedGameObject.activeSelf)
                {

                    aCardMob = Decks[1].CardInHand[n].GetComponent<CardMob>();
                    trycard = true;
                    TypeCard = 0;

                }
                else if (Decks[1].CardInHand[n].GetComponent<CardEquipementStat>() != null && Decks[1].CardInHand[n].GetComponent<CardEquipementStat>().CanBePlayedGameObject.activeSelf)
                {

                    aCardStat = Decks[1].CardInHand[n].GetComponent<CardEquipementStat>();
                    trycard = true;
                    TypeCard = 1;

                }
                else if (Decks[1].CardInHand[n].GetComponent<CardEquipementAction>() != null && Decks[1].CardInHand[n].GetComponent<CardEquipementAction>().CanBePlayedGameObject.activeSelf)
                {

                    aCardAction = Decks[1].CardInHand[n].GetComponent<CardEquipementAction>();
                    trycard = true;
                    TypeCard = 2;

                }
                else if (Decks[1].CardInHand[n].GetComponent<CardSpellBasic>() != null && Decks[1].CardInHand[n].GetComponent<CardSpellBasic>().CanBePlayedGameObject.activeSelf)
                {

                    aCardBasic = Decks[1].CardInHand[n].GetComponent<CardSpellBasic>();
                    trycard = true;
                    TypeCard = 3;

                }
                else if (Decks[1].CardInHand[n].GetComponent<CardSpellPotion>() != null && Decks[1].CardInHand[n].GetComponent<CardSpellPotion>().CanBePlayedGameObject.activeSelf)
                {

                    aCardPotion = Decks[1].CardInHand[n].GetComponent<CardSpellPotion>();
                    trycard = true;
                    TypeCard = 4;

                }
                else if (Decks[1].CardInHand[n].GetComponent<CardTerrain>() != null && Decks[1].CardInHand[n].GetComponent<CardTerrain>().CanBePlayedGameObject.activeSelf)
                {

                    aCardTerrain = Decks[1].CardInHand[n].GetComponent<CardTerrain>();
                    trycard = true;
                    TypeCard = 5;

                }
                else
                {

                    n++;

                }
            }

            // Ends the play phase once the scan reaches the end of the hand without a playable
            // card.
            if (n == Decks[1].CardInHand.Count && !trycard)
            {

                break;

            }

            CardPlace = false;

            switch (TypeCard)
            {
                case 0:

                    // Creature: goes to the first empty creature slot whose equipment slot holds
                    // stat equipment, otherwise to the first empty creature slot. With stat
                    // equipment in slots 1 and 3 and a creature already in slot 1, it goes to slot
                    // 3.
                    aCardMob.SelectCard();

                    yield return new WaitForSeconds(0.5f);


                    List<int> equipIndicies = new List<int>();
                    for (int i = 0; i < Boards[1].CardPlaceEquipement.Count; i++)
                    {
                        if (Boards[1].CardPlaceEquipement[i] != null && Boards[1].CardPlaceEquipement[i].GetComponent<CardEquipementStat>() != null)
                        {
                            equipIndicies.Add(i);
                        }
                    }

                    foreach (int index in equipIndicies)
                    {
                        if (Boards[1].CardPlaceMob[index] == null) // Check if there's no mob already in the spot
                        {
                            Boards[1].PlaceACardMob(index);
                            CardPlace = true;
                            // Waits, then breaks out, so the card is placed in one slot at most.
                            yield return new WaitForSeconds(2f);
                            break;
                        }
                    }

                    if (!CardPlace)
                    {

                        for (int i = 0; i < Boards[1].CardPlaceMob.Count; i++)
                        {
                            if (Boards[1].CardPlaceMob[i] == null)
                            {
                                Boards[1].PlaceACardMob(i);
                                CardPlace = true;
                                yield return new WaitForSeconds(2f);
                                break;
                            }
                        }
                    }

                    // A creature with no free slot is deselected, and n then moves past it below.
                    if (!CardPlace)
                    {
                        aCardMob.DeselectCard();
                    }

                    break;
                case 1:
                    // Stat equipment: goes to the first free equipment slot under an existing
                    // creature, otherwise to the first free equipment slot.
                    aCardStat.SelectCard();

                    yield return new WaitForSeconds(0.5f);


                    List<int> mobIndicies = new List<int>();
                    for (int i = 0; i < Boards[1].CardPlaceMob.Count; i++)
                    {
                        if (Boards[1].CardPlaceMob[i] != null)
                        {
                            mobIndicies.Add(i);
                        }
                    }

                    foreach (int index in mobIndicies)
                    {
                        if (Boards[1].CardPlaceEquipement[index] == null) // Check if there's no equipment already in the spot
                        {
                            Boards[1].PlaceACardEquipement(index);
                            CardPlace = true;
                            yield return new WaitForSeconds(2f);
                            break;
                        }
                    }

                    if (!CardPlace)
                    {

                        for (int i = 0; i < Boards[1].CardPlaceEquipement.Count; i++)
                        {
                            if (Boards[1].CardPlaceEquipement[i] == null)
                            {
                                Boards[1].PlaceACardEquipement(i);
                                CardPlace = true;
                                yield return new WaitForSeconds(2f);
                                break;
                            }
                        }
                    }

                    if (!CardPlace)
                    {
                        aCardStat.DeselectCard();
                    }

                    break;
                case 2:

                    // Action equipment: goes to the first free equipment slot whose creature slot
                    // is empty, otherwise to the first free equipment slot.
                    aCardAction.SelectCard();

                    yield return new WaitForSeconds(0.5f);


                    List<int> aequipIndicies = new List<int>();
                    for (int i = 0; i < Boards[1].CardPlaceMob.Count; i++)
                    {
                        if (Boards[1].CardPlaceMob[i] == null)
                        {
                            aequipIndicies.Add(i);
                        }
                    }

                    foreach (int index in aequipIndicies)
                    {
                        if (Boards[1].CardPlaceEquipement[index] == null) // Check if there's no equipment already in the spot
                        {
                            Boards[1].PlaceACardEquipement(index);
                            CardPlace = true;
                            yield return new WaitForSeconds(2f);
                            break;
                        }
                    }

                    if (!CardPlace)
                    {

                        for (int i = 0; i < Boards[1].CardPlaceEquipement.Count; i++)
                        {
                            if (Boards[1].CardPlaceEquipement[i] == null)
                            {
                                Boards[1].PlaceACardEquipement(i);
                                CardPlace = true;
                                yield return new WaitForSeconds(2f);
                                break;
                            }
                        }
                    }

                    if (!CardPlace)
                    {
                        aCardAction.DeselectCard();
                    }

                    break;
                case 3:

                    // Basic spell: slots 0 to 4 are scanned. In each slot the spell tries, in
                    // order, own creature, enemy creature, own equipment or upgradable stat
                    // equipment, then enemy equipment, and the first target found ends the scan.
                    aCardBasic.SelectCard();

                    yield return new WaitForSeconds(0.5f);

                    for (int i = 0; i < 5; i++)
                    {
                        if (aCardBasic.Base.TargetMob && Boards[1].CardPlaceMob[i] != null)
                        {
                            Boards[1].CardPlaceMob[i].GetComponent<CardMob>().SelectCard();

                            CardPlace = true;

                            yield return new WaitForSeconds(1.5f);
                            break;

                        }
                        else if (aCardBasic.Base.TargetMobEnemy && Boards[0].CardPlaceMob[i] != null)
                        {
                            Boards[0].CardPlaceMob[i].GetComponent<CardMob>().SelectCard();

                            if (aCardBasic.Base.CardWithChoice)
                            {

                                // With integer arguments Random.Range excludes the upper bound, so
                                // choix is 0 or 1.
                                int choix = Random.Range(0, 2);
                                yield return new WaitForSeconds(1);
                                aCardBasic.ChoixPassif(choix);

                            }


                            CardPlace = true;

                            yield return new WaitForSeconds(1.5f);
                            break;

                        }
                        else if ((aCardBasic.Base.TargetEquipement || aCardBasic.Base.TargetEquipementUpgrade) && Boards[1].CardPlaceEquipement[i] != null)
                        {

                            // An upgrade spell picks only stat equipment with CanBeUpgrade. Any
                            // other equipment in the slot falls through to the enemy-equipment
                            // check.
                            if (aCardBasic.Base.TargetEquipementUpgrade)
                            {

                                if (Boards[1].CardPlaceEquipement[i].GetComponent<CardEquipementStat>() != null)
                                {

                                    CardEquipementStat CES = Boards[1].CardPlaceEquipement[i].GetComponent<CardEquipementStat>();

                                    if (CES.Base.CanBeUpgrade)
                                    {

                                        CES.SelectCard();

                                        CardPlace = true;
                                        yield return new WaitForSeconds(1.5f);
                                        break;

                                    }
                                }
                            }
                            else
                            {

                                if (Boards[1].CardPlaceEquipement[i].GetComponent<CardEquipementAction>() != null)
                                {

                                    Boards[1].CardPlaceEquipement[i].GetComponent<CardEquipementAction>().SelectCard();

                                }
                                else
                                {

                                    Boards[1].CardPlaceEquipement[i].GetComponent<CardEquipementStat>().SelectCard();

                                }

                                CardPlace = true;
                                yield return new WaitForSeconds(1.5f);
                                break;
                            }
                        }

                        if (aCardBasic.Base.TargetEquipementEnemy && Boards[0].CardPlaceEquipement[i] != null)
                        {

                            if (Boards[0].CardPlaceEquipement[i].GetComponent<CardEquipementAction>())
                            {
                                Boards[0].CardPlaceEquipement[i].GetComponent<CardEquipementAction>().SelectCard();
                            }
                            else
                            {

                                Boards[0].CardPlaceEquipement[i].GetComponent<CardEquipementStat>().SelectCard();

                            }
                            CardPlace = true;
                            yield return new WaitForSeconds(1.5f);
                            break;
                        }
                    }
                    // Checked after the slot scan, whether or not it selected something, in the
                    // order own terrain, enemy terrain, own player, enemy player. Only the first
                    // that applies is used.
                    if (aCardBasic.Base.TargetTerrain && Boards[1].CardPlaceTerrain != null)
                    {

                        Boards[1].CardPlaceTerrain.GetComponent<CardTerrain>().SelectCard();

                        CardPlace = true;
                        yield return new WaitForSeconds(1.5f);

                    }
                    else if (aCardBasic.Base.TargetTerrainEnemy && Boards[0].CardPlaceTerrain != null)
                    {

                        Boards[0].CardPlaceTerrain.GetComponent<CardTerrain>().SelectCard();

                        CardPlace = true;
                        yield return new WaitForSeconds(1.5f);

                    }
                    else if (aCardBasic.Base.TargetPlayer)
                    {

                        Decks[1].ClickPlayerTrigger();

                        CardPlace = true;
                        yield return new WaitForSeconds(1.5f);

                    }
                    else if (aCardBasic.Base.TargetPlayerEnemy)
                    {

                        Decks[0].ClickPlayerTrigger();

                        CardPlace = true;
                        yield return new WaitForSeconds(1.5f);

                    }
                    // A spell with no matching target is deselected, and n moves past it.
                    if (!CardPlace)
                    {
                        aCardBasic.DeselectCard();
                    }
                    break;
                case 4:
                    // Potion: the potion is selected first, then a target, then the potion again,
                    // with pauses in between.
                    aCardPotion.SelectCard();

                    yield return new WaitForSeconds(0.6f);

                    //Potion Friendly
                    if (aCardPotion.Base.FriendlyPotion)
                    {

                        //Find Mob ally
                        for (int i = 0; i < Boards[1].CardPlaceMob.Count; i++)
                        {

                            if (Boards[1].CardPlaceMob[i] != null)
                            {

                                CardMob card = Boards[1].CardPlaceMob[i].GetComponent<CardMob>();

                                //Si heal full pas lancer sur cette carte
                                if (aCardPotion.Base.EffectPotion == AllEffectPotion.Heal)
                                {

                                    // A heal potion skips creatures already at or above HealthMax.
                                    // With slot 0 full and slot 1 at 5 of 8, it goes on slot 1.
                                    if (card.Base.HealthValue >= card.Base.HealthMax)
                                    {

                                        continue;

                                    }

                                }

                                card.SelectCard();

                                yield return new WaitForSeconds(1.5f);

                                aCardPotion.SelectCard();

                                CardPlace = true;
                                break;
                            }
                        }

                        //Sinon sur le player 
                        if (!CardPlace)
                        {

                            // With no suitable ally creature, the potion targets player 1.
                            Decks[1].ClickPlayerTrigger();

                            yield return new WaitForSeconds(1.5f);

                            aCardPotion.SelectCard();

                            CardPlace = true;

                        }

                    }
                    else
                    {

                        //sinon sur mobs 
                        for (int i = 0; i < Boards[0].CardPlaceMob.Count; i++)
                        {

                            // A hostile potion goes on the first enemy creature, or on player 0
                            // when board 0 has none.
                            if (Boards[0].CardPlaceMob[i] != null)
                            {

                                Boards[0].CardPlaceMob[i].GetComponent<CardMob>().SelectCard();

                                yield return new WaitForSeconds(1.5f);

                                aCardPotion.SelectCard();

                                CardPlace = true;
                                break;
                            }
                        }

                        if (!CardPlace)
                        {

                            Decks[0].ClickPlayerTrigger();

                            yield return new WaitForSeconds(1.5f);

                            aCardPotion.SelectCard();

                            CardPlace = true;

                        }

                    }

                    if (!CardPlace)
                    {
                        aCardPotion.DeselectCard();
                    }

                    break;
                case 5:

                    aCardTerrain.SelectCard();

                    yield return new WaitForSeconds(0.5f);

                    // Terrain is played only while player 1 has no terrain in place; otherwise the
                    // card is deselected.
                    if (Boards[1].CardPlaceTerrain == null)
                    {

                        Boards[1].PlaceACardTerrain();

                        CardPlace = true;
                        yield return new WaitForSeconds(2f);


                    }
                    else if (!CardPlace)
                    {
                        aCardTerrain.DeselectCard();
                    }

                    break;

            }

            // Only a failed play advances n. After a successful play the scan starts again at the
            // same index.
            if (!CardPlace)
            {

                n++;

            }

        }

        //check attack 
        foreach (var card in Boards[1].CardPlaceMob)
        {

            if (card)
            {

                CardMob oneCardScript = card.GetComponent<CardMob>();

                // Each creature of player 1 that has not attacked and has AttackTotal above 0
                // opens its attack menu and picks a target.
                if (oneCardScript.AlreadyAttacked == false && oneCardScript.Base.AttackTotal > 0)
                {



                    oneCardScript.SelectCard();

                    yield return new WaitForSeconds(0.5f);

                    oneCardScript.MenuAttack();

                    int i = 0;
                    bool TryCard = false;

                    while (i < Boards[0].CardPlaceMob.Count && !TryCard)
                    {

                        // The target is the first enemy creature whose ArmorTotal is below the
                        // attacker's AttackTotal: attack 3 against armors 4 and 2 picks slot 1.
                        if (Boards[0].CardPlaceMob[i] && oneCardScript.Base.AttackTotal > Boards[0].CardPlaceMob[i].GetComponent<CardMob>().Base.ArmorTotal)
                        {

                            TryCard = true;

                        }
                        else
                        {

                            i++;

                        }
                    }

                    yield return new WaitForSeconds(0.5f);

                    if (TryCard)
                    {

                        Boards[0].CardPlaceMob[i].GetComponent<CardMob>().SelectCard();

                    }
                    else if (Boards[0].NbCardPlaceMob == 0)
                    {

                        // The enemy player is attacked only when board 0 has no creatures. If
                        // creatures remain but none is weak enough, the attacker is deselected.
                        Decks[0].ClickPlayerTrigger();

                    }
                    else
                    {

                        oneCardScript.DeselectCard();

                    }

                    yield return new WaitForSeconds(1.5f);
                }
            }
        }

        bool cardFind;

        // Each pass picks the first action equipment with CanBeActivate and PassifActifAvaible,
        // otherwise the first creature with isActif, and opens its active menu. The loop stops
        // when GigotsTotal reaches 0 or no candidate is found.
        while (Decks[1].GigotsTotal > 0)
        {

            cardFind = false;

            foreach (var item in Boards[1].CardPlaceEquipement)
            {

                if (item && item.TryGetComponent<CardEquipementAction>(out CardEquipementAction aCardScript))
                {

                    if (aCardScript.Base.CanBeActivate && aCardScript.PassifActifAvaible)
                    {

                        aCardScript.SelectCard();
                        yield return new WaitForSeconds(0.5f);

                        aCardScript.MenuActif();
                        cardFind = true;
                        break;
                    }
                }
            }

            if (!cardFind)
            {

                foreach (var item in Boards[1].CardPlaceMob)
                {

                    if (item && item.TryGetComponent<CardMob>(out CardMob oneCardScript))
                    {

                        if (oneCardScript.Base.isActif)
                        {

                            oneCardScript.SelectCard();
                            yield return new WaitForSeconds(0.5f);

                            oneCardScript.MenuActif();
                            cardFind = true;
                            break;
                        }
                    }
                }
            }

            if (!cardFind)
                break;

            yield return new WaitForSeconds(1f);

        }

        // AntiClique is turned off before the end-turn request.
        AntiClique.SetActive(false);
        EndTurnTrigger();
    }

}
