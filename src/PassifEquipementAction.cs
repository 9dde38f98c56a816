/*
 * Applies an equipment-action card's effect, chosen by its base's kind, then refreshes the deck's
 * gigots and clears the global selection. Unrecognized kinds return early and skip that refresh.
 */
using UnityEngine;

public class PassifEquipementAction : MonoBehaviour
{
    public CardEquipementAction Card;
    public CardMob CardMob;
    
    [Header("ALL CARDS")] 
    public ScriptableObject TntCard;
    
    public void PlayPassif()
    {
        switch (Card.Base.EquipementAction)
        {
            case AllEquipementAction.CanonTnt:
                Card.CanBePlayedGameObject.SetActive(false);
                Card.MyDeck.DrawSpecificCardTrigger(1, 1);
                Card.PassifActifAvaible = false;
                Card.MyDeck.GigotsTotal -= Card.Base.CostActivation;

                break;
            case AllEquipementAction.Totem:
                // The Totem restores the mob to full health, and the totem card itself is
                // destroyed.
                CardMob.Base.HealthValue = CardMob.Base.HealthMax;
                Card.DestroyCardTrigger();

                CardMob.shouldDestroy = false;
                break;
            default:
                return;
        }
        Card.MyDeck.ActuGigots();
        global.CardSelectRemove();
    }
}
