/*
 * Points at one weapon slot of one tank. It resolves the weapon mounted there from the current
 * save data on every access.
 */
using UnityEngine;

[System.Serializable]
public class ObtainSlotData {
    public int tankIndex;
    public int slotIndex;

    public int mountingWeaponIndex {
        get {
            return PlayerDataSaveManager.Instance.PlayerData.slotDatas[tankIndex].weaponIndex[slotIndex];
        }
    }

    public ItemType slotType;

    public DataWeaponItem itemData {
        get {
            // -1 marks an empty slot, so itemData is null and ToString prints it as blank.
            if (mountingWeaponIndex == -1)
                return null;
            return PlayerDataSaveManager.Instance.GetWeapon(slotType, mountingWeaponIndex);
        }
    }

    public override string ToString() {
        return string.Format("Tank Index : {0}, Slot Index : {1}, mountingIndex : {2}, itemData : {3}",
            tankIndex, slotIndex, mountingWeaponIndex, itemData);
    }
}
