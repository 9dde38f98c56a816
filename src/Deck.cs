/*
 * Runs one player's side of a card match: the draw pile and hand, spendable Gigots, health, and
 * attacks aimed at the player. StartTurn raises the Gigots cap, refills the Gigots and calls
 * DrawTrigger. The draw coroutine clones a random pile asset into the matching card prefab, adds
 * its transform to CardInHand and lays the hand out again. Every layout ends in
 * UpdateCanBePlayedHand, which lights the cards whose cost fits GigotsTotal. Clicking the player
 * reads the card kind from the static global selection, applies its damage or spell, then clears
 * the selection. Health at or below zero, or an empty pile during a draw, calls EndOfGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Deck : MonoBehaviour
{
    [Header("=====CARDS=====")]

    public GameObject MobTemplate;// а тут ИнстТемплейт
    public GameObject EquipementStatCard;
    public GameObject EquipementActionCard;
    public GameObject SpellPotionCard;
    public GameObject SpellBasicCard;
    public GameObject TerrainCard;

    private Transform CardNeedAdd;

    /// <summary>
    /// Indexed 1-based by DrawSpecificCard, so card number n draws element n-1 as a basic spell.
    /// </summary>
    public ScriptableObject[] AllScript;
    /// <summary>
    /// Pool for DrawRandomPotionCard, which picks any element with equal chance; each element must
    /// be a BaseSpellPotion asset, or the `as` cast leaves the card's Base null.
    /// </summary>
    public ScriptableObject[] AllPotionsScript;
    [Space(10)]
    public List<ScriptableObject> CardInDeck = new List<ScriptableObject>(30);// тут ниче не делаем - это и есть колода
    /// <summary>
    /// List order matters: UpdateCardInHand lays the cards out from right to left in this order.
    /// </summary>
    public List<Transform> CardInHand = new List<Transform>(9);// тут есть кард темплейт

    [Header("=====PLAYER - GIGOTS=====")]
    public int GigotsTotal;
    private int GigotsNormal;
    /// <summary>
    /// Taken off each turn's refill, and shown with its own pictures after the spendable ones.
    /// </summary>
    public int GigotsHunger = 0;
    /// <summary>
    /// Grows by one per StartTurn and stops at 10, so the first turn refills 1 Gigot and the tenth
    /// and later turns refill 10.
    /// </summary>
    private int GigotsMax = 0;
    /// <summary>
    /// Both picture arrays share one slot row; ActuGigots indexes up to GigotsTotal + GigotsHunger
    /// - 1, so each array needs at least that many entries.
    /// </summary>
    public GameObject[] GigotsPictures;
    public GameObject[] GigotsHungerPictures;

    [Header("=====PLAYER - HEALTH=====")]
    public int Health;
    [SerializeField] private Text HealthUI;

    [Header("=====PLAYER - BONNUS=====")]
    public GameObject SnowBallGO;
    public Text SnowBallUI;
    public int CountSnowBall;
    public int BonusDamageSnowBall;

    [Header("=====ATTACK=====")]
    private bool canReceiveAttack;
    private GameObject ButtonReceiveAttack;

    [Header("=====GESTION TURN=====")]

    public bool MyTurn;
    /// <summary>
    /// Cleared while a draw coroutine runs and by EndOfGame, and set again when a draw finishes.
    /// </summary>
    public bool CanPlayACard;
    public GameObject EndGame;
    public Text namePlayer;

    [Header("========== EFFECTS ==========")]
    public GameObject RegenerationUI;
    public int RegenerationPower;
    public int RegenerationTime;
    public ParticleSystem PartRegeneration;
    public ParticleSystem PartRegenerationUse;

    [Space(10)]
    public GameObject ResitanceUI;
    /// <summary>
    /// Subtracted from every non-piercing hit in ReceiverAttack.
    /// </summary>
    public int ResistancePower;
    public int ResistanceTime;
    public ParticleSystem PartResistance;
    public ParticleSystem PartResistanceUse;

    [Space(10)]
    public GameObject PoisonUI;
    public int PoisonPower;
    public int PoisonTime;
    public ParticleSystem PartPoison;
    public ParticleSystem PartPoisonUse;

    [Space(10)]
    public GameObject FireUI;
    public int FireTime;
    public ParticleSystem PartFire;
    public ParticleSystem PartFireUse;


    public int nbDamageTaken = 0;
    [Header("=====OTHER=====")]
    public ParticleSystem PartHit;
    /// <summary>
    /// Either 1 or 2, and it picks the side of the table. Owner 1 holds its hand at z -6.4 with
    /// unturned cards. Owner 2 holds it at z 6.4 with cards turned 180 degrees. It also mirrors the
    /// attack target point and picks the winner's name.
    /// </summary>
    public int OwnerDeck;

    public Deck EnemyDeck;
    public Board TheBoard;
    public Manager TheManager;

    private void Start()
    {
        // Health is reset to 20 at Start whatever the inspector holds, and both displays are
        // refreshed.
        Health = 20;
        ActuHealth();
        ActuGigots();
    }

    public void StartTurn()
    {
        // Once the cap reaches 10 it stays there.
        if (GigotsMax != 10)
        {
            GigotsMax += 1;
        }

        // Each turn refills in full and does not carry unspent Gigots over; for example, GigotsMax
        // 5 with GigotsHunger 2 gives GigotsTotal 3.
        GigotsNormal = GigotsMax;
        GigotsTotal = GigotsNormal - GigotsHunger;
        ActuGigots();
        // The turn's single draw also rechecks which hand cards are playable with the refreshed
        // GigotsTotal.
        DrawTrigger(1);
    }

    public void ClickPlayerTrigger()
    {
        StartCoroutine(ClickPlayer());
    }

    /// <summary>
    /// Handles a click on this player as the target of the card held in the global selection. Only
    /// kinds 1, 4 and 5 act; any other kind just has its selection cleared.
    /// </summary>
    public IEnumerator ClickPlayer()
    {
        // CardSelectRemove below does not reset DeckSelect, so it stays pointing at this deck
        // afterwards.
        global.DeckSelect = this;

        if (global.CardSelectType == 1)
        {
            // The point passed to the attacking mob depends on which deck was clicked: (-7.3, 0,
            // -1.8) for owner 1, and the mirrored (7.3, 0, 1.8) for owner 2.
            if (OwnerDeck == 1)
            {
                global.CardSelectCardMob.SenderAttackTrigger(new Vector3(-7.3f, 0f, -1.8f));

            }
            else
            {
                global.CardSelectCardMob.SenderAttackTrigger(new Vector3(7.3f, 0f, 1.8f));
            }

            TheBoard.IndicationOff();

            // Damage is copied before the passive plays and before the wait, so a passive that
            // changes AttackTotal does not change this hit.
            int damage = global.CardSelectCardMob.Base.AttackTotal;

            // An OnAttackAPlayer passive fires only when Base.isActif is false.
            if (!global.CardSelectCardMob.Base.isActif && global.CardSelectCardMob.Base.PassifTiming == Timings.OnAttackAPlayer
            )
            {
                global.CardSelectCardMob.Passifs.PlayPassif(0);
            }

            // Health drops only 0.5 s after the attack is triggered.
            yield return new WaitForSeconds(0.5f);
            // Vex mobs pierce, so ResistancePower is ignored for their damage.
            ReceiverAttack(damage, global.CardSelectCardMob.Passifs.TypeOfMob == AllMob.Vex);
            // Shake strength scales with damage: 10 damage gives 2.
            TheManager.TheCamShake.ShakingTrigger(damage / 5f);
        }
        else if (global.CardSelectType == 4)
        {
            global.CardSelectCardSpellPotion.UsePotion();
            global.CardSelectCardSpellPotion.TargetPlayer = true;
        }
        else if (global.CardSelectType == 5)
        {
            global.CardSelectCardSpellBasic.TargetPlayer = true;
            global.CardSelectCardSpellBasic.Passifs.PlayPassif();
            TheBoard.IndicationOff();
        }

        // The clear runs for every kind, including kinds this method does not handle. It
        // dereferences the selected card of the current kind, so that reference must still be set.
        global.CardSelectRemove();
        // A killing mob attack reaches ActuHealth twice, once through ReceiverAttack and once
        // here. The second call only repeats the same flag and text settings.
        ActuHealth();
    }

    /// <summary>
    /// Health of 0 or less is shown as 0 and triggers EndOfGame.
    /// </summary>
    public void ActuHealth()
    {
        if (Health > 0)
        {
            HealthUI.text = Health.ToString();
        }
        else
        {
            HealthUI.text = "0";
            EndOfGame();
        }
    }

    public void EndOfGame()
    {
        // Stops both card play and turn ending, so the match stays frozen behind the EndGame
        // panel.
        CanPlayACard = false;
        TheManager.canEndTurn = false;

        // This deck lost (no health or no card left), so the other player is named the winner,
        // whoever's turn it is.
        if (OwnerDeck == 2)
        {
            namePlayer.text = "Player 1";
        }
        else
        {
            namePlayer.text = "Player 2";
        }

        EndGame.SetActive(true);
    }

    public void ActuGigots()
    {
        // All icons are hidden first, so lowering GigotsTotal or GigotsHunger leaves no stale
        // icons lit.
        foreach (GameObject G in GigotsPictures)
        {
            G.SetActive(false);
        }

        foreach (GameObject G in GigotsHungerPictures)
        {
            G.SetActive(false);
        }

        for (int x = 0; x < GigotsTotal; x++)
        {
            GigotsPictures[x].SetActive(true);
        }

        // Hunger icons take the slots right after the spendable ones: GigotsTotal 3 with
        // GigotsHunger 2 lights normal slots 0–2 and hunger slots 3–4.
        for (int x = GigotsTotal; x < GigotsTotal + GigotsHunger; x++)
        {
            GigotsHungerPictures[x].SetActive(true);
        }
    }

    public void DrawTrigger(int count)
    {
        // Starts the draw coroutine on this deck, passing its own owner, deck and board.
        StartCoroutine(Draw(count, OwnerDeck, this, TheBoard));
    }

    /// <summary>
    /// Draws up to count random cards, 0.3 s apart. It ends the game for this deck if the pile is
    /// empty at the start or runs out before count is reached.
    /// </summary>
    public IEnumerator Draw(int count, int theOwner, Deck theDeck, Board theBoard)
    {
        bool noCard = false;

        if (theDeck.CardInDeck.Count != 0)
        {

            // Play is locked for the whole draw, so no card can be played while cards are still
            // landing in hand.
            CanPlayACard = false;

            // At exactly 9 cards nothing is drawn and the pile is untouched; only the layout and
            // the playable marks are refreshed.
            if (theDeck.CardInHand.Count == 9)
            {
                UpdateCardInHand();
            }
            else
            {
                for (int i = 0; i < count; i++)
                {

                    // If the pile empties partway, the loop stops and noCard ends the game once
                    // play is unlocked. For example, count 3 with 2 cards left draws 2 and then
                    // ends the game.
                    if (theDeck.CardInDeck.Count == 0)
                    {
                        noCard = true;
                        break;
                    }

                    // With int arguments, Random.Range excludes the upper bound, so any index of
                    // the pile can come out.
                    int random = Random.Range(0, CardInDeck.Count);
                    GameObject Go = null;

                    // Each branch tests the asset's type: the Unity object bool is false when the
                    // `as` cast gives null, so the first matching kind picks the prefab.
                    if (CardInDeck[random] as BaseMob)
                    {
                        // Cards are tilted 60 degrees about x and, for owner 2, turned 180 degrees
                        // about y.
                        Go = Instantiate(MobTemplate, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                        CardMob template = Go.GetComponent<CardMob>();
                        // Base gets a clone of the asset, so changes to one card's data reach
                        // neither the pile asset nor other copies.
                        template.Base = Instantiate(CardInDeck[random] as BaseMob);
                        template.MyDeck = theDeck;
                        template.OwnerCard = theOwner;
                        template.MyBoard = theBoard;
                    }
                    else if (CardInDeck[random] as BaseEquipementStats)
                    {
                        Go = Instantiate(EquipementStatCard, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                        CardEquipementStat template = Go.GetComponent<CardEquipementStat>();
                        template.Base = Instantiate(CardInDeck[random] as BaseEquipementStats);
                        template.MyDeck = theDeck;
                        template.OwnerCard = theOwner;
                        template.MyBoard = theBoard;
                    }
                    else if (CardInDeck[random] as BaseEquipementAction)
                    {
                        Go = Instantiate(EquipementActionCard, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                        CardEquipementAction template = Go.GetComponent<CardEquipementAction>();
                        template.Base = Instantiate(CardInDeck[random] as BaseEquipementAction);
                        template.MyDeck = theDeck;
                        template.OwnerCard = theOwner;
                        template.MyBoard = theBoard;
                    }
                    else if (CardInDeck[random] as BaseSpellPotion)
                    {
                        Go = Instantiate(SpellPotionCard, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                        CardSpellPotion template = Go.GetComponent<CardSpellPotion>();
                        template.Base = Instantiate(CardInDeck[random] as BaseSpellPotion);
                        template.MyDeck = theDeck;
                        template.OwnerCard = theOwner;
                        template.MyBoard = theBoard;
                    }
                    else if (CardInDeck[random] as BaseSpellBasic)
                    {
                        Go = Instantiate(SpellBasicCard, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                        CardSpellBasic template = Go.GetComponent<CardSpellBasic>();
                        template.Base = Instantiate(CardInDeck[random] as BaseSpellBasic);
                        template.MyDeck = theDeck;
                        template.OwnerCard = theOwner;
                        template.MyBoard = theBoard;
                    }
                    else if (CardInDeck[random] as BaseTerrain)
                    {
                        Go = Instantiate(TerrainCard, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                        CardTerrain template = Go.GetComponent<CardTerrain>();
                        template.Base = Instantiate(CardInDeck[random] as BaseTerrain);
                        template.MyDeck = theDeck;
                        template.OwnerCard = theOwner;
                        template.MyBoard = theBoard;
                    }

                    // The drawn entry leaves the pile by index, so it is never drawn twice;
                    // duplicate assets in the list count as separate draws.
                    CardInDeck.RemoveAt(random);
                    CardInHand.Add(Go.transform);
                    UpdateCardInHand();

                    yield return new WaitForSeconds(0.3f);
                }
            }

            // Play is unlocked even when the game is about to end; EndOfGame then clears the flag
            // again.
            CanPlayACard = true;

            if (noCard)
            {
                EndOfGame();
            }
        }
        else
        {
            // An empty pile at the start of a draw loses the game for this deck.
            EndOfGame();
        }

    }

    public void DrawSpecificCardTrigger(int card, int nbDraw)
    {
        StartCoroutine(DrawSpecificCard(card, nbDraw, OwnerDeck, this, TheBoard));
    }

    /// <summary>
    /// Adds nbDraw copies of the basic spell AllScript[card-1] straight to the hand without
    /// touching the pile; card 2, for example, takes element 1. With a full hand an iteration adds
    /// nothing and does not wait, so every remaining iteration does the same.
    /// </summary>
    public IEnumerator DrawSpecificCard(int card, int nbDraw, int theOwner, Deck theDeck, Board theBoard)
    {
        CanPlayACard = false;

        for (int i = 0; i < nbDraw; i++)
        {
            if (theDeck.CardInHand.Count == 9)
            {
                UpdateCardInHand();
            }
            else
            {
                GameObject Go = Instantiate(SpellBasicCard, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                CardSpellBasic template = Go.GetComponent<CardSpellBasic>();
                template.Base = Instantiate(AllScript[card-1] as BaseSpellBasic);
                template.MyDeck = theDeck;
                template.OwnerCard = theOwner;
                template.MyBoard = theBoard;

                // Card number 1 is made free: the clone's cost is set to 0 and its cost label
                // rewritten, while the asset's own cost stays unchanged.
                if (card == 1)
                {
                    template.Base.CoutValue = 0;
                    template.CoutUI.text = template.Base.CoutValue.ToString();
                }

                CardInHand.Add(Go.transform);
                UpdateCardInHand();

                yield return new WaitForSeconds(0.3f);
            }
        }

        CanPlayACard = true;

    }

    public void DrawRandomPotionCardTrigger(int nbDraw)
    {
        StartCoroutine(DrawRandomPotionCard(nbDraw, OwnerDeck, this, TheBoard));
    }

    /// <summary>
    /// Adds nbDraw potions picked uniformly from AllPotionsScript, without using the pile. A full
    /// hand of 9 is checked once before the loop, and in that case the whole request is skipped.
    /// </summary>
    public IEnumerator DrawRandomPotionCard(int nbDraw, int theOwner, Deck theDeck, Board theBoard)
    {
        CanPlayACard = false;

        if (theDeck.CardInHand.Count == 9)
        {
            UpdateCardInHand();
        }
        else
        {

            for (int i = 0; i < nbDraw; i++)
            {
                GameObject Go = Instantiate(SpellPotionCard, transform.position, Quaternion.Euler(60, OwnerDeck == 1 ? 0 : 180, 0));
                CardSpellPotion template = Go.GetComponent<CardSpellPotion>();
                template.Base = Instantiate(AllPotionsScript[Random.Range(0, AllPotionsScript.Length)] as BaseSpellPotion);
                template.MyDeck = theDeck;
                template.OwnerCard = theOwner;
                template.MyBoard = theBoard;

                CardInHand.Add(Go.transform);
                UpdateCardInHand();

                yield return new WaitForSeconds(0.3f);
            }
        }

        CanPlayACard = true;
    }

    /// <summary>
    /// Lays the hand out in list order from right to left around x = 0: with 3 cards x starts at 1
    /// and steps by -1, giving 1, 0 and -1.
    /// </summary>
    public void UpdateCardInHand()
    {
        float x = (CardInHand.Count * 0.5f) - 0.5f;
        float y = 1f;

        foreach (Transform TheCard in CardInHand)
        {
            if (OwnerDeck == 1)
            {
                TheCard.position = new Vector3(x, y, -6.4f);
            }
            else
            {
                TheCard.position = new Vector3(x, y, 6.4f);
            }

            x--;

            // Each later card sits 0.05 lower for owner 1 and 0.05 higher for owner 2, so with 3
            // cards owner 1 gets y values 1, 0.95 and 0.9.
            if (OwnerDeck == 1)
            {
                y -= 0.05f;
            }
            else
            {
                y += 0.05f;
            }


            // Once the position is set, SaveTransform is called on the first of the six card
            // scripts found on the object.
            if(TheCard.GetComponent<CardMob>() != null)
            {
                TheCard.GetComponent<CardMob>().SaveTransform();
            }
            else if (TheCard.GetComponent<CardEquipementStat>() != null)
            {
                TheCard.GetComponent<CardEquipementStat>().SaveTransform();
            }
            else if (TheCard.GetComponent<CardEquipementAction>() != null)
            {
                TheCard.GetComponent<CardEquipementAction>().SaveTransform();
            }
            else if (TheCard.GetComponent<CardSpellPotion>() != null)
            {
                TheCard.GetComponent<CardSpellPotion>().SaveTransform();
            }
            else if (TheCard.GetComponent<CardSpellBasic>() != null)
            {
                TheCard.GetComponent<CardSpellBasic>().SaveTransform();
            }
            else if (TheCard.GetComponent<CardTerrain>() != null)
            {
                TheCard.GetComponent<CardTerrain>().SaveTransform();
            }

        }

        // Every layout change ends with a playability refresh based on the current GigotsTotal.
        UpdateCanBePlayedHand();
    }

    /// <summary>
    /// Piercing hits subtract the full amount. Other hits lose ResistancePower first and do nothing
    /// when it is larger. For example, 5 against resistance 2 costs 3 health, and 1 against
    /// resistance 3 costs none, so a hit never heals.
    /// </summary>
    public void ReceiverAttack(int amountAttack, bool isPiercing)
    {
        PartHit.Play();

        if (isPiercing)
        {
            Health -= amountAttack;
        }
        else
        {
            int amountAttackReal = amountAttack - ResistancePower;

            if (amountAttackReal >= 0)
            {
                Health -= amountAttackReal;
            }
        }

        ActuHealth();
    }

    /// <summary>
    /// Marks each hand card playable when GigotsTotal is at least its cost; 3 Gigots light a cost-3
    /// card and dim a cost-4 one. It also records each card's position again.
    /// </summary>
    public void UpdateCanBePlayedHand()
    {
        foreach (Transform TheCard in CardInHand)
        {
            if(TheCard.GetComponent<CardMob>() != null)
            {
                CardMob template = TheCard.GetComponent<CardMob>();
                template.SaveTransform();

                if (GigotsTotal >= template.Base.CoutValue)
                {
                    template.CanBePlayedGameObject.SetActive(true);
                }
                else
                {
                    template.CanBePlayedGameObject.SetActive(false);
                }
            }
            else if (TheCard.GetComponent<CardEquipementStat>() != null)
            {
                CardEquipementStat template = TheCard.GetComponent<CardEquipementStat>();
                template.SaveTransform();

                if (GigotsTotal >= template.Base.CoutValue)
                {
                    template.CanBePlayedGameObject.SetActive(true);
                }
                else
                {
                    template.CanBePlayedGameObject.SetActive(false);
                }
            }
            else if (TheCard.GetComponent<CardEquipementAction>() != null)
            {
                CardEquipementAction template = TheCard.GetComponent<CardEquipementAction>();
                template.SaveTransform();

                if (GigotsTotal >= template.Base.CoutValue)
                {
                    template.CanBePlayedGameObject.SetActive(true);
                }
                else
                {

                    template.CanBePlayedGameObject.SetActive(false);
                }
            }
            else if (TheCard.GetComponent<CardSpellPotion>() != null)
            {
                CardSpellPotion template = TheCard.GetComponent<CardSpellPotion>();
                template.SaveTransform();
                if (GigotsTotal >= template.Base.CoutValue)
                {
                    template.CanBePlayedGameObject.SetActive(true);
                }
                else
                {
                    template.CanBePlayedGameObject.SetActive(false);
                }
            }
            else if (TheCard.GetComponent<CardSpellBasic>() != null)
            {
                CardSpellBasic template = TheCard.GetComponent<CardSpellBasic>();
                template.SaveTransform();
                if (GigotsTotal >= template.Base.CoutValue)
                {
                    template.CanBePlayedGameObject.SetActive(true);
                }
                else
                {
                    template.CanBePlayedGameObject.SetActive(false);
                }
            }
            else if (TheCard.GetComponent<CardTerrain>() != null)
            {
                CardTerrain template = TheCard.GetComponent<CardTerrain>();
                template.SaveTransform();

                if (GigotsTotal >= template.Base.CoutValue)
                {
                    template.CanBePlayedGameObject.SetActive(true);
                }
                else
                {
                    template.CanBePlayedGameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clears every hand card's playable mark regardless of cost; destroyed transforms still in the
    /// list fail the Unity null check and are skipped.
    /// </summary>
    public void DesactiveCanBePlayedHand()
    {
        foreach (Transform TheCard in CardInHand)
        {
            if (TheCard)
            {
                if (TheCard.GetComponent<CardMob>() != null)
                {
                    TheCard.GetComponent<CardMob>().CanBePlayedGameObject.SetActive(false);
                }
                else if (TheCard.GetComponent<CardEquipementStat>() != null)
                {
                    TheCard.GetComponent<CardEquipementStat>().CanBePlayedGameObject.SetActive(false);
                }
                else if (TheCard.GetComponent<CardEquipementAction>() != null)
                {
                    TheCard.GetComponent<CardEquipementAction>().CanBePlayedGameObject.SetActive(false);
                }
                else if (TheCard.GetComponent<CardSpellBasic>() != null)
                {
                    TheCard.GetComponent<CardSpellBasic>().CanBePlayedGameObject.SetActive(false);
                }
                else if (TheCard.GetComponent<CardSpellPotion>() != null)
                {
                    TheCard.GetComponent<CardSpellPotion>().CanBePlayedGameObject.SetActive(false);
                }
                else if (TheCard.GetComponent<CardTerrain>() != null)
                {
                    TheCard.GetComponent<CardTerrain>().CanBePlayedGameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Marks board mobs that have not attacked yet, and action equipment whose ability is
    /// available. h follows the slot index so each mob can be fetched by index to run
    /// Passifs.Transformation.
    /// </summary>
    public void UpdateCanBePlayedPlace()
    {
        int h = -1;
        foreach (var TheCard in TheBoard.CardPlaceMob)
        {
            h++;

            // Empty slots are skipped, but h has already advanced, so it keeps matching the slot
            // index.
            if (TheCard)
            {
                CardMob template = TheCard.GetComponent<CardMob>();
                if (template.AlreadyAttacked)
                {
                    template.CanBePlayedGameObject.SetActive(false);
                }
                else
                {
                    template.CanBePlayedGameObject.SetActive(true);
                }

                TheBoard.CardPlaceMob[h].GetComponent<CardMob>().Passifs.Transformation();
            }

        }

        foreach (var TheCard in TheBoard.CardPlaceEquipement)
        {
            CardEquipementAction template;
            // Stat equipment has no CardEquipementAction and keeps its mark as is, as do action
            // cards that cannot be activated.
            if (TheCard && TheCard.TryGetComponent(out template) && template)
            {
                if (template.Base.CanBeActivate)
                {
                    if (template.PassifActifAvaible)
                    {
                        template.CanBePlayedGameObject.SetActive(true);
                    }
                    else
                    {
                        template.CanBePlayedGameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the marks on every occupied mob and equipment slot. An equipment slot without an
    /// action script is treated as stat equipment, so its CardEquipementStat must exist.
    /// </summary>
    public void DesactiveCanBePlayedPlace()
    {
        foreach (var TheCard in TheBoard.CardPlaceMob)
        {
            if (TheCard)
            {
                TheCard.GetComponent<CardMob>().CanBePlayedGameObject.SetActive(false);
            }
        }
        foreach (var TheCard in TheBoard.CardPlaceEquipement)
        {
            if (TheCard)
            {
                CardEquipementAction details;
                if (TheCard.TryGetComponent<CardEquipementAction>(out details))
                {
                    details.CanBePlayedGameObject.SetActive(false);
                }
                else
                {
                    TheCard.GetComponent<CardEquipementStat>().CanBePlayedGameObject.SetActive(false);
                }
            }
        }
    }

}
