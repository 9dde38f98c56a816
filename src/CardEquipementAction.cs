/*
 * Runs one equipment card with an active ability through the shop, deck-building and match scenes,
 * choosing its behaviour from the object's tag (CardShop, CardPossession, CardInHand, CardPlace).
 * Clicks enter through SelectCard, which buys the card, adds it to a deck under construction,
 * registers it as the current selection in the static global state, or opens an enlarged
 * description. A right click reaches DeselectCard through Update. Motion is driven by
 * DisplayStage: methods and coroutines set a stage number and target poses, and FixedUpdate eases
 * the transform toward them until the stage goes back to 0. The play and end-turn flags on the
 * decks and Manager are shared: the description path locks them, and DeselectCard with
 * ReplaceCardAnimation releases them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A placer sur la carte
public class CardEquipementAction : MonoBehaviour
{
    // Equipement Scriptable Object
    public BaseEquipementAction Base;
    /// <summary>
    /// Component whose PlayPassif runs when the active button is pressed (MenuActif).
    /// </summary>
    public PassifEquipementAction Passif;
    
    //stats
    [Header("========== STATS ==========")] 
    public Text CoutUI;
    
    //Texte
    [Header("========== TEXTE ==========")] 
    public Text NameUI;
    [Space(10)]
    public Text DescriptionUI;
    
    //Visuel
    [Header("========== VISUEL ==========")] 
    public Image PictureCardUI;
    [Space(10)]    
    public Image ElementCardUI;
    [Space(10)]
    public Image TypeCardUI;
    
    // Menu sur la carte
    [Header("========== MENU ==========")]
    public bool MenuOn;
    /// <summary>
    /// Menu buttons shown when a placed card with an activatable ability is clicked. DeselectCard,
    /// MenuDescription and MenuActif hide them again.
    /// </summary>
    public GameObject ButtonDescription;
    public GameObject ButtonActif;
    /// <summary>
    /// True while the enlarged description is shown (stage 5). DeselectCard uses it to choose
    /// between snapping back to LastPosition and animating back through ReplaceCardAnimation.
    /// </summary>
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
    
    //Passif
    [Header("========== PASSIFS ==========")] 
    public bool PassifActifAvaible; // Active l'utilisation de Bouclier
    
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
    /// <summary>
    /// Particle prefab spawned when either destroy coroutine finishes.
    /// </summary>
    public GameObject PartDeath;
    
    
    //Shop
    [Header("========== SHOP ==========")] 
    public ManagerShopCreation theManagerShopCreation;
    
    //Creation
    [Header("========== CREATION ==========")] 
    public GameObject UICardInPossession;
    /// <summary>
    /// Copy count kept as text and read back with int.Parse in SelectCard, so it must hold an
    /// integer string or a FormatException is thrown.
    /// </summary>
    public Text nbCardInPossession;
    /// <summary>
    /// Filled on hover for CardPossession cards and cleared on exit.
    /// </summary>
    public Text TitreHover;
    public Text DescriptionHover;
    
    
    public void DestroyCardShopTrigger()
    {
        // Runs as a coroutine so the shrink plays out over several frames instead of at once.
        StartCoroutine(DestroyCardShop());
    }

    public IEnumerator DestroyCardShop()
    {
        // Accumulates frame time for about 0.4 s. Each frame it spins the card around its local
        // -forward axis and moves the scale 10% of the way to zero, so after n frames the scale is
        // 0.9^n of the start. For example, 24 frames at 60 fps leave about 0.08. It then spawns
        // PartDeath and destroys the card.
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
        // Every card instance calls this from its own Update on a right click, so a single right
        // click resets all cards at once. Indications are cleared on both boards because a
        // selection may have highlighted either side.
        MyBoard.IndicationOff();
        MyBoard.EnemyBoard.IndicationOff();
        IsSelectedGameObject.SetActive(false);
                
        MenuOn = false;
        ButtonDescription.SetActive(false);
        ButtonActif.SetActive(false);

        if (MenuOn)
        {
            transform.position =  new Vector3(transform.position.x, transform.position.y -0.02f, transform.position.z);
        }
        
        // Si la carte à sélectionner est sur le board mais qu'il n'y a pas rien à description, reset position
        if (!DescriptionOn && CompareTag("CardPlace"))
        {
            // A placed card lifted by the menu (+0.01 in SelectCard) snaps straight back to its
            // saved pose when no description is open.
            transform.position = LastPosition;
        }
                
        MyManager.canEndTurn = true;
        // Only the opposing deck is released here. The owner's CanPlayACard is restored by
        // ReplaceCardAnimation when a description was open.
        MyDeck.EnemyDeck.CanPlayACard = true;
        
        

        if (DescriptionOn)
        {
            // With the description open, the card animates back and both decks are released after
            // one second.
            StartCoroutine(ReplaceCardAnimation());
        }
        
        // deselectionner les objets et cartes
        global.CardSelectType = 0;
    }
    
    /// <summary>
    /// MyManager is only assigned here, so anything that uses it before Start runs sees it unset.
    /// The Shield check decides whether the active button can ever appear.
    /// </summary>
    void Start()
    {
        // Mettre les valeurs des stats de carte sur l'affichage UI
        CoutUI.text =  Base.CoutValue.ToString();

        // Charger l'illustration de la carte
        PictureCardUI.sprite = Base.PictureCard;
        ElementCardUI.sprite = Base.ElementCardSprite;
        TypeCardUI.sprite = Base.TypeCardSprite;

        //Récupérer le Manager
        MyManager = FindObjectOfType<Manager>();
        
        if (Base.EquipementAction == AllEquipementAction.Shield) {
            
            //Shield
            PassifActifAvaible = true;
        }
    }
    public void Update()
    {
        // MyDeck is null for cards outside a match (shop and possession cards), so those ignore
        // right clicks.
        if (Input.GetKeyDown(KeyCode.Mouse1) && MyDeck != null)
        {
           //Deselectionner Carte
           DeselectCard(); 
        }
    }
    /// <summary>
    /// Lerp with t = 0.2 closes 20% of the remaining gap each physics step, so the gap after n
    /// steps is 0.8^n of the start. At the default 0.02 s step, one second is 50 steps and leaves
    /// about 0.00001 of the gap.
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
                // Owner 1's viewing point sits on the -z side. It is the same point
                // DisplayDescription uses when deck 0 has the turn.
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
                // Stage 4 needs FuturPosition and FuturRotation set by the caller before
                // PlaceCardAnimation starts.
                transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
            }
            
            // Carte en description d'information au clique
            if (DisplayStage == 5)
            {
                transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
                transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
            }
            
            if (DisplayStage == 6)
            {
                transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
                transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, LastRotation, 0.2f);
            }    
        }
    }
    public void SaveTransform()
    {
        // Must be called once the card has settled in its slot or hand spot, because stages 2 and
        // 6 and the hover lift all work from this pose.
        LastPosition = transform.position;
        LastRotation = transform.eulerAngles;
    }
    
    
    public IEnumerator PlaceCardAnimation()
    {
        // Spends one second rising to the owner's viewing point and one second easing to
        // FuturPosition/FuturRotation. It then parents the card to the board (SetParent keeps the
        // world pose) and saves that pose as the new rest pose before stopping motion.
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
        // deselectionner les objets et cartes
        global.CardDeselect();
        
        // Buying needs at least 2 Money. The card shrinks away and its Base is added to the
        // possessions. The return keeps shop cards out of the match logic below.
        if (CompareTag("CardShop"))
        {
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
            // Adds a copy only if at least one is left and the deck holds fewer than 40 cards. For
            // example, a count of "1" becomes "0", after which further clicks do nothing.
            if(int.Parse(nbCardInPossession.text) > 0 && theManagerShopCreation.theCreation.nbCardInDeck < 40)
            {
                nbCardInPossession.text = (int.Parse(nbCardInPossession.text) - 1).ToString();
                theManagerShopCreation.theCreation.AddCard(Base, gameObject);                
            }
            return;
        }
        
        //DESELECTION DES CARTES
        MyBoard.IndicationOff();
        
        // Own cards can only be used on the owner's turn. The else branch handles cards of the
        // deck that is not playing.
        if (MyDeck.MyTurn == true)
        {
            
            // Si deck qui possède la carte peut jouer
            if (MyDeck.CanPlayACard)
            {
                // Select sur carte dans la main
                if (CompareTag("CardInHand") && CanBePlayedGameObject.activeSelf)
                {

                    if (global.CardSelectType == 1)
                    {
                        // If a creature card (type 1) is selected with its menu open, its buttons
                        // are hidden and it is lowered by the 0.02 it was raised, before this card
                        // takes over the selection.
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
                    
                    // Registers this card as the type 3 selection, then highlights the slots where
                    // it can be placed.
                    SelectForglobal();
                    
                    //Montre les possibilites de deplacement
                    MyBoard.IndicationEquipementOn_PlaceEquipement();
                    
                }

                // Selection pour le menu de la carte ou description ou Select Passif
                if (CompareTag("CardPlace"))
                {
                    // Si carte possede passif actif jouable
                    if (Base.CanBeActivate)
                    {
                        // The card becomes the global selection but shows its menu instead of the
                        // selection marker. The 0.01 lift is undone by MenuActif or reset by
                        // DeselectCard.
                        SelectForglobal();
                        IsSelectedGameObject.SetActive(false);
 
                        MenuOn = true;
                        ButtonDescription.SetActive(true);
                        // The active button only appears when PassifActifAvaible is set, which
                        // Start does for Shield equipment.
                        if (PassifActifAvaible) ButtonActif.SetActive(true);
                        transform.position = new Vector3(transform.position.x, transform.position.y + 0.01f, transform.position.z);
                        
                    }
                    
                    // Si une carte de sort est seleectionné
                    else if (global.CardSelectType == 5 && global.CardSelectCardSpellBasic.Base.TargetEquipement == true && global.CardSelectCardSpellBasic.Base.TargetEquipementUpgrade == false)
                    {
                        // Type 5 is a selected spell. A spell that targets equipment but not
                        // upgrades takes this card as its target and its passive plays
                        // immediately.
                        global.CardSelectCardEquipementAction = this;
                        
                        global.CardSelectCardSpellBasic.TargetPlayer = false;
                        global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                        
                    }

                    // SI pas les elements si dessus faire
                    else
                    {
                        // The fallback opens the description and blocks ending the turn and the
                        // owner's play until DeselectCard.
                        MyManager.canEndTurn = false;
                        DisplayDescription();
                        MyDeck.CanPlayACard = false;
                    }
                    
                }
                
                
            }
        }
        else // Carte appartenant a l'IA
        {
            // Selection d'une carte réservé aux spells
            if (global.CardSelectType == 5 && global.CardSelectCardSpellBasic.Base.TargetEquipementEnemy == true)
            {
                // A card of the side not playing can only be a spell target when the spell targets
                // enemy equipment. Otherwise only its description opens.
                global.CardSelectCardEquipementAction = this;
                        
                global.CardSelectCardSpellBasic.TargetPlayer = false;
                global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                            
            }
            else
            {
                MyManager.canEndTurn = false;
                DisplayDescription();
                MyDeck.EnemyDeck.CanPlayACard = false;
            }
            
        }
    }
    
    public IEnumerator ReplaceCardAnimation()
    {
        // Clears the text, returns position and rotation to the saved pose over one second (stage
        // 6), then releases both decks and stops motion.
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
        
        // The view faces whichever player has the turn. Deck 0 gets the -z point with no yaw, and
        // the other deck gets +z with a 180° yaw so the card faces that side. LastPosition is not
        // saved here, so the card later returns to the pose from the last SaveTransform.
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
        
        
        global.CardSelectType = 3;
        global.CardSelectCardEquipementAction = this;
        global.CardSelectGameObject = gameObject;
        IsSelectedGameObject.SetActive(true);
    }
    
    
    
    //DESTROYCARD

    public void DestroyCardTrigger() 
    {
        // Runs the shake as a coroutine so it can span several frames before the object is
        // destroyed.
        StartCoroutine(DestroyCard());
    }

    public IEnumerator DestroyCard()
    {
        // For about 0.4 s, each frame places the card at a random point within 0.3 of its start
        // position. It then spawns PartDeath at height 0.1 under the card and destroys it.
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


    public void MenuDescription()
    {
        // Handler for the description button. It does the same as the fallback path in SelectCard
        // and also closes the menu. The card keeps its 0.01 lift until stage 6 returns it to
        // LastPosition.
        MyManager.canEndTurn = false;
        DisplayDescription();
        MyDeck.CanPlayACard = false;
        
        MenuOn = false;
        ButtonDescription.SetActive(false);
        ButtonActif.SetActive(false);
    }

    public void MenuActif()
    {
        // Works only when the activation cost is at most the deck's GigotsTotal. Otherwise the
        // click does nothing and the menu stays open. Lowering by 0.01 undoes the lift from
        // SelectCard.
        if (Base.CostActivation <= MyDeck.GigotsTotal)
        {
        Passif.PlayPassif();
               
        MenuOn = false;
        ButtonDescription.SetActive(false);
        ButtonActif.SetActive(false);
                
        transform.position =  new Vector3(transform.position.x, transform.position.y -0.01f, transform.position.z);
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
            // A hand card lifts 1 up and 1 toward the middle of the board. For example, owner 1 at
            // LastPosition (2, 0, -4) targets (2, 1, -3), and owner 2 moves -1 in z instead.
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
            // Stage 2 eases the card back to LastPosition. Like the lift, it only happens while
            // the deck can play.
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
        // Empty strings here and null in ReplaceCardAnimation both leave a UI Text showing
        // nothing.
        NameUI.text = "";
        DescriptionUI.text = "";
    }
    #endregion
}
