/*
 * Promotion ticket asset: the item type whose promotions it pays for. The save keeps one ticket
 * count per asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/PromotionTicket")]
public class DataPromotionTicket : ScriptableObject
{
    public ItemType promotionType;
}
