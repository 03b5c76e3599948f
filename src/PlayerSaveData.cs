/*
 * Everything the save keeps of the player: goods, the tank in use, the best planet, the progress
 * of every item, the weapons mounted on each tank's slots, rank rewards and tickets. A new save has
 * one record per table entry and starts with the first tank and the first main gun owned, so the
 * first battle can be fought.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerSaveData
{
    public string clientVersion;
    public double Coin;
    public int Dia;
    public int AdsShowCount;
    public int BestPlanetIndex;
    public bool IsCoinDouble;
    public int currentUsedTankIndex;

    public List<SaveItemData> tankDatas = new List<SaveItemData>();
    public List<SaveItemData> mainGunDatas = new List<SaveItemData>();
    public List<SaveItemData> subGunDatas = new List<SaveItemData>();
    public List<SaveItemData> droneDatas = new List<SaveItemData>();
    public List<PlayerSlotData> slotDatas = new List<PlayerSlotData>();
    public List<bool> rankQuestRewardHasGotten = new List<bool>();
    public List<SaveTicketData> ticketDatas = new List<SaveTicketData>();

    public PlayerSaveData(List<DataTankAsItem> tankAsItems, List<DataWeaponItem> mainGunItems, List<DataWeaponItem> subGunItems,
        List<DataWeaponItem> droneItems, List<RankData> rankDatas, List<DataPromotionTicket> dataPromotionTickets)
    {
        clientVersion = Application.version;

        for (int i = 0; i < tankAsItems.Count; i++)
        {
            tankDatas.Add(new SaveItemData(i, ItemType.Tank, 0, 0, i == 0 ? 1 : 0, 0));
            slotDatas.Add(new PlayerSlotData(tankAsItems[i].slotDatas.Length));
        }
        for (int i = 0; i < mainGunItems.Count; i++)
            mainGunDatas.Add(new SaveItemData(i, ItemType.MainGun, 0, 0, i == 0 ? 1 : 0, 0));
        for (int i = 0; i < subGunItems.Count; i++)
            subGunDatas.Add(new SaveItemData(i, ItemType.SubGun, 0, 0, 0, 0));
        for (int i = 0; i < droneItems.Count; i++)
            droneDatas.Add(new SaveItemData(i, ItemType.Drone, 0, 0, 0, 0));
        for (int i = 0; i < rankDatas.Count; i++)
            rankQuestRewardHasGotten.Add(false);
        for (int i = 0; i < dataPromotionTickets.Count; i++)
            ticketDatas.Add(new SaveTicketData(i, dataPromotionTickets[i].promotionType, 0));
    }
}
