/*
 * The player's progress on one tank, gun or drone: level, promotion level, copies owned and how
 * many of those came from the lottery.
 */
[System.Serializable]
public class SaveItemData
{
    public int index;
    public ItemType itemType;
    public int currentLevel;
    public int currentPromotionLevel;
    public int currentObtainCount;
    public int currentFromLotteryCount;

    public SaveItemData(int index, ItemType itemType, int currentLevel, int currentPromotionLevel, int currentObtainCount, int currentFromLotteryCount)
    {
        this.index = index;
        this.itemType = itemType;
        this.currentLevel = currentLevel;
        this.currentPromotionLevel = currentPromotionLevel;
        this.currentObtainCount = currentObtainCount;
        this.currentFromLotteryCount = currentFromLotteryCount;
    }
}
