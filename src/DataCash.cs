/*
 * Asset for a bundle offer holding the weapons it sells, a total price and a level-up count.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName ="Data/CashItem")]
public class DataCash : DataWeaponItem {
    [Space(20)]
    [Header("------CashItem Set-------")]
    public DataWeaponItem[] sellingItems;
    public int totalPrice = 1000;
    public int levelUpCount = 5;
}
