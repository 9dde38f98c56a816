/*
 * Card asset for a mob: element, passive timing, identity from AllMob, an optional BaseMob it
 * upgrades into, cost, attack and armor split into base, equipment, potion and malus parts,
 * health, protection, and its passive or active text. The AllMob, Timings and Elements enums that
 * the other card assets share are declared here too.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "New Card", menuName = "Base Mob")]
public class BaseMob : ScriptableObject
{
    [Header("========== TYPE ==========")]
    public Sprite TypeCardSprite;
    [Space(10)]
    public Elements ElementCard;
    public Sprite ElementCardSprite;
    [Space(10)]
    public Timings PassifTiming;
    [Space(10)]
    public AllMob Mob;
    public BaseMob Upgrade;

    [Header("========== STATS ==========")]
    public int CoutValue;
    [Space(10)]
    public int AttackTotal;
    public int AttackValue;
    public int AttackBonusEquipement;
    public int AttackBonusPotion;
    public int AttackMalus;
    [Space(10)]
    public int ArmorTotal;
    public int ArmorValue;
    public int ArmorBonusEquipement;
    public int ArmorBonusPotion;
    public int ArmorMalus;
    [Space(10)]
    public int HealthValue;
    public int HealthMax;
    [Space(10)]
    public int ProtectionValue;

    [Header("========== TEXTE ==========")]
    public string NameText;
    [Space(10)]
    public bool isActif;
    [TextArea] public string PassifActifText;
    public int CoutActif;

    [Header("========== VISUEL ==========")]
    public Sprite PictureCard;

}

public enum AllMob
{
    Zombie,
    Skeleton,
    Witch,
    Villager,
    Golem,
    Spider,
    Creeper,
    Blaze,
    MagmaCube,
    Ghast,
    Hoglin,
    PiglinBrute,
    Piglin,
    Stray,
    Husk,
    Pigmen,
    Strider,
    SkeletonHorse,
    Dog,
    Axolot,
    Guardian,
    ElderGuardian,
    Drowned,
    Squid,
    Pufferfish,
    Turtle,
    Evoker,
    Vex,
    Enderman,
    Endermite,
    Shulker,
    EnderDragon,
    EndCrystal,
    Dolphin,
    Wither,
    Illager,
    Goat,
    PolarBear,
    WitherSkeleton,
    Slime,
    Dunkey,
    ArmorStand,
    GolemDeNeige,
    GolemDeNeigeAggressif
}

public enum Timings
{
    /// <summary>
    /// Nothing is 0, so a mob whose passive timing is left unset in the inspector gets it by
    /// default.
    /// </summary>
    Nothing = 0,
    OnPlaced,
    OnTurnBegin,
    OnAttackAMob,
    OnAttackAPlayer,
    OnAttacked,
    OnTurnEnd,
    OnKilled
}

public enum Elements
{
    /// <summary>
    /// None is 0 and is the default element of any card asset that leaves ElementCard unset.
    /// </summary>
    None = 0,
    Overworld,
    Nether,
    Ocean,
    End
}
