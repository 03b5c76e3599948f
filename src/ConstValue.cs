/*
 * Holds the shared constants: localized message texts, event ids, format strings, table tags and
 * keys, limits and tuning rates. Each text property asks Language.Instance for a table and key on
 * every read. Nothing is cached here, so the result follows whatever Language returns at that
 * moment. Most texts come from the "ConstValue" table; item titles use the itemType table and
 * button labels the popup table.
 */
using UnityEngine;
using AlsaVo;

//게임 내 상수값 관리
public class ConstValue
{
    /// <summary>
    /// The table name comes from constValueKey, declared further down; C# allows a const to be used
    /// before its declaration.
    /// </summary>
    public static string NeedInternetWithSocialConnection
    {
        get
        {
            return Language.Instance.Get(constValueKey, "needConnection");
        }
    }
    public static string HasBeenPromotedMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "hasBeenPromoted");
        }
    }
    public static string NeedInternetConnection
    {
        get
        {
            return Language.Instance.Get(constValueKey, "needOnlyInternet");
        }
    }
    public static string notEnoughPromotionTicketMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "notEnoughtTicket");
        }
    }
    private const string constValueKey = "ConstValue";
    /// <summary>
    /// Title texts come from the "itemType" table through ItemTypeTag, not from constValueKey.
    /// </summary>
    public static string coinTitleStr
    {
        get
        {
            return Language.Instance.Get(ItemTypeTag, "coin");
        }
    }
    public static string diaTitleStr
    {
        get
        {
            return Language.Instance.Get(ItemTypeTag, "dia");
        }
    }

    public static string yesMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "yesMsg");
        }
    }
    public static string noMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "noMsg");
        }
    }
    public static string doYouHaveFunWithMadTank
    {
        get
        {
            return Language.Instance.Get(constValueKey, "doYouHaveFun");
        }
    }
    public static string adsToDiaDetailStrFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "watchAdsGetDia0");
        }
    }
    public static string adsToDiaPriceFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "adsCount");
        }
    }
    public static string normalZombieKillCountFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "zombieKillForm0");
        }
    }
    public static string normalAndBossZombieKillCountFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "zombieKillForm01");
        }
    }
    public static string notEnoughCoinMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "notEnoughtCoin");
        }
    }
    public static string notEnoughDiaMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "notEnoughtDia");
        }
    }
    public static string noMoreAdsMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "notEnoughAds");
        }
    }
    public static string alreadyMaxLevelMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "alreadyMaxLevel");
        }
    }
    public static string maxObtainCountMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "alreadyMaxObtainCount");
        }
    }
    public static string speedBoostWithAdsMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "spawnBoostWithAds");
        }
    }
    public static string watchAdsMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "watchAds");
        }
    }
    public static string ingnoreAdsMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "ignoreAdsAndStart");
        }
    }
    public static string alertAtLeastOneWeaponMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "plsEquipWeaponMsg");
        }
    }
    public static string slowMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "slowState");
        }
    }
    /// <summary>
    /// Button labels read the "popup" table with the shared buyKey, upgradeKey and rewardKey
    /// fields. These are writable statics, so changing those fields changes what these properties
    /// return.
    /// </summary>
    public static string buyStr
    {
        get
        {
            return Language.Instance.Get(PopupTag, buyKey);
        }
    }
    public static string upgradeStr
    {
        get
        {
            return Language.Instance.Get(PopupTag, upgradeKey);
        }
    }
    public static string rewardStr
    {
        get
        {
            return Language.Instance.Get(PopupTag, rewardKey);
        }
    }
    public static string waitForUpdateMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "waitForUpdate");
        }
    }
    public static string clearPrevPlanetMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "clearPrevPlanetMsg");
        }
    }
    public static string adsRewardMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "adsRewardArrivedMsg");
        }
    }
    public static string exitAfterUseLotteryAllMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "exitAfterUseLottery");
        }
    }
    public static string tryOtherLotteryMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "tryOtherLottery");
        }
    }
    public static string lotteryRebuyMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "lotteryRebuy");
        }
    }
    public static string rebuyMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "rebuy");
        }
    }
    public static string clostMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "close");
        }
    }
    public static string waitForEndOfRollingRouletteMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "waitForEndOfRollingRoullet");
        }
    }
    public static string exitTryMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "exitTryMsg");
        }
    }
    public static string cancelExit
    {
        get
        {
            return Language.Instance.Get(constValueKey, "cancelExit");
        }
    }
    public static string stillWantToExit
    {
        get
        {
            return Language.Instance.Get(constValueKey, "stillWantToExit");
        }
    }
    public static string levelFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "levelForm");
        }
    }
    public static string maxlevelFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "maxLevelForm");
        }
    }
    public static string delayFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "delayForm");
        }
    }
    public static string soldOutString
    {
        get
        {
            return Language.Instance.Get(constValueKey, "soldOut");
        }
    }
    public static string maxLevelString
    {
        get
        {
            return Language.Instance.Get(constValueKey, "maxLevel");
        }
    }
    public static string previewString
    {
        get
        {
            return Language.Instance.Get(constValueKey, "preview");
        }
    }
    public static string rewardGetFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "rewardGetForm");
        }
    }
    public static string bossAlmostMadStateMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "bossAlomstMadState");
        }
    }
    public static string bossMadStateMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "bossTotallyMadState");
        }
    }
    public static string leftHourFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "leftHourForm");
        }
    }
    public static string leftMinFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "leftMinForm");
        }
    }
    public static string leftSecondsFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "leftSecondsForm");
        }
    }
    public static string rouletteGuideMsg
    {
        get
        {
            return Language.Instance.Get(constValueKey, "rouletteGuideMsg");
        }
    }
    public static string loadingTextFormat
    {
        get
        {
            return Language.Instance.Get(constValueKey, "dataLoading");
        }
    }
    public static string plzReview
    {
        get
        {
            return Language.Instance.Get(constValueKey, "plzReview");
        }
    }
    public static string okReview
    {
        get
        {
            return Language.Instance.Get(constValueKey, "okReview");
        }
    }
    public static string noReview
    {
        get
        {
            return Language.Instance.Get(constValueKey, "noReview");
        }
    }

    /// <summary>
    /// A shared, writable static that starts at 0; any code can overwrite it.
    /// </summary>
    public static int userId = 0;

    //event tags
    public const int EventInGameStart = 1;
    /// <summary>
    /// Event ids are plain ints used as EventManager keys, so each must stay unique. CoinCalculator
    /// listens for 1, 2 and 3, and DraggableRectBtn posts 22.
    /// </summary>
    public const int EventInGameEnd = 2;
    public const int EventInGameForcedEnd = 3;
    public const int EventBossDestory = 4;
    public const int EventEnemyDestory = 5;
    public const int EventTankDestory = 6;
    public const int EventItemEquip = 7;
    public const int EventItemUnequip = 8;
    public const int EventMainDragStart = 9;
    public const int EventMainDragEnd = 10;
    public const int EventDragableItemOn = 11;
    public const int EventDragableItemOff = 12;
    public const int EventDragableItemDestoryedForSure = 13;
    public const int EventCoinChanged = 14;
    public const int EventSkidMark = 15;
    public const int EventPushBullet = 16;
    public const int EventPushItemAll = 17;
    public const int EventEnemyPushed = 18;
    public const int EventTabClick = 19;
    public const int EventTutorialClear = 20;
    public const int EventNewWeaponBtnSelect = 21;
    public const int EventClickOther = 22;
    public const int EventSaveData = 23;
    public const int EventBossPushed = 24;
    public const int EventLastBossKilled = 25;
    public const int EventChangedMountingTank = 26;
    public const int EventWeaponBtnNeedToUpdate = 27;
    public const int EventQuestRewardUpdate = 28;
    public const int EventLotteryRewardPicked = 29;
    public const int EventNeedSplit = 30;
    public const int EventMagicMadTime = 31;
    public const int EventPromotionProcess = 32;

    /// <summary>
    /// These format strings are static fields, not const, so any code can change them at runtime;
    /// "x{0}" with 2 gives "x2".
    /// </summary>
    public static string speedFormat = "x{0}";
    /// <summary>
    /// Gives, for example, "10 + 2".
    /// </summary>
    public static string upgradeInfoFormat = "{0} + {1}";
    /// <summary>
    /// Gives, for example, "3 / 5".
    /// </summary>
    public static string obtainInfoFormat = "{0} / {1}";

    /// <summary>
    /// With 2 and 10 it gives "WAVE : 2 / 10".
    /// </summary>
    public static string waveFormat = "WAVE : {0} / {1}";

    /// <summary>
    /// PopupTag and ItemTypeTag are the table names the properties above pass to
    /// Language.Instance.Get.
    /// </summary>
    public static string MainUiTag = "mainUi";
    public static string RouletteTag = "roulette";
    public static string PopupTag = "popup";
    public static string InfoGuideTag = "infoGuide";
    public static string ItemTypeTag = "itemType";

    /// <summary>
    /// Entry keys inside the popup table, used by buyStr, upgradeStr and rewardStr.
    /// </summary>
    public static string buyKey = "buy";
    public static string upgradeKey = "upgrade";
    public static string rewardKey = "reward";

    //const value
    public const double GoodsMaxValue = 1.7976931616500308E+307;
    /// <summary>
    /// Ticket counts are capped at 999.
    /// </summary>
    public const int ticketMaxValue = 999;


    // animation states
    public const string TriggerTankDamaged = "Damaged";

    /// <summary>
    /// Fade canvas indices 0 to 4, one per screen from the first screen to game over.
    /// </summary>
    public const int FadeFirstCanvasIndex = 0;
    public const int FadeSelectGameMenuCanvasIndex = 1;
    public const int FadeMainCanvasIndex = 2;
    public const int FadeInGameCanvasIndex = 3;
    public const int FadeGameOverCanvasIndex = 4;

    public const int LastBossIndex = 3;

    /// <summary>
    /// "N0" formats with group separators and no decimals; 12345.6 becomes "12,346" in an English
    /// culture.
    /// </summary>
    public const string Number0Form = "N0";

    /// <summary>
    /// Level caps: items stop at 20, tanks at 50 and promotion at 2.
    /// </summary>
    public const int ItemMaxLevel = 20;
    public const int TankMaxLevel = 50;

    public const int PromotionMaxLevel = 2;

    public const int LotteryPrice = 80;

    /// <summary>
    /// Fixed English text, unlike the localized maxLevelString above.
    /// </summary>
    public const string MaxLevelText = "Max Level";

    /// <summary>
    /// The two damage-display keys are plain strings; their text, not the field names, is what
    /// lookups match.
    /// </summary>
    public const string ShowDamageUIKey = "ShowDmgUI";
    public const string ShowDamageEffectKey = "ShowDmgEffect";

    /// <summary>
    /// The stored key text says planet while the field name says area; only the string value
    /// matters to lookups.
    /// </summary>
    public const string CurrentAreaIndexKey = "CurrentPlanetIndex";

    /// <summary>
    /// Each of these values equals its own field name.
    /// </summary>
    public const string USER_GPGS_LOGIN_AGREE = "USER_GPGS_LOGIN_AGREE";
    public const string USER_REVIEWED = "USER_REVIEWED";
    public const string USER_HAVEFUN = "USER_HAVEFUN";
    public const string USER_ID = "USER_ID";

    #region 조정하는 변수값
    //탑승 탱크 업글 시 체력 1.05배씩 증가(강화 시)
    public const float tankUpgradeHpAmount = 1.05f;
    public const int lotteryUniqueLuckTime = 5;
    public const int lotteryLuckTimeIncreaseRate = 2;
    public const float lotteryDownRate = 0.5f;

    public const int goal_destroy_number = 100;
    #endregion

    /// <summary>
    /// Rates are multipliers: 1.1 is +10%, 1.25 is +25% and 0.5 is half; how they are applied is
    /// not decided here.
    /// </summary>
    public const float WeaponUpgradePowerRate = 1.1f;
    public const float ItemUpgradePriceUpRate = 1.25f;
    public const float ItemBuyPriceUpRate = 0.5f;

    public const string tankTag = "Tank";
    /// <summary>
    /// CoinCalculator compares item name keys to this with string.Equals, which is case-sensitive,
    /// so "Piggy Bank" would not count.
    /// </summary>
    public const string piggybankKey = "Piggy bank";
}
