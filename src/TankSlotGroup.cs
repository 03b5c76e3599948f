/*
 * The slots of one tank body, shown only while that tank is in use. Slots are found by their
 * position in tankSlots, which is also their position in the saved slot list. Hidden slots hold the
 * tank's built-in weapons, which take their data from the tank's hiddenItems.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankSlotGroup : MonoBehaviour
{
    public List<TankSlot> tankSlots = new List<TankSlot>();

    [SerializeField] HiddenSlot[] hiddenSlots;

    /// <summary>
    /// Promotion level the hidden weapons were last drawn with; -1 until the first draw.
    /// </summary>
    int drawnPromotionLevel = -1;

    public int CountOfHiddenSlot => hiddenSlots.Length;

    /// <summary>
    /// Null when the index is outside the list.
    /// </summary>
    public TankSlot GetTankSlotByIndex(int index)
    {
        if (index < 0 || index >= tankSlots.Count)
        {
            return null;
        }
        return tankSlots[index];
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Hands each hidden weapon its data from the tank in use, which redraws its sprites for the
    /// current promotion level; skipped while the level is the one already drawn.
    /// </summary>
    public void InitSpriteIfNeed(int promotionLevel)
    {
        if (promotionLevel == drawnPromotionLevel)
        {
            return;
        }
        drawnPromotionLevel = promotionLevel;

        DataWeaponItem[] hiddenItems = TankManager.Instance.TankData.hiddenItems;
        for (int i = 0; i < hiddenSlots.Length; i++)
        {
            EquipableItem hiddenItem = hiddenSlots[i].hiddenItems;
            hiddenItem.IsHiddenWeapon = true;
            hiddenItem.SetItemData(hiddenItems[hiddenSlots[i].index]);
        }
    }
}
