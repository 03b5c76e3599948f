/*
 * Holds the DataWeaponItem that a pooled item shows and exposes its sprites, index and name. The
 * getters read data directly, so SetItemData must have run first, and subclasses override
 * SetItemData to react to new data.
 */
using UnityEngine;

[System.Serializable]
public class Item : PoolableObject
{
    [SerializeField] protected DataWeaponItem data;

    public Sprite GetItemSpriteByIndex(int index = 0)
    {
        return data.ItemSprites[index];
    }

    public int GetCountOfSprites()
    {
        return data.ItemSprites.Length;
    }

    public DataWeaponItem GetItemData()
    {
        return data;
    }

    public int GetItemIndex()
    {
        return data.itemIndex;
    }

    public string GetItemName()
    {
        return data.itemName;
    }
    public virtual void SetItemData(DataWeaponItem data)
    {
        this.data = data;
    }
}
