/*
 * Card asset for an equipment tied to one stat, Attack or Armor, with its StatValue, cost,
 * optional upgrade link, card prefab, texts and icons; it only holds data.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "New Card", menuName = "Base Equipement Stat")]
public class BaseEquipementStats : ScriptableObject
{
    [Header("========== TYPE ==========")]
    public Sprite TypeCardSprite;
    [Space(10)]
    public Elements ElementCard;
    public Sprite ElementCardSprite;
    [Space(10)]
    public StatUpgrade Stat;

    [Header("========== UPGRADE ==========")]
    public bool CanBeUpgrade;
    /// <summary>
    /// Typed as a plain ScriptableObject, so any kind of card asset can be set as the next upgrade.
    /// </summary>
    public ScriptableObject FuturUpgrade;
    public GameObject CardPrefab;

    [Header("========== STATS ==========")]
    public int CoutValue;
    [Space(10)]
    public int StatValue;

    [Header("========== TEXTE ==========")]
    public string NameText;
    [Space(10)]
    [TextArea] public string Description;

    [Header("========== VISUEL ==========")]
    public Sprite PictureCard;
    [Space(10)]
    public Sprite IconeStat;

}

public enum StatUpgrade
{
    Attack,
    Armor
}
