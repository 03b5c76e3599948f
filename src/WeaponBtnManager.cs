/*
 * The lobby's weapon list: one DraggableItemBtn per owned main gun, sub gun and drone, made from
 * the weapon button prefab under the ScrollRect's content once the save has loaded. Buttons are
 * ordered by item type, then by the items' own Compare. It also picks the strongest free copy of a
 * type for TankManager's auto equip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponBtnManager : MonoBehaviour
{
    private static WeaponBtnManager instance;
    public static WeaponBtnManager Instance => instance;

    private const string weaponBtnPrefabPath = "prefabs/ui/WeaponBtn";

    [SerializeField] ScrollRect scrollRect;

    List<DraggableItemBtn> weaponBtns = new List<DraggableItemBtn>();

    private void Awake()
    {
        instance = this;
    }

    private IEnumerator Start()
    {
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);

        DataWeaponItem[] allWeaponDatas = PlayerDataSaveManager.Instance.allWeaponDatas;
        for (int i = 0; i < allWeaponDatas.Length; i++)
        {
            if (allWeaponDatas[i].isHave)
            {
                CreateWeaponBtn(allWeaponDatas[i]);
            }
        }
        SortWeaponBtns();
    }

    /// <summary>
    /// Tanks have no button; a second copy of an item only refreshes its button.
    /// </summary>
    private void CreateWeaponBtn(DataWeaponItem data)
    {
        if (data.itemType.Equals(ItemType.Tank) || GetWeaponBtn(data) != null)
        {
            return;
        }

        DraggableItemBtn btn = Instantiate(Resources.Load<DraggableItemBtn>(weaponBtnPrefabPath), scrollRect.content);
        btn.SetData(data);
        weaponBtns.Add(btn);
    }

    private void SortWeaponBtns()
    {
        weaponBtns.Sort((a, b) =>
        {
            int typeOrder = a.Data.itemType.CompareTo(b.Data.itemType);
            return typeOrder != 0 ? typeOrder : a.Data.Compare(b.Data);
        });
        for (int i = 0; i < weaponBtns.Count; i++)
        {
            weaponBtns[i].transform.SetSiblingIndex(i);
        }
    }

    private DraggableItemBtn GetWeaponBtn(DataWeaponItem data)
    {
        return weaponBtns.Find(btn => btn.Data == data);
    }

    /// <summary>
    /// Refreshes the item's button, if it has one.
    /// </summary>
    public void UpdateContent(DataWeaponItem data)
    {
        DraggableItemBtn btn = GetWeaponBtn(data);
        if (btn != null)
        {
            btn.UpdateContent();
        }
    }

    /// <summary>
    /// Called when a copy is granted, before its obtain count rises, so the button is refreshed
    /// again a frame later to show the new count.
    /// </summary>
    public void CreateWeaponBtnAndSort(DataWeaponItem data)
    {
        CreateWeaponBtn(data);
        SortWeaponBtns();
        StartCoroutine(IeUpdateContentNextFrame(data));
    }

    private IEnumerator IeUpdateContentNextFrame(DataWeaponItem data)
    {
        yield return null;
        UpdateContent(data);
    }

    /// <summary>
    /// The most powerful item of the type that still has a copy free to equip; null when none has.
    /// </summary>
    public DataWeaponItem GetDataWeaponItemAmongRestOfItems(ItemType type)
    {
        DataWeaponItem best = null;
        DataWeaponItem[] allWeaponDatas = PlayerDataSaveManager.Instance.allWeaponDatas;
        for (int i = 0; i < allWeaponDatas.Length; i++)
        {
            DataWeaponItem data = allWeaponDatas[i];
            if (!data.itemType.Equals(type) || !data.IsEquipalbeRightNow)
            {
                continue;
            }
            if (best == null || data.GetCurrentPower() > best.GetCurrentPower())
            {
                best = data;
            }
        }
        return best;
    }
}
