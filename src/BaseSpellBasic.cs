/*
 * Card asset for a basic spell: its kind from AllSpellBasic, the targets it accepts, an optional
 * two-way choice, cost, power, texts, art and a GameObject for its effect. It holds data only.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "New Card", menuName = "Base Spell Basic")]
public class BaseSpellBasic : ScriptableObject
{
    [Header("========== TYPE ==========")]
    public Sprite TypeCardSprite;
    [Space(10)]
    public Elements ElementCard;
    public Sprite ElementCardSprite;
    [Space(10)]
    public AllSpellBasic TypeSpell;
    [Space(10)]
    public bool TargetPlayer;
    public bool TargetPlayerEnemy;
    public bool TargetMob;
    public bool TargetMobEnemy;
    public bool TargetEquipement;
    public bool TargetEquipementUpgrade;
    public bool TargetEquipementEnemy;
    public bool TargetTerrain;
    public bool TargetTerrainEnemy;
    [Space(10)]
    public bool CardUpgrade;

    [Header("========== CHOICE ==========")]
    public bool CardWithChoice;
    [Space(10)]
    public string PassifActifText_Choix1;
    public string PassifActifText_Choix2;

    [Header("========== STATS ==========")]
    public int CoutValue;
    [Space(10)]
    public int Power;

    [Header("========== TEXTE ==========")]
    public string NameText;
    [Space(10)]
    [TextArea] public string Description;

    [Header("========== VISUEL ==========")]
    public Sprite PictureCard;
    [Space(10)]
    public GameObject ObjectSpell;

}

public enum AllSpellBasic
{
    Anvil,
    Arrow,
    BrewingStand,
    Chest,
    FireBall,
    Portal,
    Rain,
    Thunder,
    Void,
    WallPlanks,
    Tnt,
    SnowBall,
    SnowPowderBucket
}
