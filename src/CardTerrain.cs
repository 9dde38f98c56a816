/*
 * Drives one terrain card through shop, collection, hand and board. Inspector text and image
 * fields are filled from Base, and clicks and hovers route by the object's tag. DisplayStage picks
 * which target FixedUpdate eases the card toward, and the coroutines step it through stages over
 * time. Selection is shared with other cards through the static global fields, and play is locked
 * and unlocked through the decks' CanPlayACard flags and the manager's canEndTurn.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CardTerrain : MonoBehaviour
{
    public BaseTerrain Base;

    [Header("========== STATS ==========")]
    public Text CoutUI;
    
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
    
    [Header("========== Description ==========")]
    public bool DescriptionOn;
    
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

    [Header("========== OWNER ==========")]
    public Deck MyDeck;
    public Board MyBoard;
    
    [Space(10)]
    public int OwnerCard;

    public int BoardPosition;

    [Header("========== EFFECTS ==========")]
    public Shake AnimationDeath;
    public GameObject PartDeath;

    [Header("========== SHOP ==========")]
    public ManagerShopCreation theManagerShopCreation;

    [Header("========== CREATION ==========")]
    public GameObject UICardInPossession;
    public Text nbCardInPossession;
    public Text TitreHover;
    public Text DescriptionHover;

    public void DestroyCardShopTrigger()
    {
        StartCoroutine(DestroyCardShop());
    }

    public IEnumerator DestroyCardShop()
    {
        // The scale eases toward this zero vector, so the card shrinks as it spins.
        var elapsedTime = 0f;
        var destroyPosition = new Vector3(0f, 0f, 0f);
        
        while (elapsedTime < 0.4f)
        {
            elapsedTime += Time.deltaTime;

            transform.RotateAroundLocal(-Vector3.forward, 20 * Time.deltaTime);
            // Each frame covers 10% of the remaining scale, so after ten frames about 0.9^10 ≈
            // 0.35 of the size is left rather than zero.
            transform.localScale = Vector3.Lerp(transform.localScale, destroyPosition, 0.1f);

            yield return null;
        }

        // The particle effect and destruction happen only after the timed loop.
        if (elapsedTime > 0.4f)
        {
            Instantiate(PartDeath, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }

    public void DeselectCard()
    {
        // Indications are cleared on both boards, because selection may have lit either one.
        MyBoard.IndicationOff();
        MyBoard.EnemyBoard.IndicationOff();

        IsSelectedGameObject.SetActive(false);
        MyManager.canEndTurn = true;
        // Unlocks the enemy deck, which DisplayDescription on an opposing card locks.
        MyDeck.EnemyDeck.CanPlayACard = true;

        if (DescriptionOn)
        {
            // A card shown enlarged is sent back by ReplaceCardAnimation, which also unlocks both
            // decks after its delay.
            StartCoroutine(ReplaceCardAnimation());
        }

        global.CardSelectType = 0;
    }
    
    void Start()
    {
        CoutUI.text = Base.CoutValue.ToString();
        PictureCardUI.sprite = Base.PictureCard;
        ElementCardUI.sprite = Base.ElementCardSprite;
        TypeCardUI.sprite = Base.TypeCardSprite;
        // Looked up at runtime, so any Manager assigned in the inspector is replaced by the first
        // one found in the scene.
        MyManager = FindObjectOfType<Manager>();
    }
    
    void Update()
    {
        //Deselection clique droit
        if(Input.GetKeyDown(KeyCode.Mouse1))
        {
            // Every card in the scene receives the right click; cards without a deck, such as shop
            // or collection cards, are skipped.
            if (MyDeck != null)
            {
                DeselectCard();
            }
        }
    }

    private void FixedUpdate()
    {
        if (DisplayStage == 1)
        {
            // Lerp with 0.2 per fixed step closes 20% of the remaining gap each time. From 1 unit
            // away it is 0.8 after one step and about 0.33 after five, so the card eases in and
            // never lands exactly.
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
        }
        else if (DisplayStage == 2)
        {
            transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
        }
        else if (DisplayStage == 3)
        {
            if (OwnerCard == 1)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(0, 5.5f, -5.25f), 0.2f);
            }
            else if (OwnerCard == 2)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(0, 5.5f, 5.25f), 0.2f);
            }
        }
        
        else if (DisplayStage == 4)
        {
            //Carte posée au millieu
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            // Each Euler component is interpolated separately, toward FuturRotation as set by
            // DisplayDescription or by the caller before stage 4.
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
        }
        
        else if (DisplayStage == 5)
        {
            //Carte posée au millieu
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
        }
        
        else if (DisplayStage == 6)
        {
            transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, LastRotation, 0.2f);
        }
    }
    public void SaveTransform()
    {
        // Records the current transform as the rest pose, which later hover-exit and replace
        // animations return to.
        LastPosition = transform.position;
        LastRotation = transform.eulerAngles;
    }

    public IEnumerator PlaceCardAnimation()
    {
        // One second moving to the owner's centre point, then one second toward the Futur pair.
        DisplayStage = 3;
        yield return new WaitForSeconds(1f);
        
        DisplayStage = 4;
        yield return new WaitForSeconds(1f);
        
        // The finished pose becomes the new rest pose before motion stops with stage 0.
        SaveTransform();
        DisplayStage = 0;
    }
    
    public void SelectCard()
    {
        // The previous selection is kept when a Portal spell (type 5) or a terrain (type 6) is
        // selected, so a click can complete that action instead of clearing it.
        if ((global.CardSelectType != 5 || global.CardSelectCardSpellBasic.Base.TypeSpell != AllSpellBasic.Portal) && global.CardSelectType != 6)
        {
            global.CardDeselect();
        }
        
        if (CompareTag("CardShop"))
        {
            // Requires at least 2 money; the card plays its shrink animation and its Base is added
            // to the collection.
            if (global.Money >= 2)
            {
                DestroyCardShopTrigger();
                theManagerShopCreation.theCardInPossessions.AddCard(Base);
            }
        }
        else if (CompareTag("CardPossession"))
        {
            // The count shown in the text is the stock, and int.Parse throws if it is not a
            // number; a card is added only while stock remains and the deck holds fewer than 40
            // cards.
            if (int.Parse(nbCardInPossession.text) > 0 && theManagerShopCreation.theCreation.nbCardInDeck < 40)
            {
                nbCardInPossession.text = (int.Parse(nbCardInPossession.text) - 1).ToString();
                theManagerShopCreation.theCreation.AddCard(Base, gameObject);
            }
        }
        
        else
        {
            MyBoard.IndicationOff();
        
            if (MyDeck.MyTurn)
            {
                if (MyDeck.CanPlayACard)
                {
                    if (CompareTag("CardInHand"))
                    {
                        if (CanBePlayedGameObject.activeSelf)
                        {
                            // Marks that a terrain swap is pending, so the next click on a placed
                            // terrain replaces it instead of showing its description.
                            MyBoard.TerrainNeedChange = true;

                            if (global.CardSelectType == 1)
                            {
                                // If a mob is currently selected, its open menu is closed and the
                                // lift applied when it opened is undone by lowering it 0.02,
                                // before this card takes over the selection.
                                if (global.CardSelectCardMob.MenuOn)
                                {
                                    global.CardSelectCardMob.MenuOn = false;
                                    global.CardSelectCardMob.ButtonDescription.SetActive(false);
                                    global.CardSelectCardMob.ButtonAttack.SetActive(false);
                                    if (global.CardSelectCardMob.Base.isActif)
                                        global.CardSelectCardMob.ButtonActif.SetActive(false);
                                    
                                    global.CardSelectCardMob.transform.position = new Vector3(global.CardSelectCardMob.transform.position.x, global.CardSelectCardMob.transform.position.y - 0.02f, global.CardSelectCardMob.transform.position.z);
                                }

                                if (global.CardSelectCardMob.IsAttackingGameObject.activeSelf)
                                    global.CardSelectCardMob.IsAttackingGameObject.SetActive(false);
                            }
                        
                            SelectForglobal();
                            MyBoard.IndicationTerrainOn();
                        }
                    
                    }
                    else if (CompareTag("CardPlace"))
                    {
                        if (MyBoard.TerrainNeedChange)
                        {
                            // Completes the swap started from the hand.
                            MyBoard.PlaceACardTerrain();
                        }
                        else
                        {
                            if (global.CardSelectType == 5 && global.CardSelectCardSpellBasic.Base.TargetTerrain)
                            {
                                // This terrain becomes the spell's target, and the spell resolves
                                // at once through its passif.
                                global.CardSelectTerrain = this;
                                global.CardSelectCardSpellBasic.TargetPlayer = false;
                    
                                global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                            }
                            else
                            { 
                                // Showing the description blocks ending the turn and playing cards
                                // until DeselectCard or ReplaceCardAnimation releases them.
                                MyManager.canEndTurn = false;
                                DisplayDescription(); 
                                MyDeck.CanPlayACard = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Taken when the owning deck is not on its turn, which means an opposing card was
                // clicked; only spells that allow enemy terrain may target it.
                if (global.CardSelectType == 5 && global.CardSelectCardSpellBasic.Base.TargetTerrainEnemy)
                {
                    global.CardSelectTerrain = this;
                    global.CardSelectCardSpellBasic.TargetPlayer = false;
                    
                    global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                }
                else
                {
                    MyManager.canEndTurn = false;
                    DisplayDescription(); 
                    // Locks the opposing deck, the one whose turn it is; DeselectCard unlocks it.
                    MyDeck.EnemyDeck.CanPlayACard = false;
                }
            }
        }
    }
    
    public void DestroyCardTrigger()
    {
        StartCoroutine(DestroyCard());
    }

    public IEnumerator DestroyCard()
    {
        var initialPosition = transform.position;
        
        var elapsedTime = 0f;
        while (elapsedTime < 0.4f)
        {
            elapsedTime += Time.deltaTime;
            transform.position = initialPosition + Random.insideUnitSphere * 0.3f;

            yield return null;
        }

        if (elapsedTime > 0.4f)
        {
            Instantiate(PartDeath, new Vector3(transform.position.x, 0.1f, transform.position.z), transform.rotation);
            Destroy(gameObject);
        }
    }
    
    public IEnumerator ReplaceCardAnimation()
    {
        // Clearing the text first keeps the enlarged name and description from showing while the
        // card returns.
        NameUI.text = null;
        DescriptionUI.text = null;
        
        DisplayStage = 6;
        DescriptionOn = false;
        yield return new WaitForSeconds(1f);
        
        MyDeck.CanPlayACard = true;
        MyDeck.EnemyDeck.CanPlayACard = true;
        DisplayStage = 0;
    }

    public void DisplayDescription()
    {
        NameUI.text = Base.NameText;
        DescriptionUI.text = Base.Description;
        
        MyDeck.CanPlayACard = false;

        // The view follows whose turn it is: for the first deck the card sits at z -5.25 tilted
        // 60°, and for the other at z +5.25 and also turned 180° so it faces that player.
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
        // The previous holder of the selection is cleared before this card registers as the type 6
        // (terrain) selection.
        global.CardSelectRemove();

        global.CardSelectType = 6;
        global.CardSelectTerrain = this;
        global.CardSelectGameObject = gameObject;
        IsSelectedGameObject.SetActive(true);
    }

    public void HoverMouseEnter()
    {
        if (CompareTag("CardInHand"))
        {
            if (MyDeck.CanPlayACard)
            {
                // Lifts the card 1 unit and pushes it 1 unit toward the middle. For owner 1, a
                // rest position of (2, 0, -4) gives (2, 1, -3); any other owner moves in -z.
                DisplayStage = 1;

                if (OwnerCard == 1)
                {
                    FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1, LastPosition.z + 1);
                }
                else
                {
                    FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1, LastPosition.z - 1);
                }

                ShowDescription();
            }
        }

        // Collection cards fill the shared hover panel instead of moving.
        if (CompareTag("CardPossession"))
        {
            TitreHover.text = Base.NameText;
            DescriptionHover.text = Base.Description;
        }
    }
    
    public void HoverMouseExit()
    {
        if (CompareTag("CardInHand"))
        {
            if (MyDeck.CanPlayACard)
            {
                // Returns to the rest pose saved by SaveTransform.
                DisplayStage = 2;

                HideDescription();
            }
        }
        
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
        NameUI.text = "";
        DescriptionUI.text = "";
    }
}
