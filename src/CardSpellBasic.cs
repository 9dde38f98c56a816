/*
 * Drives one spell card's display and behaviour in the shop, in the card collection and during a
 * match, choosing each behaviour by the GameObject's tag. Start fills the texts and sprites from
 * Base and looks up the Manager. FixedUpdate then eases the transform toward a target picked by
 * DisplayStage, which the hover handlers, ChoiceActif and ReplaceCardAnimation set. SelectCard
 * routes clicks: a shop card is added to the possessions and shrunk away, a possessed card goes
 * into the deck being built, and a playable hand card becomes the global selection and lights its
 * valid targets on both boards. A right click runs DeselectCard, which undoes that selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CardSpellBasic : MonoBehaviour
{
    public BaseSpellBasic Base;
    public PassifSpellBasic Passifs;

    #region STATS
    [Header("========== STATS ==========")]
    public Text CoutUI;

    [Space(10)]
    public Text PowerValueUI;
    #endregion

    #region TEXTE
    [Header("========== TEXTE ==========")]
    public Text NameUI;

    [Space(10)]
    public Text DescriptionUI;
    #endregion

    #region VISUEL
    [Header("========== VISUEL ==========")]
    public Image PictureCardUI;

    [Space(10)]
    public Image ElementCardUI;

    [Space(10)]
    public Image TypeCardUI;
    #endregion

    #region AUTRE
    [Header("========== AUTRE ==========")]

    [Space(10)]
    public GameObject IsSelectedGameObject;

    [Space(10)]
    public GameObject CanBePlayedGameObject;

    [Space(10)]
    public Vector3 LastPosition;
    public Vector3 FuturPosition;

    [Space(5)]
    public Vector3 LastRotation;
    public Vector3 FuturRotation;

    [Space(10)]
    public int DisplayStage;

    [Space(10)]
    public Manager MyManager;

    [Space(10)]
    public bool TargetPlayer;
    #endregion

    #region CHOICE
    [Header("========== CHOICE ==========")]
    public GameObject SelfCard;

    [Space(10)]
    public GameObject Choix1Card;
    public Text Choix1Text;
    public Image Choix1Sprite;


    [Space(10)]
    public GameObject Choix2Card;
    public Text Choix2Text;
    public Image Choix2Sprite;

    #endregion

    #region OWNER
    [Header("========== OWNER ==========")]
    public Deck MyDeck;
    public Board MyBoard;

    [Space(10)]
    public int OwnerCard;
    public int BoardPosition;

    #endregion

    #region EFFECT
    [Header("========== EFFECT ==========")]
    public ParticleSystem PartDeath;
    #endregion

    #region SHOP
    [Header("========== SHOP ==========")]
    public ManagerShopCreation theManagerShopCreation;
    #endregion

    #region CREATION
    [Header("========== CREATION ==========")]
    public GameObject UICardInPossession;
    public Text nbCardInPossession;
    public Text TitreHover;
    public Text DescriptionHover;
    #endregion


    #region PASSIFS

    #region GENERAL
        /// <summary>
        /// Spawns a copy of Base.ObjectSpell at position with no rotation. Only when the copy's
        /// ObjectSpell has ShouldMoveFoward set is it turned to face target and given speed;
        /// otherwise target and speed are ignored.
        /// </summary>
        public void ObjecSpellSummon(Vector3 position, Transform target = null, float speed = 0)
        {
            GameObject GameObjectSpellCopy = Instantiate(Base.ObjectSpell, position, Quaternion.Euler(0, 0, 0)) as GameObject;

            if(GameObjectSpellCopy.GetComponent<ObjectSpell>().ShouldMoveFoward)
            {
                GameObjectSpellCopy.transform.LookAt(target);
                GameObjectSpellCopy.GetComponent<ObjectSpell>().Speed = speed;
            }
        }
    #endregion




    #region Shop Passif
    public void DestroyCardShopTrigger()
    {
        StartCoroutine(DestroyCardShop());
    }
    /// <summary>
    /// Spins the card and shrinks it for about 0.4 seconds, then spawns the PartDeath effect at its
    /// place and destroys the card object.
    /// </summary>
    public IEnumerator DestroyCardShop()
    {
        Vector3 Pos = transform.position;
       
        float elapsedTime = 0f;

       
        while (elapsedTime < .40f)
        {
            elapsedTime += Time.deltaTime;

            transform.RotateAroundLocal(-Vector3.forward, 20f * Time.deltaTime);
            // Each frame the scale moves 10% of the remaining way to zero, so after 10 frames it
            // is about 0.9^10 ≈ 0.35 of its start.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0, 0, 0), 0.1f);
            yield return null;
        }



        if (elapsedTime > .40f)
        {
            Instantiate(PartDeath,transform.position, transform.rotation); 
            Destroy(gameObject);
        }
    }

    #endregion

    #region fonction general de selection
    /// <summary>
    /// Clears the target highlights on both boards, hides the selection marker and lets the turn be
    /// ended again. It also resets the global selection type to 0.
    /// </summary>
    public void DeselectCard()
    {
        MyBoard.IndicationOff();
        MyBoard.EnemyBoard.IndicationOff();

        IsSelectedGameObject.SetActive(false);

        MyManager.canEndTurn = true;

        // The flag set here belongs to MyDeck.EnemyDeck, the opposing deck, not to MyDeck.
        MyDeck.EnemyDeck.CanPlayACard = true;

        global.CardSelectType = 0;
    }
    #endregion

    #endregion



    #region 7 - START FONCTION
    /// <summary>
    /// Copies cost, power and artwork from Base into the UI. Choice cards reuse the main picture on
    /// both choice faces.
    /// </summary>
    private void Start()
    {
        CoutUI.text = Base.CoutValue.ToString();
        PowerValueUI.text = Base.Power.ToString();

        #region graphic
        PictureCardUI.sprite = Base.PictureCard;
        ElementCardUI.sprite = Base.ElementCardSprite;
        TypeCardUI.sprite = Base.TypeCardSprite;

        if (Base.CardWithChoice == true)
        {
            Choix1Sprite.sprite = Base.PictureCard;
            Choix2Sprite.sprite = Base.PictureCard;

            Choix1Text.text = Base.PassifActifText_Choix1;
            Choix2Text.text = Base.PassifActifText_Choix2;
        }
        #endregion

        // Runs last and replaces any Manager assigned in the inspector with the one found in the
        // scene.
        MyManager = FindObjectOfType<Manager>();
    }
    #endregion

    #region 8 - UPDATE FONCTION
    public void Update()
    {

        // Only cards with a MyDeck react to the right click, so shop and collection cards ignore
        // it. Each such card in the scene calls DeselectCard on the same press.
        if (Input.GetKeyDown(KeyCode.Mouse1) && MyDeck != null)
        {
            DeselectCard();
        }

    }
    #endregion

    #region FIXED UPDATE

    /// <summary>
    /// Each physics step covers 20% of the remaining distance, so a card 1 unit away is 0.8, then
    /// 0.64 away. Stage 0, stage 6, and stage 3 with an owner other than 1 or 2 leave the transform
    /// untouched.
    /// </summary>
    public void FixedUpdate()
    {
        if (DisplayStage == 0)
        {
            // rien
        }
        else if (DisplayStage == 1)  // le carte est survoler
        {
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
        }
        else if (DisplayStage == 2)  // deviens la carte
        {
            transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
        }
        else if (DisplayStage == 3 && OwnerCard == 1)  // utiliser la carte
        {
            // Stage 3 sends the card to a fixed play spot on its owner's side: z = -5.25 for owner
            // 1 and +5.25 for owner 2.
            transform.position = Vector3.Lerp(transform.position, new Vector3(0, 5.5f, -5.25f), 0.2f);
        }
        else if (DisplayStage == 3 && OwnerCard == 2)  // utiliser la carte
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(0, 5.5f, 5.25f), 0.2f);
        }
        else if (DisplayStage == 4)  // le tour se fini est la carte va au centre du terrain
        {
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
        }

    }

    #endregion

    #region ANIMATION
   /// <summary>
   /// Stage 6 matches no branch in FixedUpdate, so the card holds still for one second before going
   /// back to stage 0.
   /// </summary>
   public IEnumerator ReplaceCardAnimation()
    {
        DisplayStage = 6;

        yield return new WaitForSeconds(1);

        DisplayStage = 0;
    }

    #endregion

    #region ABILITIES

    #region ACTIF CHOICE
    public void ChoiceActifTrigger()
    {
        StartCoroutine(ChoiceActif());
    }
    /// <summary>
    /// Blocks further plays from this deck and moves the card to the play spot. After half a second
    /// it swaps the card face for the two choice cards.
    /// </summary>
    public IEnumerator ChoiceActif()
    {
        MyDeck.CanPlayACard = false;

        DisplayStage = 3;

        yield return new WaitForSeconds(0.5f);

        SelfCard.SetActive(false);

        Choix1Card.SetActive(true);
        Choix2Card.SetActive(true);
    }
    /// <summary>
    /// Forwards the chosen option index to Passifs.PlayPassifChoix.
    /// </summary>
    public void ChoixPassif(int choix)
    {
        Passifs.PlayPassifChoix(choix);
    }

    #endregion

    #endregion


    #region FONCTION

    #region PLACE POSITION CARD

    /// <summary>
    /// Records the current pose as the rest pose. Hover offsets from it, and stage 2 returns to it.
    /// Until this is called, LastPosition is the zero vector, so stage 2 would pull the card toward
    /// the origin.
    /// </summary>
    public void SaveTransform()
    {
        LastPosition = transform.position;
        LastRotation = transform.eulerAngles;
    }
    #endregion

    #region PRESS CARD

    public void SelectCard()
    {
        // Clears any earlier selection before this click is handled.
        global.CardDeselect();

        if (CompareTag("CardShop"))
        {
            // Requires at least 2 money. No money is deducted in this method.
            if (global.Money >= 2)
            {
                DestroyCardShopTrigger();

                theManagerShopCreation.theCardInPossessions.AddCard(Base);

            }
        }
        else if (CompareTag("CardPossession"))
        {
            // The count of owned copies is kept only as the text of nbCardInPossession, so it is
            // parsed, decremented and written back. The deck being built is capped at 40 cards.
            if (int.Parse(nbCardInPossession.text) > 0 && theManagerShopCreation.theCreation.nbCardInDeck < 40)
            {
                nbCardInPossession.text = (int.Parse(nbCardInPossession.text) - 1).ToString();
                theManagerShopCreation.theCreation.AddCard(Base, gameObject);
            }
        }
        else if (MyDeck.MyTurn == true && MyDeck.CanPlayACard == true && CompareTag("CardInHand") && CanBePlayedGameObject.activeSelf == true)
        {
            // Only this side's highlights are cleared here before new ones are lit.
            MyBoard.IndicationOff();

            #region Selection Card

            SelectForglobal();

            // Each target flag lights its highlights independently, so one spell can mark several
            // target kinds on both boards at once.
            if (Base.TargetPlayer)              { MyBoard.IndicationPlayerOn(); }
            if (Base.TargetPlayerEnemy)         { MyBoard.EnemyBoard.IndicationPlayerOn(); }

            if (Base.TargetMob)                 { MyBoard.IndicationMobOn_TargetMob(); }
            if (Base.TargetMobEnemy)            { MyBoard.EnemyBoard.IndicationMobOn_TargetMob(); }

            if (Base.TargetEquipement)          { MyBoard.IndicationEquipementOn_TargetEquipement(); }
            if (Base.TargetEquipementUpgrade)   { MyBoard.IndicationEquipementOn_TargetUpgrade(); }
            if (Base.TargetEquipementEnemy)     { MyBoard.EnemyBoard.IndicationEquipementOn_TargetEquipement(); }

            if (Base.TargetTerrain)             { MyBoard.IndicationTerrainOn(); }
            if (Base.TargetTerrainEnemy)        { MyBoard.EnemyBoard.IndicationTerrainOn(); }



            #endregion

        }
    }

    public void SelectForglobal()
    {
        global.CardSelectRemove();
        // Type 5 marks the selection as a spell card, and the card itself and its GameObject are
        // stored alongside it.
        global.CardSelectType = 5;
        global.CardSelectCardSpellBasic = this;
        global.CardSelectGameObject = gameObject;

        IsSelectedGameObject.SetActive(true);
    }

    #endregion

    #region MOUSE INTERACTION
    public void HoverMouseEnter()
    {
        // Hovering only works for hand cards, and only while the deck allows plays, so cards stay
        // put while a play is in progress.
        if (CompareTag("CardInHand") && MyDeck.CanPlayACard)
        {
            DisplayStage = 1;

            if (OwnerCard == 1)
            {
                // The lift is 1 up and 1 toward the board centre for the owner's side. For
                // example, owner 1 at (0, 0, -4) rises to (0, 1, -3), while owner 2 moves toward
                // -z.
                FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1f, LastPosition.z + 1);
            }
            else
            {
                FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1f, LastPosition.z - 1);
            }

            ShowDescription();
        }
        // Collection cards show their name and description in the shared hover panel instead of on
        // the card.
        if (CompareTag("CardPossession"))
        {
            TitreHover.text = Base.NameText;
            DescriptionHover.text = Base.Description;
        }


    }
    public void HoverMouseExit()
    {
        if (CompareTag("CardInHand") && MyDeck.CanPlayACard)
        {
            // Stage 2 eases the card back to LastPosition, and its own name and description are
            // cleared.
            DisplayStage = 2;

            HideDescription();
        }

        if (CompareTag("CardPossession"))
        {
            // Clears the shared panel only for this tag, so leaving a hand card does not touch it.
            TitreHover.text = null;
            DescriptionHover.text = null;
        }

    }
    #endregion

    #region TEXT DESCRIPTION
    public void ShowDescription()
    {
        NameUI.text = Base.NameText;
        DescriptionUI.text = Base.Description;

    }
    /// <summary>
    /// Empties the card's own name and description fields; the values stay in Base for the next
    /// ShowDescription.
    /// </summary>
    public void HideDescription()
    {
        NameUI.text = "";
        DescriptionUI.text = "";
    }

    #endregion

    #endregion
}
