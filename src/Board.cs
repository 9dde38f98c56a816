/*
 * Manages one player's half of the board: five mob slots, five equipment slots that pair with them
 * by index, and one terrain slot, plus the highlight objects that show where the selected card may
 * go. Each placement method reads the card held in the shared global selection and checks its
 * type, its owner, the slot and that it is still tagged as in hand. It then sets the card's target
 * pose, starts its animation, records it in the slot, charges its cost to the deck and removes it
 * from the hand. Equipment stat bonuses are then reapplied to the matching mobs. Playing a terrain
 * swaps the background through a timed coroutine that blocks card play until it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Board : MonoBehaviour
{
    [Header("=====EMPLACEMENT CARTES=====")]
    public int NbCardPlaceMob;
    /// <summary>
    /// Holds the card GameObject in each of the five mob slots, or null when a slot is empty. Slot
    /// n lines up with CardPlaceEquipement[n] and IndicationMob[n].
    /// </summary>
    public List<GameObject> CardPlaceMob = new List<GameObject>(5);
    /// <summary>
    /// Incremented on each equipment placement. Nothing in this class decrements it.
    /// </summary>
    public int NbCardPlaceEquipement;
    public List<GameObject> CardPlaceEquipement = new List<GameObject>(5);
    public GameObject CardPlaceTerrain;
    /// <summary>
    /// Any value above zero makes UpdateStatsEquipementMobs give a bonus of zero. The Trident extra
    /// point also needs this value to be exactly zero.
    /// </summary>
    public int EquipmentDisabledTimer;


    [Header("=====TERRAIN=====")]
    [SerializeField]
    private Image TerrainImage;
    [SerializeField]
    private Image TerrainImageFutur;
    /// <summary>
    /// True only during the two-second wait in TerrainChange. FixedUpdate fades the incoming image
    /// in while it is set.
    /// </summary>
    private bool TerrainChanging;
    [SerializeField]
    private Sprite[] TerrainSprites;
    /// <summary>
    /// Every successful placement below sets this to false. This class never sets it to true.
    /// </summary>
    public bool TerrainNeedChange;

    [Header("=====INDICATIONS=====")]
    [SerializeField]
    private GameObject[] IndicationMob;
    [SerializeField]
    private GameObject[] IndicationEquipement;
    public GameObject IndicationTerrain;
    public GameObject IndicationPlayer;
    public GameObject ButtonReceiveAttack;

    [Header("=====OTHER=====")]
    public int OwnerBoard;
    public Deck MyDeck;
    /// <summary>
    /// IndicationOff uses this reference to clear the other side's highlights as well, so it must
    /// be assigned.
    /// </summary>
    public Board EnemyBoard;

    public void Start()
    {
        // The field initialiser only reserves capacity and leaves the list with zero entries.
        // Filling both lists with five nulls here makes indices 0 to 4 valid for the direct
        // indexing used by the indication and placement methods.
        CardPlaceMob = new List<GameObject>(new GameObject[5] {null, null, null, null, null});
        CardPlaceEquipement = new List<GameObject>(new GameObject[5] {null, null, null, null, null});
    }

    private void FixedUpdate()
    {
        if (TerrainChanging)
        {
            // Moves the overlay colour a fraction of the way toward opaque on each physics step,
            // so its alpha rises gradually during the wait instead of jumping.
            TerrainImageFutur.color = Vector4.Lerp(TerrainImageFutur.color, new Vector4(255f, 255f, 255f, 1f), Time.deltaTime * 3f);
        }
    }

    /// <summary>
    /// Lights the highlight of each empty mob slot as a drop target. IndicationMob must hold at
    /// least five entries.
    /// </summary>
    public void IndicationMobOn_PlaceMob()
    {
        for (int x = 0; x < 5; x++)
        {
            if (!CardPlaceMob[x])
            {
                IndicationMob[x].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Lights only the occupied mob slots, for cards that target a mob already on the board.
    /// </summary>
    public void IndicationMobOn_TargetMob()
    {
        for (int x = 0; x < 5; x++)
        {
            if (CardPlaceMob[x])
            {
                IndicationMob[x].SetActive(true);
            }
        }
    }

    public void IndicationEquipementOn_PlaceEquipement()
    {
        for (int x = 0; x < 5; x++)
        {
            if (!CardPlaceEquipement[x])
            {
                IndicationEquipement[x].SetActive(true);
            }
        }
    }

    public void IndicationEquipementOn_TargetEquipement()
    {
        for (int x = 0; x < 5; x++)
        {
            if (CardPlaceEquipement[x])
            {
                IndicationEquipement[x].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Lights an occupied equipment slot only when its card has a CardEquipementStat component and
    /// that card's data has CanBeUpgrade set.
    /// </summary>
    public void IndicationEquipementOn_TargetUpgrade()
    {
        for (int x = 0; x < 5; x++)
        {
            if (CardPlaceEquipement[x] && CardPlaceEquipement[x].GetComponent<CardEquipementStat>() != null && CardPlaceEquipement[x].GetComponent<CardEquipementStat>().Base.CanBeUpgrade == true)
            {
                IndicationEquipement[x].SetActive(true);
            }
        }
    }

    public void IndicationTerrainOn()
    {
        IndicationTerrain.SetActive(true);
    }

    public void IndicationPlayerOn()
    {
        // The player highlight also brings up the receive-attack button, and IndicationOff hides
        // both.
        ButtonReceiveAttack.SetActive(true);
        IndicationPlayer.SetActive(true);
    }

    /// <summary>
    /// Turns off every highlight and the receive-attack button on this board and on EnemyBoard, so
    /// a call from either side resets both.
    /// </summary>
    public void IndicationOff()
    {
        foreach (GameObject IndicationMob2 in IndicationMob)
        {
            IndicationMob2.SetActive(false);
        }
        foreach (GameObject IndicationEquipement2 in IndicationEquipement)
        {
            IndicationEquipement2.SetActive(false);
        }
        IndicationTerrain.SetActive(false);
        IndicationPlayer.SetActive(false);
        ButtonReceiveAttack.SetActive(false);

        foreach (GameObject IndicationMob2 in EnemyBoard.IndicationMob)
        {
            IndicationMob2.SetActive(false);
        }
        foreach (GameObject IndicationEquipement2 in EnemyBoard.IndicationEquipement)
        {
            IndicationEquipement2.SetActive(false);
        }
        EnemyBoard.IndicationTerrain.SetActive(false);
        EnemyBoard.IndicationPlayer.SetActive(false);
        EnemyBoard.ButtonReceiveAttack.SetActive(false);
    }

    public void PlaceACardMob(int positionBoardCard)
    {
        // Acts only for a mob selection (type 1) on an empty slot, owned by this board and still
        // tagged CardInHand. In any other case the call does nothing.
        if (global.CardSelectType == 1 && CardPlaceMob[positionBoardCard] == null && this.OwnerBoard == global.CardSelectCardMob.OwnerCard && global.CardSelectGameObject.CompareTag("CardInHand"))
        {
            TerrainNeedChange = false;
            // Retagging makes the card fail the CardInHand check, so it cannot be placed a second
            // time.
            global.CardSelectGameObject.tag = "CardPlace";
            global.CardSelectCardMob.DisplayStage = 3;
            global.CardSelectCardMob.BoardPosition = positionBoardCard;
            if (this.OwnerBoard == 1)
            {
                global.CardSelectCardMob.FuturRotation = new Vector3(90f, 0f, 0f);
                // Slots are spaced 2.2 apart: slot 0 is at x -4.4, slot 2 at 0 and slot 4 at 4.4.
                // The other owner's formula mirrors this, putting its slot 0 at x 4.4 and z 1.8.
                global.CardSelectCardMob.FuturPosition = new Vector3(-4.4f + positionBoardCard * 2.2f, 0.01f, -1.8f);
            }
            else
            {
                global.CardSelectCardMob.FuturRotation = new Vector3(90f, 180f, 0f);
                global.CardSelectCardMob.FuturPosition = new Vector3(4.4f + positionBoardCard * -2.2f, 0.01f, 1.8f);
            }
            if (global.CardSelectCardMob.Base.PassifTiming == Timings.OnPlaced)
            {
                // An OnPlaced passive fires at once, before the animation starts and before the
                // slot is recorded.
                global.CardSelectCardMob.Passifs.PlayPassif(0);
            }

            global.CardSelectCardMob.StartCoroutine(global.CardSelectCardMob.PlaceCardAnimation());
            this.NbCardPlaceMob++;
            this.CardPlaceMob[positionBoardCard] = global.CardSelectGameObject;
            // The card's CoutValue is taken from the deck's Gigots, and ActuGigots then refreshes
            // the shown total.
            this.MyDeck.GigotsTotal -= global.CardSelectCardMob.Base.CoutValue;
            this.MyDeck.ActuGigots();
            this.MyDeck.CardInHand.Remove(global.CardSelectGameObject.transform);
            this.MyDeck.UpdateCardInHand();
            // The selection is cleared only after every step above has read the card through
            // global.
            global.CardSelectRemove();
            // Recomputing bonuses here lets a mob placed above an existing stat equipment gain its
            // bonus at once.
            UpdateStatsEquipementMobs();
            IndicationOff();
        }
    }

    public void PlaceACardEquipement(int positionBoardCard)
    {
        if (CardPlaceEquipement[positionBoardCard] == null)
        {
            // The && operators bind tighter than ||, so each owner test is paired with the null
            // test of its own selection field, stat or action.
            if (global.CardSelectCardEquipementStat && this.OwnerBoard == global.CardSelectCardEquipementStat.OwnerCard || global.CardSelectCardEquipementAction && this.OwnerBoard == global.CardSelectCardEquipementAction.OwnerCard)
            {
                if (global.CardSelectGameObject.CompareTag("CardInHand"))
                {
                    TerrainNeedChange = false;
                    // Only types 2 (stat) and 3 (action) are placed. With any other type the card
                    // stays in hand and only the bonus refresh below runs.
                    if (global.CardSelectType == 2 || global.CardSelectType == 3)
                    {
                        if (global.CardSelectType == 2)
                        {
                            global.CardSelectCardEquipementStat.DisplayStage = 3;
                            global.CardSelectCardEquipementStat.BoardPosition = positionBoardCard;
                            if (this.OwnerBoard == 1)
                            {
                                global.CardSelectCardEquipementStat.FuturRotation = new Vector3(90f, 0f, 0f);
                                // Uses the same x spacing as the mob row but sits further out at z
                                // -4.2 or 4.2, so equipment slot n lies behind mob slot n.
                                global.CardSelectCardEquipementStat.FuturPosition = new Vector3(-4.4f + positionBoardCard * 2.2f, 0.01f, -4.2f);
                            }
                            else
                            {
                                global.CardSelectCardEquipementStat.FuturRotation = new Vector3(90f, 180f, 0f);
                                global.CardSelectCardEquipementStat.FuturPosition = new Vector3(4.4f + positionBoardCard * -2.2f, 0.01f, 4.2f);
                            }
                            global.CardSelectCardEquipementStat.StartCoroutine(global.CardSelectCardEquipementStat.PlaceCardAnimation());
                            global.CardSelectCardEquipementStat.CanBePlayedGameObject.SetActive(false);
                            this.MyDeck.GigotsTotal -= global.CardSelectCardEquipementStat.Base.CoutValue;
                        }
                        else if (global.CardSelectType == 3)
                        {
                            global.CardSelectCardEquipementAction.DisplayStage = 3;
                            global.CardSelectCardEquipementAction.BoardPosition = positionBoardCard;
                            if (this.OwnerBoard == 1)
                            {
                                global.CardSelectCardEquipementAction.FuturRotation = new Vector3(90f, 0f, 0f);
                                global.CardSelectCardEquipementAction.FuturPosition = new Vector3(-4.4f + positionBoardCard * 2.2f, 0.01f, -4.2f);
                            }
                            else
                            {
                                global.CardSelectCardEquipementAction.FuturRotation = new Vector3(90f, 180f, 0f);
                                global.CardSelectCardEquipementAction.FuturPosition = new Vector3(4.4f + positionBoardCard * -2.2f, 0.01f, 4.2f);
                            }
                            global.CardSelectCardEquipementAction.StartCoroutine(global.CardSelectCardEquipementAction.PlaceCardAnimation());
                            if (global.CardSelectCardEquipementAction.GetComponent<CardEquipementAction>() != null)
                            {
                                CardEquipementAction BaseAction = global.CardSelectCardEquipementAction.GetComponent<CardEquipementAction>();
                                // The activation cost is checked against the Gigots left once
                                // this card's own placement cost, subtracted below, is paid.
                                if (BaseAction.Base.CostActivation > this.MyDeck.GigotsTotal - BaseAction.Base.CoutValue || !BaseAction.Base.CanBeActivate)
                                {
                                    // Worked case: with 5 Gigots, a placement cost of 2 and an
                                    // activation cost of 4, the test is 4 > 3, so the playable
                                    // marker is hidden.
                                    global.CardSelectCardEquipementAction.CanBePlayedGameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                // When the card has no CardEquipementAction component, its
                                // playable marker is hidden.
                                global.CardSelectCardEquipementAction.CanBePlayedGameObject.SetActive(false);
                            }
                            this.MyDeck.GigotsTotal -= global.CardSelectCardEquipementAction.Base.CoutValue;
                        }
                        // These steps are shared by both equipment types, and the selection is
                        // again cleared last.
                        global.CardSelectGameObject.tag = "CardPlace";
                        this.NbCardPlaceEquipement++;
                        this.CardPlaceEquipement[positionBoardCard] = global.CardSelectGameObject;
                        this.MyDeck.ActuGigots();
                        this.MyDeck.CardInHand.Remove(global.CardSelectGameObject.transform);
                        this.MyDeck.UpdateCardInHand();
                        global.CardSelectRemove();
                        IndicationOff();
                    }
                    // Runs after the type branch, so a stat equipment placed under an existing mob
                    // gives its bonus right away.
                    UpdateStatsEquipementMobs();
                }
            }
        }
    }

    public void PlaceACardTerrain()
    {
        // Acts only for a terrain selection (type 6) that belongs to this board and is still in
        // hand.
        if (global.CardSelectType == 6 && this.OwnerBoard == global.CardSelectTerrain.OwnerCard && global.CardSelectGameObject.CompareTag("CardInHand"))
        {
            // There is one terrain slot, so the previous terrain object is destroyed after 1.5
            // seconds while the new card animates in.
            Destroy(this.CardPlaceTerrain, 1.5f);
            TerrainNeedChange = false;
            global.CardSelectGameObject.tag = "CardPlace";
            global.CardSelectTerrain.DisplayStage = 3;
            if (this.OwnerBoard == 1)
            {
                global.CardSelectTerrain.FuturRotation = new Vector3(90f, 0f, 0f);
                global.CardSelectTerrain.FuturPosition = new Vector3(7f, 0.31f, -1.8f);
            }
            else
            {
                global.CardSelectTerrain.FuturRotation = new Vector3(90f, 180f, 0f);
                global.CardSelectTerrain.FuturPosition = new Vector3(-7f, 0.31f, 1.8f);
            }
            global.CardSelectTerrain.StartCoroutine(global.CardSelectTerrain.PlaceCardAnimation());
            this.CardPlaceTerrain = global.CardSelectGameObject;
            this.MyDeck.GigotsTotal -= global.CardSelectTerrain.Base.CoutValue;
            this.MyDeck.ActuGigots();
            this.MyDeck.CardInHand.Remove(global.CardSelectGameObject.transform);
            this.MyDeck.UpdateCardInHand();
            global.CardSelectTerrain.CanBePlayedGameObject.SetActive(false);
            // Starts the background swap to the sprite indexed by the card's element.
            TerrainChangeTrigger(global.CardSelectTerrain.Base.ElementCard);  
            IndicationTerrain.SetActive(false);
            global.CardSelectRemove();
        }
    }

    /// <summary>
    /// For each slot index that holds both a mob and a stat equipment, writes the equipment's bonus
    /// into the mob's attack or armour, recomputes the total and refreshes its label. Slots without
    /// a stat equipment are not touched.
    /// </summary>
    public void UpdateStatsEquipementMobs()
    {
        for (int x = 0; x < this.CardPlaceMob.Count; x++)
        {
            if (this.CardPlaceMob[x] && this.CardPlaceEquipement[x] && this.CardPlaceEquipement[x].GetComponent<CardEquipementStat>() != null)
            {
                CardMob Mob = this.CardPlaceMob[x].GetComponent<CardMob>();
                CardEquipementStat Equipement = this.CardPlaceEquipement[x].GetComponent<CardEquipementStat>();


                // While an Elder Guardian's timer runs, the equipment gives no bonus.
                int Bonus = (EquipmentDisabledTimer > 0) ? 0 : Equipement.Base.StatValue;

                if (Equipement.Base.Stat == StatUpgrade.Attack)
                {
                    Mob.Base.AttackBonusEquipement = Bonus;

                    // The match uses the instance name, including the "(Clone)" suffix that Unity
                    // adds to instantiated objects.
                    if (Equipement.Base.name == "8 Trident(Clone)" && Mob.Base.Mob == AllMob.Drowned && EquipmentDisabledTimer == 0)
                    {
                        Mob.Base.AttackBonusEquipement++;
                    }

					// Worked case: base 3 plus equipment 2 plus potion 0 minus malus 7 gives -2,
					// which the check below raises to 0.
					Mob.Base.AttackTotal = Mob.Base.AttackValue + Mob.Base.AttackBonusEquipement + Mob.Base.AttackBonusPotion - Mob.Base.AttackMalus;
                    if (Mob.Base.AttackTotal < 0)
                    {
                        Mob.Base.AttackTotal = 0;
                    }
					Mob.AttackUI.text = Mob.Base.AttackTotal.ToString();
				}
				else
				{
					// Any stat other than Attack is applied as armour.
					Mob.Base.ArmorBonusEquipement = Bonus;
					Mob.Base.ArmorTotal = Mob.Base.ArmorValue + Mob.Base.ArmorBonusEquipement + Mob.Base.ArmorBonusPotion - Mob.Base.ArmorMalus;
                    if (Mob.Base.ArmorTotal < 0)
                    {
                        Mob.Base.ArmorTotal = 0;
                    }
                    Mob.ArmorUI.text = Mob.Base.ArmorTotal.ToString();
                }
            }
        }
    }

    public void TerrainChangeTrigger(Elements TerrainNum)
    {
        // The coroutine runs on this board, so stopping or disabling the board ends it.
        StartCoroutine(TerrainChange(TerrainNum));
    }

    public IEnumerator TerrainChange(Elements TerrainNum)
    {
        int terrainNum = (int)TerrainNum;
        // The new sprite goes on the overlay image first. The base image takes it only after the
        // wait, and the overlay is then made transparent again, ready for the next change.
        TerrainImageFutur.sprite = this.TerrainSprites[terrainNum];
        // Card play stays blocked for the whole two seconds and is re-enabled together with the
        // end of the fade.
        this.MyDeck.CanPlayACard = false;
        TerrainChanging = true;
        yield return new WaitForSeconds(2f);
        TerrainImage.sprite = this.TerrainSprites[terrainNum];
        TerrainImageFutur.color = new Color(255f, 255f, 255f, 0f);
        this.MyDeck.CanPlayACard = true;
        TerrainChanging = false;
    }
}
