/*
 * Drives one creature card through the shop, the card collection, the hand and the board,
 * rebuilding its shown stats from the Base fields as value plus bonuses minus malus, floored at
 * zero. FixedUpdate eases the transform toward targets picked by two separate state numbers,
 * DisplayStage and AttackStage, which the coroutines step through on timers. SelectCard reads and
 * writes the shared selection state in @global to choose between buying, adding to a deck, playing
 * from hand, opening the action menu, applying a pending potion or spell, attacking, or opening
 * the description view. DeselectCard and ReplaceCardAnimation undo those views. A fight runs as a
 * pair: the target's ReceiverAttack applies damage while the attacker's SenderAttack animates the
 * dive and return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardMob : MonoBehaviour
{
    /// <summary>
    /// Stat store that this component both reads and writes: AttackTotal, ArmorTotal, HealthValue
    /// and ProtectionValue are stored back here, so the results outlive the UI refresh.
    /// </summary>
    public BaseMob Base;
    /// <summary>
    /// Receives PlayPassif(0) when this card is attacked or attacks with the matching timing,
    /// PlayPassif(1) for the card named "VILLAGER", and PlayActif from MenuActif.
    /// </summary>
    public PassifsMob Passifs;

    [Header("========== STATS ==========")]
    public Text CoutUI;
    [Space(10)]
    public Text AttackUI;
    [Space(10)]
    public Text ArmorUI;
    [Space(10)]
    public Text HealthUI;
    [Space(10)]
    public GameObject ProtectionGO;
    public Text ProtectionUI;

    [Header("========== TEXTE ==========")]
    public Text NameUI;
    [Space(10)]
    public Text PassifActifUI;

    [Header("========== VISUEL ==========")]
    public Image PictureCardUI;
    [Space(10)]
    public Image ElementCardUI;
    [Space(10)]
    public Image TypeCardUI;
    [Space(10)]
    public Transform StatsUI;

    [Header("========== MENU ==========")]
    public bool MenuOn;
    public GameObject ButtonDescription;
    public GameObject ButtonAttack;
    public GameObject ButtonActif;
    public GameObject Choix1;
    public GameObject Choix2;
    /// <summary>
    /// Set by MenuDescription and cleared by ReplaceCardAnimation; DeselectCard reads it to choose
    /// between snapping a board card back and playing the return animation.
    /// </summary>
    public bool DescriptionOn;

    [Header("========== AUTRE ==========")]
    public GameObject IsSelectedGameObject;
    [Space(10)]
    public GameObject CanBePlayedGameObject;
    [Space(10)]
    public bool AlreadyAttacked;
    /// <summary>
    /// Its active state marks this card as the attacker waiting for a target; SelectCard and
    /// HoverMouseEnter test it on the selected card.
    /// </summary>
    public GameObject IsAttackingGameObject;
    [Space(10)]
    public Vector3 LastPosition;
    /// <summary>
    /// World-space target for DisplayStage 1, 4 and 5, but AttackStage 1 eases localPosition toward
    /// it, which is why SenderAttack fills it from localPosition.
    /// </summary>
    public Vector3 FuturPosition;
    [Space(5)]
    public Vector3 LastRotation;
    public Vector3 FuturRotation;
    [Space(10)]
    public int DisplayStage;
    /// <summary>
    /// Attack animation step from 0 (none) to 3, driven by SenderAttack independently of
    /// DisplayStage.
    /// </summary>
    public int AttackStage;
    public Vector3 TargetPosition;
    [Space(10)]
    public Manager MyManager;
    public GameObject ShieldGO;

    [Header("========== EFFECTS ==========")]
    public ParticleSystem[] PartPotionUse;
    [Space(10)]
    public GameObject RegenerationUI;
    /// <summary>
    /// Any effect below is treated as active while its Time field is above zero; MenuDescription
    /// shows its panel and UpdateEffects writes its text.
    /// </summary>
    public int RegenerationPower;
    public int RegenerationTime;
    public Text RegenerationTitle;
    public Text RegenerationText;
    public ParticleSystem PartRegeneration;
    [Space(10)]
    public GameObject ResitanceUI;
    /// <summary>
    /// While ResistanceTime is positive, UpdateEffects copies this into Base.ArmorBonusPotion and
    /// recomputes the armor total.
    /// </summary>
    public int ResistancePower;
    public int ResistanceTime;
    public Text ResistanceTitle;
    public Text ResistanceText;
    public ParticleSystem PartResistance;
    [Space(10)]
    public GameObject LevitationUI;
    /// <summary>
    /// While positive, UpdateEffects forces the attack total and its label to 0.
    /// </summary>
    public int LevitationTime;
    public Text LevitationText;
    public ParticleSystem PartLevitation;
    [Space(10)]
    public GameObject StrengthUI;
    /// <summary>
    /// While StrengthTime is positive, UpdateEffects copies this into Base.AttackBonusPotion and
    /// recomputes the attack total.
    /// </summary>
    public int StrengthPower;
    public int StrengthTime;
    public Text StrengthTitle;
    public Text StrengthText;
    public ParticleSystem PartStrength;
    [Space(10)]
    public GameObject PoisonUI;
    public int PoisonPower;
    public int PoisonTime;
    public Text PoisonTitle;
    public Text PoisonText;
    public ParticleSystem PartPoison;
    [Space(10)]
    public GameObject FireUI;
    public int FireTime;
    public Text FireText;
    public ParticleSystem PartFire;

    [Header("========== OWNER ==========")]
    public Deck MyDeck;
    public Board MyBoard;
    [Space(10)]
    public int OwnerCard;
    /// <summary>
    /// Index of this card's slot in MyBoard.CardPlaceEquipement, used to find the equipment
    /// attached to it.
    /// </summary>
    public int BoardPosition;

    [Header("========== EFFECTS ==========")]
    public Shake AnimationDeath;
    public GameObject PartDeath;
    public ParticleSystem PartHit;

    [Header("========== SHOP ==========")]
    public ManagerShopCreation theManagerShopCreation;

    [Header("========== CREATION ==========")]
    public GameObject UICardInPossession;
    public Text nbCardInPossession;
    public Text TitreHover;
    public Text DescriptionHover;
    /// <summary>
    /// Set just before the MobDie equipment passive runs, with this card handed to it, and read
    /// only after it returns, so its value at that point decides whether DestroyCard starts.
    /// </summary>
    public bool shouldDestroy;

    /// <summary>
    /// Reset only needs Base and the UI references, so it can run before MyManager is looked up.
    /// </summary>
    public void Start()
    {
        Reset();
        MyManager = FindObjectOfType<Manager>();
    }

    /// <summary>
    /// DeselectCard uses MyDeck and MyBoard, so a card with no MyDeck, such as one shown in the
    /// shop, ignores the right click.
    /// </summary>
    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Mouse1) && MyDeck != null)
        {
            DeselectCard();
        }
    }

    /// <summary>
    /// Each fixed step with a 0.2 factor covers 20% of the remaining distance, so after 10 steps
    /// about 0.8^10 ≈ 11% of the gap is left; the target is approached but only reached when a
    /// coroutine snaps it. The display and attack blocks are checked separately, so both can move
    /// the card in the same step.
    /// </summary>
    public void FixedUpdate()
    {
        if(DisplayStage == 0)
        {
            // Stage 0 est lorsque la carte n'est pas ni augementée, ni dezoom. 
        }
        else if(DisplayStage == 1)
        {
            // Stage 1 est lorsque la carte est placé dans la main.
            // On zoom la carte.
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
        }
        else if(DisplayStage == 2)
        {
            // Stage 2 est lorsque la carte n'est plus selectionné.
            // On dezoom la carte.
            transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
        }
        else if(DisplayStage == 3 && OwnerCard == 1)
        {
            // Stage 3 est lorsque la carte est placé sur le terrain.
            // La carte se positionne au dessus du terrain.
            transform.position = Vector3.Lerp(transform.position, new Vector3(0,5.5f,-5.25f), 0.2f);
        }
        else if(DisplayStage == 3 && OwnerCard == 2)
        {
            // Stage 3 est lorsque la carte est placé sur le terrain.
            // La carte se positionne au dessus du terrain.
            transform.position = Vector3.Lerp(transform.position, new Vector3(0,5.5f,5.25f), 0.2f);
        }
        else if(DisplayStage == 4)
        {
            // Stage 4 est lorsque la carte est sur le terrain.
            // La carte se positionne bien sur le terrain.
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
        }
        else if(DisplayStage == 5)
        {
            // Stage 5 est lorsque l'on appuie sur les informations des la carte.
            // La carte se positionne au dessus du terrain. Elle est zoomer
            transform.position = Vector3.Lerp(transform.position, FuturPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, FuturRotation, 0.2f);
        }
        else if(DisplayStage == 6)
        {
            // Stage 6 est lorsque l'on clique sur la flèche inverse qui apparait. 
            // La carte revient sur le terrain.
            transform.position = Vector3.Lerp(transform.position, LastPosition, 0.2f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, LastRotation, 0.2f);
        }

        // Time.deltaTime here is the fixed step; with a 0.02 s step, stage 1 moves about 4% of the
        // gap per step, stage 2 about 9 × 0.02 + 0.1 = 28% and stage 3 about 5 × 0.02 + 0.15 =
        // 25%, so the dive and return are much faster than the wind-up.
        if(AttackStage == 0)
        {
            // Stage 0 est lorsque la carte n'attaque pas.
        }   
        else if(AttackStage == 1)
        {
            // Stage 1 est la première phase pour attaquer. (Quand on clique sur le bouton pour attaquer)
            // Avant d'attaquer, la carte se place un peu en diaognal de sa position d'avant. 
            transform.localPosition = Vector3.Lerp(transform.localPosition, FuturPosition, 2 * Time.deltaTime);
        }
        else if(AttackStage == 2)
        {
            // Stage 2 sert à lancer l'attaque, c'est à dire à faire descendre la carte vers la position de la cible.
            transform.position = Vector3.Lerp(transform.position, TargetPosition, 9 * Time.deltaTime + 0.1f);
        }
        else if(AttackStage == 3)
        {
            // Stage 3 est lorsque la carte revient dans son emplacement de base.
            transform.position = Vector3.Lerp(transform.position, LastPosition, 5 *  Time.deltaTime + 0.15f);
        }
    }

    /// <summary>
    /// Refreshes the text of each active effect panel; resistance and strength also push their
    /// power into the Base potion bonus and recompute the total with the same floor at zero as
    /// ActuArmor and ActuAttack.
    /// </summary>
    public void UpdateEffects()
    {
        if(RegenerationTime > 0)
        {
            RegenerationTitle.text = "REGENERATION " + RegenerationPower;
            RegenerationText.text = "Se regene pendant " + RegenerationTime + " tours.";
        }

        if(ResistanceTime > 0)
        {
            Base.ArmorBonusPotion = ResistancePower;
            Base.ArmorTotal = Base.ArmorValue + Base.ArmorBonusPotion + Base.ArmorBonusEquipement - Base.ArmorMalus;
            if (Base.ArmorTotal < 0) 
            {
                Base.ArmorTotal = 0;
            }
            ArmorUI.text = Base.ArmorTotal.ToString();

            ResistanceTitle.text = "RESISTANCE " + ResistancePower;
            ResistanceText.text = "Est résistant pendant " + ResistanceTime + " tours.";
        }

        if(StrengthTime > 0)
        {
            Base.AttackBonusPotion = StrengthPower;
            Base.AttackTotal = Base.AttackValue + Base.AttackBonusPotion + Base.AttackBonusEquipement - Base.AttackMalus;
            if (Base.AttackTotal < 0) 
            {
                Base.AttackTotal = 0;
            }
            AttackUI.text = Base.AttackTotal.ToString();
            
            StrengthTitle.text = "FORCE " + StrengthPower;
            StrengthText.text = "Est plus puissant pendant " + StrengthTime + " tours.";
        }

        // Runs after the strength block, so levitation wins: with strength active the total is
        // first raised and then set back to 0.
        if(LevitationTime > 0)
        {
            Base.AttackTotal = 0;
            AttackUI.text = "0";

            LevitationText.text = "Levite pendant " + LevitationTime + " tours.";
        }

        if(PoisonTime > 0)
        {
            PoisonTitle.text = "POISON " + PoisonPower;
            PoisonText.text = "Est empoisonné pendant " + PoisonTime + " tours.";
        }

        if(FireTime > 0)
        {
            FireText.text = "En feu pendant " + FireTime + " tours.";
        }
    }
    /// <summary>
    /// Rebuilds the shown stats from Base. Example: attack 3, equipment bonus 1, potion bonus 0,
    /// malus 5 gives 3 + 1 + 0 − 5 = −1, floored to 0. Health is shown as stored, with no floor.
    /// </summary>
    public void Reset()
    {
        CoutUI.text = Base.CoutValue.ToString();

        Base.AttackTotal = Base.AttackValue + Base.AttackBonusEquipement + Base.AttackBonusPotion - Base.AttackMalus;
        if (Base.AttackTotal < 0) 
        {
            Base.AttackTotal = 0;
        }
        AttackUI.text = Base.AttackTotal.ToString();

        Base.ArmorTotal = Base.ArmorValue + Base.ArmorBonusEquipement + Base.ArmorBonusPotion - Base.ArmorMalus;
        if (Base.ArmorTotal < 0) 
        {
            Base.ArmorTotal = 0;
        }
        ArmorUI.text = Base.ArmorTotal.ToString();

        HealthUI.text = Base.HealthValue.ToString();

        PictureCardUI.sprite = Base.PictureCard;
        ElementCardUI.sprite = Base.ElementCardSprite;
        TypeCardUI.sprite = Base.TypeCardSprite;
    }

    /// <summary>
    /// Records the current world pose as the rest pose used by the easing stages that return the
    /// card.
    /// </summary>
    public void SaveTransform()
    {
        LastPosition = transform.position;
        LastRotation = transform.eulerAngles;
    }

    public void DestroyCardShopTrigger()
    {
        StartCoroutine(DestroyCardShop());
    }
    /// <summary>
    /// Each frame the scale keeps 90% of its current value and the card spins, for about 0.4 s of
    /// accumulated frame time; after that the death effect spawns at the card and the object is
    /// destroyed.
    /// </summary>
    public IEnumerator DestroyCardShop()
    {
        float elapsedTime = 0f;

        while (elapsedTime < 0.4f)
        {
            elapsedTime += Time.deltaTime;
            transform.RotateAroundLocal(-Vector3.forward, 20 * Time.deltaTime);
            transform.localScale = Vector3.Lerp(transform.localScale ,new Vector3(0,0,0), 0.1f);
            yield return null;
        }
        if (elapsedTime > 0.4f)
        {
            Instantiate(PartDeath, transform.position, transform.rotation);
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Stage 3 rises above the owner's side of the board for 1 s, then stage 4 eases toward
    /// FuturPosition and FuturRotation, which the caller must have set, for another 1 s. Parenting
    /// to the board before SaveTransform makes that final pose the one later returns go back to.
    /// </summary>
    public IEnumerator PlaceCardAnimation()
    {
        DisplayStage = 3;
        yield return new WaitForSeconds(1f);
        DisplayStage = 4;
        yield return new WaitForSeconds(1f);
        transform.SetParent(MyBoard.transform);
        SaveTransform();
        DisplayStage = 0;
    }
    
    /// <summary>
    /// Stage 6 eases back toward the saved pose for 1 s; the final snap to LastPosition removes the
    /// gap the easing leaves, and card play is re-enabled only once the card has landed.
    /// </summary>
    public IEnumerator ReplaceCardAnimation()
    {
        NameUI.text = null;
        PassifActifUI.text = null;
        DisplayStage = 6;
        DescriptionOn = false;
        yield return new WaitForSeconds(1f);
        MyDeck.CanPlayACard = true;
        DisplayStage = 0;
        transform.position = LastPosition;
    }

    public void ReceiverAttackTrigger(int damage, bool piercing)
    {
        StartCoroutine(ReceiverAttack(damage, piercing));
    }
    /// <summary>
    /// Registers itself as the attacked card before the 0.5 s wait, which lines up the hit with the
    /// attacker's dive.
    /// </summary>
    public IEnumerator ReceiverAttack(int damage, bool piercing)
    {
        @global.CardSelectAttacked = this;
        yield return new WaitForSeconds(0.5f);

        // The OnAttacked passive takes priority; the VILLAGER passive runs only for a card whose
        // timing is something else.
        if(Base.PassifTiming == Timings.OnAttacked)
        {
            Passifs.PlayPassif(0);
        }
        else if(Base.NameText == "VILLAGER")
        {
            Passifs.PlayPassif(1);
        }   

        CardEquipementAction theCardEquipementAction = null;
        // The slot may be empty or hold equipment without this component; either way the variable
        // stays null and the normal damage path runs.
        if (MyBoard.CardPlaceEquipement[BoardPosition] && MyBoard.CardPlaceEquipement[BoardPosition].GetComponent<CardEquipementAction>() != null)
        {
            theCardEquipementAction = MyBoard.CardPlaceEquipement[BoardPosition].GetComponent<CardEquipementAction>();
        }

        // An available shield absorbs the whole hit and is used up: no armor, protection or health
        // change, and no hit particles.
        if(theCardEquipementAction != null && theCardEquipementAction.Base.EquipementAction == AllEquipementAction.Shield && theCardEquipementAction.PassifActifAvaible)
        {
            theCardEquipementAction.PassifActifAvaible = false;
            ShieldGO.SetActive(false);
            MyManager.TheCamShake.ShakingTrigger(0.1f);
        }
        else
        {
            // Example: damage 5 against armor 2 deals 3, while a piercing hit deals the full 5; a
            // result at or below zero is clamped to 0 and skips every health change.
            int degats;

            if(piercing == true)
            {
                degats = damage;
            }
            else
            {
                degats = damage - Base.ArmorTotal;
            }

            if (degats <= 0)
            {
                degats = 0;
            }
            else 
            {
                // Protection soaks damage first and any excess spills into health. Example:
                // protection 2 and 3 damage leaves protection −1, which is added to health as −1
                // before the pool is reset to 0; with protection 5 the pool drops to 2 and health
                // is untouched.
                if(Base.ProtectionValue > 0)
                {
                    Base.ProtectionValue = Base.ProtectionValue - degats;
                    if(Base.ProtectionValue <= 0)
                    {
                        ProtectionGO.SetActive(false);
                        Base.HealthValue += Base.ProtectionValue;
                        Base.ProtectionValue = 0;
                    }
                    else
                    {
                        ProtectionUI.text = Base.ProtectionValue.ToString();
                    }
                }
                else
                {
                    Base.HealthValue = Base.HealthValue - degats;
                }
                
                // At zero or less health, an attached equipment with the MobDie timing gets its
                // passive run with this card before destruction is decided by shouldDestroy.
                if (Base.HealthValue <= 0)
                {
                    shouldDestroy = true;

                    if (MyBoard.CardPlaceEquipement[BoardPosition] && MyBoard.CardPlaceEquipement[BoardPosition].GetComponent<CardEquipementAction>() != null)
                    {
                        CardEquipementAction theCardEquipementAction2 = MyBoard.CardPlaceEquipement[BoardPosition].GetComponent<CardEquipementAction>();
                        if (theCardEquipementAction2.Base.Timing == AllTimingsEquipement.MobDie)
                        {
                            theCardEquipementAction2.Passif.CardMob = this;
                            theCardEquipementAction2.Passif.PlayPassif();
                        }
                    }

                    if (shouldDestroy)
                    {
                        DestroyCardTrigger();
                    }
                    
                }

                HealthUI.text = Base.HealthValue.ToString();
            }

            // Particles play even for a 0-damage hit; shake strength scales with damage, so 3
            // damage gives 0.3.
            PartHit.Play();
            MyManager.TheCamShake.ShakingTrigger(degats / 10f);
        }
    }

    public void SenderAttackTrigger(Vector3 positionTrager)
    {
        StartCoroutine(SenderAttack(positionTrager));
    }
    /// <summary>
    /// Hides the indicators and moves the target marker to (0, −5, 0), and marks the card as having
    /// attacked before any motion. LastPosition is captured here so stage 3 returns to the
    /// pre-attack world position.
    /// </summary>
    public IEnumerator SenderAttack(Vector3 positionTarget)
    {
        MyBoard.IndicationOff();
        CanBePlayedGameObject.SetActive(false);
        IsAttackingGameObject.SetActive(false);
        AlreadyAttacked = true;
        MyManager.TargetPositionTarget.position = new Vector3(0f, -5f, 0f);
        LastPosition = transform.position;
        // Built from localPosition because stage 1 eases localPosition; the card drops 1.5 on its
        // local y as wind-up.
        FuturPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 1.5f, transform.localPosition.z);
        TargetPosition = positionTarget;
        
        // Timeline: wind-up for 0.4 s, dive for 0.3 s, return for 0.5 s, 1.2 s in all. The
        // defender applies damage at 0.5 s, so the OnAttackAMob passive at 0.7 s runs after the
        // hit.
        AttackStage = 1;
        yield return new WaitForSeconds(0.4f);
        AttackStage = 2;
        yield return new WaitForSeconds(0.3f);

        if(Base.PassifTiming == Timings.OnAttackAMob)
        {
            Passifs.PlayPassif(0);
        }

        // The final snap to LastPosition removes the gap left by the easing before the selection
        // is cleared.
        AttackStage = 3;
        yield return new WaitForSeconds(0.5f);
        AttackStage = 0;
        transform.position = LastPosition;

        @global.CardSelectRemove();
    }

    public void DestroyCardTrigger()
    {
        StartCoroutine(DestroyCard());
    }
    /// <summary>
    /// The snow golem's deck bonus is removed as soon as the death starts, before the 0.4 s shake.
    /// </summary>
    public IEnumerator DestroyCard()
    {
        if(Passifs.TypeOfMob == AllMob.GolemDeNeigeAggressif)
        {
            MyDeck.BonusDamageSnowBall -= 1;
        }

        Vector3 startPosition = transform.position;

        float elapsedTime = 0f;

        while (elapsedTime < 0.4f)
        {
            // "vibre" la carte
            elapsedTime += Time.deltaTime;
            // Each frame picks a fresh point within 0.3 of the start position, so the card jitters
            // instead of drifting.
            transform.position = startPosition + Random.insideUnitSphere * 0.3f;
            yield return null;
        }
        if (elapsedTime > 0.4f)
        {
            // The board count drops only when the object is destroyed; MenuAttack uses it to
            // choose between targeting creatures and the player. The death effect is placed at y
            // 0.1, at board level.
            MyBoard.NbCardPlaceMob = MyBoard.NbCardPlaceMob - 1;
            Instantiate(PartDeath, new Vector3 (transform.position.x, 0.1f, transform.position.z), transform.rotation);
            Destroy(this.gameObject);
        }   
    }

    /// <summary>
    /// A pending potion (type 4) or basic spell (type 5) keeps the selection, because this click
    /// may be its target.
    /// </summary>
    public void SelectCard()
    {
        if(@global.CardSelectType != 4 && @global.CardSelectType != 5)
        {
            @global.CardDeselect();
        }

        if(this.CompareTag("CardShop"))
        {
            // Buying requires at least 2 Money; the card plays its shrink-and-destroy animation
            // while Base is added to the owned cards.
            if(@global.Money >= 2)
            {
                DestroyCardShopTrigger();
                theManagerShopCreation.theCardInPossessions.AddCard(Base);
            }
        }
        else if(this.CompareTag("CardPossession"))
        {
            // The owned count lives in the label text and is parsed back; nothing is added once
            // the deck under construction holds 40 cards or the count is 0.
            if(int.Parse(nbCardInPossession.text) > 0 && theManagerShopCreation.theCreation.nbCardInDeck < 40)
            {
                nbCardInPossession.text = (int.Parse(nbCardInPossession.text) - 1).ToString();
                theManagerShopCreation.theCreation.AddCard(Base, this.gameObject);
            }
        }
        else
        {
            MyBoard.IndicationOff();
            // This branch handles clicks on a card whose owner is on turn; the else branch handles
            // the other side's cards.
            if (MyDeck.MyTurn)
            {
                if (MyDeck.CanPlayACard == true)
                {
                    // Playing from hand first closes the menu of a creature selected before,
                    // lowering it by the 0.02 raise, and cancels its pending attack, then selects
                    // this card and lights the places where it can go.
                    if (this.CompareTag("CardInHand") == true && CanBePlayedGameObject.activeSelf == true)
                    {         
                        if (@global.CardSelectType == 1 && @global.CardSelectCardMob.MenuOn == true)
                        {
                            @global.CardSelectCardMob.MenuOn = false;
                            @global.CardSelectCardMob.ButtonDescription.SetActive(false);
                            @global.CardSelectCardMob.ButtonAttack.SetActive(false);
                            if (@global.CardSelectCardMob.Base.isActif == true)
                            {
                                @global.CardSelectCardMob.ButtonActif.SetActive(false);
                            }
                            @global.CardSelectCardMob.transform.position = new Vector3(@global.CardSelectCardMob.transform.position.x, @global.CardSelectCardMob.transform.position.y - 0.02f, @global.CardSelectCardMob.transform.position.z);
                        }
                        if (@global.CardSelectType == 1 && @global.CardSelectCardMob.IsAttackingGameObject.activeSelf == true)
                        {
                            @global.CardSelectCardMob.IsAttackingGameObject.SetActive(false);
                        }
                        
                        SelectForglobal();
                        MyBoard.IndicationMobOn_PlaceMob();
                    }
                    // Only an idle board card with its menu closed opens a menu; with a creature
                    // already selected (type 1), the click just closes that creature's menu and
                    // cancels its pending attack, and this card's menu is not opened.
                    if ((this.CompareTag("CardPlace") == true) && (MenuOn == false) && DisplayStage == 0)
                    {
                        if (@global.CardSelectType == 1)
                        {
                            if (@global.CardSelectCardMob.MenuOn == true)
                            {
                                @global.CardSelectCardMob.MenuOn = false;
                                @global.CardSelectCardMob.ButtonDescription.SetActive(false);
                                @global.CardSelectCardMob.ButtonAttack.SetActive(false);
                                if (@global.CardSelectCardMob.Base.isActif == true)
                                {
                                    @global.CardSelectCardMob.ButtonActif.SetActive(false);
                                }
                                @global.CardSelectCardMob.transform.position = new Vector3(@global.CardSelectCardMob.transform.position.x, @global.CardSelectCardMob.transform.position.y - 0.02f, @global.CardSelectCardMob.transform.position.z);
                            }
                            if (@global.CardSelectCardMob.IsAttackingGameObject.activeSelf == true)
                            {
                                @global.CardSelectCardMob.IsAttackingGameObject.SetActive(false);
                                return;
                            }
                        }
                        else
                        {
                            // A pending potion or a basic spell that targets own creatures is
                            // applied to this card instead of opening the menu.
                            if(@global.CardSelectType == 4)
                            {
                                @global.CardSelectCardSpellPotion.UsePotion();
                                @global.CardSelectCardSpellPotion.TargetPlayer = false;
                                SelectForglobal();
                                return;
                            }
                            if(@global.CardSelectType == 5 && @global.CardSelectCardSpellBasic.Base.TargetMob == true)
                            {
                                @global.CardSelectCardMob = this;
                                @global.CardSelectCardSpellBasic.TargetPlayer = false;
                                if(@global.CardSelectCardSpellBasic.Base.CardWithChoice)
                                {
                                    @global.CardSelectCardSpellBasic.ChoiceActifTrigger();
                                }
                                else
                                {
                                    @global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                                }
                                return;
                            }

                            // Opens the action menu; the attack button stays hidden once the card
                            // has attacked, and a Pigmen at full health cannot attack.
                            SelectForglobal();
                            MenuOn = true;
                            ButtonDescription.SetActive(true);
                            if (AlreadyAttacked == false)
                            {
                                ButtonAttack.SetActive(true);
                            }
                            if(Passifs.TypeOfMob == AllMob.Pigmen && Base.HealthValue == Base.HealthMax)
                            {
                                ButtonAttack.SetActive(false);
                            }
                            if (Base.isActif == true)
                            {
                                ButtonActif.SetActive(true);
                            }
                            transform.position = new Vector3(transform.position.x, transform.position.y + 0.02f, transform.position.z);
                        }
                    }
                }
            }
            else
            {
                // The other side's card: a pending potion is used here without a target check,
                // while a basic spell needs TargetMobEnemy.
                if(@global.CardSelectType == 4)
                {
                    @global.CardSelectCardSpellPotion.UsePotion();
                    @global.CardSelectCardSpellPotion.TargetPlayer = false;
                    SelectForglobal();
                    return;
                }
                
                if(@global.CardSelectType == 5 && @global.CardSelectCardSpellBasic.Base.TargetMobEnemy == true)
                {
                    @global.CardSelectCardMob = this;
                    @global.CardSelectCardSpellBasic.TargetPlayer = false;
                    if(@global.CardSelectCardSpellBasic.Base.CardWithChoice)
                    {
                        @global.CardSelectCardSpellBasic.ChoiceActifTrigger();
                    }
                    else
                    {
                        @global.CardSelectCardSpellBasic.Passifs.PlayPassif();
                    }
                    return;
                }
                
                if (@global.CardSelectCardMob && @global.CardSelectCardMob.IsAttackingGameObject.activeSelf == true && this.CompareTag("CardPlace") == true)
                {
                    // Damage is taken from the attacker's current total, and the defender's
                    // coroutine starts first so its 0.5 s delay lines up with the attacker's dive.
                    // A player clicked earlier is no target here: a null DeckSelect tells the
                    // attacker's passive that it hit a creature.
                    @global.DeckSelect = null;
                    ReceiverAttackTrigger(@global.CardSelectCardMob.Base.AttackTotal, ((@global.CardSelectCardMob.Base.Mob == AllMob.Vex) ? true : false));
                    @global.CardSelectCardMob.SenderAttackTrigger(transform.position);
                    return;
                }
                
                // Any other click opens the description view, with the stats panel moved to a
                // readable spot that DeselectCard turns back for this side.
                MenuDescription();
                StatsUI.localPosition = new Vector3(0f, -0.75f, 0f);
                StatsUI.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Clears the previous selection first, then records this card as the selected creature (type
    /// 1).
    /// </summary>
    public void SelectForglobal()
    {
        @global.CardSelectRemove();
        @global.CardSelectType = 1;
        @global.CardSelectCardMob = this;
        @global.CardSelectGameObject = this.gameObject;
        IsSelectedGameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes every selection view: indicators on both boards, the attacker mark, the menu buttons
    /// and the effect panels, and it gives back turn end and card play to both decks that
    /// MenuDescription took away.
    /// </summary>
    public void DeselectCard()
    {
        MyBoard.IndicationOff();
        MyBoard.EnemyBoard.IndicationOff();
        IsAttackingGameObject.SetActive(false);
        IsSelectedGameObject.SetActive(false);
        MenuOn = false;
        ButtonDescription.SetActive(false);
        ButtonAttack.SetActive(false);
        if(Base.isActif == true)
        {
            ButtonActif.SetActive(false);
        }
        if(MenuOn == true)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.02f, transform.position.z);
        }
        // A board card not in the description view snaps back to its saved pose; in the
        // description view the return is animated by ReplaceCardAnimation instead.
        if(DescriptionOn == false && this.CompareTag("CardPlace"))
        {
            transform.position = LastPosition;
        }

        MyManager.canEndTurn = true;
        MyDeck.CanPlayACard = true;
        MyDeck.EnemyDeck.CanPlayACard = true;

        RegenerationUI.SetActive(false);
        ResitanceUI.SetActive(false);
        LevitationUI.SetActive(false);
        StrengthUI.SetActive(false);
        PoisonUI.SetActive(false);
        FireUI.SetActive(false);

        // For a card whose owner is not on turn, the stats panel gets back its flipped pose of 60,
        // 0, 180 before the card returns.
        if(DescriptionOn)
        {
            if(MyDeck.MyTurn == false)
            {
                StatsUI.localPosition = new Vector3(0f, 0.75f, -0.2f);
                StatsUI.localEulerAngles = new Vector3(60f, 0f, 180f);
            }
            StartCoroutine(ReplaceCardAnimation());
        }

        @global.CardSelectType = 0;
    } 

    /// <summary>
    /// Locks turn end and card play on both decks until DeselectCard, and lifts the card in front
    /// of the player on turn: the first deck's side uses z −5.25, the other z 5.25 turned 180
    /// degrees.
    /// </summary>
    public void MenuDescription()
    {
        MyManager.canEndTurn = false;
        NameUI.text = Base.NameText;
        PassifActifUI.text = Base.PassifActifText;
        MyDeck.CanPlayACard = false;
        MyDeck.EnemyDeck.CanPlayACard = false;

        if(MyManager.Decks[0].MyTurn)
        {
            FuturPosition = new Vector3(0f, 5.5f, -5.25f);
            FuturRotation = new Vector3(60f, 0f, 0f);
        }
        else
        {
            FuturPosition = new Vector3(0f, 5.5f, 5.25f);
            FuturRotation = new Vector3(60f, 180f, 0f);
        }

        DescriptionOn = true;
        DisplayStage = 5;
        IsSelectedGameObject.SetActive(false);
        // Closes the buttons of the creature selected before, so only the description shows.
        if(@global.CardSelectCardMob)
        {
            @global.CardSelectCardMob.MenuOn = false;
            @global.CardSelectCardMob.ButtonDescription.SetActive(false);
            @global.CardSelectCardMob.ButtonAttack.SetActive(false);
            if (@global.CardSelectCardMob.Base.isActif == true)
            {
                @global.CardSelectCardMob.ButtonActif.SetActive(false);
            }
        }
        if (RegenerationTime > 0)
        {
            RegenerationUI.SetActive(true);
        }
        if (ResistanceTime > 0)
        {
            ResitanceUI.SetActive(true);
        }
        if (LevitationTime > 0)
        {
            LevitationUI.SetActive(true);
        }
        if (StrengthTime > 0)
        {
            StrengthUI.SetActive(true);
        }
        if (PoisonTime > 0)
        {
            PoisonUI.SetActive(true);
        }
        if (FireTime > 0)
        {
            FireUI.SetActive(true);
        }
        // Run after the panels are shown so their text is filled; it can also change the attack
        // and armor totals for resistance, strength and levitation.
        UpdateEffects();
    }

    /// <summary>
    /// Arms this card as the attacker; with no creature on the enemy board the player is shown as
    /// the target, otherwise the enemy creatures. The card drops by the 0.02 the menu raised it.
    /// </summary>
    public void MenuAttack()
    {
        @global.CardSelectType = 1;
        @global.CardSelectCardMob = this;
        if (MyBoard.EnemyBoard.NbCardPlaceMob == 0)
        {
            MyBoard.EnemyBoard.IndicationPlayerOn();
        }
        else
        {
            MyBoard.EnemyBoard.IndicationMobOn_TargetMob();
        }
        IsAttackingGameObject.SetActive(true);
        IsSelectedGameObject.SetActive(false);
        MenuOn = false;
        ButtonDescription.SetActive(false);
        ButtonAttack.SetActive(false);
        ButtonActif.SetActive(false);
        transform.position = new Vector3(transform.position.x, transform.position.y - 0.02f, transform.position.z);
    }

    public void MenuActif()
    {
        // The cost may equal the stock: a cost of 3 with 3 in stock leaves 0 before the active
        // runs.
        if (Base.CoutActif <= MyDeck.GigotsTotal)
        {
            MyDeck.GigotsTotal = MyDeck.GigotsTotal - Base.CoutActif;
            MyDeck.ActuGigots();
            Passifs.PlayActif();
        }
    }

    /// <summary>
    /// Same formula and floor as Reset, for use after a bonus or malus changes; ActuArmor below
    /// does the same for armor.
    /// </summary>
    public void ActuAttack()
    {
        Base.AttackTotal = Base.AttackValue + Base.AttackBonusPotion + Base.AttackBonusEquipement - Base.AttackMalus;
        if (Base.AttackTotal < 0) 
        {
            Base.AttackTotal = 0;
        }
        AttackUI.text = Base.AttackTotal.ToString();
    }

    public void ActuArmor()
    {
        Base.ArmorTotal = Base.ArmorValue + Base.ArmorBonusPotion + Base.ArmorBonusEquipement - Base.ArmorMalus;
        if (Base.ArmorTotal < 0) 
        {
            Base.ArmorTotal = 0;
        }
        ArmorUI.text = Base.ArmorTotal.ToString();
    }

    /// <summary>
    /// A hand card lifts 1 up and 1 toward the board, +z for owner 1 and −z otherwise, measured
    /// from LastPosition so repeated hovers do not stack up.
    /// </summary>
    public void HoverMouseEnter()
    {
        if(this.CompareTag("CardInHand") && MyDeck.CanPlayACard)
        {
            DisplayStage = 1;

            if(OwnerCard == 1)
            {
                FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1f, LastPosition.z + 1f);
            }
            else
            {
                FuturPosition = new Vector3(LastPosition.x, LastPosition.y + 1f, LastPosition.z - 1f);
            }
            
            ShowDescription();
        }

        // While an attacker from the other side is pending, the target marker moves onto this
        // board card.
        if(this.CompareTag("CardPlace") && @global.CardSelectGameObject != null && @global.CardSelectGameObject != this && @global.CardSelectCardMob != null && @global.CardSelectCardMob.IsAttackingGameObject.activeSelf == true && @global.CardSelectCardMob.OwnerCard != this.OwnerCard)
        {
            MyManager.TargetPositionTarget.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        }

        if(this.CompareTag("CardPossession"))
        {
            TitreHover.text = Base.NameText;
            DescriptionHover.text = Base.PassifActifText;
        }
    }

    /// <summary>
    /// Stage 2 eases the hand card back to LastPosition; both hover branches require CanPlayACard,
    /// so hovering does nothing while a description view is open.
    /// </summary>
    public void HoverMouseExit()
    {   
        if(this.CompareTag("CardInHand") && MyDeck.CanPlayACard)
        {
            DisplayStage = 2;

            HideDescription();
        }

        if(this.CompareTag("CardPossession"))
        {
            TitreHover.text = null;
            DescriptionHover.text = null;
        }
    }

    public void ShowDescription()
    {
        NameUI.text = Base.NameText;
        PassifActifUI.text = Base.PassifActifText;
    }

    public void HideDescription()
    {
        NameUI.text = "";
        PassifActifUI.text = "";
    }
}
