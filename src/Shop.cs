/*
 * Stocks the shop with up to twelve randomly drawn cards in two passes of six, each pass laid out
 * as two rows of three on a table parent. Each draw picks an index into global.AllCardsPrefabs,
 * tests the entry's data type in a fixed order and instantiates the matching card prefab. It then
 * positions, tilts and tags the copy and gives it the shop manager and the drawn data. The first
 * pass ends up on AllCardTableLeft and the second on AllCardTableRight. Draws are independent, so
 * the same data can appear more than once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Shop : MonoBehaviour
{
    [Header("=====ALL=====")]
    public ManagerShopCreation theManagerShopCreation;

    /// <summary>
    /// Parents for the two groups of six cards. The positions set below are local to these
    /// transforms.
    /// </summary>
    public Transform AllCardTableLeft;
    public Transform AllCardTableRight;

    [Header("=====CARDS=====")]
    public GameObject MobCard;
    /// <summary>
    /// One prefab per card data type. Each must carry the card component that its branch reads with
    /// GetComponent.
    /// </summary>
    public GameObject EquipementStatCard, EquipementActionCard, SpellPotionCard, SpellBasicCard, TerrainCard;

    public void Start()
    {
        // Stocks the shop once, when the object starts.
        CreateCardForShop();
    }

    public void CreateCardForShop()
    {
        // First pass: six draws for slots 0 to 5.
        for (int x = 0; x < 6; x++)
        {
            // The integer RandomRange excludes its upper bound, so every index of the list can
            // come up. The list must not be empty, and the draws are made with replacement.
            int Hasard = Random.RandomRange(0, global.AllCardsPrefabs.Count);
            
            // A failed "as" cast gives null, which the condition treats as false, so the first
            // type in this order that matches wins. An entry that matches none of the types
            // creates no card for this slot.
            if (global.AllCardsPrefabs[Hasard] as BaseMob)
            {
                var newItem = Instantiate(MobCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                // Since x is always below 6 in this loop, every card of the first pass goes to the
                // left table.
                newItem.transform.SetParent(x < 6 ? AllCardTableLeft : AllCardTableRight);
                // Slots 0 to 2 form the back row at y 0.1, z 7.5 and x -3, 0, 3. Slots 3 to 5 form
                // the front row at y -2.25, z 6.45, where -12 + 3x gives the same x values -3, 0,
                // 3.
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                // Every shop card is tilted 25 degrees about x.
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                // The CardShop tag sets these copies apart from the CardInHand and CardPlace tags
                // used for cards in play.
                newItem.tag = "CardShop";
                CardMob ParameterAccess = newItem.GetComponent<CardMob>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                // Base is set to the drawn list entry itself, so the card shares that data object
                // with the global list.
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseMob;
            }
            else if (global.AllCardsPrefabs[Hasard] as BaseEquipementStats)
            {
                // The same steps as the mob branch, using the stat equipment prefab and its
                // component.
                var newItem = Instantiate(EquipementStatCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(x < 6 ? AllCardTableLeft : AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardEquipementStat ParameterAccess = newItem.GetComponent<CardEquipementStat>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseEquipementStats;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseEquipementAction)
            {
                // Action equipment follows the same layout and setup as the other branches.
                var newItem = Instantiate(EquipementActionCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(x < 6 ? AllCardTableLeft : AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardEquipementAction ParameterAccess = newItem.GetComponent<CardEquipementAction>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseEquipementAction;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseSpellPotion)
            {
                // Potion spells follow the same layout and setup as the other branches.
                var newItem = Instantiate(SpellPotionCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(x < 6 ? AllCardTableLeft : AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardSpellPotion ParameterAccess = newItem.GetComponent<CardSpellPotion>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseSpellPotion;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseSpellBasic)
            {
                // Basic spells follow the same layout and setup as the other branches.
                var newItem = Instantiate(SpellBasicCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(x < 6 ? AllCardTableLeft : AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardSpellBasic ParameterAccess = newItem.GetComponent<CardSpellBasic>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseSpellBasic;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseTerrain)
            {
                // Terrain cards are the last type tested, so data of no listed type falls through
                // without creating a card.
                var newItem = Instantiate(TerrainCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(x < 6 ? AllCardTableLeft : AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardTerrain ParameterAccess = newItem.GetComponent<CardTerrain>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseTerrain;
            }
        }

        // Second pass: six more independent draws with the same local layout, so the right table
        // shows the same two-row grid.
        for (int x = 0; x < 6; x++)
        {
            // Drawn separately from the first pass, so both tables can show the same data.
            int Hasard = Random.RandomRange(0, global.AllCardsPrefabs.Count);

            if (global.AllCardsPrefabs[Hasard] as BaseMob)
            {
                var newItem = Instantiate(MobCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                // Every card of this pass is parented to the right table.
                newItem.transform.SetParent(AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardMob ParameterAccess = newItem.GetComponent<CardMob>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseMob;
            }
            else if (global.AllCardsPrefabs[Hasard] as BaseEquipementStats)
            {
                // The stat equipment branch, as in the first pass but on the right table.
                var newItem = Instantiate(EquipementStatCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardEquipementStat ParameterAccess = newItem.GetComponent<CardEquipementStat>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseEquipementStats;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseEquipementAction)
            {
                // The action equipment branch, as in the first pass but on the right table.
                var newItem = Instantiate(EquipementActionCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardEquipementAction ParameterAccess = newItem.GetComponent<CardEquipementAction>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseEquipementAction;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseSpellPotion)
            {
                // The potion branch, as in the first pass but on the right table.
                var newItem = Instantiate(SpellPotionCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardSpellPotion ParameterAccess = newItem.GetComponent<CardSpellPotion>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseSpellPotion;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseSpellBasic)
            {
                // The basic spell branch, as in the first pass but on the right table.
                var newItem = Instantiate(SpellBasicCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardSpellBasic ParameterAccess = newItem.GetComponent<CardSpellBasic>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseSpellBasic;
            }

            else if (global.AllCardsPrefabs[Hasard] as BaseTerrain)
            {
                // The terrain branch. Data matching no listed type again leaves its slot empty.
                var newItem = Instantiate(TerrainCard, new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                newItem.transform.SetParent(AllCardTableRight);
                newItem.transform.localPosition = new Vector3((x < 3) ? -3 + x * 3 : -12 + x * 3, (x < 3) ? 0.1f : -2.25f, (x < 3) ? 7.5f : 6.45f);
                newItem.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                newItem.tag = "CardShop";
                CardTerrain ParameterAccess = newItem.GetComponent<CardTerrain>();
                ParameterAccess.theManagerShopCreation = theManagerShopCreation;
                ParameterAccess.Base = global.AllCardsPrefabs[Hasard] as BaseTerrain;
            }
        }
    }
}
