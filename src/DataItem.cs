/*
 * Designer data of one item asset: its kind, index, names, sprites, grade and prices. The price
 * tables are indexed by the copies bought so far. Goods items (coins, gems) use these members as
 * they are; DataWeaponItem overrides the counts and the transactions with the player's save.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Data/Item")]
public class DataItem : ScriptableObject
{
    public ItemType itemType;
    public int itemIndex;
    public string itemName;
    public string itemNameKey;
    [SerializeField] protected Sprite[] itemSprites;
    public int grade;

    [Space]
    public BuyType buyType;
    public BuyType pastBuyType;
    public double[] needCoinForBuyArray;
    public int[] needDiaForBuyArray;
    /// <summary>
    /// Price of a lottery item, in gems or coins as the two pay flags say.
    /// </summary>
    public double needValue;
    public bool IsPayWithDiaAndLottery;
    public bool IsPayWithCoinAndLottery;
    public int maxObtainCount = 1;
    public int lotteryCount;

    public virtual Sprite[] ItemSprites => itemSprites;

    public virtual double needCoinForBuy => needCoinForBuyArray == null || needCoinForBuyArray.Length == 0 ? 0 : needCoinForBuyArray[0];

    public virtual int needDiaForBuy => needDiaForBuyArray == null || needDiaForBuyArray.Length == 0 ? 0 : needDiaForBuyArray[0];

    public virtual int currentObtainCount => 0;

    public bool isHave => currentObtainCount > 0;

    public virtual bool CanBuy()
    {
        return false;
    }

    public virtual bool CanPromotion()
    {
        return false;
    }

    public virtual void RewardProcess()
    {
    }

    public virtual bool BuyProcess()
    {
        return false;
    }

    /// <summary>
    /// Lower grades come first.
    /// </summary>
    public virtual int Compare(DataItem item)
    {
        return grade.CompareTo(item.grade);
    }
}
