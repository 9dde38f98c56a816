/*
 * Gathers the card assets set in six inspector lists and appends them, list by list, to
 * global.AllCardsPrefabs when the component starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImportAllCards : MonoBehaviour
{
    public List<ScriptableObject> AllCardsEquipementActions = new List<ScriptableObject>();
    public List<ScriptableObject> AllCardsEquipementStats = new List<ScriptableObject>();
    public List<ScriptableObject> AllCardsMobs = new List<ScriptableObject>();
    public List<ScriptableObject> AllCardsSpellBasic = new List<ScriptableObject>();
    public List<ScriptableObject> AllCardsSpellPotion = new List<ScriptableObject>();
    public List<ScriptableObject> AllCardsTerrains = new List<ScriptableObject>();
    public List<ScriptableObject>[] AllList = new List<ScriptableObject>[6];
    public void Start()
    {
        // Fixed order: equipment actions, equipment stats, mobs, basic spells, potions, terrains;
        // inside each list the inspector order is kept.
        AllList[0] = AllCardsEquipementActions;
        AllList[1] = AllCardsEquipementStats;
        AllList[2] = AllCardsMobs;
        AllList[3] = AllCardsSpellBasic;
        AllList[4] = AllCardsSpellPotion;
        AllList[5] = AllCardsTerrains;

        for (int t = 0; t < AllList.Length; t++)
        {
            List<ScriptableObject> list = AllList[t];

            for (int i = 0; i < list.Count; i++)
            {
                // Nothing is cleared or checked for duplicates here, so each run of Start appends
                // every entry again; an empty list adds nothing.
                global.AllCardsPrefabs.Add(list[i]);
            }

        }


    }
}
