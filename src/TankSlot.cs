/*
 * One weapon mount on a tank's slot group. EquipItem creates the item from the EquipableItem prefab
 * under the slot, links it to its data and writes its index into the current tank's saved slot list;
 * UnEquipItem removes it again and marks the saved slot empty (-1). The slot's collider is what a
 * dragged item is dropped on.
 */
using UnityEngine;

public class TankSlot : MonoBehaviour
{
    private const string itemPrefabPath = "prefabs/item/EquipableItem";

    [SerializeField] protected ItemType slotType;
    public ItemType SlotType => slotType;

    public EquipableItem item;
    public EquipableItem currentItem => item;

    /// <summary>
    /// Added to the sorting order of the equipped item's sprites.
    /// </summary>
    public int sortingOrder;

    /// <summary>
    /// Handed to the equipped main gun when it starts rotating: 1 default, 0 none, -1 the other way,
    /// and the sweep arc in degrees (360 or more spins).
    /// </summary>
    public float linkedItemRotationDir = 1f;
    public float linkedRotaionAngleAmount = 180f;

    /// <summary>
    /// The save keeps one entry per slot, in the order of the current slot group's list.
    /// </summary>
    private int SlotIndex => TankManager.Instance.TankSlotList.IndexOf(this);

    /// <summary>
    /// Replaces any item already here. Saves to disk unless isNeedSave is false.
    /// </summary>
    public void EquipItem(DataWeaponItem data, bool isNeedSave = true)
    {
        if (item != null)
        {
            UnEquipItem();
        }

        item = Instantiate(Resources.Load<EquipableItem>(itemPrefabPath), transform);
        // The slot goes first: the sprites' sorting orders set by SetItemData add the slot's order.
        item.SetLinkedSlot(this);
        item.SetItemData(data);
        data.AddLinkedSlot(this);

        PlayerDataSaveManager.Instance.PlayerData.slotDatas[TankManager.Instance.currentUsedTankIndex].weaponIndex[SlotIndex] = data.itemIndex;
        WeaponBtnManager.Instance.UpdateContent(data);
        if (isNeedSave)
        {
            PlayerDataSaveManager.Instance.Save();
        }
    }

    /// <summary>
    /// Does nothing on an empty slot. Saves to disk only when isNeedSave is set.
    /// </summary>
    public void UnEquipItem(bool isNeedSave = false)
    {
        if (item == null)
        {
            return;
        }

        DataWeaponItem data = item.GetItemData();
        data.RemoveLinkedSlot(this);
        Destroy(item.gameObject);
        item = null;

        PlayerDataSaveManager.Instance.PlayerData.slotDatas[TankManager.Instance.currentUsedTankIndex].weaponIndex[SlotIndex] = -1;
        WeaponBtnManager.Instance.UpdateContent(data);
        if (isNeedSave)
        {
            PlayerDataSaveManager.Instance.Save();
        }
    }
}
