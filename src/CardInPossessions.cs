/*
 * Keeps the player's card collection as a count per card asset, stored as comma-separated lines in
 * a text file in the working directory. On Start the collection is rebuilt from the file. Load
 * then has the Creation component load its cards, and Start then has it load its deck.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using UnityEngine.SceneManagement;

public class CardInPossessions : MonoBehaviour
{
    //Sauvegarde
    public Dictionary<ScriptableObject, int> AllCardsInPossessions;
    public Dictionary<ScriptableObject, GameObject> AllCardsInPossessionsGameObject;

    [Space(10)]
    public Creation aCreation;

    /// <summary>
    /// Takes 2 from the shared money before counting the card, for new cards and duplicates alike.
    /// A duplicate raises its count by one, so buying the same card twice leaves a count of 2.
    /// </summary>
    public void AddCard(ScriptableObject Card)
    {
        global.Money -= 2;
        if (AllCardsInPossessions.ContainsKey(Card))
        {
            AllCardsInPossessions[Card] += 1;
        }
        else
        {
            AllCardsInPossessions.Add(Card, 1);
        }
    }

    public void Start()
    {
        Load();
        aCreation.LoadDeck();
    }

    public void Load()
    {
        // Both dictionaries are replaced, so earlier counts are dropped; with no save file the
        // collection stays empty.
        AllCardsInPossessions = new Dictionary<ScriptableObject, int>();
        AllCardsInPossessionsGameObject = new Dictionary<ScriptableObject, GameObject>();
        if (File.Exists("CardsSavePossessions.txt"))
        {
            var lines = File.ReadAllLines("CardsSavePossessions.txt");

            foreach (var line in lines)
            {
                var data = line.Split(',');

                bool OnSort = false;
                int count = 0;
                // Linear search for the entry of global.AllCardsPrefabs whose string form equals
                // the first field. count stops at the matching index, or reaches the list's length
                // when nothing matches, and then the line is skipped.
                while (!OnSort && count < global.AllCardsPrefabs.Count)
                {
                    if (data[0] == ((ScriptableObject)global.AllCardsPrefabs[count]).ToString())
                    {
                        OnSort = true;
                    }
                    else
                    {
                        count += 1;
                    }
                }
                if (OnSort)
                {
                    AllCardsInPossessions.Add(global.AllCardsPrefabs[count], int.Parse(data[1]));
                }
            }
        }

        aCreation.LoadCards();
    }

    public void Save()
    {
        if (AllCardsInPossessions != null)
        {
            var Save = "";
            foreach (var value in AllCardsInPossessions)
            {
                // Writes one line per card, so a card held 3 times becomes its string form, a
                // comma and 3. Load reads it back by comparing that same string form.
                Save += value.Key + "," + value.Value.ToString() + "\n";
            }
            File.WriteAllText("CardsSavePossessions.txt", Save);
        }
    }
}
