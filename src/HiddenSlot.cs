/*
 * Plain component holding a slot number and one equippable item reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class HiddenSlot : MonoBehaviour
{
    public int index;

    public EquipableItem hiddenItems;
}
