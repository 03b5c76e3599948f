/*
 * One row of the shop: an item's name and icon, and a value text with its owned and maximum count,
 * level, power, buy and upgrade prices and its promotion tickets held and needed, red while the
 * item cannot be bought. The buttons run the item's own buy, upgrade and promotion processes, and
 * on a tank's row the use button drives that tank if the player has it; each refreshes the row.
 * The buy button shows while the item is not sold out, and the upgrade button while the player has
 * it below its top level, as the shop button's alert sign reads them.
 */
using UnityEngine;

public class ShopInfoList : InfoList
{
    [SerializeField] DataWeaponItem item;
    [SerializeField] GameObject buyBtnObj;
    [SerializeField] GameObject upgradeBtnObj;

    private void Start()
    {
        Iint(item.itemName, GetValueString(), item.ItemSprites[0]);
    }

    protected override string GetValueString()
    {
        return string.Format("owned {0}/{1}, {2}, power {3}, {4} {5}, {6} {7}, tickets {8}/{9}",
            item.currentObtainCount, item.maxObtainCount, string.Format(ConstValue.levelFormat, item.itemLevel),
            StringNumber.ToStringInt(item.GetCurrentPower()), ConstValue.buyStr, StringNumber.ToStringInt(item.needCoinForBuy),
            ConstValue.upgradeStr, StringNumber.ToStringInt(item.needCoinForUpgrade), item.ObtainPromotionTicket, item.needTicketForPromotion);
    }

    public override void UpdateValue()
    {
        base.UpdateValue();
        valueText.color = ColorSetting.GetBuyAbleTextColor(item.CanBuy());
        buyBtnObj.SetActive(!item.IsSoldOut);
        upgradeBtnObj.SetActive(item.isHave && !item.IsMaxLevel);
    }

    public void OnClickBuyBtn()
    {
        item.BuyProcess();
        UpdateValue();
    }

    public void OnClickUpgradeBtn()
    {
        item.UpgradeProcess();
        UpdateValue();
    }

    public void OnClickPromoteBtn()
    {
        item.PromotionProcess();
        UpdateValue();
    }

    public void OnClickUseBtn()
    {
        if (item.isHave)
            TankManager.Instance.TankData = (DataTankAsItem)item;
        UpdateValue();
    }
}
