/*
 * Supplies the UI colours for affordable, free, lottery and quest-reward states, plus rank
 * sprites. Colours are built from 0–255 channels with full alpha.
 */
using UnityEngine;

public static class ColorSetting
{
    public static Color weaponBackgroundColor = new Color32(185, 154, 94, 255);
    private static Sprite[] spriteRankArray = null;

    public static Sprite GetRankSprite(int gradeIndex)
    {
        if (spriteRankArray == null)
        {
            // Loaded from the Resources folder "rankpack" on the first call and cached; gradeIndex
            // must be within the loaded sprites.
            spriteRankArray = Resources.LoadAll<Sprite>("rankpack");
        }

        return spriteRankArray[gradeIndex];
    }

    public static Color GetColorByPrice(double price)
    {
        // Returns white for every price.
        return Color.white;
    }

    private static Color GetColorByRGB(float r, float g, float b)
    {
        // Divides each channel by 255 to get Unity's 0–1 range; alpha stays 1.
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    public static Color GetBuyAbleColor(bool isAbleToBuy)
    {
        return isAbleToBuy ? GetColorByRGB(241f, 220f, 62f) : GetColorByRGB(82f, 82f, 82f);
    }

    public static Color GetBuyAbleTextColor(bool isAbleToBuy)
    {
        return isAbleToBuy ? Color.white : Color.red;
    }

    public static Color GetFreeGoodsColor(bool isAbleToGet)
    {
        return isAbleToGet ? GetColorByRGB(255f, 135f, 0f) : Color.gray;
    }

    public static Color GetLotteryItemColor()
    {
        return GetColorByRGB(255f, 255f, 56f);
    }

    public static Color GetQuestRewardColor(bool isAbleToGet)
    {
        return isAbleToGet ? GetColorByRGB(119f, 37f, 255f) : GetColorByRGB(58f, 58f, 58f);
    }

    public static Color GetQuestFreeReward(bool isAbleToGet)
    {
        return isAbleToGet ? GetColorByRGB(255f, 221f, 0f) : GetColorByRGB(58f, 58f, 58f);
    }
}
