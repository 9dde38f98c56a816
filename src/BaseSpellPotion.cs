/*
 * Card asset for a potion: its effect, whether it acts at once or over a duration, whether it is
 * meant for friendly targets, cost, Duration and Power, texts and art.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Card", menuName = "Base Spell Potion")]
public class BaseSpellPotion : ScriptableObject
{
    [Header("========== TYPE ==========")]
    public Sprite TypeCardSprite;
    [Space(10)]
    public Elements ElementCard;
    public Sprite ElementCardSprite;
    [Space(10)]
    public AllEffectPotion EffectPotion;
    public AllTypePotion TypePotion;
    [Space(10)]
    public bool FriendlyPotion;

    [Header("========== STATS ==========")]
    public int CoutValue;
    [Space(10)]
    public int Duration;
    public int Power;

    [Header("========== TEXTE ==========")]
    public string NameText;
    [Space(10)]
    [TextArea] public string Description;

    [Header("========== VISUEL ==========")]
    public Sprite PictureCard;
}

public enum AllTypePotion
{

    /// <summary>
    /// Instant is 0, so a new potion asset is instant until set otherwise.
    /// </summary>
    Instant,
    Duration

}

public enum AllEffectPotion
{

    Regeneration,
    Resistance,
    Levitation,
    Poison,
    Strenght,
    Fire,
    Heal,
    InstantDamage

}
