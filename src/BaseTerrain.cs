/*
 * Card asset for a terrain with only an element, cost, name, description and art; unlike the other
 * card assets it has no fields of its own kind.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "New Card", menuName = "Base Terrain")]
public class BaseTerrain : ScriptableObject
{
    [Header("========== TYPE ==========")]
    public Sprite TypeCardSprite;
    [Space(10)]
    public Elements ElementCard;
    public Sprite ElementCardSprite;

    [Header("========== STATS ==========")]
    public int CoutValue;

    [Header("========== TEXTE ==========")]
    public string NameText;
    [Space(10)]
    [TextArea] public string Description;

    [Header("========== VISUEL ==========")]
    public Sprite PictureCard;
}
