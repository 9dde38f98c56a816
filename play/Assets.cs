/*
 * Builds the card ScriptableObjects listed in cards.json and a set of prefab GameObjects, and
 * provides a reflection helper that fills a component's unset serialized fields. Load works in a
 * fixed order. It first creates every card asset so that any name can be looked up. It then builds
 * the prefabs, which read some cards. Last, it copies each card's JSON properties into fields,
 * which may point at prefabs or at other cards. Fill is used both by Prefab and by the scenes.
 * ImportAllCards sorts the finished card assets into the lists of a new ImportAllCards object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's assets, made once per process: the card data assets read from cards.json and the
/// prefabs, plus the helper that fills a component the way a scene author does in the Inspector.
/// </summary>
public static class Assets
{
    /// <summary>
    /// Both dictionaries are keyed by object name. Load treats a non-empty Cards as "already
    /// loaded".
    /// </summary>
    public static readonly Dictionary<string, ScriptableObject> Cards = new Dictionary<string, ScriptableObject>();
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// Field types that Fill satisfies by creating a child object, either as that child itself, its
    /// Transform, or a component added to it.
    /// </summary>
    static readonly Type[] Parts = { typeof(GameObject), typeof(Transform), typeof(Text), typeof(Image), typeof(ParticleSystem), typeof(Dropdown), typeof(InputField), typeof(Rigidbody) };

    // Prefab fields of the scripts, by the prefab they take.
    static readonly Dictionary<string, string> PrefabFields = new Dictionary<string, string>
    {
        ["MobCard"] = "CardMob", ["MobTemplate"] = "CardMob", ["EquipementStatCard"] = "CardEquipementStat",
        ["EquipementActionCard"] = "CardEquipementAction", ["SpellPotionCard"] = "CardSpellPotion",
        ["SpellBasicCard"] = "CardSpellBasic", ["TerrainCard"] = "CardTerrain", ["PageCard"] = "PageCard", ["PrefabButton"] = "InfoButton",
    };

    public static void Load()
    {
        // A second call returns at once. BuildPrefabs reads the SmallSlime and Tnt cards, so
        // cards.json must list both or loading throws KeyNotFoundException.
        if (Cards.Count > 0) return;
        var data = JsonDocument.Parse(File.ReadAllText("cards.json")).RootElement.EnumerateArray().ToList();
        foreach (var card in data)
        {
            // The "type" string is a full type name looked up in the assembly that holds BaseMob.
            // Every such type needs a public PictureCard field, because GetField would return null
            // and SetValue would then throw.
            var asset = ScriptableObject.CreateInstance(typeof(BaseMob).Assembly.GetType(card.GetProperty("type").GetString()));
            asset.name = card.GetProperty("name").GetString();
            asset.GetType().GetField("PictureCard").SetValue(asset, new Sprite(asset.name));
            Cards[asset.name] = asset;
        }
        // Assets and prefabs all exist before the second pass, so a card may refer to any prefab
        // or card, wherever it sits in the file.
        BuildPrefabs();
        foreach (var card in data)
        {
            var asset = Cards[card.GetProperty("name").GetString()];
            // Each property other than type and name must name a public field; an unknown name
            // makes f null and throws. For example, 3 on an int field goes through Deserialize,
            // and "CardMob" on a GameObject field becomes Prefabs["CardMob"].
            foreach (var p in card.EnumerateObject().Where(p => p.Name != "type" && p.Name != "name"))
            {
                var f = asset.GetType().GetField(p.Name);
                object value = f.FieldType == typeof(GameObject) ? Prefabs[p.Value.GetString()]
                    : typeof(ScriptableObject).IsAssignableFrom(f.FieldType) ? Cards[p.Value.GetString()]
                    : f.FieldType.IsEnum ? Enum.Parse(f.FieldType, p.Value.GetString())
                    : p.Value.Deserialize(f.FieldType);
                f.SetValue(asset, value);
            }
        }
    }

    static void BuildPrefabs()
    {
        // Order matters, because Fill reads Prefabs[...] for any field listed in PrefabFields; the
        // target prefab must already exist or Fill throws. The passif components are linked both
        // ways, prefab to passif and back.
        var mob = Prefab<CardMob>("CardMob");
        var mobPassifs = mob.gameObject.AddComponent<PassifsMob>();
        mob.Passifs = mobPassifs;
        mobPassifs.MyScript = mob;
        mobPassifs.SmallSlime = Cards["SmallSlime"];

        Prefab<CardEquipementStat>("CardEquipementStat");

        var action = Prefab<CardEquipementAction>("CardEquipementAction");
        action.Passif = action.gameObject.AddComponent<PassifEquipementAction>();
        action.Passif.Card = action;
        action.Passif.TntCard = Cards["Tnt"];

        var basic = Prefab<CardSpellBasic>("CardSpellBasic");
        basic.Passifs = basic.gameObject.AddComponent<PassifSpellBasic>();
        basic.Passifs.Card = basic;
        // Fill creates GameObject children hidden, so the parts a prefab shows from the start are
        // switched on here.
        basic.SelfCard.SetActive(true);

        var potion = Prefab<CardSpellPotion>("CardSpellPotion");
        foreach (var shown in new[] { potion.DurationUI, potion.ButtonUpDuration, potion.StatDuration, potion.ButtonUpPower }) shown.SetActive(true);

        Prefab<CardTerrain>("CardTerrain");
        // The theCard field is skipped, so Fill leaves it null.
        Prefab<InfoButton>("InfoButton", "theCard");
        // PageCard is a bare GameObject with no script, built directly instead of through Prefab.
        Engine.MarkPrefab(Prefabs["PageCard"] = new GameObject("PageCard"));

        foreach (var flying in new[] { false, true })
        {
            // Two variants: the flying one moves forward at speed 5, and the other stays put at
            // speed 0.
            var spell = Prefab<ObjectSpell>(flying ? "ObjectSpellFlying" : "ObjectSpell");
            spell.ShouldMoveFoward = flying;
            spell.Speed = flying ? 5 : 0;
            spell.ShouldDestroyOnHit = true;
            spell.rg.constraints = RigidbodyConstraints.FreezeAll;
            spell.gameObject.AddComponent<Renderer>().material = spell.theMat;
        }
        // Only these six card prefabs are tagged CardInHand. InfoButton, PageCard and the spell
        // objects keep "Untagged".
        foreach (var card in new[] { "CardMob", "CardEquipementStat", "CardEquipementAction", "CardSpellBasic", "CardSpellPotion", "CardTerrain" })
            Prefabs[card].tag = "CardInHand";
    }

    /// <summary>
    /// The object is stored in Prefabs only after Fill, so its own fields cannot be filled with
    /// itself. Marking it as a prefab keeps it out of Engine.Objects and out of Start and Update.
    /// </summary>
    static T Prefab<T>(string name, params string[] skip) where T : Component
    {
        var prefab = new GameObject(name);
        var component = prefab.AddComponent<T>();
        Fill(component, skip);
        Engine.MarkPrefab(Prefabs[name] = prefab);
        return component;
    }

    /// <summary>
    /// Fills what a scene author drags in: each prefab field gets its prefab, and each null field
    /// of a part type gets a child named after it (10 for an array; a GameObject child starts
    /// hidden), a Material or Sprite a blank one, a List an empty one.
    /// </summary>
    public static void Fill(Component component, params string[] skip)
    {
        // The walk runs from the concrete type up to MonoBehaviour, not including it. DeclaredOnly
        // visits each field once. The component must derive from MonoBehaviour, or the loop never
        // reaches its stop type.
        for (var t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Private fields without [SerializeField] are left alone. So are fields already
                // holding a value, which lets a scene set a field before Fill and keep it, and
                // names in skip.
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(component) != null || skip.Contains(f.Name)) continue;
                Type type = f.FieldType, element = type.GetElementType();
                // A name listed in PrefabFields wins over every type rule below it.
                if (PrefabFields.TryGetValue(f.Name, out string prefab)) f.SetValue(component, Prefabs[prefab]);
                else if (Parts.Contains(type)) f.SetValue(component, Child(component, f.Name, type));
                else if (type.IsArray && Parts.Contains(element))
                {
                    // An array of parts gets ten children, named Field[0] through Field[9].
                    var array = Array.CreateInstance(element, 10);
                    for (int i = 0; i < 10; i++) array.SetValue(Child(component, $"{f.Name}[{i}]", element), i);
                    f.SetValue(component, array);
                }
                else if (type == typeof(Material)) f.SetValue(component, new Material { name = f.Name });
                else if (type == typeof(Sprite)) f.SetValue(component, new Sprite(f.Name));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(component, Activator.CreateInstance(type));
            }
        }
    }

    /// <summary>
    /// Returns the child GameObject for a GameObject field, its Transform for a Transform field, or
    /// else a new component of the given type on it. For example, a Text field gets a child
    /// carrying a Text.
    /// </summary>
    public static object Child(Component parent, string name, Type type)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = default;
        // The child is hidden before it is returned, which is why callers switch on the parts
        // meant to be shown.
        if (type == typeof(GameObject)) child.SetActive(false);
        return type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.AddComponent(type);
    }

    /// <summary>The card assets, by kind, for the scene's ImportAllCards.</summary>
    public static void ImportAllCards()
    {
        // Each call makes a new ImportAllCards object in the scene. Switch cases are tried in
        // order, so the first base type that matches picks the list, and any card matching none of
        // them goes to the terrain list.
        var import = new GameObject("ImportAllCards").AddComponent<ImportAllCards>();
        foreach (var card in Cards.Values)
        {
            (card switch
            {
                BaseEquipementAction => import.AllCardsEquipementActions,
                BaseEquipementStats => import.AllCardsEquipementStats,
                BaseMob => import.AllCardsMobs,
                BaseSpellBasic => import.AllCardsSpellBasic,
                BaseSpellPotion => import.AllCardsSpellPotion,
                _ => import.AllCardsTerrains,
            }).Add(card);
        }
    }
}
