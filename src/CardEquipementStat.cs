/*
 * Runs one stat-equipment card (a card carrying a stat icon and value) through shop, deck building
 * and the match, using the same tag routing, DisplayStage motion and destroy animations as the
 * equipment-action card. It registers as selection type 2 and has no menu or active ability, so a
 * click on a placed card either feeds a selected spell or opens the description. SelectCard keeps
 * the current global selection while a spell (type 5) is selected, so the spell stays pending
 * until it reaches its target. When an enemy card's description opens, the stat block is also
 * moved to a fixed local pose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


// A placer sur la carte
public class CardEquipementStat : MonoBehaviour
{
    // Scriptable Object qui defini les caractéristiques de l'equipement
    public BaseEquipementStats Base;
    
    //stats
    [Header("========== STATS ==========")] 
    public Text CoutUI;
    
    /// <summary>
    /// Shows Base.StatValue as text.
    /// </summary>
    [Space(10)]
    public Text StatsValueUI;
    
    //Texte
    [Header("========== TEXTE ==========")] 
    public Text NameUI;
    [Space(10)]
    public Text DescriptionUI;
    
    //Visuel
    [Header("========== VISUEL ==========")] 
    public Image PictureCardUI;
    [Space(10)]
    public Image  ElementCardUI;
    [Space(10)]
    public Image  TypeCardUI;
    [Space(10)]
    public Transform StatsUI;
    [Space(10)]
    public Image SpriteStat;
    
    // Menu sur la carte
    [Header("========== Description ==========")]
    public bool DescriptionOn;
    
    //autre
    [Header("========== AUTRE ==========")] 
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

    
    // Appartenance
    [Header("========== OWNER ==========")] 
    public Deck MyDeck;
    public Board MyBoard;
    [Space(10)]
    public int OwnerCard;
    public int BoardPosition;
 
    // Effet visuel
    [Header("========== EFFECTS ==========")] 
    public Shake AnimationDeath;
    public GameObject PartDeath;
    
    
    //Shop
    [Header("========== SHOP ==========")] 
    public ManagerShopCreation theManagerShopCreation;
    
    
    //Creation
    [Header("========== CREATION ==========")] 
    public GameObject UICardInPossession;
    public Text nbCardInPossession;
    public Text TitreHover;
    public Text DescriptionHover;

    
    
    //DESTROYCARD

    public void DestroyCardShopTrigger() 
    {
        StartCoroutine(DestroyCardShop());
    }

    public IEnumerator DestroyCardShop()
    {
        // For about 0.4 s, spins the card and moves its scale 10% toward zero each frame (0.9^n
        // after n frames), then spawns PartDeath and destroys the card.
        Vector3 startPosition = transform.position; 
        float elapsedTime = 0f;

        while (elapsedTime < .4f)
        {
            elapsedTime += Time.deltaTime;  
            transform.RotateAroundLocal(-Vector3.forward, 20*Time.deltaTime);
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0,0,0) , 0.1f);
            // Attendre jusqu'à la prochaine frame
            yield return null;
        }

        if (elapsedTime > .4f)
        {
            Instantiate(PartDeath, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    
    
    public void DeselectCard()
    {
        // desactive des variable
        MyBoard.IndicationOff();
        MyBoard.EnemyBoard.IndicationOff();
        IsSelectedGameObject.SetActive(false);

        
        // Si la carte à sélectionner est sur le board mais qu'il n'y a pas rien à description, reset position
        if (!DescriptionOn && CompareTag("CardPlace"))
        {
            // With no description open, a placed card snaps straight back to its saved pose.
            transform.position = LastPosition;
        }
                
        //Deselectionner Carte
        MyManager.canEndTurn = true;
        MyDeck.EnemyDeck.CanPlayACard = true;
        
        if (DescriptionOn)
        {
            // The open description animates back over one second. Both decks are released only
            // when it finishes.
            StartCoroutine(ReplaceCardAnimation());
        }
        
        // deselectionner les objets et cartes
        global.CardSelectType = 0;
    }
    
    void Start()
    {
        //Base skill
        SpriteStat.sprite = Base.IconeStat;
        
        // Mettre les valeurs des stats de carte sur l'affichage UI
        CoutUI.text =  Base.CoutValue.ToString();
        StatsValueUI.text = Base.StatValue.ToString();

        // Charger l'illustration de la carte
        PictureCardUI.sprite = Base.PictureCard;
        ElementCardUI.sprite = Base.ElementCardSprite;
        TypeCardUI.sprite = Base.TypeCardSprite;


        //Récupérer le Manager
        MyManager = FindObjectOfType<Manager>();
    }
    public void Update()
    {
        // MyDeck is null outside a match, so shop and possession cards ignore right clicks.
        if (Input.GetKeyDown(KeyCode.Mouse1) && MyDeck != null)
        {
           //Deselectionner Carte
           DeselectCard(); 
        }
    }
    /// <summary>
    /// Each physics step moves 20% of the remaining gap toward the stage's target, so the gap after
    /// n steps is 0.8^n.
    /// </summary>
    private void FixedUpdate()
    {
        // Mouvement Visuel
        if (DisplayStage != 0)
        {
            //Montée Carte dans la main
            if (DisplayStage == 1)
            {
                transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            }
            
            //descente Carte dans la main
            if (DisplayStage == 2)
            {
                transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
            }
            
            // Monté Carte sur le board
            if (DisplayStage == 3 && OwnerCard == 1)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(0, 5.5f, - 5.25f), 0.2f);
            }
            
            if (DisplayStage == 3 && OwnerCard == 2)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(0, 5.5f, 5.25f), 0.2f);
            }
            
            // Carte monté a cout maximum
            if (DisplayStage == 4)
            {
                transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
                transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
            }
            
            // Carte en description d'information au clique
            if (DisplayStage == 5)
            {
                transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
                transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
            }
            
            if (DisplayStage ==6)
            {
                transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
                transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, LastRotation, 0.2f);
            }    
        }
    }
    public void SaveTransform()
    {
        // Call once the card has settled. Stages 2 and 6 and the hover lift return to this pose.
        LastPosition = transform.position;
        LastRotation = transform.eulerAngles;
    }
    
    
    public IEnumerator PlaceCardAnimation()
    {
        // Rises to the owner's point for one second, then eases to FuturPosition/FuturRotation for
        // one second (set by the caller). It then joins the board's hierarchy keeping its world
        // pose, saves that pose and stops moving.
        DisplayStage = 3;
        yield return new WaitForSeconds(1);
        DisplayStage = 4;
        yield return new WaitForSeconds(1);
        transform.SetParent(MyBoard.transform);
        
        SaveTransform();
        DisplayStage = 0;
    }

    public void SelectCard()
    {
        // A pending spell selection is kept so that this click can serve as its target. Every
        // other selection is cleared first.
        if (global.CardSelectType != 5)
        {
            //DESELECTION DES CARTES
            global.CardDeselect();
        }
        
        
        if (CompareTag("CardShop"))
        {
            // Buying needs at least 2 Money. The return keeps shop cards away from the match
            // logic.
            if(global.Money >= 2)
            {
                DestroyCardShopTrigger();
            
                theManagerShopCreation.theCardInPossessions.AddCard(Base);   
            }
            return;
        }
        //AJOUT CARTE CREATION
        if (CompareTag("CardPossession"))
        {
            // Needs a remaining copy and fewer than 40 cards in the deck. For example, a count of
            // "2" becomes "1".
            if(int.Parse(nbCardInPossession.text) > 0 && theManagerShopCreation.theCreation.nbCardInDeck < 40)
            {
                nbCardInPossession.text = (int.Parse(nbCardInPossession.text) - 1).ToString();
                theManagerShopCreation.theCreation.AddCard(Base, gameObject);                
            }
            return;
        }
        
        // Board highlights are cleared on every match click before the new action decides what to
        // show.
        MyBoard.IndicationOff();
        
        if (MyDeck.MyTurn == true)
        {
            // Si deck qui possède la carte peut jouer
            if (MyDeck.CanPlayACard)
            {
                // Select sur carte dans la main
                if (CompareTag("CardInHand") && CanBePlayedGameObject.activeSelf)
                {

                    // Closes the menu and attack marker of a selected creature card (type 1) and
                    // lowers it by its 0.02 lift before this card is selected.
                    if (global.CardSelectType == 1)
                    {
                        if (global.CardSelectCardMob.MenuOn)
                        {
                            global.CardSelectCardMob.MenuOn = false;
                            global.CardSelectCardMob.ButtonDescription.SetActive(false);
                            global.CardSelectCardMob.ButtonAttack.SetActive(false);
                            if (global.CardSelectCardMob.Base.isActif)
                            {
                                global.CardSelectCardMob.ButtonActif.SetActive(false);
                            }

                            global.CardSelectCardMob.transform.position = new Vector3(
                                global.CardSelectCardMob.transform.position.x,
                                global.CardSelectCardMob.transform.position.y - 0.02f,
                                global.CardSelectCardMob.transform.position.z);
                        }

                        if (global.CardSelectCardMob.IsAttackingGameObject.activeSelf)
                        {
                            global.CardSelectCardMob.IsAttackingGameObject.SetActive(false);
                        }
                    }
                    
                    // Registers as the type 2 selection and highlights the slots where the card
                    // can be placed.
                    SelectForglobal();
                    
                    //Montre les possibilites de deplacement
                    MyBoard.IndicationEquipementOn_PlaceEquipement();

                }

                // Selection pour le menu de la carte ou description ou Select Passif
                if (CompareTag("CardPlace"))
                {
                    // Si une carte de sort est seleectionné
                    if (global.CardSelectType == 5)
                    {
                        // && binds tighter than ||, so this reads TargetEquipement or
                        // (TargetEquipementUpgrade and CanBeUpgrade). For example, an upgrade
                        // spell on a card whose CanBeUpgrade is false fails here and falls through
                        // to the description.
                        if (global.CardSelectCardSpellBasic.Base.TargetEquipement == true || global.CardSelectCardSpellBasic.Base.TargetEquipementUpgrade == true && Base.CanBeUpgrade == true)
                        {
                            global.CardSelectCardEquipementStat = this;
                        
                        
                            global.CardSelectCardSpellBasic.TargetPlayer = false;
                            global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                            // Returning skips the description code below, so a card used as a
                            // spell target does not also open its description.
                            return;
                        }
                    }
                    
                    
                        // Reached when no spell is selected or the spell cannot use this card.
                        // Both decks are blocked until DeselectCard.
                        MyManager.canEndTurn = false;
                        DisplayDescription();
                        MyDeck.CanPlayACard = false;
                        MyDeck.EnemyDeck.CanPlayACard = false;
                }
                
                
            }
        }
        else // Carte appartenant a l'IA
        {
            // Selection d'une carte réservé aux spells
            if (global.CardSelectType == 5 && global.CardSelectCardSpellBasic.Base.TargetEquipementEnemy == true)
            {
                // Accepts spells that are not upgrades, or upgrade spells when this card can be
                // upgraded. An upgrade spell on a card that cannot be upgraded does nothing at
                // all, because the description branch belongs to the outer condition.
                if (!global.CardSelectCardSpellBasic.Base.CardUpgrade || global.CardSelectCardSpellBasic.Base.CardUpgrade == true && Base.CanBeUpgrade == true)
                {
                    global.CardSelectCardEquipementStat = this;
                    
                    
                    global.CardSelectCardSpellBasic.TargetPlayer = false;
                    global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                    return;
                }
            }
            else
            {
                MyManager.canEndTurn = false;
                DisplayDescription();
                MyDeck.EnemyDeck.CanPlayACard = false;
                // For an enemy card's description, the stat block is placed at local (0, -0.75, 0)
                // with no rotation.
                StatsUI.transform.localPosition = new Vector3(0, -0.75f, 0);
                StatsUI.transform.localEulerAngles = new Vector3(0, 0, 0);
                
            }
            
        }
    }

    public IEnumerator ReplaceCardAnimation()
    {
        // Clears the text, runs stage 6 back to the saved pose for one second, then releases both
        // decks and stops motion.
        NameUI.text = null;
        DescriptionUI.text = null;
        
        DisplayStage = 6;
        DescriptionOn = false;
        yield return new WaitForSeconds(1);
        MyDeck.CanPlayACard = true;
        MyDeck.EnemyDeck.CanPlayACard = true;
        DisplayStage = 0;
    }

    public void DisplayDescription()
    {
        NameUI.text = Base.NameText;
        DescriptionUI.text = Base.Description;
        MyDeck.CanPlayACard = false;
        
        // Faces whichever player has the turn: -z with no yaw for deck 0, and +z with a 180° yaw
        // otherwise.
        if (MyManager.Decks[0].MyTurn)
        {
            FuturPosition = new Vector3(0, 5.5f, -5.25f);
            FuturRotation = new Vector3(60, 0, 0);
        }
        else
        {
            FuturPosition = new Vector3(0, 5.5f, 5.25f);
            FuturRotation = new Vector3(60, 180, 0);    
        }
        DescriptionOn = true;
        DisplayStage = 5;
    }
    
    
    
    
    public void SelectForglobal()
    {
        // deselectionner les objets et cartes
        global.CardSelectRemove();
        
        
        global.CardSelectType = 2;
        global.CardSelectCardEquipementStat = this;
        global.CardSelectGameObject = gameObject;
        IsSelectedGameObject.SetActive(true);
    }

    
    //DESTROYCARD

    public void DestroyCardTrigger() 
    {
        StartCoroutine(DestroyCard());
    }

    public IEnumerator DestroyCard()
    {
        // For about 0.4 s, shakes the card within 0.3 of its start position each frame, then
        // spawns PartDeath at height 0.1 and destroys the card.
        Vector3 startPosition = transform.position; 
        float elapsedTime = 0f;

        while (elapsedTime < .4f)
        {
            elapsedTime += Time.deltaTime;  
            transform.position = startPosition + UnityEngine.Random.insideUnitSphere * .3f;
            
            // Attendre jusqu'à la prochaine frame
            yield return null;
        }

        if (elapsedTime > .4f)
        {
            Instantiate(PartDeath, new Vector3(transform.position.x, 0.1f, transform.position.z), transform.rotation);
            Destroy(gameObject);
        }
        
    }
    
    #region Hover

    public void HoverMouseEnter()
    {
        //Hover main joueur
        if (CompareTag("CardInHand") && MyDeck.CanPlayACard)
        {
            DisplayStage = 1;
            if (OwnerCard == 1)
            {
            FuturPosition = new Vector3(LastPosition.x, LastPosition.y+1 , LastPosition.z+1);   
            }
            else
            {
            FuturPosition = new Vector3(LastPosition.x, LastPosition.y +1  , LastPosition.z-1);      
            }  
            ShowDescription();
        }
        
        //Hover possession
        if (CompareTag("CardPossession"))
        {
            TitreHover.text = Base.NameText;
            DescriptionHover.text = Base.Description;    
        }
        
    }
    
    public void HoverMouseExit()
    {
        //Hover main joueur
        if (CompareTag("CardInHand") && MyDeck.CanPlayACard)
        {
            // Eases the card back to LastPosition, again only while the deck can play.
            DisplayStage = 2;
            HideDescription();
        }
        
        //Hover possession
        if (CompareTag("CardPossession"))
        {
            TitreHover.text = null;
            DescriptionHover.text = null;    
        }
        
    }
    
    
    public void ShowDescription()
    {
        NameUI.text = Base.NameText;
        DescriptionUI.text = Base.Description;
    }    
    
    public void HideDescription()
    {
        // Empty strings blank the text the same way null does in ReplaceCardAnimation.
        NameUI.text = "";
        DescriptionUI.text = "";
    }
    #endregion
}
