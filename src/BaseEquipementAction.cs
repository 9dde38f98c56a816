/*
 * Card asset, built in the inspector, for an equipment that can act: its element, trigger timings,
 * the action it runs, whether it can be activated and at what cost, plus its name, text and art.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "New Card", menuName = "Base Equipement Action")]
public class BaseEquipementAction : ScriptableObject
{
    [Header("========== TYPE ==========")]
    public Sprite TypeCardSprite;
    [Space(10)]
    public Elements ElementCard;
    public Sprite ElementCardSprite;
    [Space(10)]
    public AllTimingsEquipement Timing;
    [Space(10)]
    public AllEquipementAction EquipementAction;
    [Space(10)]
    public bool CanBeActivate;
    public int CostActivation;

    [Header("========== STATS ==========")]
    public int CoutValue;

    [Header("========== TEXTE ==========")]
    public string NameText;
    [Space(10)]
    [TextArea] public string Description;

    [Header("========== VISUEL ==========")]
    public Sprite PictureCard;


}


/// <summary>
/// Each member is its own bit, so Timing can hold several at once, e.g. Place | EndTurn is 9; the
/// default 0 matches none of them.
/// </summary>
[System.Flags]
public enum AllTimingsEquipement
{
    Place = 1 << 0
    , StartTurn = 1 << 1
    , Actif = 1 << 2
    , EndTurn = 1 << 3
    , MobDie = 1 << 4
    , MobReceiveAttack = 1 << 5
}

public enum AllEquipementAction
{
    CanonTnt
    , TempeteSable
    , Totem
    , Shield
    , Choix
}
