/*
 * Drives a deck editor: it lays out each owned card as a 3D card object on pages of fifteen, lets
 * the player page through them, and keeps a row of buttons plus a card-to-copies dictionary for
 * the deck being edited. Decks persist as text files in the working directory: AllDecks.txt holds
 * one "name,count" line per deck, and DeckNum{N}.txt holds deck N's cards as one "key,copies" line
 * each. LoadCards must run before LoadDeck, since LoadDeck finds each card object in the
 * dictionary LoadCards fills. The owned counts shown on card objects are recomputed by resetting
 * them and then subtracting the deck's copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Creation : MonoBehaviour
{
    public ManagerShopCreation theManagerShopCreation;

    [Header("=====CARDS=====")]
    public GameObject MobCard;
    public GameObject EquipementStatCard;
    public GameObject EquipementActionCard;
    public GameObject SpellPotionCard;
    public GameObject SpellBasicCard;
    public GameObject TerrainCard;

    [Header("=====CardPossessions=====")]
    private int nbCardInPage;
    /// <summary>
    /// Card pages in creation order; LoadCards leaves only index 0 visible, and the paging methods
    /// swap which single page is active.
    /// </summary>
    public List<GameObject> AllPagesCard = new List<GameObject>();
    public Transform DeckConstruction;
    /// <summary>
    /// Index into AllPagesCard of the page on screen.
    /// </summary>
    public int PageActuelle;
    public GameObject btPrevious;
    public GameObject btNext;
    public GameObject PageCard;

    [Header("=====ConstructionDeck=====")]
    public GameObject PrefabButton;
    public Transform ParentButtons;
    /// <summary>
    /// Copies of each card definition in the deck being edited, kept in step with the AmountCard
    /// text of CardInDeckButtons: AddCard and InfoButton.RemoveCard change both, and a key is
    /// removed when it reaches zero so AddCard can Add it again.
    /// </summary>
    public Dictionary<ScriptableObject, int> CardInDeck = new Dictionary<ScriptableObject, int>();
    /// <summary>
    /// One row per distinct card in the edited deck, in display order; ActuCardInDeckButtons stacks
    /// them by their index here.
    /// </summary>
    public List<InfoButton> CardInDeckButtons;
    public int TotalCardInDeck;
    public Text TitreHover;
    public Text DescriptionHover;

    [Header("=====ButtonDecks=====")]
    public InputField NewNameDeck;
    /// <summary>
    /// Its value picks the DeckNum file that LoadDeck reads and SaveDeck writes, while
    /// allDecks.value picks the AllDecks.txt line.
    /// </summary>
    public Dropdown NameDeck;
    /// <summary>
    /// Total copies in the edited deck: AddCard and InfoButton.RemoveCard change it by one,
    /// LoadChoixDecks and LoadNbCard read it from AllDecks.txt, and SaveDeck writes it back.
    /// </summary>
    public int nbCardInDeck;
    public Text nbCardInDeckUI;
    /// <summary>
    /// One option per line of AllDecks.txt; an option's index is also the N of its DeckNum{N}.txt
    /// file.
    /// </summary>
    public Dropdown allDecks;

    /// <summary>
    /// Builds one card object per entry of the owned-card dictionary, choosing prefab and component
    /// by the definition's type, and files it under that definition in
    /// AllCardsInPossessionsGameObject. Pages are created hidden, and only page 0 is shown at the
    /// end.
    /// </summary>
    public void LoadCards()
    {
        if (theManagerShopCreation.theCardInPossessions.AllCardsInPossessions != null)
        {
            GameObject Deckconstruction = null;
            foreach (KeyValuePair<ScriptableObject, int> pair in theManagerShopCreation.theCardInPossessions.AllCardsInPossessions)
            {
                // A new page is made each time the counter is at 0, so the first card and every
                // sixteenth after it start one.
                if (nbCardInPage == 0)
                {
                    Deckconstruction = Instantiate(PageCard, new Vector3(0, 0, 0), Quaternion.Euler(0, -90, 0));
                    AllPagesCard.Add(Deckconstruction);
                    Deckconstruction.transform.SetParent(DeckConstruction.transform);
                    Deckconstruction.transform.localPosition = new Vector3(0, 2, 0);
                    Deckconstruction.SetActive(false);
                }
                nbCardInPage++;

                GameObject Card = null;
                if (pair.Key as BaseMob)
                {
                    Card = Instantiate(MobCard, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));

                    CardMob CC = Card.GetComponent<CardMob>();
                    CC.theManagerShopCreation = theManagerShopCreation;
                    CC.nbCardInPossession.text = pair.Value.ToString();
                    CC.UICardInPossession.SetActive(true);

                    CC.TitreHover = TitreHover;
                    CC.DescriptionHover = DescriptionHover;

                    CC.Base = pair.Key as BaseMob;
                }
                else if (pair.Key as BaseEquipementStats)
                {
                    Card = Instantiate(EquipementStatCard, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));

                    CardEquipementStat ES = Card.GetComponent<CardEquipementStat>();
                    ES.theManagerShopCreation = theManagerShopCreation;
                    ES.nbCardInPossession.text = pair.Value.ToString();
                    ES.UICardInPossession.SetActive(true);

                    ES.TitreHover = TitreHover;
                    ES.DescriptionHover = DescriptionHover;

                    ES.Base = pair.Key as BaseEquipementStats;
                }
                else if (pair.Key as BaseEquipementAction)
                {
                    Card = Instantiate(EquipementActionCard, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));

                    CardEquipementAction EA = Card.GetComponent<CardEquipementAction>();
                    EA.theManagerShopCreation = theManagerShopCreation;
                    EA.nbCardInPossession.text = pair.Value.ToString();
                    EA.UICardInPossession.SetActive(true);

                    EA.TitreHover = TitreHover;
                    EA.DescriptionHover = DescriptionHover;

                    EA.Base = pair.Key as BaseEquipementAction;
                }
                else if (pair.Key as BaseSpellPotion)
                {
                    Card = Instantiate(SpellPotionCard, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));

                    CardSpellPotion SP = Card.GetComponent<CardSpellPotion>();
                    SP.theManagerShopCreation = theManagerShopCreation;
                    SP.nbCardInPossession.text = pair.Value.ToString();
                    SP.UICardInPossession.SetActive(true);

                    SP.TitreHover = TitreHover;
                    SP.DescriptionHover = DescriptionHover;

                    SP.Base = pair.Key as BaseSpellPotion;
                }
                else if (pair.Key as BaseSpellBasic)
                {
                    Card = Instantiate(SpellBasicCard, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));

                    CardSpellBasic SB = Card.GetComponent<CardSpellBasic>();
                    SB.theManagerShopCreation = theManagerShopCreation;
                    SB.nbCardInPossession.text = pair.Value.ToString();
                    SB.UICardInPossession.SetActive(true);

                    SB.TitreHover = TitreHover;
                    SB.DescriptionHover = DescriptionHover;

                    SB.Base = pair.Key as BaseSpellBasic;
                }
                else if (pair.Key as BaseTerrain)
                {
                    Card = Instantiate(TerrainCard, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));

                    CardTerrain TE = Card.GetComponent<CardTerrain>();
                    TE.theManagerShopCreation = theManagerShopCreation;
                    TE.nbCardInPossession.text = pair.Value.ToString();
                    TE.UICardInPossession.SetActive(true);

                    TE.TitreHover = TitreHover;
                    TE.DescriptionHover = DescriptionHover;

                    TE.Base = pair.Key as BaseTerrain;
                }
                // Dictionary.Add throws on a key already present, so each definition gets a single
                // card object; LoadDeck and ResetNbCardInPossession look cards up here.
                theManagerShopCreation.theCardInPossessions.AllCardsInPossessionsGameObject.Add(pair.Key, Card);
                Card.transform.localScale = new Vector3(2, 2, 2);
                Card.transform.eulerAngles = new Vector3(0, 90, 0);
                Card.tag = "CardPossession";
                Card.transform.SetParent(Deckconstruction.transform);

                // Lays a page out as 5 columns by 3 rows: the column cycles x = 7, 3.5, 0, -3.5,
                // -7 and each group of five sets the row, y = 4, 0, -4. For example card 8 lands
                // at (0, 0), the centre, and card 15 at (-7, -4).
                Card.transform.localPosition = new Vector3(((nbCardInPage == 1 || nbCardInPage == 6 || nbCardInPage == 11) ? 7 :
                    ((nbCardInPage == 2 || nbCardInPage == 7 || nbCardInPage == 12) ? 3.5f :
                    ((nbCardInPage == 3 || nbCardInPage == 8 || nbCardInPage == 13) ? 0 :
                    ((nbCardInPage == 4 || nbCardInPage == 9 || nbCardInPage == 14) ? -3.5f : -7)))),
                    ((nbCardInPage == 1 || nbCardInPage == 2 || nbCardInPage == 3 || nbCardInPage == 4 || nbCardInPage == 5) ? 4 :
                    ((nbCardInPage == 6 || nbCardInPage == 7 || nbCardInPage == 8 || nbCardInPage == 9 || nbCardInPage == 10) ? 0 : -4)), 0.1f);
                // After the fifteenth card the counter wraps so the next card opens a fresh page.
                if (nbCardInPage == 15)
                {
                    nbCardInPage = 0;
                }
            }
            // With PageActuelle at 0 this holds only when a single page exists, so there is
            // nowhere to move forward to.
            if (PageActuelle + 1 == AllPagesCard.Count)
            {
                btNext.SetActive(false);
            }
            AllPagesCard[0].SetActive(true);
        }
    }

    /// <summary>
    /// Shows the page before the current one. It reads index PageActuelle - 1, so it depends on
    /// never being called at page 0, which hiding the previous button on arrival at page 0 keeps.
    /// </summary>
    public void PreviousPage()
    {
        if (PageActuelle == 1)
        {
            btPrevious.SetActive(false);
        }
        btNext.SetActive(true);
        AllPagesCard[PageActuelle].SetActive(false);
        PageActuelle--;
        AllPagesCard[PageActuelle].SetActive(true);

    }

    /// <summary>
    /// Shows the page after the current one, hiding the next button when the move reaches the last
    /// page.
    /// </summary>
    public void NextPage()
    {
        // For example, with 3 pages and PageActuelle 1, 1 + 2 == 3, so this move goes to page 2,
        // the last.
        if (PageActuelle + 2 == AllPagesCard.Count)
        {
            btNext.SetActive(false);
        }
        btPrevious.SetActive(true);
        AllPagesCard[PageActuelle].SetActive(false);
        PageActuelle++;
        AllPagesCard[PageActuelle].SetActive(true);

    }

    /// <summary>
    /// Starts with an empty row list and fills the deck dropdown from AllDecks.txt, selecting the
    /// first deck.
    /// </summary>
    public void Start()
    {
        CardInDeckButtons = new List<InfoButton>();
        LoadChoixDecks(0);
    }

    /// <summary>
    /// Adds one copy of theBase to the edited deck. Rows are matched by label text against the
    /// definition's name; a match raises its shown amount, otherwise a new row with amount 1 is
    /// made and linked to theCard.
    /// </summary>
    public void AddCard(ScriptableObject theBase, GameObject theCard)
    {

        nbCardInDeck++;
        nbCardInDeckUI.text = nbCardInDeck.ToString();

        int x = 0;
        bool Find = false;
        while (x < CardInDeckButtons.Count && !Find)
        {
            if (CardInDeckButtons[x].LibelleCard.text == theBase.name)
            {
                CardInDeckButtons[x].AmountCard.text = (int.Parse(CardInDeckButtons[x].AmountCard.text) + 1).ToString();
                Find = true;
            }
            else
            {
                x++;
            }
        }
        if (!Find)
        {
            GameObject CardButton = Instantiate(PrefabButton, new Vector3(0, 0, 0), Quaternion.Euler(0, 90, 0));
            InfoButton IB = CardButton.GetComponent<InfoButton>();
            IB.theManagerShopCreation = theManagerShopCreation;
            IB.LibelleCard.text = theBase.name.ToString();
            IB.AmountCard.text = "1";
            IB.theCard = theCard;
            CardButton.transform.SetParent(ParentButtons);
            CardInDeckButtons.Add(IB);

            // The key is new here because RemoveCard drops a key together with its row when it
            // reaches zero.
            CardInDeck.Add(theBase, 1);
        }
        else
        {
            CardInDeck[theBase] = CardInDeck[theBase] + 1;
        }
        ActuCardInDeckButtons();
    }

    /// <summary>
    /// Restacks rows top to bottom in list order, 0.55 units apart: the first at y 5.45, the second
    /// at 4.9, the third at 4.35. Run after any add or removal so no gap remains.
    /// </summary>
    public void ActuCardInDeckButtons()
    {
        int x = 0;
        foreach (InfoButton IB in CardInDeckButtons)
        {
            x++;
            IB.transform.localPosition = new Vector3(0, 6-0.55f*x, 0);
        }
    }

    /// <summary>
    /// Adds a deck named from the input field with a count of 0 and an empty card file, then
    /// selects it; an empty name does nothing.
    /// </summary>
    public void CreateDeck()
    {
        if (NewNameDeck.text != string.Empty)
        {
            File.AppendAllText("AllDecks.txt", NewNameDeck.text + "," + "0" + Environment.NewLine);
            // The option count before reloading is the index the new line takes while the dropdown
            // mirrors AllDecks.txt: with 3 decks the file is DeckNum3.txt.
            File.Create(string.Format("DeckNum{0}.txt", allDecks.options.Count)).Close();

            LoadChoixDecks(allDecks.options.Count);
        }
    }
    
    /// <summary>
    /// Rebuilds the dropdown from AllDecks.txt using the text before each line's comma, selects
    /// deckSelect and clears the name input. The part after the comma is parsed as an int, so every
    /// line must hold a name and an integer count.
    /// </summary>
    public void LoadChoixDecks(int deckSelect)
    {
        allDecks.options.Clear();
        List<string> deckinfos = new List<string>();

        foreach (var line in File.ReadAllLines("AllDecks.txt"))
        {
            string[] stringCreation = line.Split(new char[] {','});
            deckinfos.Add(stringCreation[0]);
            // Only the selected deck's line gives the count shown.
            if (deckinfos.Count - 1 == deckSelect)
            {
                nbCardInDeck = int.Parse(stringCreation[1]);
                nbCardInDeckUI.text = stringCreation[1];
            }
        }

        // Options are added before value is set, since the value indexes them.
        allDecks.AddOptions(deckinfos);
        allDecks.value = deckSelect;
        NewNameDeck.text = string.Empty;
    }

    /// <summary>
    /// Replaces the selected deck's name while keeping its count: line "Fire,12" renamed to Ice
    /// becomes "Ice,12". An empty name does nothing.
    /// </summary>
    public void RenameDeck()
    {
        if (NewNameDeck.text != string.Empty)
        {
            // This local array of lines hides the dropdown field, which is reached as
            // this.allDecks.
            string[] allDecks = File.ReadAllLines("AllDecks.txt");
            string nombreCard = "0";
            foreach (string deck in allDecks)
            {
                string[] stringCreation = deck.Split(new char[] { ',' });
                // Compares whole line text with the selected line, so any identical line yields
                // the same count.
                if (deck == allDecks[this.allDecks.value])
                {
                    nombreCard = stringCreation[1];
                }
            }
            allDecks[this.allDecks.value] = NewNameDeck.text + "," + nombreCard;

            File.WriteAllLines("AllDecks.txt", allDecks);
            LoadChoixDecks(this.allDecks.value);
            LoadNbCard();
        }
    }

    /// <summary>
    /// Sets the total from the count on the line the dropdown selects.
    /// </summary>
    public void LoadNbCard()
    {
        string[] allDecks = File.ReadAllLines("AllDecks.txt");
        string[] stringCreation = allDecks[this.allDecks.value].Split(new char[] { ',' });
        nbCardInDeck = int.Parse(stringCreation[1]);
        nbCardInDeckUI.text = nbCardInDeck.ToString();
    }

    /// <summary>
    /// Replaces the edited deck with the content of DeckNum{NameDeck.value}.txt: old rows are
    /// destroyed, each "key,copies" line becomes a row and a dictionary entry, and the shown owned
    /// counts are recomputed.
    /// </summary>
    public void LoadDeck()
    {
        CardInDeck = new Dictionary<ScriptableObject, int>();
        foreach(InfoButton GO in CardInDeckButtons)
        {
            GO.DestroyCard();
        }
        CardInDeckButtons = new List<InfoButton>();
        string NameFile = "DeckNum";
        string[] FileLigne = File.ReadAllLines(NameFile + NameDeck.value + ".txt");
        for (int i = 0; i < FileLigne.Length; i++)
        {
            string[] stringCreation = FileLigne[i].Split(new char[] { ',' });

            bool gd = false;
            int j = 0;
            // Finds the definition whose ToString text equals the stored key; SaveDeck writes keys
            // through the same ToString via string concatenation, so the two agree. The loop
            // leaves j at the first match.
            while (!gd && j < @global.AllCardsPrefabs.Count)
            {
                if (stringCreation[0] == @global.AllCardsPrefabs[j].ToString())
                {
                    gd = true;
                }
                else
                {
                    j++;
                }
            }

            GameObject CardButton = Instantiate(PrefabButton, new Vector3(0, 0, 0), Quaternion.Euler(0, 90, 0));
            InfoButton IB = CardButton.GetComponent<InfoButton>();
            IB.theManagerShopCreation = theManagerShopCreation;
            IB.LibelleCard.text = @global.AllCardsPrefabs[j].name.ToString();
            IB.AmountCard.text = stringCreation[1];
            // Needs LoadCards to have filled this dictionary with a card object for the
            // definition.
            IB.theCard = theManagerShopCreation.theCardInPossessions.AllCardsInPossessionsGameObject[@global.AllCardsPrefabs[j]];
            CardButton.transform.SetParent(ParentButtons);
            CardInDeckButtons.Add(IB);

            CardInDeck.Add(@global.AllCardsPrefabs[j], int.Parse(stringCreation[1]));
            ActuCardInDeckButtons();
        }
        // Resets the owned counts, then subtracts the copies just loaded.
        ResetNbCardInPossession();
        // The total comes from AllDecks.txt, not from summing the copies in the file.
        LoadNbCard();

    }

    /// <summary>
    /// Writes each dictionary entry as "key,copies" on its own line to DeckNum{NameDeck.value}.txt,
    /// then stores nbCardInDeck in the selected AllDecks.txt line, keeping its name: "Fire,0" with
    /// 12 cards becomes "Fire,12".
    /// </summary>
    public void SaveDeck()
    {
        string DeckSave = "";
        foreach (KeyValuePair<ScriptableObject, int> pair in CardInDeck)
        {
            // Concatenation calls the key's ToString; File.ReadAllLines in LoadDeck returns no
            // empty entry for the final newline.
            DeckSave += pair.Key + "," + pair.Value.ToString() + '\n';
        }
        File.WriteAllText("DeckNum" + NameDeck.value + ".txt", DeckSave);

        string[] allDecks = File.ReadAllLines("AllDecks.txt");
        string[] stringCreation = allDecks[this.allDecks.value].Split(new char[] { ',' });
        allDecks[this.allDecks.value] = string.Format("{0},{1}", stringCreation[0], nbCardInDeck);
        File.WriteAllLines("AllDecks.txt", allDecks);
    }

    /// <summary>
    /// Subtracts each row's amount from the owned count shown on its card object, so the card shows
    /// copies still free: 3 owned with 2 in the deck shows 1. It works on the current text, so it
    /// must follow a reset; running it twice subtracts twice.
    /// </summary>
    public void ChangeNbCardInPossession()
    {
        foreach(InfoButton infoButton in CardInDeckButtons)
        {
            // These are separate ifs, so an object with more than one card component has each of
            // them lowered.
            if (infoButton.theCard.GetComponent<CardMob>() != null)
            {
                CardMob cardMob = infoButton.theCard.GetComponent<CardMob>();
                cardMob.nbCardInPossession.text = (int.Parse(cardMob.nbCardInPossession.text) - int.Parse(infoButton.AmountCard.text)).ToString();
            }
            if (infoButton.theCard.GetComponent<CardEquipementAction>() != null)
            {
                CardEquipementAction cardEquipementAction = infoButton.theCard.GetComponent<CardEquipementAction>();
                cardEquipementAction.nbCardInPossession.text = (int.Parse(cardEquipementAction.nbCardInPossession.text) - int.Parse(infoButton.AmountCard.text)).ToString();
            }
            if (infoButton.theCard.GetComponent<CardEquipementStat>() != null)
            {
                CardEquipementStat cardEquipementStat = infoButton.theCard.GetComponent<CardEquipementStat>();
                cardEquipementStat.nbCardInPossession.text = (int.Parse(cardEquipementStat.nbCardInPossession.text) - int.Parse(infoButton.AmountCard.text)).ToString();
            }
            if (infoButton.theCard.GetComponent<CardSpellBasic>() != null)
            {
                CardSpellBasic cardSpellBasic = infoButton.theCard.GetComponent<CardSpellBasic>();
                cardSpellBasic.nbCardInPossession.text = (int.Parse(cardSpellBasic.nbCardInPossession.text) - int.Parse(infoButton.AmountCard.text)).ToString();
            }
            if (infoButton.theCard.GetComponent<CardSpellPotion>() != null)
            {
                CardSpellPotion cardSpellPotion = infoButton.theCard.GetComponent<CardSpellPotion>();
                cardSpellPotion.nbCardInPossession.text = (int.Parse(cardSpellPotion.nbCardInPossession.text) - int.Parse(infoButton.AmountCard.text)).ToString();
            }
            if (infoButton.theCard.GetComponent<CardTerrain>() != null)
            {
                CardTerrain cardTerrain = infoButton.theCard.GetComponent<CardTerrain>();
                cardTerrain.nbCardInPossession.text = (int.Parse(cardTerrain.nbCardInPossession.text) - int.Parse(infoButton.AmountCard.text)).ToString();
            }
        }
    }

    /// <summary>
    /// Sets each card object's shown count back to the owned count for its definition, choosing the
    /// component by the definition's type, then applies the deck's copies.
    /// </summary>
    public void ResetNbCardInPossession()
    {
        foreach(KeyValuePair<ScriptableObject, GameObject> pair in theManagerShopCreation.theCardInPossessions.AllCardsInPossessionsGameObject)
        {
            if (pair.Key as BaseMob)
            {
                pair.Value.GetComponent<CardMob>().nbCardInPossession.text = theManagerShopCreation.theCardInPossessions.AllCardsInPossessions[pair.Key].ToString();
            }
            if (pair.Key as BaseEquipementAction)
            {
                pair.Value.GetComponent<CardEquipementAction>().nbCardInPossession.text = theManagerShopCreation.theCardInPossessions.AllCardsInPossessions[pair.Key].ToString();
            }
            if (pair.Key as BaseEquipementStats)
            {
                pair.Value.GetComponent<CardEquipementStat>().nbCardInPossession.text = theManagerShopCreation.theCardInPossessions.AllCardsInPossessions[pair.Key].ToString();
            }
            if (pair.Key as BaseSpellBasic)
            {
                pair.Value.GetComponent<CardSpellBasic>().nbCardInPossession.text = theManagerShopCreation.theCardInPossessions.AllCardsInPossessions[pair.Key].ToString();
            }
            if (pair.Key as BaseSpellPotion)
            {
                pair.Value.GetComponent<CardSpellPotion>().nbCardInPossession.text = theManagerShopCreation.theCardInPossessions.AllCardsInPossessions[pair.Key].ToString();
            }
            if (pair.Key as BaseTerrain)
            {
                pair.Value.GetComponent<CardTerrain>().nbCardInPossession.text = theManagerShopCreation.theCardInPossessions.AllCardsInPossessions[pair.Key].ToString();
            }
        }
        ChangeNbCardInPossession();
    }
}
