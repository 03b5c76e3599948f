/*
 * Item asset for weapons, drones and tanks that joins designer-set data with the player's
 * progress. The designer data is the per-promotion abilities and the buy and upgrade price tables.
 * Level, promotion level, obtain count and lottery count are read from save data on each access by
 * itemType and itemIndex. Stats scale defaultValue by level, and prices index their tables by
 * those counts. Upgrade, promotion and purchase first spend through TankManager, then change save
 * data and save. A per-tank dictionary of linked slots tracks how many copies the selected tank
 * has equipped.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Data/WeaponItem")]
public class DataWeaponItem : DataItem {
    #region properties
    #region Lotation
    /// <summary>
    /// Every slot query below is scoped to the tank selected in TankManager, so switching tanks
    /// switches which slot list is read.
    /// </summary>
    protected int TankIndex {
        get {
            return TankManager.Instance.currentUsedTankIndex;
        }
    }
    /// <summary>
    /// Number of slots on the selected tank linked to this item; 0 when that tank has no entry.
    /// </summary>
    public virtual int UsingAmount {
        get {
            if (!linkedSlotsDic.ContainsKey(TankIndex))
                return 0;
            return linkedSlotsDic[TankIndex].Count;
        }
    }

    /// <summary>
    /// Owned and with a spare copy: owning 2 with 1 linked slot gives true, with 2 linked gives
    /// false.
    /// </summary>
    public virtual bool IsEquipalbeRightNow {
        get {
            return isHave && UsingAmount < currentObtainCount;
        }
    }

    /// <summary>
    /// The list is created on first use, and a slot is added at most once per tank.
    /// </summary>
    public void AddLinkedSlot(TankSlot slot) {
        if (!linkedSlotsDic.ContainsKey(TankIndex)) {
            linkedSlotsDic.Add(TankIndex, new List<TankSlot>());
        }

        if (linkedSlotsDic[TankIndex].Contains(slot))
            return;
        linkedSlotsDic[TankIndex].Add(slot);
    }

    public void RemoveLinkedSlot(TankSlot slot) {
        if (!linkedSlotsDic.ContainsKey(TankIndex))
            return;
        if (!linkedSlotsDic[TankIndex].Contains(slot))
            return;
        linkedSlotsDic[TankIndex].Remove(slot);
    }

    /// <summary>
    /// Clears the links of every tank, not only the selected one.
    /// </summary>
    public void RefreshLinkedSlot() {
        linkedSlotsDic.Clear();
    }

    /// <summary>
    /// Returns the stored list itself, so a caller's changes affect UsingAmount. Returns null when
    /// the selected tank has no entry.
    /// </summary>
    public List<TankSlot> GetCurrentLinkedSlot() {
        if (!linkedSlotsDic.ContainsKey(TankIndex))
            return null;
        return linkedSlotsDic[TankIndex];
    }

    public int upgradeType;
    public int itemMaxLevel = 20;

    /// <summary>
    /// Any itemType outside the four handled cases reads as level 0. The same holds for the
    /// promotion, obtain and lottery counters below.
    /// </summary>
    public int itemLevel {
        get {
            var level = 0;
            switch (itemType) {
                case ItemType.Tank:
                    level = PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentLevel;
                    break;
                case ItemType.Drone:
                    level = PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentLevel;
                    break;
                case ItemType.MainGun:
                    level = PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentLevel;
                    break;
                case ItemType.SubGun:
                    level = PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentLevel;
                    break;
                default:
                    break;
            }
            return level;
        }
    }

    /// <summary>
    /// During a simulation every item reads the simulated tank's promotion level instead of its
    /// own, so all ability lookups below switch together.
    /// </summary>
    public int promotionLevelCheckSimulation {
        get {
            if (!TankManager.Instance.IsSimulation)
                return CurrentPromotionLevel;
            return SimultaionTank.Instance.PromotionLevel;
        }
    }

    /// <summary>
    /// This value indexes abilities, which holds three entries, so it has to stay in 0..2;
    /// PromotionProcess refuses to go past 2.
    /// </summary>
    public int CurrentPromotionLevel {
        get {
            var level = 0;
            switch (itemType) {
                case ItemType.Tank:
                    level = PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentPromotionLevel;
                    break;
                case ItemType.Drone:
                    level = PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentPromotionLevel;
                    break;
                case ItemType.MainGun:
                    level = PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentPromotionLevel;
                    break;
                case ItemType.SubGun:
                    level = PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentPromotionLevel;
                    break;
                default:
                    break;
            }
            return level;
        }
    }

    /// <summary>
    /// This getter and the ones below pick the Ability for the level from
    /// promotionLevelCheckSimulation.
    /// </summary>
    public override Sprite[] ItemSprites {
        get { return abilities[promotionLevelCheckSimulation].sprites; }
    }

    public int defaultValue {
        get { return abilities[promotionLevelCheckSimulation].defaultValue; }
    }

    public BaseBullet containBullet {
        get { return abilities[promotionLevelCheckSimulation].containBullet; }
    }
    public float bulletScale {
        get { return abilities[promotionLevelCheckSimulation].bulletScale; }
    }
    public float shootDelay {
        get { return abilities[promotionLevelCheckSimulation].shootDelay; }
    }

    public float shootDelayBtwMultiBullet {
        get { return abilities[promotionLevelCheckSimulation].shootDelayBtwMultiBullet; }
    }

    public Vector3[] shootPos {
        get { return abilities[promotionLevelCheckSimulation].shootPos; }
    }

    public Vector3[] shootDir {
        get { return abilities[promotionLevelCheckSimulation].shootDir; }
    }

    public override double needCoinForBuy {
        get {
            // Price of the next paid copy, indexed by copies bought without the lottery ones: 3
            // owned with 1 from the lottery charges entry 2. Returns 0 with no table or when sold
            // out.
            if (needCoinForBuyArray == null || needCoinForBuyArray.Length == 0 || IsSoldOut)
                return 0;
            return needCoinForBuyArray[currentObtainCount - currentFromLotteryCount];
        }
    }
    public override int needDiaForBuy {
        get {
            // Same indexing, on the gem price table.
            if (needDiaForBuyArray == null || needDiaForBuyArray.Length == 0 || IsSoldOut)
                return 0;
            return needDiaForBuyArray[currentObtainCount - currentFromLotteryCount];
        }
    }

    /// <summary>
    /// Total copies owned, lottery copies included.
    /// </summary>
    public override int currentObtainCount {
        get {
            var obtainCount = 0;
            switch (itemType) {
                case ItemType.Tank:
                    obtainCount = PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentObtainCount;
                    break;
                case ItemType.Drone:
                    obtainCount = PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentObtainCount;
                    break;
                case ItemType.MainGun:
                    obtainCount = PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentObtainCount;
                    break;
                case ItemType.SubGun:
                    obtainCount = PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentObtainCount;
                    break;
                default:
                    break;
            }
            return obtainCount;
        }
    }

    /// <summary>
    /// Copies won through the lottery; they are subtracted wherever paid copies are counted.
    /// </summary>
    public int currentFromLotteryCount {
        get {
            int lotteryCount = 0;
            switch (itemType) {
                case ItemType.Tank:
                    lotteryCount = PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentFromLotteryCount;
                    break;
                case ItemType.Drone:
                    lotteryCount = PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentFromLotteryCount;
                    break;
                case ItemType.MainGun:
                    lotteryCount = PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentFromLotteryCount;
                    break;
                case ItemType.SubGun:
                    lotteryCount = PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentFromLotteryCount;
                    break;
                default:
                    break;
            }
            return lotteryCount;
        }
    }

    public double[] needCoinForUpgradeArray;
    public double needCoinForUpgrade {
        get {
            // Cost of the next level, indexed by the current level, so level 0 uses entry 0.
            // Returns 0 at max level or with no table.
            if (needCoinForUpgradeArray == null || needCoinForUpgradeArray.Length == 0 || IsMaxLevel)
                return 0;
            return needCoinForUpgradeArray[itemLevel];
        }
    }

    public int needTicketForPromotion {
        get {
            // (grade + 1) * 2^promotion level: grade 1 at promotion level 1 needs 2 * 2 = 4
            // tickets.
            return (grade + 1) * (int)Mathf.Pow(2, CurrentPromotionLevel);
        }
    }
    #endregion

    #region Checker
    public bool IsMaxLevel {
        get {
            // From here on needCoinForUpgrade reads 0.
            return itemLevel >= itemMaxLevel;
        }
    }

    public bool IsSoldOut {
        get {
            // Paid copies are checked against what is left after reserving lotteryCount for the
            // lottery. maxObtainCount 5 and lotteryCount 2 allow 3 paid copies, so 3 bought means
            // sold out.
            return currentObtainCount - currentFromLotteryCount >= maxObtainCount - lotteryCount;
        }
    }

    public bool IsOutOfLottery {
        get {
            return currentFromLotteryCount >= lotteryCount;
        }
    }
    #endregion
    #endregion

    #region Main
    public virtual double GetCurrentPower() {
        return GetPowerByLevel(itemLevel);
    }

    public double GetPowerByLevel(int level) {
        // Power rises 10% per level from the ability's defaultValue. The product is computed in
        // float before widening, so defaultValue 100 at level 2 gives about 121.
        var power = (double)(defaultValue * Mathf.Pow(1.1f, level));
        return System.Math.Min(power, double.MaxValue);
    }

    public virtual double GetNextLevelPower() {
        // Clamped at itemMaxLevel, so at max level this equals the current power.
        int nextLevel = Mathf.Min(itemMaxLevel, itemLevel + 1);
        return GetPowerByLevel(nextLevel);
    }

    /// <summary>
    /// Builds maxLevel costs, each 25% above the last and floored: needCoin 100 with maxLevel 4
    /// gives 100, 125, 156, 195. A zero or negative start makes every later entry 0, and growth is
    /// capped at a tenth of double.MaxValue. needCoinForUpgrade indexes this by level, so maxLevel
    /// has to cover every level below itemMaxLevel.
    /// </summary>
    public void SetNeedCoinForUpgrade(double needCoin, int maxLevel) {
        needCoinForUpgradeArray = new double[maxLevel];
        var preNeedCoin = needCoin;
        for (int i = 0; i < needCoinForUpgradeArray.Length; i++) {
            needCoinForUpgradeArray[i] = preNeedCoin;
            if (preNeedCoin * 1.25f <= 0)
                preNeedCoin = 0f;
            else if (preNeedCoin * 1.25f > double.MaxValue * 0.1f)
                preNeedCoin = System.Math.Floor(double.MaxValue * 0.1f);
            else
                preNeedCoin = System.Math.Floor(preNeedCoin * 1.25f);
        }
    }
    #endregion

    #region Transaction
    public override bool CanBuy() {
        // Only Coin, Dia and Lottery can pass. A Coin or Dia item needs a paid copy left, as its
        // price reads 0 once sold out. A Lottery item needs one of the two pay flags and compares
        // needValue with the matching currency; any other buy type returns false.
        switch (buyType) {
            case BuyType.Coin:
                return !IsSoldOut && TankManager.Instance.Coin >= needCoinForBuy;
            case BuyType.Dia:
                return !IsSoldOut && TankManager.Instance.Dia >= needDiaForBuy;
            case BuyType.Lottery:
                if (IsPayWithDiaAndLottery)
                    return TankManager.Instance.Dia >= needValue;
                else if (IsPayWithCoinAndLottery)
                    return TankManager.Instance.Coin >= needValue;
                else
                    return false;
            default:
                return false;
        }
    }

    public bool CanUpgrade() {
        // At max level the price reads 0, so the level is checked as well.
        return !IsMaxLevel && TankManager.Instance.Coin >= needCoinForUpgrade;
    }

    public bool UpgradeProcess() {
        if (CanUpgrade()) {
            // The price is read and spent before levelUp runs, so the current level's cost is
            // charged; swapping the two would charge the next level's cost.
            TankManager.Instance.SpendCoin(needCoinForUpgrade);
            levelUp();
            return true;
        }
        else {
            var msg = string.Empty;
            msg = ConstValue.notEnoughCoinMsg;
            AlertManager.Instance.MsgAlert(msg);
            return false;
        }
    }

    public int ObtainPromotionTicket {
      get {
            // Uses the ticket entry whose ticketType matches this item's type; the setter clamps
            // to 0..999.
            return PlayerDataSaveManager.Instance.PlayerData.ticketDatas.Find(ticket => ticket.ticketType.Equals(itemType)).ObtainCount;
        }
      set {
            PlayerDataSaveManager.Instance.PlayerData.ticketDatas.Find(ticket => ticket.ticketType.Equals(itemType)).ObtainCount = Mathf.Clamp(value, 0, 999);
        }
    }

    public override bool CanPromotion() {
        // Checks tickets only; the promotion cap is checked in PromotionProcess.
        return needTicketForPromotion <= ObtainPromotionTicket;
    }

    public bool PromotionProcess() {
        // Level 2 is the highest promotion, matching the three-entry abilities array.
        if (CurrentPromotionLevel >= 2)
            return false;
        if (CanPromotion()) {
            // Tickets are taken before the level rises, because the cost depends on the current
            // promotion level: grade 1 at level 0 pays 2 tickets, not 4.
            ObtainPromotionTicket -= needTicketForPromotion;
            DoPromotion();
            return true;
        }
        else {
            var msg = string.Empty;
            msg = ConstValue.notEnoughPromotionTicketMsg;
            AlertManager.Instance.MsgAlert(msg);
            return false;
        }
    }

    /// <summary>
    /// After raising the level, pushes the change to what is equipped at once, refreshes the item's
    /// button and writes the save.
    /// </summary>
    protected virtual void DoPromotion() {
        switch (itemType) {
            case ItemType.Tank:
                PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentPromotionLevel++;
                TankManager.Instance.TankData = this as DataTankAsItem; // 프로모션 진행시 즉각 상승 처리
                break;
            case ItemType.Drone:
                PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentPromotionLevel++;
                TankManager.Instance.UpdateEquipedItem(this);
                break;
            case ItemType.MainGun:
                PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentPromotionLevel++;
                TankManager.Instance.UpdateEquipedItem(this);
                break;
            case ItemType.SubGun:
                PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentPromotionLevel++;
                TankManager.Instance.UpdateEquipedItem(this);
                break;
        }
        WeaponBtnManager.Instance.UpdateContent(this);
        PlayerDataSaveManager.Instance.Save();
    }

    /// <summary>
    /// Passing false raises the level without writing the save.
    /// </summary>
    void levelUp(bool isNeedSave = true) {
        switch (itemType) {
            case ItemType.Tank:
                PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentLevel++;
                break;
            case ItemType.Drone:
                PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentLevel++;
                break;
            case ItemType.MainGun:
                PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentLevel++;
                break;
            case ItemType.SubGun:
                PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentLevel++;
                break;
        }
        /*Save Process*/
        if (isNeedSave)
            PlayerDataSaveManager.Instance.Save();
    }

    /// <summary>
    /// Grants one copy by creating and sorting its weapon button, raising the obtain count and
    /// saving. It leaves the lottery count alone; PlusLotteryCount raises that separately and does
    /// not save.
    /// </summary>
    public override void RewardProcess() {  // Need In Rwd Only
        WeaponBtnManager.Instance.CreateWeaponBtnAndSort(this);  // Rwd Only

        switch (itemType) {
            case ItemType.Tank:
                PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentObtainCount++;
                break;
            case ItemType.Drone:
                PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentObtainCount++;
                break;
            case ItemType.MainGun:
                PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentObtainCount++;
                break;
            case ItemType.SubGun:
                PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentObtainCount++;
                break;
        }
        PlayerDataSaveManager.Instance.Save();
    }

    /// <summary>
    /// Only items whose buyType is Lottery get their lottery count raised; others are unchanged.
    /// </summary>
    public virtual void PlusLotteryCount() {
        switch (itemType) {
            case ItemType.Tank:
                if (buyType.Equals(BuyType.Lottery))
                    PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentFromLotteryCount++;
                break;
            case ItemType.Drone:
                if (buyType.Equals(BuyType.Lottery))
                    PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentFromLotteryCount++;
                break;
            case ItemType.MainGun:
                if (buyType.Equals(BuyType.Lottery))
                    PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentFromLotteryCount++;
                break;
            case ItemType.SubGun:
                if (buyType.Equals(BuyType.Lottery))
                    PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentFromLotteryCount++;
                break;
            default:
                break;
        }
    }

    public override bool BuyProcess() {
        // Currency is spent before RewardProcess adds the copy and saves. On failure the alert
        // names the missing currency, and a buy type with no matching message shows an empty one.
        if (CanBuy()) {
            switch (buyType) {
                case BuyType.Coin:
                    TankManager.Instance.SpendCoin(needCoinForBuy);
                    break;
                case BuyType.Dia:
                    TankManager.Instance.SpendDia(needDiaForBuy);
                    break;
                case BuyType.Lottery:
                    if (IsPayWithDiaAndLottery)
                        TankManager.Instance.SpendDia((int)needValue);
                    else if (IsPayWithCoinAndLottery)
                        TankManager.Instance.SpendCoin(needValue);
                    break;
                case BuyType.Ads:
                    break;
                case BuyType.Cash:
                    break;
                default:
                    break;
            }
            RewardProcess();
            return true;
        }
        else {
            var msg = string.Empty;
            if (buyType.Equals(BuyType.Coin))
                msg = ConstValue.notEnoughCoinMsg;
            else if (buyType.Equals(BuyType.Dia))
                msg = ConstValue.notEnoughDiaMsg;
            else if (buyType.Equals(BuyType.Lottery)) {
                if (IsPayWithCoinAndLottery)
                    msg = ConstValue.notEnoughCoinMsg;
                else if (IsPayWithDiaAndLottery)
                    msg = ConstValue.notEnoughDiaMsg;
            }
            AlertManager.Instance.MsgAlert(msg);
            return false;
        }
    }

    /// <summary>
    /// Returns negative (this first) when this is an Ads item and positive when the other one is.
    /// Otherwise the lower grade comes first. Within one grade, the same buy type compares by
    /// current power, lowest first, and otherwise a Coin item comes first: for two grade-2 items
    /// bought with Coin and Dia, the Coin one returns -1.
    /// </summary>
    public override int Compare(DataItem item) {
        if (buyType == BuyType.Ads)
            return -1;
        else if (item.buyType == BuyType.Ads)
            return 1;
        if (grade.CompareTo(item.grade) == 0) {
            if (buyType.Equals(item.buyType)) {
                return GetCurrentPower().CompareTo((item as DataWeaponItem).GetCurrentPower());
            }
            if (buyType.Equals(BuyType.Coin))
                return -1;
            return 1;
        }
        else
            return grade.CompareTo(item.grade);
    }
    #endregion

    #region Special Function
    /// <summary>
    /// One Ability per promotion level 0..2.
    /// </summary>
    public Ability[] abilities = new Ability[3];

    /// <summary>
    /// Unity does not serialize dictionaries, so this is runtime state only and starts empty.
    /// </summary>
    public Dictionary<int, List<TankSlot>> linkedSlotsDic = new Dictionary<int, List<TankSlot>>();  // BodyIndex, Slots

    /// <summary>
    /// XORs the base hash with the max level, the numeric fields of every ability and every upgrade
    /// cost. Sprites, bullets and shoot positions take no part.
    /// </summary>
    public override int GetHashCode() {
        var hash = base.GetHashCode();
        hash ^= itemMaxLevel;
        for (int i = 0; i < abilities.Length; i++) {
            hash ^= abilities[i].bulletScale.GetHashCode();
            hash ^= abilities[i].defaultValue.GetHashCode();
            hash ^= abilities[i].index.GetHashCode();
            hash ^= abilities[i].shootDelay.GetHashCode();
            hash ^= abilities[i].shootDelayBtwMultiBullet.GetHashCode();
            hash ^= abilities[i].tankSpeed.GetHashCode();
        }
        if (needCoinForUpgradeArray != null)
            for (int i = 0; i < needCoinForUpgradeArray.Length; i++) {
                hash ^= needCoinForUpgradeArray[i].GetHashCode();
            }
        return hash;
    }
    #endregion
}
