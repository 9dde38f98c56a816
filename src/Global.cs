/*
 * Holds the selection state shared by every card and deck as static fields: CardSelectType says
 * which of the per-kind references is current. CardSelectRemove ends a selection once it has been
 * used, while CardDeselect asks each selected card to deselect itself.
 */
using System.Collections.Generic;
using UnityEngine;

public static class global
{
    public static List<ScriptableObject> AllCardsPrefabs = new List<ScriptableObject>();

    /// <summary>
    /// Must be set together with the matching reference, because CardSelectRemove dereferences the
    /// reference that this code picks.
    /// </summary>
    public static int CardSelectType = 0;
    /*
     * 0 = null
     * 1 = Mob
     * 2 = EquipementStat
     * 3 = EquipementAction
     * 4 = SpellPotion
     * 5 = SpellBasic
     * 6 = Terrain
     */

    public static CardMob CardSelectCardMob;
    public static CardMob CardSelectAttacked;
    public static CardEquipementStat CardSelectCardEquipementStat;
    public static CardEquipementAction CardSelectCardEquipementAction;
    public static CardSpellPotion CardSelectCardSpellPotion;
    public static CardSpellBasic CardSelectCardSpellBasic;
    public static CardSpellBasic LastCardSelectCardSpellBasic;
    public static CardTerrain CardSelectTerrain;

    /// <summary>
    /// Set by Deck.ClickPlayer and left alone by CardSelectRemove.
    /// </summary>
    public static Deck DeckSelect;
    public static GameObject CardSelectGameObject;

    public static int Money = 0;

    /// <summary>
    /// Hides the selection marker of the current kind's card, drops that reference and resets the
    /// kind to 0. With kind 0 only CardSelectGameObject is cleared, and references of other kinds
    /// stay as they are.
    /// </summary>
    public static void CardSelectRemove()
    {
        if (global.CardSelectType == 1)
        {
            CardSelectCardMob.IsSelectedGameObject.SetActive(false);
            CardSelectCardMob = null;
        }
        else if (global.CardSelectType == 2)
        {
            CardSelectCardEquipementStat.IsSelectedGameObject.SetActive(false);
            CardSelectCardEquipementStat = null;
        }
        else if (global.CardSelectType == 3)
        {
            CardSelectCardEquipementAction.IsSelectedGameObject.SetActive(false);
            CardSelectCardEquipementAction = null;
        }
        else if (global.CardSelectType == 4)
        {
            CardSelectCardSpellPotion.IsSelectedGameObject.SetActive(false);
            CardSelectCardSpellPotion = null;
        }
        else if (global.CardSelectType == 5)
        {
            CardSelectCardSpellBasic.IsSelectedGameObject.SetActive(false);
            CardSelectCardSpellBasic = null;
        }
        else if (global.CardSelectType == 6)
        {
            CardSelectTerrain.IsSelectedGameObject.SetActive(false);
            CardSelectTerrain = null;
        }

        CardSelectGameObject = null;
        CardSelectType = 0;
    }

    /// <summary>
    /// Unlike CardSelectRemove, this ignores CardSelectType and calls DeselectCard on every
    /// reference that is set; the Unity bool check also skips destroyed cards.
    /// </summary>
    public static void CardDeselect()
    {
        if (CardSelectCardEquipementAction)
        {
            CardSelectCardEquipementAction.DeselectCard();
        }

        if (CardSelectCardEquipementStat)
        {
            CardSelectCardEquipementStat.DeselectCard();
        }

        // A mob whose attacking marker is showing stays selected.
        if (CardSelectCardMob && !CardSelectCardMob.IsAttackingGameObject.activeSelf)
        {
            CardSelectCardMob.DeselectCard();
        }

        if (CardSelectCardSpellBasic)
        {
            CardSelectCardSpellBasic.DeselectCard();
        }

        if (CardSelectCardSpellPotion)
        {
            CardSelectCardSpellPotion.DeselectCard();
        }

        if (CardSelectTerrain)
        {
            CardSelectTerrain.DeselectCard();
        }
    }
}
