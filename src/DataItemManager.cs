/*
 * Loads the item data assets and sorts them by item type. In the editor, OnValidate fills three
 * serialized lists from Resources folders under rootPath: weapon items, treasure items and
 * roulette reward items. At runtime, Awake keeps the first instance across scene loads and builds
 * the weapon and treasure dictionaries from those lists. The lists must therefore already hold the
 * assets when the scene is saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataItemManager : MonoBehaviour {

    private static DataItemManager instance = null;
    /// <summary>
    /// OnValidate reloads only while IsNeedToReInputData is true and IsInputAlready is false. Both
    /// are public serialized fields, so unticking IsInputAlready in the inspector triggers one more
    /// reload.
    /// </summary>
    public bool IsNeedToReInputData = true;
    public bool IsInputAlready = false;

    public static DataItemManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Paths are built as rootPath + folder + lastPath, so the Tank folder gives DataItem\Tank\ at
    /// runtime.
    /// </summary>
    public string rootPath = "DataItem\\";
    public string[] searchFolderNamesInResources = { "Tank", "MainGun", "Sub1", "Dron" };
    public string[] treasureItemsFolderNames = { "Coin", "Cash" };
    public string[] rouletteItemsFolderNames = { "Roulette" };
    private string lastPath = "\\";

    public List<DataWeaponItem> weaponItems = new List<DataWeaponItem>();
    public List<DataItem> treasureItems = new List<DataItem>();
    public List<DataItem> rouletteRewardItems = new List<DataItem>();

    /// <summary>
    /// Unity does not serialize Dictionary fields, so these start empty in each run and are rebuilt
    /// from the lists in Awake.
    /// </summary>
    public Dictionary<ItemType, List<DataWeaponItem>> weaponItemDic = new Dictionary<ItemType, List<DataWeaponItem>>();
    public Dictionary<ItemType, List<DataItem>> treasureItemDic = new Dictionary<ItemType, List<DataItem>>();
    public Dictionary<ItemType, List<DataItem>> rouletteItemDic = new Dictionary<ItemType, List<DataItem>>();

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;
        // Survives scene loads, so the item data is sorted once per run; copies in later scenes
        // destroy themselves above.
        DontDestroyOnLoad(this.gameObject);
        InitItemDic();
    }

    private void OnValidate()
    {
        if (IsNeedToReInputData && !IsInputAlready)
        {
            InitDataItems();
            IsInputAlready = true;
        }
    }

    private void InitDataItems()
    {
        // Clearing first keeps a repeat load from adding every asset twice.
        weaponItems.Clear();
        treasureItems.Clear();
        rouletteRewardItems.Clear();

        //search path에 포함되어 있는 DataItem값 가져오기
        for (int ii = 0; ii < searchFolderNamesInResources.Length; ii++)
        {
            // Weapon folders load as DataWeaponItem, while the treasure and roulette groups load
            // as plain DataItem.
            DataWeaponItem[] fromResulceForWeaponItems = Resources.LoadAll<DataWeaponItem>(rootPath + searchFolderNamesInResources[ii] + lastPath);

            foreach (var item in fromResulceForWeaponItems)
            {
                weaponItems.Add(item);
            }
        }

        //treasureItem에 포함되어 있는 DataItem값 가져오기
        for (int ii = 0; ii < treasureItemsFolderNames.Length; ii++)
        {
            DataItem[] fromResulceForTreasureItems = Resources.LoadAll<DataItem>(rootPath + treasureItemsFolderNames[ii] + lastPath);

            foreach (var item in fromResulceForTreasureItems)
            {
                treasureItems.Add(item);
            }
        }

        //rewardItem에 포함되어 있는 DataItem값 가져오기
        for (int ii = 0; ii < rouletteItemsFolderNames.Length; ii++)
        {
            DataItem[] fromResulceForTreasureItems = Resources.LoadAll<DataItem>(rootPath + rouletteItemsFolderNames[ii] + lastPath);

            foreach (var item in fromResulceForTreasureItems)
            {
                rouletteRewardItems.Add(item);
            }
        }
    }

    private void InitItemDic()
    {
        // Uses the list contents as saved with the scene; if OnValidate never ran, the
        // dictionaries stay empty.
        for (int ii = 0; ii < weaponItems.Count; ii++)
        {
            var data = weaponItems[ii];
            AddDataItemIntoDic1(data);
        }

        for (int ii = 0; ii < treasureItems.Count; ii++)
        {
            DataItem data = treasureItems[ii];
            AddTreasureDataItemIntoDic(data);
        }
    }

    private void AddDataItemIntoDic1(DataWeaponItem dataItem)
    {
        ItemType itemType = dataItem.itemType;

        //타입에 따라 사이트 아이템 종류 분류 후 할당
        if (!weaponItemDic.ContainsKey(itemType))
        {
            // The first item of a type creates that type's list.
            weaponItemDic.Add(itemType, new System.Collections.Generic.List<DataWeaponItem>());
        }

        // The same asset listed twice is stored once.
        if (!weaponItemDic[itemType].Contains(dataItem))
        {
            weaponItemDic[itemType].Add(dataItem);
        }
    }

    private void AddTreasureDataItemIntoDic(DataItem dataItem)
    {
        ItemType itemType = dataItem.itemType;

        //타입에 따라 사이트 아이템 종류 분류 후 할당
        if (!treasureItemDic.ContainsKey(itemType))
        {
            treasureItemDic.Add(itemType, new System.Collections.Generic.List<DataItem>());
        }

        if (!treasureItemDic[itemType].Contains(dataItem))
        {
            treasureItemDic[itemType].Add(dataItem);
        }
    }

    private void AddRouletteDataItemIntoDic(DataItem dataItem)
    {
        ItemType itemType = dataItem.itemType;

        //타입에 따라 사이트 아이템 종류 분류 후 할당
        if (!rouletteItemDic.ContainsKey(itemType))
        {
            rouletteItemDic.Add(itemType, new System.Collections.Generic.List<DataItem>());
        }

        if (!rouletteItemDic[itemType].Contains(dataItem))
        {
            rouletteItemDic[itemType].Add(dataItem);
        }
    }
}
