/*
 * Drives a potion card through three contexts chosen by its tag: buying it in the shop, adding
 * owned copies to a deck being built, and playing it from the hand. In play, SelectCard on a hand
 * card lights target indicators, and UsePotion lifts the card and shows three upgrade toggles.
 * UpdateValueCard adds the toggles' surcharges to the cost, duration and power texts. A SelectCard
 * call in DisplayStage 3 pays that cost, applies the effect to the chosen creature, its splash
 * neighbours or the chosen player, and destroys the card. FixedUpdate lerps the card toward poses
 * picked by DisplayStage, and selection is shared through static members of global.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance per card object. The tag it carries (CardShop, CardPossession or CardInHand)
/// decides which path SelectCard and the hover handlers take, so the same component serves the
/// shop, the collection screen and the hand.
/// </summary>
public class CardSpellPotion : MonoBehaviour
{
    /// <summary>
    /// Card definition. Its CoutValue, Duration and Power are the base numbers that Start and
    /// UpdateValueCard write out. Its TypePotion and EffectPotion decide which controls Start hides
    /// and which case of SelectCard applies the potion.
    /// </summary>
    public BaseSpellPotion Base;

    [Header("========== STATS ==========")]
    public Text CoutUI;
    [Space(10)]
    public Text DurationValueUI;
    public Text PowerValueUI;

    [Header("========== TEXTE ==========")]
    public Text NameUI;
    [Space(10)]
    public Text DescriptionUI;

    [Header("========== VISUEL ==========")]
    public Image PictureCardUI;
    [Space(10)]
    public Image ElementCardUI;
    [Space(10)]
    public Image TypeCardUI;
    /// <summary>
    /// Hidden in Start for instant potions, which carry no duration.
    /// </summary>
    [Space(10)]
    public GameObject DurationUI;
    [Space(10)]
    public GameObject AllButtons;
    [Space(5)]
    public GameObject AddTimeGO;
    public GameObject SetSplahGO;
    public GameObject AddPowerGO;

    /// <summary>
    /// PotionInUse holds from UsePotion until ReplaceCardAnimation starts. While it is set,
    /// DeselectCard rolls the card back, and SelectCard skips its opening global.CardDeselect call.
    /// </summary>
    [Header("========== AUTRE ==========")]
    public bool PotionInUse = false;
    /// <summary>
    /// Selection marker. SelectForglobal switches it on, and DeselectCard switches it off.
    /// </summary>
    [Space(10)]
    public GameObject IsSelectedGameObject;
    /// <summary>
    /// Playable marker. A selection from the hand starts only while it is active. UsePotion hides
    /// it, and DeselectCard shows it again when a potion in use is cancelled.
    /// </summary>
    [Space(10)]
    public GameObject CanBePlayedGameObject;
    /// <summary>
    /// Rest pose recorded by SaveTransform. Stages 2 and 6 glide back to it, and HoverMouseEnter
    /// builds its raised target from it.
    /// </summary>
    [Space(10)]

    //Transform
    public Vector3 LastPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Goal pose for stages 1, 4 and 5 in FixedUpdate. HoverMouseEnter sets it, and so does
    /// UsePotion.
    /// </summary>
    public Vector3 FuturPosition = new Vector3(0, 0, 0);
    [Space(5)]
    public Vector3 LastRotation = new Vector3(0, 0, 0);
    /// <summary>
    /// Euler angles aimed at in stages 4 and 5. UsePotion tilts them 60 degrees about x and adds
    /// 180 about y when it is not the deck's turn.
    /// </summary>
    public Vector3 FuturRotation = new Vector3(0, 0, 0);
    //Possition de la carte selon son anim
    //0 = Pioche
    //1 = Hover
    //2 = Plateau central allié
    //3 = Plateau central allié (Play) 
    //4 = Select
    //5 = PreSelect
    //6 = Stop (End anim)
    [Space(10)]
    public int DisplayStage = 0;


    /// <summary>
    /// Found in Start with FindObjectOfType. Its canEndTurn flag is cleared by UsePotion and
    /// restored by DeselectCard or after the potion resolves.
    /// </summary>
    [Space(10)]
    public Manager MyManager;

    /// <summary>
    /// Chooses the branch in SelectCard: false sends the effect to global.CardSelectCardMob, true
    /// sends it to global.DeckSelect. This class reads it but never sets it.
    /// </summary>
    [Space(10)]
    public bool TargetPlayer = false;

    /// <summary>
    /// These are the upgrade controls Start may hide: the duration button and stat for instant
    /// potions, and the power button for Levitation and Fire.
    /// </summary>
    [Space(10)]
    public GameObject ButtonUpDuration;
    public GameObject StatDuration;
    public GameObject ButtonUpPower;

    [Header("========== OWNER ==========")]
    public Deck MyDeck;
    /// <summary>
    /// Board of the card's owner, used to light and clear target indicators. The splash code in
    /// SelectCard works on the targeted creature's board instead.
    /// </summary>
    public Board MyBoard;
    [Space(10)]
    public int OwnerCard = 0; //1 = Joueur, 2 = Enemy
    public int BoardPosition = 0; //Position de la carte mob dans le plateau

    [Header("========== EFFECT ==========")]
    public ParticleSystem PartDeath;

    [Header("========== SHOP ==========")]
    public ManagerShopCreation theManagerShopCreation;

    [Header("========== CREATION ==========")]
    public GameObject UICardInPossession;
    /// <summary>
    /// Number of owned copies, kept only as text. SelectCard parses it, checks it and writes back
    /// one less when a copy goes into the deck.
    /// </summary>
    public Text nbCardInPossession;
    /// <summary>
    /// Shared hover panel texts. They are filled while the pointer is over a CardPossession card
    /// and cleared when it leaves.
    /// </summary>
    public Text TitreHover;
    public Text DescriptionHover;
    /// <summary>
    /// Starts the vanish animation. The coroutine runs on this component, so Unity stops it if the
    /// object is deactivated before it ends.
    /// </summary>
    public void DestroyCardShopTrigger()
    {
        StartCoroutine(DestroyCardShop());
    }
    /// <summary>
    /// Spins and shrinks the card for about 0.4 seconds of frame time, then spawns PartDeath at its
    /// pose and destroys the object. Each frame the scale moves 10% of the remaining way to zero,
    /// so a scale of 1 goes 0.9, 0.81, 0.729. How small it gets before removal depends on the frame
    /// rate.
    /// </summary>
    public IEnumerator DestroyCardShop()
    {
        var elapsedTime = 0f;
        while (elapsedTime < 0.4f)
        {
            elapsedTime += Time.deltaTime;
            // The turn amount is scaled by Time.deltaTime, so the total spin over the 0.4 seconds
            // stays roughly the same at any frame rate, unlike the shrink below.
            transform.RotateAroundLocal(Vector3.back, 20 * Time.deltaTime);
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0f, 0f, 0f), 0.1f);
            yield return null;
        }
        if (elapsedTime > 0.4f)
        {
            // Instantiated before Destroy so the particles take the card's final position and
            // rotation; they live on as their own object after the card is gone.
            Instantiate(PartDeath, transform.position, transform.rotation);
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Cancels any card selection: clears target indicators on both boards, hides the marker and
    /// lets the turn end again. A potion already lifted by UsePotion also loses its upgrades, gets
    /// base numbers back through UpdateValueCard and is sent home by ReplaceCardAnimation, which
    /// re-enables play on MyDeck one second later.
    /// </summary>
    public void DeselectCard()
    {
        MyBoard.IndicationOff();
        MyBoard.EnemyBoard.IndicationOff();

        // Only this card's marker is hidden here. A creature marked as a target is cleared only by
        // the board indicator calls above or by the resolving step.
        IsSelectedGameObject.SetActive(false);

        MyManager.canEndTurn = true;

        // This re-enables play on the opposing deck. The owner's own flag is restored only through
        // ReplaceCardAnimation, and only when a potion was in use.
        MyDeck.EnemyDeck.CanPlayACard = true;

        if (PotionInUse == true)
        {
            AllButtons.SetActive(false);
            CanBePlayedGameObject.SetActive(true);
            // StartCoroutine runs the coroutine up to its first yield at once, so stage 6 is set
            // and PotionInUse is cleared before the toggles below are switched off.
            StartCoroutine(ReplaceCardAnimation());
            AddTimeGO.SetActive(false);
            SetSplahGO.SetActive(false);
            AddPowerGO.SetActive(false);

            // Runs after all three toggles are off, so cost, duration and power go back to the
            // Base values in black.
            UpdateValueCard();
        }
        // Resets the shared selection type code that SelectForglobal sets to 4.
        global.CardSelectType = 0;
    }
    // Use this for initialization
    void Start()
    {
        // Start writes the Base numbers and sprites to the card face, looks up the Manager and
        // hides the upgrade controls that do not fit the potion's type or effect.
        if (Base.TypePotion == AllTypePotion.Instant)
        {
            DurationUI.SetActive(false);
        }

        //Set l'affichage de la carte
        CoutUI.text = Base.CoutValue.ToString();

        // Written straight from Base. The upgrade surcharges are added only later, by
        // UpdateValueCard.
        DurationValueUI.text = Base.Duration.ToString();
        PowerValueUI.text = Base.Power.ToString();

        PictureCardUI.sprite = Base.PictureCard;
        ElementCardUI.sprite = Base.ElementCardSprite;
        TypeCardUI.sprite = Base.TypeCardSprite;


        // FindObjectOfType returns the first active Manager it meets, or null when there is none.
        // The canEndTurn writes elsewhere in this class need it to be found.
        MyManager = FindObjectOfType<Manager>();

        if (Base.TypePotion == AllTypePotion.Instant)
        {
            // Instant potions cannot take the duration upgrade, so AddTime has no button to be
            // pressed from.
            ButtonUpDuration.SetActive(false);
            StatDuration.SetActive(false);
        }

        //Setup Power Max
        if (Base.EffectPotion == AllEffectPotion.Levitation || Base.EffectPotion == AllEffectPotion.Fire)
        {
            // Levitation and Fire read no power value in either target branch of SelectCard, so a
            // power upgrade would only raise their cost.
            ButtonUpPower.SetActive(false);
        }


    }


    /// <summary>
    /// A right click cancels the selection. Every card with a deck checks this, so one click runs
    /// DeselectCard on each such card in the scene. Only a card with PotionInUse set also rolls
    /// back its upgrades and position.
    /// </summary>
    public void Update()
    {
        // GetKeyDown is true only in the frame the button goes down, so holding it does not repeat
        // the deselect.
        if (Input.GetKeyDown(KeyCode.Mouse1) && MyDeck != null)
        {
            DeselectCard();
        }


    }

    //Display Card
    //0 = Pioche
    //1 = Hover
    //2 = Plateau central allié
    //3 = Plateau central allié (Play) 
    //4 = Select
    //5 = PreSelect
    //6 = Stop (End anim)

    private void FixedUpdate()
    {
        // Each physics step moves the card 20% of the remaining gap toward its goal, so a gap of
        // 10 shrinks to 8, 6.4, 5.12 and so on without ever quite closing. Stage 0 applies no
        // motion, which leaves the card wherever it stopped.
        if (DisplayStage == 1) //Hover
        {
            //Hover
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
        }
        // Stage 2 returns only the position to LastPosition. Rotation is left as it is, since
        // hovering never changes it.
        if (DisplayStage == 2) //Unhover
        {
            //Unhover
            transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
        }
        // Stage 3 does not use FuturPosition and does not rotate the card. It heads for a fixed
        // point at z -5.25 when OwnerCard is 1 or z 5.25 when it is 2. With any other owner value,
        // the card does not move in this stage.
        if (DisplayStage == 3) //Play anim
        {
            //Move Up

            if (OwnerCard == 1)
                transform.position = Vector3.Lerp(transform.position, new Vector3(0f, 5.5f, -5.25f), 0.2f);
            if (OwnerCard == 2)
                transform.position = Vector3.Lerp(transform.position, new Vector3(0f, 5.5f, 5.25f), 0.2f);
        }
        // In this class stages 4 and 5 move the card in the same way, toward FuturPosition and
        // FuturRotation.
        if (DisplayStage == 4) //Select
        {
            //Move select
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
        }
        if (DisplayStage == 5) //PreSelect
        {
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
        }
        // Stage 6 brings both position and angles back to the pose stored by SaveTransform.
        // ReplaceCardAnimation keeps it running for one second.
        if (DisplayStage == 6) //Stop Anim Lerp
        {
            transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, LastRotation, 0.2f);
        }
    }
    /// <summary>
    /// Records the current pose as the rest pose. It must run before the card moves away, as
    /// UsePotion does; otherwise stages 2 and 6 and the hover target would use an older pose.
    /// </summary>
    public void SaveTransform()
    {
        LastPosition = transform.position;
        LastRotation = transform.eulerAngles;
    }
    /// <summary>
    /// Sends the card back to its rest pose and frees the hand after one second. PotionInUse is
    /// cleared at once, so a second DeselectCard during the wait does not start another rollback.
    /// </summary>
    public IEnumerator ReplaceCardAnimation()
    {
        DisplayStage = 6;
        PotionInUse = false;
        // With the default fixed timestep of 0.02 seconds, this wait covers about 50 physics
        // steps. That leaves 0.8 to the power of 50, about 0.00001 of the original gap, before
        // stage 0 freezes the card.
        yield return new WaitForSeconds(1f);
        MyDeck.CanPlayACard = true;
        // Stage 0 stops all lerping, so the card stays where stage 6 brought it.
        DisplayStage = 0;
    }

    //For Player
    public void UsePotion()
    {
        // Lifts the card toward the play spot and opens its upgrade buttons. SaveTransform comes
        // before any movement so that DeselectCard can later bring the card back to its place in
        // the hand.
        AllButtons.SetActive(true);
        CanBePlayedGameObject.SetActive(false);
        SaveTransform();
        MyBoard.IndicationOff();
        MyBoard.EnemyBoard.IndicationOff();
        // Blocks the other hand cards of this deck. The block lifts when the potion resolves in
        // SelectCard or when ReplaceCardAnimation ends.
        MyDeck.CanPlayACard = false;

        // The play pose depends on whose turn it is. On the deck's own turn it aims at z -5.25;
        // otherwise it aims at z 5.25, turned 180 degrees about y.
        if (MyDeck.MyTurn == true)
        {
            FuturPosition = new Vector3(0f, 5.5f, -5.25f);
            FuturRotation = new Vector3(60f, 0, 0);
        }
        else
        {
            FuturPosition = new Vector3(0, 5.5f, 5.25f);
            FuturRotation = new Vector3(60f, 180f, 0);
        }

        // The stage set just below is the state SelectCard checks before paying. Once it is set,
        // the next SelectCard call resolves the potion instead of only selecting it.
        PotionInUse = true;

        //Replace
        DisplayStage = 3;

        // The turn cannot end while a potion sits in the play spot. DeselectCard or the resolving
        // step lifts this.
        MyManager.canEndTurn = false;
        // Called here and again inside SelectForglobal, so any earlier selection is removed before
        // this card registers itself.
        global.CardSelectRemove();
        SelectForglobal();
    }
    /// <summary>
    /// Handles a press on the card, with the tag picking the context. Shop cards are bought,
    /// collection cards go into the deck being built, and hand cards are first selected and, once
    /// in stage 3, paid for and resolved.
    /// </summary>
    public void SelectCard()
    {
        // Skipped while the potion is in play, so the shared selection is left as it stands for
        // the resolving step below.
        if (PotionInUse == false)
        {
            global.CardDeselect();
        }

        // Shop path: the card needs at least 2 money. Otherwise the method returns with nothing
        // changed.
        if (this.CompareTag("CardShop"))
        {
            if (global.Money >= 2)
            {
                DestroyCardShopTrigger();
                // Base is handed over after the vanish coroutine starts. That is allowed because
                // Destroy only runs at the end of that coroutine.
                theManagerShopCreation.theCardInPossessions.AddCard(Base);
            }
            else
            {
                return;
            }
        }
        else if (this.CompareTag("CardPossession"))
        {
            // A copy goes into the deck only while the owned count is above 0 and the deck holds
            // fewer than 40 cards. For example, a count of 2 with 39 cards in the deck lets one
            // copy through and shows 1.
            if (int.Parse(nbCardInPossession.text) > 0)
            {
                if (theManagerShopCreation.theCreation.nbCardInDeck < 40)
                {
                    // The count is rewritten before AddCard, which also receives this card's
                    // object.
                    nbCardInPossession.text = (int.Parse(nbCardInPossession.text) - 1).ToString();
                    theManagerShopCreation.theCreation.AddCard(Base, this.gameObject);
                }
            }
        }
        else
        {
            //Ignore si c'est pas mon tour
            if (MyDeck.MyTurn == true)
            {
                //Select the CArd

                if (MyDeck.CanPlayACard == true && this.CompareTag("CardInHand") && CanBePlayedGameObject.activeSelf == true)
                {
                    // First selection from the hand. It needs the deck to allow play, the
                    // CardInHand tag and the playable marker. It registers the card globally and
                    // lights creature targets on both boards. UsePotion leaves CanPlayACard false,
                    // so in stage 3 this block is skipped.
                    MyBoard.IndicationOff();

                    SelectForglobal();


                    //Target Mob Indicaton
                    MyBoard.IndicationMobOn_TargetMob();
                    MyBoard.EnemyBoard.IndicationMobOn_TargetMob();

                    // Levitation and Strenght get no player indicators. This matches the player
                    // branch below, which has no case for either of them.
                    if (Base.EffectPotion != AllEffectPotion.Levitation && Base.EffectPotion != AllEffectPotion.Strenght)
                    {
                        //Target Player Indication
                        MyBoard.IndicationPlayerOn();
                        MyBoard.EnemyBoard.IndicationPlayerOn();
                    }

                }
                //Select target


                //POTION FOR PLAYER

                if (DisplayStage == 3) //Play Anim
                {
                    //Cout
                    if (int.Parse(CoutUI.text) <= MyDeck.GigotsTotal)
                    {
                        // The potion resolves only in stage 3, and only when the displayed cost,
                        // upgrades included, fits the deck's GigotsTotal. For example, a cost of 5
                        // with 6 available leaves 1. With too little, nothing changes and the card
                        // stays in the play spot.
                        MyDeck.GigotsTotal = MyDeck.GigotsTotal - int.Parse(CoutUI.text);
                        MyDeck.ActuGigots();


                        //Type of object Target
                        if (TargetPlayer == false)
                        {
                            // The splash is laid out on the board of the creature aimed at,
                            // whichever side it stands on.
                            Board MyBoard = global.CardSelectCardMob.MyBoard;

                            //AVEC POSITION
                            switch (Base.EffectPotion)
                            {
                                // Every case below has the same shape: with SetSplahGO active the
                                // splash pattern is used, otherwise only global.CardSelectCardMob
                                // is affected. The local MyBoard declared above hides the field of
                                // the same name, so every index here refers to the targeted
                                // creature's board.
                                case AllEffectPotion.Regeneration:
                                    // Splash pattern used in every case below. It hits the chosen
                                    // slot and its neighbours on the target's board, plus the
                                    // mirrored slot on the board facing it, because that board's
                                    // index runs the other way. Slot 0 hits 0 and 1 and facing 4.
                                    // Slot 4 hits 4 and 3 and facing 0. Slot 2 hits 1 to 3 and
                                    // facing 2.
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        // Edge slot 0 has no left neighbour, so the loop reads
                                        // only slots 0 and 1 and never goes below index 0.
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    // Duration and power are parsed from the texts for
                                                    // each creature, so all of them get the same
                                                    // upgraded numbers. The values are assigned, so a
                                                    // regeneration already on a creature is replaced
                                                    // rather than added to.
                                                    TargetMob.RegenerationTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.RegenerationPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartRegeneration.Play();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                // Facing slot 4 minus the target slot. From slot 0
                                                // this is facing slot 4, the mirrored end of the
                                                // other board.
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.RegenerationTime = int.Parse(DurationValueUI.text);
                                                TargetMob.RegenerationPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartRegeneration.Play();
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            // Edge slot 4 counts down through slots 4 and 3 only,
                                            // so the loop stays inside the five slots.
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.RegenerationTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.RegenerationPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartRegeneration.Play();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.RegenerationTime = int.Parse(DurationValueUI.text);
                                                TargetMob.RegenerationPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartRegeneration.Play();
                                            }
                                        }
                                        else
                                        {
                                            // Middle slots also take the slot before and the slot
                                            // after. Slot 1 covers slots 0 to 2, and slot 3 covers
                                            // slots 2 to 4.
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.RegenerationTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.RegenerationPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartRegeneration.Play();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                // For a target in slot 3, the facing creature hit is
                                                // in slot 4 minus 3, which is slot 1.
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.RegenerationTime = int.Parse(DurationValueUI.text);
                                                TargetMob.RegenerationPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartRegeneration.Play();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Without splash, only the chosen creature receives the
                                        // values. Its effects are refreshed by the UpdateEffects
                                        // call after the switch.
                                        global.CardSelectCardMob.RegenerationTime = int.Parse(DurationValueUI.text);
                                        global.CardSelectCardMob.RegenerationPower = int.Parse(PowerValueUI.text);
                                        global.CardSelectCardMob.PartRegeneration.Play();
                                    }

                                    break;
                                // Same layout as Regeneration, except that every creature reached
                                // by the splash also runs UpdateEffects straight away.
                                case AllEffectPotion.Resistance:
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.ResistanceTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.ResistancePower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartResistance.Play();
                                                    TargetMob.UpdateEffects();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.ResistanceTime = int.Parse(DurationValueUI.text);
                                                TargetMob.ResistancePower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartResistance.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            // With a target in slot 4, the mirrored facing slot is
                                            // 0, read directly here instead of through 4 minus the
                                            // slot.
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.ResistanceTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.ResistancePower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartResistance.Play();
                                                    TargetMob.UpdateEffects();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.ResistanceTime = int.Parse(DurationValueUI.text);
                                                TargetMob.ResistancePower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartResistance.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }
                                        else
                                        {
                                            // Slot 2, the centre, reaches slots 1 to 3. Its
                                            // mirror, 4 minus 2, is also slot 2 on the facing
                                            // board.
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.ResistanceTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.ResistancePower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartResistance.Play();
                                                    TargetMob.UpdateEffects();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.ResistanceTime = int.Parse(DurationValueUI.text);
                                                TargetMob.ResistancePower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartResistance.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // The single-target path sets no UpdateEffects call here.
                                        // The call after the switch covers the chosen creature.
                                        global.CardSelectCardMob.ResistanceTime = int.Parse(DurationValueUI.text);
                                        global.CardSelectCardMob.ResistancePower = int.Parse(PowerValueUI.text);
                                        global.CardSelectCardMob.PartResistance.Play();
                                    }
                                    break;
                                // Levitation sets only a duration. The power text is never read,
                                // which is why Start hides the power button for it.
                                case AllEffectPotion.Levitation:
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.LevitationTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PartLevitation.Play();
                                                    TargetMob.UpdateEffects();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.LevitationTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PartLevitation.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            // As in the other cases, a slot with no creature is
                                            // skipped, so a splash next to empty slots affects
                                            // fewer creatures.
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.LevitationTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PartLevitation.Play();
                                                    TargetMob.UpdateEffects();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.LevitationTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PartLevitation.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }
                                        else
                                        {
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.LevitationTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PartLevitation.Play();
                                                    TargetMob.UpdateEffects();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.LevitationTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PartLevitation.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Single-target Levitation also sets only the duration and
                                        // plays the particles.
                                        global.CardSelectCardMob.LevitationTime = int.Parse(DurationValueUI.text);
                                        global.CardSelectCardMob.PartLevitation.Play();
                                    }
                                    break;
                                // Poison follows the Regeneration pattern with poison time and
                                // power. Creatures reached by the splash are not refreshed with
                                // UpdateEffects here.
                                case AllEffectPotion.Poison:
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.PoisonTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PoisonPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartPoison.Play();
                                                }
                                            }
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.PoisonTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PoisonPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartPoison.Play();
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            // Slot-4 splash for poison: own slots 4 and 3, then
                                            // facing slot 0.
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.PoisonTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PoisonPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartPoison.Play();
                                                }
                                            }
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.PoisonTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PoisonPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartPoison.Play();
                                            }
                                        }
                                        else
                                        {
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.PoisonTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PoisonPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartPoison.Play();
                                                }
                                            }
                                            // The facing creature receives the same poison time
                                            // and power as the creatures on the target's own
                                            // board.
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.PoisonTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PoisonPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartPoison.Play();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        global.CardSelectCardMob.PoisonTime = int.Parse(DurationValueUI.text);
                                        global.CardSelectCardMob.PoisonPower = int.Parse(PowerValueUI.text);
                                        global.CardSelectCardMob.PartPoison.Play();
                                    }
                                    break;
                                // Strenght stores a time and a power on each creature it reaches
                                // and plays the strength particles.
                                case AllEffectPotion.Strenght:
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.StrengthTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.StrengthPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartStrength.Play();
                                                    //Attack
                                                    TargetMob.Base.AttackTotal = TargetMob.Base.AttackValue + TargetMob.Base.AttackBonusPotion + TargetMob.Base.AttackBonusEquipement - TargetMob.Base.AttackMalus;
                                                    // In this slot-0 loop only, the attack total is
                                                    // rebuilt from base value plus the potion and
                                                    // equipment bonuses minus the malus. A value at or
                                                    // below zero is shown as 0: for example, 3 + 1 + 0 -
                                                    // 5 gives -1, displayed as 0 while AttackTotal keeps
                                                    // -1.
                                                    if (TargetMob.Base.AttackTotal <= 0)
                                                    {
                                                        TargetMob.AttackUI.text = "0";
                                                    }
                                                    else
                                                    {
                                                        TargetMob.AttackUI.text = TargetMob.Base.AttackTotal.ToString();
                                                    }
                                                    TargetMob.UpdateEffects();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.StrengthTime = int.Parse(DurationValueUI.text);
                                                TargetMob.StrengthPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartStrength.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            // Splash from slot 4 sets strength fields and runs
                                            // UpdateEffects without the attack rebuild done in the
                                            // slot-0 loop.
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.StrengthTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.StrengthPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartStrength.Play();
                                                    TargetMob.UpdateEffects();

                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.StrengthTime = int.Parse(DurationValueUI.text);
                                                TargetMob.StrengthPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartStrength.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }
                                        else
                                        {
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.StrengthTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.StrengthPower = int.Parse(PowerValueUI.text);
                                                    TargetMob.PartStrength.Play();
                                                    TargetMob.UpdateEffects();

                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                // The facing creature's strength is refreshed only
                                                // through UpdateEffects.
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.StrengthTime = int.Parse(DurationValueUI.text);
                                                TargetMob.StrengthPower = int.Parse(PowerValueUI.text);
                                                TargetMob.PartStrength.Play();
                                                TargetMob.UpdateEffects();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Single-target Strenght only sets the fields. The
                                        // UpdateEffects call after the switch follows.
                                        global.CardSelectCardMob.StrengthTime = int.Parse(DurationValueUI.text);
                                        global.CardSelectCardMob.StrengthPower = int.Parse(PowerValueUI.text);
                                        global.CardSelectCardMob.PartStrength.Play();
                                    }
                                    break;
                                // Fire sets only a duration and plays the fire particles. As with
                                // Levitation, the power text is not used.
                                case AllEffectPotion.Fire:
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.FireTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PartFire.Play();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.FireTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PartFire.Play();
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            // Fire splash from slot 4 reaches own slots 4 and 3,
                                            // then facing slot 0.
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.FireTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PartFire.Play();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.FireTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PartFire.Play();
                                            }
                                        }
                                        else
                                        {
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.FireTime = int.Parse(DurationValueUI.text);
                                                    TargetMob.PartFire.Play();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.FireTime = int.Parse(DurationValueUI.text);
                                                TargetMob.PartFire.Play();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Single-target fire sets only the timer on the chosen
                                        // creature.
                                        global.CardSelectCardMob.FireTime = int.Parse(DurationValueUI.text);
                                        global.CardSelectCardMob.PartFire.Play();
                                    }
                                    break;
                                // Heal has no duration. It raises HealthValue by the power at
                                // once, capped at HealthMax, and writes HealthUI. For example, 7
                                // health with a max of 10 and power 5 gives 10, while power 2
                                // gives 9. No particles play.
                                case AllEffectPotion.Heal:
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    // The sum is compared before it is stored, so health
                                                    // never goes over HealthMax. A creature already at
                                                    // its max stays there.
                                                    if (TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text) > TargetMob.Base.HealthMax)
                                                    {
                                                        TargetMob.Base.HealthValue = TargetMob.Base.HealthMax;
                                                    }
                                                    else
                                                    {
                                                        TargetMob.Base.HealthValue = TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text);
                                                    }

                                                    TargetMob.HealthUI.text = TargetMob.Base.HealthValue.ToString();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                if (TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text) > TargetMob.Base.HealthMax)
                                                {
                                                    TargetMob.Base.HealthValue = TargetMob.Base.HealthMax;
                                                }
                                                else
                                                {
                                                    TargetMob.Base.HealthValue = TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text);
                                                }

                                                TargetMob.HealthUI.text = TargetMob.Base.HealthValue.ToString();
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            // Heal from slot 4 reaches own slots 4 and 3, then
                                            // facing slot 0.
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    if (TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text) > TargetMob.Base.HealthMax)
                                                    {
                                                        TargetMob.Base.HealthValue = TargetMob.Base.HealthMax;
                                                    }
                                                    else
                                                    {
                                                        TargetMob.Base.HealthValue = TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text);
                                                    }

                                                    TargetMob.HealthUI.text = TargetMob.Base.HealthValue.ToString();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                if (TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text) > TargetMob.Base.HealthMax)
                                                {
                                                    TargetMob.Base.HealthValue = TargetMob.Base.HealthMax;
                                                }
                                                else
                                                {
                                                    TargetMob.Base.HealthValue = TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text);
                                                }

                                                TargetMob.HealthUI.text = TargetMob.Base.HealthValue.ToString();
                                            }
                                        }
                                        else
                                        {
                                            // For a middle target, each of the three creatures is
                                            // capped against its own HealthMax.
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    if (TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text) > TargetMob.Base.HealthMax)
                                                    {
                                                        TargetMob.Base.HealthValue = TargetMob.Base.HealthMax;
                                                    }
                                                    else
                                                    {
                                                        TargetMob.Base.HealthValue = TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text);
                                                    }

                                                    TargetMob.HealthUI.text = TargetMob.Base.HealthValue.ToString();
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                if (TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text) > TargetMob.Base.HealthMax)
                                                {
                                                    TargetMob.Base.HealthValue = TargetMob.Base.HealthMax;
                                                }
                                                else
                                                {
                                                    TargetMob.Base.HealthValue = TargetMob.Base.HealthValue + int.Parse(PowerValueUI.text);
                                                }

                                                TargetMob.HealthUI.text = TargetMob.Base.HealthValue.ToString();
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Single-target heal uses the same cap and display update
                                        // on the chosen creature.
                                        if (global.CardSelectCardMob.Base.HealthValue + int.Parse(PowerValueUI.text) > global.CardSelectCardMob.Base.HealthMax)
                                        {
                                            global.CardSelectCardMob.Base.HealthValue = global.CardSelectCardMob.Base.HealthMax;
                                        }
                                        else
                                        {
                                            global.CardSelectCardMob.Base.HealthValue = global.CardSelectCardMob.Base.HealthValue + int.Parse(PowerValueUI.text);
                                        }

                                        global.CardSelectCardMob.HealthUI.text = global.CardSelectCardMob.Base.HealthValue.ToString();
                                    }
                                    break;
                                // Damage goes through each creature's ReceiverAttackTrigger rather
                                // than being subtracted here, so that method decides how the
                                // amount lands.
                                case AllEffectPotion.InstantDamage:
                                    if (SetSplahGO.activeSelf == true)
                                    {
                                        if (global.CardSelectCardMob.BoardPosition == 0)
                                        {
                                            for (int i = 0; i < 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    // The power text is passed as the amount. Each
                                                    // creature in the splash receives the full value.
                                                    TargetMob.ReceiverAttackTrigger(int.Parse(PowerValueUI.text), true);
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.ReceiverAttackTrigger(int.Parse(PowerValueUI.text), true);
                                            }
                                        }
                                        else if (global.CardSelectCardMob.BoardPosition == 4)
                                        {
                                            for (int i = 4; i > 2; i--)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.ReceiverAttackTrigger(int.Parse(PowerValueUI.text), true);
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[0] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[0]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.ReceiverAttackTrigger(int.Parse(PowerValueUI.text), true);
                                            }
                                        }
                                        else
                                        {
                                            // Middle-slot damage reaches three creatures on the
                                            // target's board plus one on the facing board, so up
                                            // to four creatures.
                                            for (int i = global.CardSelectCardMob.BoardPosition - 1; i < global.CardSelectCardMob.BoardPosition + 2; i++)
                                            {
                                                if (MyBoard.CardPlaceMob[i] != null)
                                                {
                                                    var SomeMobDraw = MyBoard.CardPlaceMob[i]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                    TargetMob.ReceiverAttackTrigger(int.Parse(PowerValueUI.text), true);
                                                }
                                            }
                                            //Enemy
                                            if (MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition] != null)
                                            {
                                                var SomeMobDraw = MyBoard.EnemyBoard.CardPlaceMob[4 - global.CardSelectCardMob.BoardPosition]; var TargetMob = SomeMobDraw.GetComponent<CardMob>();
                                                TargetMob.ReceiverAttackTrigger(int.Parse(PowerValueUI.text), true);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Without splash, only the chosen creature takes the
                                        // damage.
                                        global.CardSelectCardMob.ReceiverAttackTrigger(int.Parse(PowerValueUI.text), true);
                                    }
                                    // After the switch, the chosen creature's marker is hidden and
                                    // its UpdateEffects runs. In the single-target paths, that is
                                    // the only refresh the creature gets.
                                    break;
                            }
                            //Deselect
                            global.CardSelectCardMob.IsSelectedGameObject.SetActive(false);
                            //Update Value
                            global.CardSelectCardMob.UpdateEffects();
                        }
                        //Target player
                        else
                        {
                            // Player target: the effect goes to global.DeckSelect. Timers and
                            // powers are stored the same way as on creatures. Levitation and
                            // Strenght have no case here, so for them only the cost is paid.
                            switch (Base.EffectPotion)
                            {
                                case AllEffectPotion.Regeneration:
                                    global.DeckSelect.RegenerationTime = int.Parse(DurationValueUI.text);
                                    global.DeckSelect.RegenerationPower = int.Parse(PowerValueUI.text);
                                    global.DeckSelect.PartRegeneration.Play();
                                    break;
                                case AllEffectPotion.Resistance:
                                    global.DeckSelect.ResistanceTime = int.Parse(DurationValueUI.text);
                                    global.DeckSelect.ResistancePower = int.Parse(PowerValueUI.text);
                                    global.DeckSelect.PartResistance.Play();
                                    break;
                                case AllEffectPotion.Poison:
                                    global.DeckSelect.PoisonTime = int.Parse(DurationValueUI.text);
                                    global.DeckSelect.PoisonPower = int.Parse(PowerValueUI.text);
                                    global.DeckSelect.PartPoison.Play();
                                    break;
                                case AllEffectPotion.InstantDamage:
                                    // Damage stops health at 0. For example, 3 health and power 5
                                    // gives 0 instead of -2.
                                    if (global.DeckSelect.Health - int.Parse(PowerValueUI.text) < 0)
                                    {
                                        global.DeckSelect.Health = 0;
                                    }
                                    else
                                    {
                                        global.DeckSelect.Health = global.DeckSelect.Health - int.Parse(PowerValueUI.text);
                                    }
                                    break;
                                case AllEffectPotion.Fire:
                                    global.DeckSelect.FireTime = int.Parse(DurationValueUI.text);
                                    global.DeckSelect.PartFire.Play();
                                    break;
                                case AllEffectPotion.Heal:
                                    // Player health is capped at 20 here. For example, 18 plus 4
                                    // gives 20.
                                    if (global.DeckSelect.Health + int.Parse(PowerValueUI.text) > 20)
                                    {
                                        global.DeckSelect.Health = 20;
                                    }
                                    else
                                    {
                                        global.DeckSelect.Health = global.DeckSelect.Health + int.Parse(PowerValueUI.text);
                                    }
                                    break;
                            }

                            // Runs after every player effect, including the ones that only set
                            // timers.
                            global.DeckSelect.ActuHealth();
                        }

                        // Cleanup after resolution, in this order: re-enable play and ending the
                        // turn, clear the shared selection, take the card out of the hand list,
                        // destroy it, then call UpdateCardInHand.
                        MyDeck.CanPlayACard = true;
                        MyManager.canEndTurn = true;
                        //Deselect
                        global.CardDeselect();
                        // Runs after CardDeselect, matching the pair of calls used when a
                        // selection starts.
                        global.CardSelectRemove();
                        //Remove from deck
                        //carte places
                        MyDeck.CardInHand.Remove(this.gameObject.transform);
                        // Unity destroys the object at the end of the frame, so the lines after
                        // this still run. By the time UpdateCardInHand runs, the hand list no
                        // longer holds this transform.
                        Destroy(this.gameObject);
                        MyDeck.UpdateCardInHand();
                        // Clears the player target, so a later player-target potion needs a new
                        // global.DeckSelect.
                        global.DeckSelect = null;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Registers this card as the current global selection and shows its marker. CardSelectRemove
    /// is called first, and DeselectCard later resets the type code to 0.
    /// </summary>
    public void SelectForglobal()
    {
        global.CardSelectRemove();
        // Type code stored next to CardSelectCardSpellPotion; other code reading the shared
        // selection sees both.
        global.CardSelectType = 4;
        global.CardSelectCardSpellPotion = this;
        global.CardSelectGameObject = this.gameObject;
        IsSelectedGameObject.SetActive(true);
    }
    /// <summary>
    /// Hand cards rise only while play is allowed, and DisplayStage 1 drives the move. Collection
    /// cards instead fill the shared hover panel.
    /// </summary>
    public void HoverMouseEnter()
    {
        if (this.CompareTag("CardInHand"))
        {
            if (MyDeck.CanPlayACard == true)
            {
                //Display Hover
                DisplayStage = 1;
                //Move toward middle if is in hand
                if (OwnerCard == 1)
                {
                    // The hover target is the rest pose lifted 1 in y and shifted 1 in z: +z for
                    // OwnerCard 1, -z otherwise. A player card resting at (2, 0, -6) rises toward
                    // (2, 1, -5).
                    FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1f, LastPosition.z + 1f); //0 = Pioche
                }
                else
                {
                    FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1f, LastPosition.z - 1f); //0 = Pioche
                }

                ShowDescription();
            }
        }
        // This check is separate from the one above, so a card carrying CardPossession fills the
        // panel whatever the deck state.
        if (this.CompareTag("CardPossession"))
        {
            TitreHover.text = Base.NameText;
            DescriptionHover.text = Base.Description;
        }
    }
    /// <summary>
    /// For hand cards, leaving the card switches to stage 2, back to LastPosition, and blanks the
    /// texts. While play is blocked, the card keeps its current stage and text.
    /// </summary>
    public void HoverMouseExit()
    {
        if (this.CompareTag("CardInHand"))
        {
            if (MyDeck.CanPlayACard == true)
            {
                //Replace
                DisplayStage = 2;
                HideDescription();
            }
        }
        if (this.CompareTag("CardPossession"))
        {
            // The panel texts are set to null rather than to new text, which empties them when the
            // pointer leaves.
            TitreHover.text = null;
            DescriptionHover.text = null; ;
        }
    }
    /// <summary>
    /// The name and description are written to the card only on hover, and HideDescription clears
    /// them again.
    /// </summary>
    public void ShowDescription()
    {
        NameUI.text = Base.NameText;
        DescriptionUI.text = Base.Description;
    }
    public void HideDescription()
    {
        NameUI.text = "";
        DescriptionUI.text = "";
    }
    /// <summary>
    /// Each upgrade button flips its marker and recomputes all values. Pressing it twice removes
    /// the upgrade and its surcharge.
    /// </summary>
    public void AddTime()
    {
        AddTimeGO.SetActive(!AddTimeGO.activeSelf);
        UpdateValueCard();
    }
    /// <summary>
    /// Splash adds 1 to the cost but no stat. Its effect is the multi-slot pattern in SelectCard.
    /// </summary>
    public void SetSplash()
    {
        SetSplahGO.SetActive(!SetSplahGO.activeSelf);
        UpdateValueCard();
    }
    /// <summary>
    /// Power upgrade: +1 cost and +1 power. Start removes its button for Levitation and Fire.
    /// </summary>
    public void AddPower()
    {
        AddPowerGO.SetActive(!AddPowerGO.activeSelf);
        UpdateValueCard();
    }
    /// <summary>
    /// Rebuilds every text from Base each time, so repeated calls never stack. Each active upgrade
    /// adds 1 to the cost, time adds 1 to duration and power adds 1 to power, and changed values
    /// turn yellow. With cost 2, duration 3, power 1 and all three on, the card shows cost 5,
    /// duration 4 and power 2.
    /// </summary>
    public void UpdateValueCard()
    {
        CoutUI.text = Base.CoutValue.ToString();
        DurationValueUI.text = Base.Duration.ToString();
        PowerValueUI.text = Base.Power.ToString();
        // The cost starts black and turns yellow as soon as any upgrade is active.
        CoutUI.color = Color.black;
        if (AddTimeGO.activeSelf == true)
        {
            CoutUI.text = (int.Parse(CoutUI.text) + 1).ToString();
            DurationValueUI.text = (int.Parse(DurationValueUI.text) + 1).ToString();
            CoutUI.color = Color.yellow;
            DurationValueUI.color = Color.yellow;
        }
        else
        {
            DurationValueUI.color = Color.black;
        }
        // Splash changes only the cost. Duration and power colours are set by their own upgrade
        // branches.
        if (SetSplahGO.activeSelf == true)
        {
            CoutUI.text = (int.Parse(CoutUI.text) + 1).ToString();
            CoutUI.color = Color.yellow;
        }
        // The power colour is reset to black in the else branch, so turning the upgrade off
        // restores the plain look.
        if (AddPowerGO.activeSelf == true)
        {
            CoutUI.text = (int.Parse(CoutUI.text) + 1).ToString();
            PowerValueUI.text = (int.Parse(PowerValueUI.text) + 1).ToString();
            CoutUI.color = Color.yellow;
            PowerValueUI.color = Color.yellow;
        }
        else
        {
            PowerValueUI.color = Color.black;
        }

    }
}
