/*
 * The item picture that follows the pointer while a weapon is dragged from the weapon list or off a
 * tank slot. While the pointer is held it tracks it through the main camera, with the weapon list's
 * scrolling stopped. On release it equips the item on the tank slot under the pointer when the
 * slot's type matches; an item in that slot moves to the slot the drag came from if it fits there.
 * Then it goes back to its pool.
 */
using System.Collections;
using UnityEngine;

public class DraggingItem : PoolableObject
{
    [SerializeField] SpriteRenderer sr;

    DataWeaponItem data;
    TankSlot fromSlot;

    /// <summary>
    /// fromSlot is the slot the item was taken off, or null when it comes from the weapon list.
    /// </summary>
    public void StartDrag(DataWeaponItem data, TankSlot fromSlot)
    {
        this.data = data;
        this.fromSlot = fromSlot;
        sr.sprite = data.ItemSprites[0];

        EventManager.Instance.EventPost(Define.EventName.StopSwippingInEquipView, this);
        transform.position = PointerWorldPos();
        StartCoroutine(IeDrag());
    }

    Vector3 PointerWorldPos()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        return pos;
    }

    IEnumerator IeDrag()
    {
        while (Input.GetMouseButton(0))
        {
            transform.position = PointerWorldPos();
            yield return null;
        }

        Drop(PointerWorldPos());
        EventManager.Instance.EventPost(Define.EventName.StartSwippingInEquipView, this);
        Push();
    }

    void Drop(Vector2 pos)
    {
        TankSlot slot = null;
        foreach (Collider2D col in Physics2D.OverlapPointAll(pos))
        {
            slot = col.GetComponent<TankSlot>();
            if (slot != null)
            {
                break;
            }
        }

        if (slot == null || !slot.SlotType.Equals(data.itemType) || !data.IsEquipalbeRightNow)
        {
            return;
        }

        if (slot.item != null)
        {
            DataWeaponItem swappedData = slot.item.GetItemData();
            slot.UnEquipItem();
            if (fromSlot != null && fromSlot != slot && fromSlot.item == null && fromSlot.SlotType.Equals(swappedData.itemType))
            {
                fromSlot.EquipItem(swappedData, false);
            }
        }
        slot.EquipItem(data);
    }
}
