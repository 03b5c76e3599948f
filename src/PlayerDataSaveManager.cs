/*
 * Holds the game's item, rank, ticket and stage tables and brings the player's save into line with
 * them. Start builds a combined weapon array, starts the loading-dots panel, and requests the save
 * from FileIOManager. The load callback creates or pads the save so each table entry has a
 * matching record, migrates lottery counts for older client versions, and only then sets
 * IsLoadAll. It then validates and writes the save back. The loading panel and other screens wait
 * on IsLoadAll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PlayerDataSaveManager : MonoBehaviour
{
    private static PlayerDataSaveManager instance;
    public static PlayerDataSaveManager Instance { get { return instance; } }

    public bool IsLoadAll;

    #region Item List..
    public List<DataTankAsItem> tankAsItems = new List<DataTankAsItem>();
    public List<DataWeaponItem> mainGunItems = new List<DataWeaponItem>();
    public List<DataWeaponItem> subGunItems = new List<DataWeaponItem>();
    public List<DataWeaponItem> droneItems = new List<DataWeaponItem>();
    public List<RankData> rankDatas = new List<RankData>();

    public List<DataItem> RouletteItems = new List<DataItem>();
    public List<DataItem> treasureItems = new List<DataItem>();
    public List<DataPromotionTicket> dataPromotionTickets = new List<DataPromotionTicket>();

    public DataManager stageData;

    [System.NonSerialized]
    public DataWeaponItem[] allWeaponDatas;

    public StageData GetStage(int index)
    {
        return stageData.GetStageData(index);
    }

    /// <summary>
    /// A tank counts as a weapon here, so Tank indexes tankAsItems; unknown types give null, and an
    /// index past the end throws from the List indexer.
    /// </summary>
    public DataWeaponItem GetWeapon(ItemType type, int index)
    {
        switch (type)
        {
            case ItemType.Tank:
                return tankAsItems[index];
            case ItemType.MainGun:
                return mainGunItems[index];
            case ItemType.SubGun:
                return subGunItems[index];
            case ItemType.Drone:
                return droneItems[index];
            default:
                return null;
        }
    }

    #endregion

    private PlayerSaveData playerData;
    public PlayerSaveData PlayerData { get { return playerData; } set { playerData = value; } }

    private void Awake()
    {
        if (instance) DestroyImmediate(gameObject);
        else instance = this;
    }

    /// <summary>
    /// Runs on every scene load and re-links each item's slots across all four item lists.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        for (int i = 0; i < tankAsItems.Count; i++) {
            tankAsItems[i].RefreshLinkedSlot();
        }

        for (int i = 0; i < mainGunItems.Count; i++)
        {
            mainGunItems[i].RefreshLinkedSlot();
        }

        for (int i = 0; i < subGunItems.Count; i++)
        {
            subGunItems[i].RefreshLinkedSlot();
        }

        for (int i = 0; i < droneItems.Count; i++)
        {
            droneItems[i].RefreshLinkedSlot();
        }
    }

 
    private void Start()
    {
        // Order is main guns, then sub guns, then drones, then tanks; code that indexes this array
        // depends on that order.
        allWeaponDatas = mainGunItems.ToArray().Concat(subGunItems.ToArray()).ToArray().Concat(droneItems.ToArray()).ToArray().Concat(tankAsItems.ToArray()).ToArray();
        StartCoroutine(IeDataLoadingTextUpdate());
        DataLoadFromDB();
    }

    [SerializeField]
    GameObject dataLoadingYetPanelObj;
    [SerializeField]
    Text loadingText;

    IEnumerator IeDataLoadingTextUpdate()
    {
        dataLoadingYetPanelObj.SetActive(true);
        WaitForSecondsRealtime waitForSeconds = new WaitForSecondsRealtime(0.3f);

        string[] dotStrs = { ".", "..", "..."};
        int updateCount = 0;
        while(!IsLoadAll)
        {
            // The dots cycle every 0.3 s of real time through ".", "..", "..." and back to ".",
            // until IsLoadAll turns true.
            loadingText.text = string.Format(ConstValue.loadingTextFormat, dotStrs[updateCount % dotStrs.Length]);
            yield return waitForSeconds;
            updateCount++;
        }
        dataLoadingYetPanelObj.SetActive(false);
    }

    public void Save()
    {
        FileIOManager.Instance.SaveData(PlayerData);
    }


    void OnSuccessDataLoadFromDB(PlayerSaveData data)
    {

        PlayerData = data;
        // A missing save is replaced by a new one built from the current tables.
        if (PlayerData == null)
        {
            PlayerData = new PlayerSaveData(tankAsItems, mainGunItems, subGunItems, droneItems, rankDatas, dataPromotionTickets);
        }

        // Padding starts at the saved count, so existing records stay and only new table entries
        // are appended with zero values; for example, 5 saved main guns against 7 in the table add
        // indices 5 and 6. Extra saved records beyond the table are kept.
        for (int i = PlayerData.mainGunDatas.Count; i < mainGunItems.Count; i++)
        {
            PlayerData.mainGunDatas.Add(new SaveItemData(i, ItemType.MainGun, 0, 0, 0, 0));

        }

        for (int i = PlayerData.subGunDatas.Count; i < subGunItems.Count; i++)
        {
            PlayerData.subGunDatas.Add(new SaveItemData(i, ItemType.SubGun, 0, 0, 0, 0));

        }

        for (int i = PlayerData.tankDatas.Count; i < tankAsItems.Count; i++)
        {
            PlayerData.tankDatas.Add(new SaveItemData(i, ItemType.Tank, 0, 0, 0, 0));
        }

        for (int i = PlayerData.slotDatas.Count; i < tankAsItems.Count; i++)
        {
            // Each new tank's slot record is sized from that tank's own slot count, with every
            // slot starting empty.
            PlayerData.slotDatas.Add(new PlayerSlotData(tankAsItems[i].slotDatas.Length));
        }

        for (int i = PlayerData.droneDatas.Count; i < droneItems.Count; i++)
        {
            PlayerData.droneDatas.Add(new SaveItemData(i, ItemType.Drone, 0, 0, 0, 0));
        }

        for (int i = PlayerData.rankQuestRewardHasGotten.Count; i < rankDatas.Count; i++)
        {
            PlayerData.rankQuestRewardHasGotten.Add(false);
        }

        for(int i = PlayerData.ticketDatas.Count; i < dataPromotionTickets.Count; i++)
        {
            // New ticket records take their promotion type from the matching table entry, with a
            // count of 0.
            PlayerData.ticketDatas.Add(new SaveTicketData(i, dataPromotionTickets[i].promotionType, 0));
        }

        bool isNeedDataChange = false;
        if (string.IsNullOrEmpty(PlayerData.clientVersion))
        {

            isNeedDataChange = true;
        }
        else
        {
            int computedVersion;
            // Dots become zeros before parsing, so "1.2.3" reads as 10203; an unparsable version
            // skips the migration, while an empty one forces it.
            if(int.TryParse(PlayerData.clientVersion.Replace('.', '0'), out computedVersion))
            {
                int minusTargetVersion = 1004001;
                if(computedVersion < minusTargetVersion)
                {
                    isNeedDataChange = true;
                   
                }
            }
        }

        if(isNeedDataChange)
        {
            EditData();
        }
      
       
        TankManager.Instance.TankData = TankManager.Instance.TankData;
        // Set only after padding and migration, so anything waiting on IsLoadAll sees a complete
        // save.
        IsLoadAll = true;

        DataManager.Instance.ValidCheck();

        // Writes the padded and migrated data back so the next load starts from it.
        Save();
    }

    void DataLoadFromDB()
    {
        FileIOManager.Instance.LoadData((PlayerSaveData arg0) => OnSuccessDataLoadFromDB(arg0));
    }
    

    /// <summary>
    /// For items whose current and past buy types are both Lottery, copies the obtained count into
    /// the lottery-obtained count. Records are matched by itemIndex, not by list position.
    /// </summary>
    void EditData()
    {

        for (int i = 0; i < tankAsItems.Count; i++)
        {
            if(tankAsItems[i].buyType.Equals(BuyType.Lottery) && tankAsItems[i].pastBuyType.Equals(BuyType.Lottery))
            {

                var returnData = PlayerData.tankDatas.Find((SaveItemData obj) => obj.index == tankAsItems[i].itemIndex);
                returnData.currentFromLotteryCount = returnData.currentObtainCount;
                    
            }
        }

        for (int i = 0; i < mainGunItems.Count; i++)
        {
            if (mainGunItems[i].buyType.Equals(BuyType.Lottery) && mainGunItems[i].pastBuyType.Equals(BuyType.Lottery))
            {

                var returnData = PlayerData.mainGunDatas.Find((SaveItemData obj) => obj.index == mainGunItems[i].itemIndex);
                returnData.currentFromLotteryCount = returnData.currentObtainCount;

            }

        }

        for (int i = 0; i < subGunItems.Count; i++)
        {
            if (subGunItems[i].buyType.Equals(BuyType.Lottery) && subGunItems[i].pastBuyType.Equals(BuyType.Lottery))
            {

                var returnData = PlayerData.subGunDatas.Find((SaveItemData obj) => obj.index == subGunItems[i].itemIndex);
                returnData.currentFromLotteryCount = returnData.currentObtainCount;

            }

        }
        for (int i = 0; i < droneItems.Count; i++)
        {
            if (droneItems[i].buyType.Equals(BuyType.Lottery) && droneItems[i].pastBuyType.Equals(BuyType.Lottery))
            {

                var returnData = PlayerData.droneDatas.Find((SaveItemData obj) => obj.index == droneItems[i].itemIndex);
                returnData.currentFromLotteryCount = returnData.currentObtainCount;
            }
        }
    }

}
