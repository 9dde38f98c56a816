/*
 * Holds shared references to the owned-card collection and the deck editor.
 */
using UnityEngine;

public class ManagerShopCreation : MonoBehaviour
{
    public CardInPossessions theCardInPossessions;

    public Creation theCreation;

}
