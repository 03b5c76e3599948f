/*
 * Exercises the game's data layer through the Play harness: save creation and reload, stage-table
 * validation, singleton managers, item tables and sorting, buying, upgrading and promotion, number
 * and text formatting, and the two event managers. The tests reach the save manager, tank manager
 * and item records through static shortcuts, advance time or issue input with Act commands, and
 * then check both the live objects and the JSON save file. Restart is used to prove that what was
 * written is read back. Some tests edit the save file or the stage table and reload it to check
 * padding and validation. The language and the resource-path environment variable are put back in
 * finally blocks, so later tests start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AlsaVo;
using BulletDataDefine;
using UnityEngine;
using Xunit;

public class DataTests : Play
{
    /// <summary>
    /// These shortcuts are expression-bodied, so they look the singleton up again on every access
    /// instead of caching it. That way they see whichever instance is current, including after
    /// Restart.
    /// </summary>
    static PlayerDataSaveManager Save => PlayerDataSaveManager.Instance;
    static TankManager Tank => TankManager.Instance;
    static DataWeaponItem MainGun(int i) => Save.mainGunItems[i];
    static DataWeaponItem SubGun(int i) => Save.subGunItems[i];
    static string SaveFile => Path.Combine(Application.persistentDataPath, "playerdata.json");
    /// <summary>
    /// The file is parsed afresh on each read, so OnDisk shows what was last written, not the
    /// in-memory PlayerData.
    /// </summary>
    static PlayerSaveData OnDisk => JsonUtility.FromJson<PlayerSaveData>(File.ReadAllText(SaveFile));

    /// <summary>
    /// Adds the coins and then lets just over a second of game time pass, so that delayed work
    /// triggered by the change, such as the coin text refresh, has run before the caller checks
    /// anything.
    /// </summary>
    static void Coins(double coins)
    {
        Tank.AddCoin(coins);
        Act("seconds 1.1");
    }

    [Fact]
    public void FirstStartMakesSaveAndLaterStartReadsIt()
    {
        // The save is already fully loaded when a test begins. A short wait is enough for the
        // loading panel to be hidden.
        Assert.True(Save.IsLoadAll);
        Act("seconds 0.3");
        Assert.False(Host.Find("DataLoadingPanel").activeSelf);
        PlayerSaveData disk = OnDisk;
        Assert.Equal(Application.version, disk.clientVersion);
        // A fresh save owns one copy of the first tank and of the first main gun. The second
        // record of each kind, and every sub gun and drone, starts at zero.
        Assert.Equal(new[] { 1, 0 }, disk.tankDatas.Select(d => d.currentObtainCount));
        Assert.Equal(new[] { 1, 0 }, disk.mainGunDatas.Select(d => d.currentObtainCount));
        Assert.All(disk.subGunDatas.Concat(disk.droneDatas), d => Assert.Equal(0, d.currentObtainCount));
        // Each tank's slot record holds one entry per slot, and -1 marks an empty slot. The first
        // tank has three slots and the second has four, all empty at first.
        Assert.Equal(new[] { 3, 4 }, disk.slotDatas.Select(s => s.weaponIndex.Count(w => w == -1)));
        Assert.Equal(Save.dataPromotionTickets.Count, disk.ticketDatas.Count);

        // The 700 coins and the Cannon placed in slot 0 must both survive Restart, in the tank
        // state and in the coin text.
        Coins(700);
        Assert.Equal("Slot0: Cannon", Act("drag CannonBtn 0"));
        Restart();
        Act("seconds 1");
        Assert.Equal(700, Tank.Coin);
        Assert.Equal("Cannon", Tank.TankSlotList[0].item.GetItemData().itemName);
        Assert.Equal("700", Text("CoinText"));
    }

    [Fact]
    public void OlderSaveIsPaddedAndKeepsItsRecords()
    {
        // Simulates an older save: the second main-gun record and the second tank's slot record
        // are removed, the version is blanked, and the first gun's level is set to 4 so that it
        // can be recognised after loading.
        PlayerSaveData disk = OnDisk;
        disk.mainGunDatas.RemoveAt(1);
        disk.mainGunDatas[0].currentLevel = 4;
        disk.slotDatas.RemoveAt(1);
        disk.clientVersion = "";
        File.WriteAllText(SaveFile, JsonUtility.ToJson(disk));
        Restart();
        // On load the lists are padded back to full length. The surviving record keeps level 4,
        // the added gun record starts unowned, and the added slot record is four empty slots.
        Assert.Equal(2, Save.PlayerData.mainGunDatas.Count);
        Assert.Equal(4, MainGun(0).itemLevel);
        Assert.Equal(0, MainGun(1).currentObtainCount);
        Assert.Equal(new[] { -1, -1, -1, -1 }, Save.PlayerData.slotDatas[1].weaponIndex);
        // The padded data is also written back, so the file holds two main-gun records again.
        Assert.Equal(2, OnDisk.mainGunDatas.Count);
    }

    [Fact]
    public void StageTableLoadsAndAnInvalidRowStopsTheGame()
    {
        DataManager data = DataManager.Instance;
        Assert.Equal(70, data.GetStageCount());
        StageData row = data.GetStageData(1);
        // Row 1 is checked field by field against fixed values. This pins down the column order
        // the table reader uses.
        Assert.Equal(new[] { 1, 15, 11, 6, 12, 0, 1500, 110, 220, 150 },
            new[] { row.index, row.base_hp, row.base_power, row.base_rewardCoin, row.base_rewardScore, row.boss_Index, row.boss_Hp, row.boss_Dmg, row.boss_RewardScore, row.boss_RewardCoin });
        // Row 0 sits exactly on every floor, so the start's check passes.
        Assert.False(CommonError.Instance.IsShown);

        // Each action sets one checked field of row 5 to a value the validity check rejects. The
        // loop tries them one at a time, so every field must fail the check on its own.
        var breaks = new Action<StageData>[] { s => s.base_hp = 9, s => s.base_power = 9, s => s.boss_Hp = 999, s => s.boss_Dmg = 99 };
        foreach (Action<StageData> breakRow in breaks)
        {
            // A failed check leaves the error shown and the time scale at 0, so both are reset
            // before each case. Otherwise the asserts could pass on the previous case's result.
            CommonError.Reset();
            Time.timeScale = 1;
            StageData stage = data.GetStageData(5);
            // The four fields are saved and then written back after the check, so the next case
            // starts from a valid table.
            var copy = (stage.base_hp, stage.base_power, stage.boss_Hp, stage.boss_Dmg);
            breakRow(stage);
            data.ValidCheck();
            Assert.True(CommonError.Instance.IsShown);
            Assert.Equal("INVALID DATA", CommonError.Instance.Title);
            Assert.Equal(0, Time.timeScale);
            (stage.base_hp, stage.base_power, stage.boss_Hp, stage.boss_Dmg) = copy;
        }

        // A table that ends with a newline holds the same stages and passes the check.
        CommonError.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "game-res-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(folder, "text"));
        // The copy is the shipped table plus one trailing newline. The count must stay at 70, so a
        // final empty line does not become a stage or fail the check.
        File.WriteAllText(Path.Combine(folder, "text", "stagedata.txt"), File.ReadAllText(Path.Combine(Resources.RootPath, "text", "stagedata.txt")) + "\n");
        // GAME_RESOURCES_PATH points the reload at the temporary folder. The variable is cleared
        // in finally so other tests read the shipped resources.
        Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", folder);
        try
        {
            // The existing DataManager is destroyed first, so the new component is the one that
            // loads the table.
            UnityEngine.Object.DestroyImmediate(data.gameObject);
            DataManager reloaded = new GameObject("DataManager").AddComponent<DataManager>();
            Assert.Equal(70, reloaded.GetStageCount());
            reloaded.ValidCheck();
            Assert.False(CommonError.Instance.IsShown);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_RESOURCES_PATH", null);
        }
    }

    [Fact]
    public void ASecondManagerDestroysItselfAndTheFirstKeepsServing()
    {
        DataManager data = DataManager.Instance;
        ResourceManager resources = ResourceManager.Instance;
        IngameTank tank = IngameTank.Instance;
        // A second instance of each of the three managers is created while the first ones are
        // live.
        DataManager dataCopy = new GameObject("DataManager2").AddComponent<DataManager>();
        ResourceManager resourcesCopy = new GameObject("ResourceManager2").AddComponent<ResourceManager>();
        IngameTank tankCopy = new GameObject("Tank2").AddComponent<IngameTank>();
        Act("run 1");
        // An engine object tests false once it is destroyed. After one run step each copy is gone,
        // each Instance still points at the first, and the first still serves data.
        Assert.True(data && DataManager.Instance == data && !dataCopy);
        Assert.True(resources && ResourceManager.Instance == resources && !resourcesCopy);
        Assert.True(tank && IngameTank.Instance == tank && !tankCopy);
        Assert.Equal(70, DataManager.Instance.GetStageCount());
        Assert.NotNull(ResourceManager.Instance.GetEnemy(0));
    }

    [Fact]
    public void ItemDictionariesHoldEachTypeOnce()
    {
        DataItemManager items = DataItemManager.Instance;
        foreach (ItemType type in new[] { ItemType.Tank, ItemType.MainGun, ItemType.SubGun, ItemType.Drone })
        {
            // Each of the four weapon types has exactly two entries, and every entry's itemType
            // matches its key. The total of 8 then shows that weaponItemDic holds no other type.
            Assert.Equal(2, items.weaponItemDic[type].Count);
            Assert.All(items.weaponItemDic[type], d => Assert.Equal(type, d.itemType));
        }
        // Sorting the names by length makes the check independent of list order: "Coin Pack" has 9
        // characters and "Coin Chest" has 10.
        Assert.Equal(new[] { "Coin Pack", "Coin Chest" }, items.treasureItemDic[ItemType.Coin].Select(d => d.itemName).OrderBy(n => n.Length));
        Assert.Equal(2, items.treasureItemDic[ItemType.Dia].Count);
        Assert.Equal(8, items.weaponItemDic.Values.Sum(l => l.Count));
    }

    [Fact]
    public void WeaponListIsSortedByTypeThenGrade()
    {
        // 7100 coins pays exactly for the five purchases, which the final check of 0 coins
        // confirms.
        Coins(7100);
        // The items are bought in a scrambled order, so the list order below must come from
        // sorting, not from the order of purchase.
        foreach (DataWeaponItem item in new[] { Save.droneItems[1], SubGun(1), MainGun(1), Save.droneItems[0], SubGun(0) })
            Assert.True(item.BuyProcess());
        Act("run 2");
        Transform content = Host.Find("WeaponList/Content").transform;
        // Main guns come first, then sub guns, then drones, each kind by grade. Tanks get no
        // button in this list.
        Assert.Equal(new[] { "CannonBtn", "Twin CannonBtn", "Knockback GunBtn", "Devil GunBtn", "Piggy bankBtn", "Gun DroneBtn" },
            Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name));
        Assert.Equal(0, Tank.Coin);
    }

    [Fact]
    public void CompareOrdersAdsThenGradeThenCoinThenPower()
    {
        DataWeaponItem cannon = MainGun(0), twin = MainGun(1);
        // With default data, Cannon sorts before Twin Cannon.
        Assert.True(cannon.Compare(twin) < 0);
        // An item bought through ads sorts ahead of the other item, whichever side of Compare it
        // is on.
        twin.buyType = BuyType.Ads;
        Assert.True(twin.Compare(cannon) < 0);
        Assert.True(cannon.Compare(twin) > 0);
        // At equal grade 0, a coin-priced item sorts before a gem-priced one, and the result is
        // exactly -1 or 1.
        twin.grade = 0;
        twin.buyType = BuyType.Dia;
        Assert.Equal(-1, cannon.Compare(twin));
        Assert.Equal(1, twin.Compare(cannon));
        twin.buyType = BuyType.Coin;
        Assert.True(cannon.Compare(twin) > 0);
        // With both at grade 0 and priced in coins, changing only Twin Cannon's saved level flips
        // the result. So a level-dependent value decides between otherwise equal items.
        Save.PlayerData.mainGunDatas[1].currentLevel = 3;
        Assert.True(cannon.Compare(twin) < 0);
    }

    [Fact]
    public void BuyingAndUpgradingSpendCoinsAndSave()
    {
        DataWeaponItem knockback = SubGun(0), cannon = MainGun(0);
        // 300 coins pays exactly for the first Knockback Gun. The second copy is then priced at
        // 600, and owning it adds a button to the weapon list.
        Coins(300);
        Assert.True(knockback.CanBuy());
        Assert.True(knockback.BuyProcess());
        Assert.Equal(0, Tank.Coin);
        Assert.Equal(1, knockback.currentObtainCount);
        Assert.Equal(600, knockback.needCoinForBuy);
        Assert.NotNull(Host.Find("Knockback GunBtn"));

        // An upgrade from level 0 costs 100, and the next one costs 125. The save file shows the
        // spent coins, the new level and the bought copy at once, so each step saves.
        Coins(100);
        Assert.True(cannon.UpgradeProcess());
        Assert.Equal(1, cannon.itemLevel);
        Assert.Equal(125, cannon.needCoinForUpgrade);
        Assert.Equal(0, OnDisk.Coin);
        Assert.Equal(1, OnDisk.mainGunDatas[0].currentLevel);
        Assert.Equal(1, OnDisk.subGunDatas[0].currentObtainCount);

        // Sold out, or at the top level, nothing more is sold, whatever the coins and gems.
        Coins(1000);
        Tank.AddDia(1000);
        // The item's counts are read from PlayerData, so writing the records directly puts the
        // Knockback Gun at its copy limit and the Cannon at its top level.
        Save.PlayerData.subGunDatas[0].currentObtainCount = knockback.maxObtainCount;
        Save.PlayerData.mainGunDatas[0].currentLevel = cannon.itemMaxLevel;
        Assert.False(knockback.BuyProcess());
        knockback.buyType = BuyType.Dia;
        Assert.False(knockback.BuyProcess());
        Assert.False(cannon.UpgradeProcess());
        Assert.Equal(knockback.maxObtainCount, knockback.currentObtainCount);
        Assert.Equal(cannon.itemMaxLevel, cannon.itemLevel);
        Assert.Equal(1000, Tank.Coin);
        Assert.Equal(1000, Tank.Dia);
    }

    [Fact]
    public void ShortOfGoodsAlertsAndSpendsNothing()
    {
        DataWeaponItem twin = MainGun(1), cannon = MainGun(0);
        // 99 coins is one short of the 100 that the first Cannon upgrade costs. Twin Cannon cannot
        // be bought either, so each refusal raises the alert panel with its message.
        Coins(99);
        Assert.False(twin.BuyProcess());
        Assert.Equal("Not enough coins.", Text("AlertMsg"));
        Assert.True(Host.Find("AlertPanel").activeSelf);
        Assert.False(cannon.CanUpgrade());
        Assert.False(cannon.UpgradeProcess());
        Assert.Equal(0, cannon.itemLevel);
        Act("tap AlertOkBtn");
        Assert.False(Host.Find("AlertPanel").activeSelf);

        // A gem price of 5 with no gems gives the gem message.
        twin.buyType = BuyType.Dia;
        twin.needDiaForBuyArray = new[] { 5 };
        Assert.False(twin.BuyProcess());
        Assert.Equal("Not enough gems.", Text("AlertMsg"));
        // An item paid with coins and the lottery checks needValue against coins, so 100 needed
        // against 99 held is refused with the coin message.
        twin.buyType = BuyType.Lottery;
        twin.IsPayWithCoinAndLottery = true;
        twin.needValue = 100;
        Assert.False(twin.BuyProcess());
        Assert.Equal("Not enough coins.", Text("AlertMsg"));
        Assert.Equal(0, twin.currentObtainCount);

        Assert.False(CommonError.Instance.IsShown);
        // A negative amount is treated as invalid data rather than a normal refusal. It spends
        // nothing, shows the common error with a code in parentheses at the end of its message,
        // and pauses the game.
        Assert.False(Tank.SpendCoin(-5));
        Assert.Equal(99, Tank.Coin);
        Assert.True(CommonError.Instance.IsShown);
        Assert.EndsWith("(21)", CommonError.Instance.Message);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LotteryItemsPayNeedValueAndCountLotteryCopies()
    {
        DataWeaponItem twin = MainGun(1), cannon = MainGun(0);
        twin.buyType = BuyType.Lottery;
        twin.IsPayWithCoinAndLottery = true;
        // needValue, not the coin price array, sets what a lottery item costs. 50 coins buys it
        // exactly and leaves 0.
        twin.needValue = 50;
        Coins(50);
        Assert.True(twin.BuyProcess());
        Assert.Equal(0, Tank.Coin);
        // Only Twin Cannon, the item marked Lottery here, counted the lottery copy. The Cannon
        // call left its count at 0.
        twin.PlusLotteryCount();
        cannon.PlusLotteryCount();
        Assert.Equal(1, twin.currentFromLotteryCount);
        Assert.Equal(0, cannon.currentFromLotteryCount);
        // One of two copies came from the lottery, so the next paid copy is the first price.
        Assert.Equal(twin.needCoinForBuyArray[0], twin.needCoinForBuy);

        twin.IsPayWithCoinAndLottery = false;
        // Switching to gems with the lottery applies the same needValue of 50 to gems: 49 is not
        // enough, 50 buys a second copy and leaves 0.
        twin.IsPayWithDiaAndLottery = true;
        Tank.AddDia(49);
        Assert.False(twin.CanBuy());
        Tank.AddDia(1);
        Assert.True(twin.BuyProcess());
        Assert.Equal(0, Tank.Dia);
        Assert.Equal(2, twin.currentObtainCount);
    }

    [Fact]
    public void PromotionTakesTicketsUpToLevelTwo()
    {
        DataWeaponItem cannon = MainGun(0);
        // With no tickets, promotion is refused with its alert. AutoSetBtn then puts the Cannon
        // into a slot, so the equipped case is tested.
        Assert.False(cannon.PromotionProcess());
        Assert.Equal("Not enough promotion tickets.", Text("AlertMsg"));
        cannon.ObtainPromotionTicket = 10;
        Act("tap AutoSetBtn");
        // The first promotion takes 1 ticket and the second takes 2, so 10 becomes 9 and then 7.
        // Level 2 is saved right away.
        Assert.True(cannon.PromotionProcess());
        Assert.Equal(9, cannon.ObtainPromotionTicket);
        Assert.True(cannon.PromotionProcess());
        Assert.Equal(7, cannon.ObtainPromotionTicket);
        Assert.Equal(2, OnDisk.mainGunDatas[0].currentPromotionLevel);
        // Two promotions in one frame: the equipped Cannon is refitted, not left off its slot.
        Act("run 2");
        Assert.Equal("Cannon", Tank.TankSlotList[0].item.GetItemData().itemName);
        Assert.Equal(0, OnDisk.slotDatas[0].weaponIndex[0]);
        // A third promotion is refused at level 2 and takes no tickets. Tickets belong to each
        // item, so the sub gun still has none.
        Assert.False(cannon.PromotionProcess());
        Assert.Equal(7, cannon.ObtainPromotionTicket);
        Assert.Equal(30, cannon.defaultValue);
        Assert.Equal(0, SubGun(0).ObtainPromotionTicket);

        // A refit stopped by one of an item that is not equipped refills its slot once, not again later.
        Tank.UpdateEquipedItem(cannon);
        Tank.UpdateEquipedItem(MainGun(1));
        Act("run 2");
        // After the slot is emptied by hand, another refit for the unequipped Twin Cannon must not
        // bring the Cannon back from the earlier request.
        Tank.TankSlotList[0].UnEquipItem();
        Tank.UpdateEquipedItem(MainGun(1));
        Act("run 2");
        Assert.Null(Tank.TankSlotList[0].item);
    }

    [Fact]
    public void GoodsShowInTheCoinViews()
    {
        Tank.AddCoin(12345);
        Tank.AddDia(5);
        // Both waits share one WaitForSecondsRealtime, so the gems' view follows a second later.
        Act("seconds 2.6");
        // 12345 is shortened to one decimal with the English unit: 12.3 thousand is shown as
        // "12.3k".
        Assert.Equal("12.3k", Text("CoinText"));
        Assert.Equal("5", Text("DiaText"));
        // Spending 11346 leaves exactly 999, which is shown unshortened.
        Assert.True(Tank.SpendCoin(12345 - 999));
        Act("seconds 1");
        Assert.Equal("999", Text("CoinText"));
    }

    static void UseLanguage(string language)
    {
        User.language = language;
        // StringNumber keeps a private static index. Setting it to -1 makes the next call pick its
        // unit from the new language, which the tests below rely on.
        typeof(StringNumber).GetField("index", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
    }

    [Fact]
    public void StringNumberShortensByTheLanguagesUnit()
    {
        try
        {
            UseLanguage("English");
            // In English, values of a thousand or more are shortened with k, and values of a
            // million or more with m. 999 stays as it is.
            Assert.Equal(new[] { "999", "1k", "12.3k", "1.2m" }, new double[] { 999, 1000, 12345, 1234567 }.Select(v => StringNumber.ToStringInt(v)));
            UseLanguage("Korean");
            // In Korean the units are 만 (ten thousand) and 억 (a hundred million). 123456 / 10000 =
            // 12.3456 gives "12.3만", 123456789 gives "1.2억", and 9999 is left whole.
            Assert.Equal(new[] { "9999", "1만", "12.3만", "1.2억" }, new double[] { 9999, 10000, 123456, 123456789 }.Select(v => StringNumber.ToStringInt(v)));
        }
        finally
        {
            // English is restored even if an assert fails, because both the language and the
            // cached index are shared by later tests.
            UseLanguage("English");
        }
    }

    [Fact]
    public void TextsComeFromTheLanguageTable()
    {
        // Every public static string property of ConstValue is read through reflection, so a text
        // added later is checked without changing this test.
        PropertyInfo[] texts = typeof(ConstValue).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)).ToArray();
        try
        {
            foreach (string language in new[] { "English", "Korean" })
            {
                User.language = language;
                // A "#" in the result marks a key the language table could not resolve, so no text
                // may contain one in either language.
                Assert.All(texts, p => Assert.DoesNotContain("#", (string)p.GetValue(null)));
            }
            Assert.Equal("코인이 부족합니다.", ConstValue.notEnoughCoinMsg);
            // A language with no table falls back to the English text.
            User.language = "French";
            Assert.Equal("Not enough coins.", ConstValue.notEnoughCoinMsg);
            // A missing key gives "#" followed by table and key joined with "/". A missing table
            // gives the same form.
            Assert.Equal("#ConstValue/noSuchKey", AlsaVo.Language.Instance.Get("ConstValue", "noSuchKey"));
            Assert.Equal("#noTable/yesMsg", AlsaVo.Language.Instance.Get("noTable", "yesMsg"));
        }
        finally
        {
            User.language = "English";
        }
    }

    [Fact]
    public void APostReachesEveryKeyOfTheHappening()
    {
        var heard = new List<string>();
        // Builds a listener object whose callback records its own name, and passes the callback to
        // the given registration. The list order therefore shows both which listeners heard a post
        // and in what order.
        GameObject Listener(string name, Action<EventData> add)
        {
            var go = new GameObject(name);
            add(new EventData(go, poster => heard.Add(name)));
            return go;
        }
        // The five registrations use keys of five different kinds. The first four name the same
        // happening and the last does not.
        Listener("key", e => EventManager.Instance.AddListener(EventKey.StageStart, e));
        GameObject hidden = Listener("message", e => EventManager.Instance.AddListener(MessageCode.BULLET_INGAME_START, e));
        GameObject gone = Listener("const", e => EventManager.Instance.AddListener(ConstValue.EventInGameStart, e));
        Listener("name", e => EventManager.Instance.AddListener(Define.EventName.StartAttack, e));
        Listener("end", e => EventManager.Instance.AddListener(GameEvent.GameEnd, e));

        // Posting the On_Start event reaches the four aliased keys in registration order but not
        // GameEnd.
        EventManager.Instance.EventPost(EventType.On_Start);
        Assert.Equal(new[] { "key", "message", "const", "name" }, heard);

        heard.Clear();
        // An inactive listener is skipped. The destroyed one is removed after the run step, and
        // that step is needed because Destroy takes effect at the end of the frame.
        hidden.SetActive(false);
        UnityEngine.Object.Destroy(gone);
        Act("run 1");
        EventManager.Instance.EventPost(ConstValue.EventInGameStart);
        Assert.Equal(new[] { "key", "name" }, heard);
        heard.Clear();
        // Reactivating the object makes its listener hear again. The destroyed one stays silent
        // whichever alias is posted.
        hidden.SetActive(true);
        EventManager.Instance.EventPost(MessageCode.BULLET_INGAME_START);
        Assert.Equal(new[] { "key", "message", "name" }, heard);
    }

    [Fact]
    public void ObserverManagerCallsHandlersByName()
    {
        ObserverManager observer = ObserverManager.Instance;
        Assert.Same(observer, ObserverManager.Instance);
        Assert.Same(observer, Host.Find("ObserverManager").GetComponent<ObserverManager>());
        var heard = new List<string>();
        // Handlers receive the event name and the poster, and the first one records the poster's
        // name.
        ObserverManager.EventHandler first = (name, poster) => heard.Add("first " + name + " " + poster.name);
        ObserverManager.EventHandler second = (name, poster) => heard.Add("second");
        observer.AddListener("Hit", first);
        observer.AddListener("Hit", second);
        observer.EventPost("Hit", Tank);
        // Posting a name with no handlers does nothing.
        observer.EventPost("Miss");
        Assert.Equal(new[] { "first Hit Tank", "second" }, heard);

        heard.Clear();
        observer.RemoveListener("Hit", first);
        // After removal only the second handler runs. Posting from the inspector uses the same
        // handlers as EventPost.
        observer.EventPostFromInspector("Hit");
        Assert.Equal(new[] { "second" }, heard);
        // RemoveEvent drops every remaining handler for the name, so the next post adds nothing to
        // the one entry already heard.
        observer.RemoveEvent("Hit");
        observer.EventPost("Hit");
        Assert.Single(heard);

        // Instance gives null while the manager's object is inactive.
        observer.gameObject.SetActive(false);
        Assert.Null(ObserverManager.Instance);
    }
}
