/*
 * Represents one row of the edited deck list, showing a card name and its copies and linking to
 * the card object of that definition. Removing a copy reaches the Creation through the shared
 * ManagerShopCreation, lowering the deck total, the row's amount and the dictionary entry while
 * raising the owned count shown on the card object; the row is destroyed when its last copy goes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoButton : MonoBehaviour
{
    public ManagerShopCreation theManagerShopCreation;
    public Text LibelleCard;
    public Text AmountCard;

    /// <summary>
    /// The card object on the owned-card pages for this row's definition, whose shown owned count
    /// this row adjusts.
    /// </summary>
    public GameObject theCard;

    /// <summary>
    /// Used by Creation.LoadDeck to clear all rows before loading a deck.
    /// </summary>
    public void DestroyCard()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Takes one copy out of the deck. With amount 2 the text becomes 1; with amount 1 the row
    /// leaves CardInDeckButtons and the remaining rows are restacked.
    /// </summary>
    public void RemoveCard()
    {
        theManagerShopCreation.theCreation.nbCardInDeck--;
        theManagerShopCreation.theCreation.nbCardInDeckUI.text = theManagerShopCreation.theCreation.nbCardInDeck.ToString();
        if (int.Parse(AmountCard.text) > 1)
        {
            AmountCard.text = (int.Parse(AmountCard.text) - 1).ToString();
        }
        else
        {
            // Unity's Destroy takes effect after the current frame's update, so the code below can
            // still use this component's fields.
            Destroy(gameObject);
            theManagerShopCreation.theCreation.CardInDeckButtons.Remove(this);
            theManagerShopCreation.theCreation.ActuCardInDeckButtons();
        }

        // Only the first matching component type is handled. The CardInDeck entry is removed once
        // it reaches 0, so a later AddCard, which makes a new row and calls Add, does not meet an
        // existing key.
        if (theCard.GetComponent<CardMob>() != null)
        {
            CardMob cardMob = theCard.GetComponent<CardMob>();
            cardMob.nbCardInPossession.text = (int.Parse(cardMob.nbCardInPossession.text) + 1).ToString();
            theManagerShopCreation.theCreation.CardInDeck[cardMob.Base] = theManagerShopCreation.theCreation.CardInDeck[cardMob.Base] - 1;
            if (theManagerShopCreation.theCreation.CardInDeck[cardMob.Base] == 0)
            {
                theManagerShopCreation.theCreation.CardInDeck.Remove(cardMob.Base);
            }
        }
        else if (theCard.GetComponent<CardEquipementAction>() != null)
        {
            CardEquipementAction cardEquipementAction = theCard.GetComponent<CardEquipementAction>();
            cardEquipementAction.nbCardInPossession.text = (int.Parse(cardEquipementAction.nbCardInPossession.text) + 1).ToString();
            theManagerShopCreation.theCreation.CardInDeck[cardEquipementAction.Base] = theManagerShopCreation.theCreation.CardInDeck[cardEquipementAction.Base] - 1;
            if (theManagerShopCreation.theCreation.CardInDeck[cardEquipementAction.Base] == 0)
            {
                theManagerShopCreation.theCreation.CardInDeck.Remove(cardEquipementAction.Base);
            }
        }
        else if (theCard.GetComponent<CardEquipementStat>() != null)
        {
            CardEquipementStat cardEquipementStat = theCard.GetComponent<CardEquipementStat>();
            cardEquipementStat.nbCardInPossession.text = (int.Parse(cardEquipementStat.nbCardInPossession.text) + 1).ToString();
            theManagerShopCreation.theCreation.CardInDeck[cardEquipementStat.Base] = theManagerShopCreation.theCreation.CardInDeck[cardEquipementStat.Base] - 1;
            if (theManagerShopCreation.theCreation.CardInDeck[cardEquipementStat.Base] == 0)
            {
                theManagerShopCreation.theCreation.CardInDeck.Remove(cardEquipementStat.Base);
            }
        }
        else if (theCard.GetComponent<CardSpellBasic>() != null)
        {
            CardSpellBasic cardSpellBasic = theCard.GetComponent<CardSpellBasic>();
            cardSpellBasic.nbCardInPossession.text = (int.Parse(cardSpellBasic.nbCardInPossession.text) + 1).ToString();
            theManagerShopCreation.theCreation.CardInDeck[cardSpellBasic.Base] = theManagerShopCreation.theCreation.CardInDeck[cardSpellBasic.Base] - 1;
            if (theManagerShopCreation.theCreation.CardInDeck[cardSpellBasic.Base] == 0)
            {
                theManagerShopCreation.theCreation.CardInDeck.Remove(cardSpellBasic.Base);
            }
        }
        else if (theCard.GetComponent<CardSpellPotion>() != null)
        {
            CardSpellPotion cardSpellPotion = theCard.GetComponent<CardSpellPotion>();
            cardSpellPotion.nbCardInPossession.text = (int.Parse(cardSpellPotion.nbCardInPossession.text) + 1).ToString();
            theManagerShopCreation.theCreation.CardInDeck[cardSpellPotion.Base] = theManagerShopCreation.theCreation.CardInDeck[cardSpellPotion.Base] - 1;
            if (theManagerShopCreation.theCreation.CardInDeck[cardSpellPotion.Base] == 0)
            {
                theManagerShopCreation.theCreation.CardInDeck.Remove(cardSpellPotion.Base);
            }
        }
        else if (theCard.GetComponent<CardTerrain>() != null)
        {
            CardTerrain cardTerrain = theCard.GetComponent<CardTerrain>();
            cardTerrain.nbCardInPossession.text = (int.Parse(cardTerrain.nbCardInPossession.text) + 1).ToString();
            theManagerShopCreation.theCreation.CardInDeck[cardTerrain.Base] = theManagerShopCreation.theCreation.CardInDeck[cardTerrain.Base] - 1;
            if (theManagerShopCreation.theCreation.CardInDeck[cardTerrain.Base] == 0)
            {
                theManagerShopCreation.theCreation.CardInDeck.Remove(cardTerrain.Base);
            }
        }
    }


}
