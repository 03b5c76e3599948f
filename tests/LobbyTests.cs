/*
 * Drives the lobby screen through the Play harness. The tests drag weapon buttons onto tank slots,
 * tap buttons and let time pass with Act, then check the slots, the save's slot records, shown
 * panels and alert texts. Slots renders the current tank's slots as a comma list with "-" for an
 * empty slot. Buy adds exactly one copy's price before buying, so balances stay predictable.
 * Several tests Restart to prove that state survives through the save. The console writer and
 * network reachability are put back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : Play
{
    static TankManager Tank => TankManager.Instance;
    static PlayerDataSaveManager Save => PlayerDataSaveManager.Instance;
    /// <summary>
    /// activeInHierarchy is false when any parent is hidden, so an object inside a closed panel
    /// counts as not shown even if it is active itself.
    /// </summary>
    static bool Shown(string name) => Host.Find(name).activeInHierarchy;
    static string Slots => string.Join(",", Tank.TankSlotList.Select(s => s.item != null ? s.item.GetItemData().itemName : "-"));

    static void Buy(DataWeaponItem item)
    {
        Tank.AddCoin(item.needCoinForBuy);
        Assert.True(item.BuyProcess());
        Act("run 2");
    }

    [Fact]
    public void DraggingAWeaponEquipsItIntoTheSlotAndTheSave()
    {
        // countText shows unequipped copies. It drops from 1 to 0 once the only Cannon is in slot
        // 0, and the drag to slot 1 places nothing.
        Assert.Equal("1", Text("CannonBtn/countText"));
        Assert.Equal("Slot1: empty", Act("drag CannonBtn 1"));
        Assert.Equal("Slot0: Cannon", Act("drag CannonBtn 0"));
        Assert.Equal(0, Save.PlayerData.slotDatas[0].weaponIndex[0]);
        Assert.Equal("0", Text("CannonBtn/countText"));
        Assert.Equal("Slot2: empty", Act("drag CannonBtn 2"));

        Buy(Save.subGunItems[0]);
        Assert.Equal("Slot1: Knockback Gun", Act("drag Knockback GunBtn 1"));
        // weaponIndex stores each slot's index within its own weapon kind. The Cannon is main gun
        // 0 and the Knockback Gun is sub gun 0, so the record reads 0, 0, -1.
        Assert.Equal(new[] { 0, 0, -1 }, Save.PlayerData.slotDatas[0].weaponIndex);

        // Off the tank: not while a menu is open, back into the list once it is closed.
        Act("tap ShopBtn");
        // With the shop open, dragging off leaves the Cannon in place. After the shop is closed
        // the same drag empties the slot and the count returns to 1.
        Assert.Equal("Slot0: Cannon", Act("drag Slot0 off"));
        Act("tap ShopPanel/CloseBtn");
        Assert.Equal("Slot0: empty", Act("drag Slot0 off"));
        Assert.Equal("1", Text("CannonBtn/countText"));
        Assert.Equal(new[] { -1, 0, -1 }, Save.PlayerData.slotDatas[0].weaponIndex);

        // On the Heavy's two main-gun slots: a move, then a swap with the gun on the other slot.
        Buy(Save.tankAsItems[1]);
        Buy(Save.mainGunItems[1]);
        // Setting TankData switches the tank directly. The run step lets the slot groups follow.
        Tank.TankData = Save.tankAsItems[1];
        Act("run 1");
        Act("drag CannonBtn 0");
        // Dragging a filled slot onto an empty one moves the gun. Dragging onto a filled one
        // swaps, so the Cannon ends back in slot 0 with Twin Cannon in slot 1.
        Assert.Equal("Slot1: Cannon", Act("drag Slot0 1"));
        Act("drag Twin CannonBtn 0");
        Assert.Equal("Slot1: Twin Cannon", Act("drag Slot0 1"));
        Assert.Equal("Cannon,Twin Cannon,-,-", Slots);

        // In a round the press does nothing.
        Act("tap BattleBtn");
        // After the round has run, the same drag off leaves the Cannon in place.
        Act("run 100");
        Assert.Equal("Slot0: Cannon", Act("drag Slot0 off"));
    }

    [Fact]
    public void TrashEmptiesAndAutoSetFillsTheSlots()
    {
        Buy(Save.subGunItems[1]);
        Buy(Save.subGunItems[0]);
        // Devil Gun is placed in slot 1 so that the trash has something besides the Cannon to
        // clear.
        Act("drag Devil GunBtn 1");
        Act("tap TrashBtn");
        Assert.Equal("-,-,-", Slots);
        Assert.Equal(new[] { -1, -1, -1 }, Save.PlayerData.slotDatas[0].weaponIndex);
        // AutoSet fills slots 0 and 1 and leaves slot 2 empty although Devil Gun is owned. The
        // save record shows the same indices as the slots.
        Act("tap AutoSetBtn");
        Assert.Equal("Cannon,Knockback Gun,-", Slots);
        Assert.Equal(new[] { 0, 0, -1 }, Save.PlayerData.slotDatas[0].weaponIndex);
    }

    [Fact]
    public void BattleWithoutAWeaponIsRefused()
    {
        Act("tap BattleBtn");
        Assert.Equal("Equip at least one weapon.", Text("AlertMsg"));
        Assert.True(Shown("AlertOkBtn"));
        // Even after two seconds the refused press has not started a round.
        Act("seconds 2");
        Assert.False(Tank.isOnGame);
    }

    [Fact]
    public void SwitchingTanksShowsItsSlotsAndRefitsTheSave()
    {
        Act("drag CannonBtn 0");
        Buy(Save.tankAsItems[1]);
        Tank.TankData = Save.tankAsItems[1];
        Act("run 2");
        // Each tank has its own slot group, and only the current tank's group is shown. The Heavy
        // starts with four empty slots.
        Assert.True(Shown("SlotGroup1"));
        Assert.False(Shown("SlotGroup0"));
        Assert.Equal("-,-,-,-", Slots);
        Assert.Equal("Slot1: Cannon", Act("drag CannonBtn 1"));

        // After Restart the Heavy is still current with its own slot record. Switching back shows
        // the first tank's record kept its Cannon separately.
        Restart();
        Assert.Equal("Heavy", Tank.TankData.itemName);
        Assert.Equal("-,Cannon,-,-", Slots);
        Tank.TankData = Save.tankAsItems[0];
        Act("run 2");
        Assert.True(Shown("SlotGroup0"));
        Assert.False(Shown("SlotGroup1"));
        Assert.Equal("Cannon,-,-", Slots);
    }

    [Fact]
    public void ASavedWeaponNotOwnedIsClearedFromTheSlot()
    {
        Act("drag CannonBtn 0");
        // Sub gun index 1 is not owned at this point. After the save and Restart the slot is
        // cleared and the record is set back to -1.
        Save.PlayerData.slotDatas[0].weaponIndex[1] = 1;
        Save.Save();
        Restart();
        Assert.Equal("Cannon,-,-", Slots);
        Assert.Equal(new[] { 0, -1, -1 }, Save.PlayerData.slotDatas[0].weaponIndex);
    }

    [Fact]
    public void MainButtonsOpenTheirPanels()
    {
        // Each panel is checked hidden before its tap, so the tap is what shows it. Help opens
        // only the first tutorial page.
        foreach (var (button, panel) in new[] { ("SettingBtn", "SettingPanel"), ("ShopBtn", "ShopPanel"), ("PlanetBtn", "PlanetCanvas"), ("HelpBtn", "TutorialPage0") })
        {
            Assert.False(Shown(panel));
            Act("tap " + button);
            Assert.True(Shown(panel));
        }
        Assert.False(Shown("TutorialPage1"));
        Act("tap CafeBtn");
        Assert.Equal(new[] { "https://cafe.naver.com/normelix" }, Application.OpenedUrls);

        // The leaderboard and achievement results appear only as console lines. Console.Out is
        // swapped for a StringWriter and restored in finally, even if a tap throws.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Act("tap LeaderBoardBtn");
            Act("tap SocialLoginBtn");
            Act("tap AchievementBtn");
        }
        finally
        {
            Console.SetOut(console);
        }
        // The leaderboard tap comes before sign-in and is refused. The achievements tap comes
        // after it and succeeds.
        Assert.Contains("leaderboard not shown: not signed in", output.ToString());
        Assert.Contains("showing the achievements", output.ToString());
    }

    [Fact]
    public void JoystickFixButtonTogglesAndKeepsTheFlag()
    {
        Assert.True(Shown("JoystickFree"));
        Assert.False(Shown("JoystickFixed"));
        // IsFix is a static flag. It survives Restart, and the fixed joystick is shown again after
        // loading.
        Act("tap JoystickFixBtn");
        Assert.True(JoyStickControl.IsFix);
        Assert.False(Shown("JoystickFree"));
        Assert.True(Shown("JoystickFixed"));
        Restart();
        Assert.True(Shown("JoystickFixed"));
        Act("tap JoystickFixBtn");
        Assert.False(JoyStickControl.IsFix);
        Assert.True(Shown("JoystickFree"));
    }

    [Fact]
    public void AlertSignsShowWhatTheCoinsCanBuy()
    {
        Assert.False(Shown("ShopBtnAlert"));
        // 99 coins buys nothing, while 100 pays for the first Cannon upgrade. The shop sign
        // follows that edge both ways, and each 0.2-second wait lets the sign refresh.
        Tank.AddCoin(99);
        Act("seconds 0.2");
        Assert.False(Shown("ShopBtnAlert"));
        Tank.AddCoin(1);
        Act("seconds 0.2");
        Assert.True(Shown("ShopBtnAlert"));
        Assert.False(Shown("BattleBtnAlert"));
        Assert.True(Tank.SpendCoin(1));
        Act("seconds 0.2");
        Assert.False(Shown("ShopBtnAlert"));
    }

    [Fact]
    public void RouletteAndLotteryNeedSignInAndNetwork()
    {
        const string refusal = "Needs an internet connection and a Google Play sign-in.";
        Assert.False(Shown("SignedInMark"));
        // Without sign-in both buttons give the same refusal and keep their panels closed.
        foreach (var (button, panel) in new[] { ("RulletBtn", "RoulettePage"), ("LotteryBtn", "LotteryPanel") })
        {
            Act("tap " + button);
            Assert.Equal(refusal, Text("AlertMsg"));
            Assert.False(Shown(panel));
            Act("tap AlertOkBtn");
        }

        Act("tap SocialLoginBtn");
        Assert.True(Shown("SignedInMark"));
        try
        {
            // Signed in but offline, the roulette is still refused. Reachability is restored in
            // finally because it is a shared setting.
            Application.internetReachability = NetworkReachability.NotReachable;
            Act("tap RulletBtn");
            Assert.True(Shown("AlertPanel"));
            Assert.False(Shown("RoulettePage"));
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Act("tap AlertOkBtn");
        Act("tap RulletBtn");
        Act("tap LotteryBtn");
        Assert.True(Shown("RoulettePage"));
        Assert.True(Shown("LotteryPanel"));
        Assert.False(Shown("AlertPanel"));
    }

    [Fact]
    public void BoostPromptDeclinedStartsTheRoundAtNormalPace()
    {
        Act("drag CannonBtn 0");
        // With the best stage at 2 the boost prompt does not appear. At 3, after a Restart, it
        // does.
        ScoreCalculator.Instance.BestStageIndex = 2;
        Act("tap BattleBtn");
        Assert.False(Shown("AlertPanel"));

        Restart();
        ScoreCalculator.Instance.BestStageIndex = 3;
        Act("tap BattleBtn");
        Assert.Equal("Watch an ad to make the zombies come twice as fast?", Text("AlertMsg"));
        Assert.Equal("Watch ad", Text("AlertYesText"));
        Assert.Equal("Just start", Text("AlertNoText"));
        Assert.False(Shown("AlertOkBtn"));
        // While the prompt is open, the round does not start.
        Act("seconds 1");
        Assert.False(Tank.isOnGame);
        Act("tap AlertNoBtn");
        Assert.False(Shown("AlertPanel"));
        Act("seconds 3");
        Assert.True(Tank.isOnGame);
        // Declining keeps the normal spawn delay of 0.2 seconds.
        Assert.Equal(0.2f, MonsterSpawnManager.Instance.EnemyMakeDelay, 4);
    }

    [Fact]
    public void BoostPromptAcceptedStartsTheRoundWithTheSpawnBoost()
    {
        Act("drag CannonBtn 0");
        ScoreCalculator.Instance.BestStageIndex = 3;
        Act("tap BattleBtn");
        Act("tap AlertYesBtn");
        Assert.False(Shown("AlertPanel"));
        Act("seconds 3");
        Assert.True(Tank.isOnGame);
        // Accepting halves the spawn delay to 0.1 seconds, matching the prompt's "twice as fast".
        Assert.Equal(0.1f, MonsterSpawnManager.Instance.EnemyMakeDelay, 4);
    }

    [Fact]
    public void TheShopBuysUpgradesAndPromotesAndSwitchesTanks()
    {
        Act("tap AutoSetBtn");
        Act("tap BattleBtn");
        // The round, followed by the Luck button, is what earns the 700 coins the shop steps below
        // spend.
        Act("run 2000");
        Act("tap LuckBtn");
        Act("run 200");
        Assert.Equal(700, Tank.Coin);
        Act("tap ShopBtn");
        // A row shows copies owned against the maximum, level, power, the next buy and upgrade
        // prices, and tickets against the need.
        Assert.Equal("owned 0/2, Lv.0, power 6, Buy 300, Upgrade 100, tickets 0/1", Text("Knockback Gun/ValueText"));
        Act("tap Knockback Gun/BuyBtn");
        Assert.Equal(400, Tank.Coin);
        Assert.Equal("Slot1: Knockback Gun", Act("drag Knockback GunBtn 1"));
        // 700 - 300 for the Knockback Gun leaves 400, and 400 - 100 for the upgrade leaves 300. At
        // level 1 the Cannon shows power 11 and an upgrade price of 125.
        Act("tap Cannon/UpgradeBtn");
        Assert.Equal(300, Tank.Coin);
        Assert.Equal("owned 1/3, Lv.1, power 11, Buy 500, Upgrade 125, tickets 0/1", Text("Cannon/ValueText"));
        Act("tap Cannon/PromoteBtn");
        Assert.Equal("Not enough promotion tickets.", Text("AlertMsg"));
        Act("tap AlertOkBtn");
        Act("tap Heavy/BuyBtn");
        Assert.Equal("Not enough coins.", Text("AlertMsg"));
        Act("tap AlertOkBtn");

        // 300 + 2700 = 3000, which the Heavy costs exactly, since 0 coins remain after the
        // purchase.
        Tank.AddCoin(2700);
        Act("tap Heavy/BuyBtn");
        Act("tap Heavy/UseBtn");
        Act("run 1");
        Assert.Equal(0, Tank.Coin);
        Assert.Contains("tank Heavy", Act("state"));
        // Using the Heavy switches to its own four empty slots.
        Assert.Equal("-,-,-,-", Slots);
        Assert.Equal("Slot1: Cannon", Act("drag CannonBtn 1"));

        Restart();
        Assert.Contains("tank Heavy", Act("state"));
        Assert.Equal("-,Cannon,-,-", Slots);
        Act("tap ShopBtn");
        Assert.Equal("owned 1/3, Lv.1, power 11, Buy 500, Upgrade 125, tickets 0/1", Text("Cannon/ValueText"));
        Assert.Equal("owned 1/2, Lv.0, power 6, Buy 600, Upgrade 100, tickets 0/1", Text("Knockback Gun/ValueText"));

        // A row shows only what can be done: no buy once sold out, no upgrade before it is had or at its top level.
        Tank.AddCoin(100000);
        // A tap on a hidden button does nothing, so 100000 coins stay unspent.
        Assert.False(Shown("Heavy/BuyBtn"));
        Act("tap Heavy/BuyBtn");
        Assert.Equal(100000, Tank.Coin);
        Assert.False(Shown("Twin Cannon/UpgradeBtn"));
        Act("tap Twin Cannon/BuyBtn");
        Assert.True(Shown("Twin Cannon/UpgradeBtn"));
        // 25 taps are more than the 19 needed from level 1. The level stops at 20 and the upgrade
        // button is then hidden.
        for (int i = 0; i < 25; i++)
            Act("tap Cannon/UpgradeBtn");
        Assert.StartsWith("owned 1/3, Lv.20,", Text("Cannon/ValueText"));
        Assert.False(Shown("Cannon/UpgradeBtn"));
    }
}
