// Core jobs of the farm: new game and save, grounds, profit, upgrades, offline earnings, harvest season, high mode, rainbow.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmCoreTests : FarmTest
{
    /// <summary>
    /// Gm is read on each call, so this follows the new manager after Restart or after a harvest
    /// reload.
    /// </summary>
    static ProductControl G(int i) => Gm.productControl[i];
    /// <summary>
    /// Formats with the game's own GetTextUnit, so expected texts follow the game's formatting
    /// instead of a copy of it.
    /// </summary>
    static string Unit(double x) => Gm.GetTextUnit(x);
    // The finger on the ground's screen point for a few frames.
    static void Swipe(int i)
    {
        var p = Camera.main.WorldToScreenPoint(G(i).transform.position);
        Input($"mouse {p.x} {p.y}");
        Input("mousedown");
        // Holding for 0.05 seconds and then releasing for 0.02 seconds gives the press and the
        // release their own frames. A swipe over an unripe or unplanted ground pays nothing, as
        // the ripe-crop test checks.
        Run(0.05f);
        Input("mouseup");
        Run(0.02f);
    }

    // Ends the session (pause or quit saves), shifts the saved lastTime back, and starts the farm again.
    void Reopen(double secondsAway, bool quit = false)
    {
        if (quit) EngineLoop.SendApplicationQuit();
        else Input("pause");
        // The save is JSON under the "data" key. Only lastTime is rewritten, so the restarted farm
        // sees the session as having ended secondsAway seconds ago.
        var d = JsonUtility.FromJson<ListGroundData>(PlayerPrefs.GetString("data"));
        // WriteTimestamp stores the moment secondsAway seconds before UnbiasedTime's now, in the
        // same form that ReadTimestamp turns back into a DateTime.
        d.lastTime = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddSeconds(-secondsAway));
        PlayerPrefs.SetString("data", JsonUtility.ToJson(d));
        PlayerPrefs.Save();
        Restart();
    }

    [Fact]
    public void NewGameOffersGroundZeroOnly()
    {
        Load();
        Assert.Equal(1, Gm.dataConfig.level);
        Assert.Equal(10, Gm.listGroundData.data.Count);
        Assert.All(Gm.listGroundData.data, d => Assert.Equal(0, d.levelProduct));
        // Ground 0 alone shows its lock, at price 0. Every other lock stays hidden until the
        // ground before it is open, as the next test shows for ground 2.
        Assert.True(G(0).lockObj.activeSelf);
        Assert.Equal("0", G(0).txtPriceUnlock.text);
        Assert.All(Gm.productControl.Skip(1), g => Assert.False(g.lockObj.activeSelf));
        Assert.False(Gm.getOffline.gameObject.activeSelf);
        Assert.Equal("0", Gm.uIControl.ProfitTxt.text);
        // Nothing shows before its time: the harvest, boost and high buttons, the daily panel, the bin's hold bar.
        var ui = Gm.uIControl;
        Assert.DoesNotContain(true, new[] { ui.btnResetObj, ui.btnRainObj, ui.btnLoaObj, ui.btnHighObj, Gm.panelDaily, ui.loadingThungRac.transform.parent.gameObject, ui.khungAvaVip }.Select(o => o.activeSelf));
        AllGroundsInView();
    }

    /// <summary>
    /// Each ground's centre must project strictly inside the screen. The message names the ground
    /// and its screen point, so a failure shows which ground is off. The high-mode test reuses this
    /// to check the view returns.
    /// </summary>
    static void AllGroundsInView() => Assert.All(Gm.productControl, g =>
    {
        var p = Camera.main.WorldToScreenPoint(g.transform.position);
        Assert.True(p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height, g.name + " at " + p);
    });

    [Fact]
    public void PlantGroundZeroAndUnlockGroundOne()
    {
        Load();
        G(0).OnClickLock();
        Assert.True(Gm.choseProductControl.gameObject.activeSelf);
        Gm.choseProductControl.itemChoseProducts[0].ClickMe();
        Assert.False(Gm.choseProductControl.gameObject.activeSelf);
        Assert.Equal(Gm.baseProducts[0].idProduct, Gm.listGroundData.data[0].idProduct);
        Assert.True(G(0).sprProduct.gameObject.activeSelf);
        Assert.False(G(0).txtPriceUnlock.gameObject.activeInHierarchy);

        G(1).OnClickLock();
        // With no coins, clicking ground 1 opens thieuCoinObj instead of the crop choice. The
        // upgrade theory expects the same panel when nothing can be afforded.
        Assert.True(Gm.uIControl.thieuCoinObj.activeSelf);
        Assert.False(Gm.choseProductControl.gameObject.activeSelf);
        Input("GameManager.CloseThieuCoin");

        Gm.Profit = 100;
        Plant(1);
        // Ground 1 costs 60, so 100 coins leave 40. Ground 1 then holds baseProducts[8], and
        // ground 2's lock appears priced at 720.
        Assert.Equal(40, Gm.Profit);
        Assert.Equal(Gm.baseProducts[8], G(1).baseProduct);
        Assert.Equal(1, Gm.dataConfig.indexOpenLastGround);
        Assert.True(G(2).lockObj.activeSelf);
        Assert.Equal("720", G(2).txtPriceUnlock.text);
    }

    [Fact]
    public void ChoiceOffersGoldenCropsFromTierOneAndVipFromTierTwo()
    {
        Load();
        var golden = Gm.baseProducts.First(p => p.idProduct.Contains("golden"));
        var vip = Gm.baseProducts.First(p => p.qualityItem == 4);
        // Both crops get index 1 in their GetDatazigg record. At that index the golden crop is
        // expected among the offered cards, and the quality-4 crop is not.
        Gm.GetDatazigg(golden.idProduct).index = 1;
        Gm.GetDatazigg(vip.idProduct).index = 1;
        G(0).OnClickLock();
        var offered = Gm.choseProductControl.itemChoseProducts.Where(c => c.gameObject.activeSelf).Select(c => c.product).ToList();
        Assert.Contains(golden, offered);
        Assert.DoesNotContain(vip, offered);
        Input("ItemChoseProduct#1.ClickMe"); // typed input reaches the second card
        Assert.Same(offered[1], G(0).baseProduct);
    }

    [Fact]
    public void OnlyTheNextGroundSells()
    {
        Load();
        Plant(0);
        Gm.Profit = 1000;
        // Even with 1000 coins, clicking ground 2 does nothing while ground 1 is still locked.
        // Only the ground right after the last opened one brings up the crop choice.
        G(2).OnClickLock();
        Assert.False(Gm.choseProductControl.gameObject.activeSelf);
        G(1).OnClickLock();
        Assert.True(Gm.choseProductControl.gameObject.activeSelf);
    }

    [Fact]
    public void RipeCropIsCollectedBySwipeAndAutoGroundCollectsItself()
    {
        Load();
        Plant(0);
        Assert.Equal("1/s", Gm.uIControl.txtProfitsPerSeconds.text);
        Swipe(0);
        Assert.Equal(0, Gm.Profit);
        // After 1 second the crop is ripe. A swipe on the unplanted ground 1 still pays nothing,
        // then ground 0 pays its 1 coin and 5 exp.
        Run(1f);
        Swipe(1);
        Assert.Equal(0, Gm.Profit);
        Swipe(0);
        Assert.Equal(1, Gm.Profit);
        Assert.Equal("1", Gm.uIControl.ProfitTxt.text);
        Assert.Equal(5, Gm.dataConfig.exp);

        // With isAuto set, the ground collects each second without a swipe: 3.05 seconds adds 3
        // coins, taking the total from 1 to 4.
        Gm.listGroundData.data[0].isAuto = true;
        Run(3.05f);
        Assert.Equal(4, Gm.Profit);
        Assert.Equal("4", Gm.uIControl.ProfitTxt.text);
    }

    // Price of n levels from level l of ground 0 (basePrice 4, scalePrice 1.07).
    static double Price(int l, int n) => 4 * Math.Pow(1.07, l) * (Math.Pow(1.07, n) - 1) / 0.07;

    [Fact]
    public void UpgradeModeBuysOneTenAndMaxLevels()
    {
        Load();
        Plant(0);
        Gm.Profit = 1000;
        Input("GameManager.UpGradeButton");
        Assert.Equal(GameManager.StateGame.upgrade, Gm.stateGame);
        Assert.True(G(0).upgradeObj.activeSelf);
        Assert.Equal("Lv.1", G(0).txtLevel.text);
        Input("GameManager.ChangeTypeUpgrade");
        Assert.Equal(GameManager.StateUpgrade.one, Gm.stateUpgrade);

        G(0).OnClickUpgrade();
        Assert.Equal(2, Gm.listGroundData.data[0].levelProduct);
        // One level from level 1 costs Price(1, 1) = 4 × 1.07 = 4.28, leaving 995.72. The ground's
        // profit doubles from 1 to 2.
        Assert.Equal(1000 - Price(1, 1), Gm.Profit, 6);
        Assert.Equal(2, G(0).profit);

        Gm.dataConfig.level = 11;
        Input("GameManager.ChangeTypeUpgrade");
        Assert.Equal("Lv.2 +10", G(0).txtLevel.text);
        double before = Gm.Profit;
        G(0).OnClickUpgrade();
        Assert.Equal(12, Gm.listGroundData.data[0].levelProduct);
        // Ten levels from level 2 cost 4 × 1.1449 × (1.967 − 1) / 0.07, about 63.27, which leaves
        // about 932.45.
        Assert.Equal(before - Price(2, 10), Gm.Profit, 6);

        Input("GameManager.ChangeTypeUpgrade");
        Assert.Equal(GameManager.StateUpgrade.max, Gm.stateUpgrade);
        before = Gm.Profit;
        // Finds the largest number of levels from 12 that the coins cover. With about 932.45
        // coins, 1.07^k must stay under about 8.25, so k is 31 and the ground should reach level
        // 43.
        int n = Enumerable.Range(1, 100).Last(k => Price(12, k) <= before);
        G(0).OnClickUpgrade();
        Assert.Equal(12 + n, Gm.listGroundData.data[0].levelProduct);
        Assert.Equal(before - Price(12, n), Gm.Profit, 6);

        Input("GameManager.UpGradeButton");
        Assert.Equal(GameManager.StateGame.normal, Gm.stateGame);
        // Back in normal mode, both the level label and the price label are hidden.
        Assert.False(G(0).txtLevel.gameObject.activeInHierarchy || G(0).txtPriceUpgrade.gameObject.activeInHierarchy);
    }

    [Theory]
    [InlineData(GameManager.StateUpgrade.ten, 5, 0)]
    [InlineData(GameManager.StateUpgrade.max, 0, 0)]
    public void UpgradeBuysTheLevelsTheCoinsAllow(GameManager.StateUpgrade mode, int affordable, int bought)
    {
        Load();
        Plant(0);
        Gm.dataConfig.level = 11;
        Input("GameManager.UpGradeButton");
        while (Gm.stateUpgrade != mode) Input("GameManager.ChangeTypeUpgrade");
        // The coins cover exactly affordable levels from level 1 plus half the next one. In ten
        // mode, five levels' worth is short of ten. In max mode, half of one level (4.28 / 2 =
        // 2.14 coins) is short of any. Both rows therefore buy nothing and open thieuCoinObj.
        double coins = Price(1, affordable) + Price(1 + affordable, 1) / 2;
        Gm.Profit = coins;
        G(0).OnClickUpgrade();
        Assert.Equal(1 + bought, Gm.listGroundData.data[0].levelProduct);
        Assert.Equal(coins - Price(1, bought), Gm.Profit, 6);
        Assert.Equal(bought == 0, Gm.uIControl.thieuCoinObj.activeSelf);
    }

    [Fact]
    public void OfflineEarningsAreShownCollectedAndDoubledByAd()
    {
        Load();
        Plant(0);
        Gm.listGroundData.data[0].isAuto = true;
        Reopen(7200);
        Assert.False(G(0).upgradeObj.activeSelf); // the upgrade sign shows in upgrade mode only
        Assert.True(Gm.getOffline.gameObject.activeSelf);
        Assert.False(Gm.uIControl.gameplayObj.activeSelf);
        string shown = Gm.getOffline.txtProfit.text;
        Input("GetOffline.Collect");
        Assert.False(Gm.getOffline.gameObject.activeSelf);
        Assert.True(Gm.uIControl.gameplayObj.activeSelf);
        // At 1 coin per second, 7200 seconds away pays about 7200, with a few coins of slack.
        Assert.InRange(Gm.Profit, 7200, 7205);
        // The popup's figure must equal the collected total formatted by GetTextUnit, so the
        // amount shown is the amount paid.
        Assert.Equal(Unit(Gm.Profit), shown);

        double first = Gm.Profit;
        Reopen(3600);
        // While the popup is pending, reopening adds nothing until the player chooses.
        Assert.Equal(first, Gm.Profit);
        Input("GameManager.ShowAdsx2Start");
        Assert.False(Gm.getOffline.gameObject.activeSelf);
        // The ad doubles the hour away: 3600 seconds at 1 coin per second, paid twice, gives about
        // 7200.
        Assert.InRange(Gm.Profit - first, 7200, 7210);
    }

    [Fact]
    public void FirstResumeOfASessionPaysTheTimeAwayOnce()
    {
        Load();
        Plant(0);
        Gm.listGroundData.data[0].isAuto = true;
        Input("pause");
        // Five seconds of frames while paused earn nothing, even from the auto ground.
        Run(5);
        Assert.Equal(0, Gm.Profit);
        // Moving UnbiasedTime 120 seconds ahead makes the resume see 120 seconds away, paid
        // through the offline popup rather than through frames.
        UnbiasedTime.Instance.timeOffset = TimeSpan.FromSeconds(120).Ticks;
        Input("resume");
        Assert.True(Gm.getOffline.gameObject.activeSelf);
        Input("GetOffline.Collect");
        Assert.InRange(Gm.Profit, 120, 122);
    }

    /// <summary>
    /// In the first row, 3 seconds away is too short to show the popup and pays 0. In the second,
    /// 10 hours away pays only 8 hours, which is 28800 coins at 1 per second.
    /// </summary>
    [Theory]
    [InlineData(3, 0)]
    [InlineData(10 * 3600, 8 * 3600)]
    public void OfflineTimeIsClamped(double away, double paid)
    {
        Load();
        Plant(0);
        Gm.listGroundData.data[0].isAuto = true;
        Reopen(away);
        Assert.Equal(paid > 0, Gm.getOffline.gameObject.activeSelf);
        if (paid > 0) Input("GetOffline.Collect");
        Assert.Equal(paid, Gm.Profit);
    }

    [Fact]
    public void HarvestSeasonSellsToTheMarketAndReloadsTheFarm()
    {
        Load();
        Gm.Profit = 2e6;
        for (int i = 0; i < 6; i++) Plant(i);
        // After six grounds are planted, reopening is expected to show the truck the harvest runs
        // through.
        Reopen(0);
        Assert.True(Gm.animXe.gameObject.activeSelf);
        // A lifetime profit of 4e8 is expected to be worth 20 seeds, shown as "+ 20" on the panel
        // and as "20" on the market confirmation.
        Gm.ProfitTotal = 4e8;
        Input("GameManager.ResetObj");
        Assert.True(Gm.uIControl.resetObj.activeSelf);
        Assert.Equal("+ 20", Gm.uIControl.totalSeedReset.text);
        Input("GameManager.HarvestNow");
        Assert.Equal(GameManager.StateGame.reset, Gm.stateGame);
        Run(1.2f);
        Assert.True(Gm.uIControl.confirmMarketObj.activeSelf);
        Assert.Equal("20", Gm.uIControl.txtConfirmToMarket.text);

        // Keeps the old manager so the test can prove the farm scene was rebuilt: after 2.2
        // seconds the current Gm must be a different object.
        var old = Gm;
        Input("GameManager.ConfirmMarket");
        Run(2.2f);
        Assert.NotSame(old, Gm);
        // isReset is a static on GameManager, so its value survives the reload that replaces the
        // manager.
        Assert.True(GameManager.isReset);
        Assert.Equal(20, Gm.Seed);
        Assert.Equal(1, Gm.dataConfig.countReset);
        Assert.All(Gm.productControl, g => Assert.Null(g.baseProduct));
        Assert.All(Gm.listGroundData.data, d => Assert.Equal(0, d.levelProduct));
        Assert.Equal(0, Gm.Profit);
        // The new farm opens with the season banner numbered from countReset, and the banner must
        // be gone again within 3 seconds.
        Assert.True(Gm.uIControl.endHarvest.gameObject.activeSelf);
        Assert.Equal("Harvest Season #1", Gm.uIControl.txtCountHarvest.text);
        Assert.True(G(0).lockObj.activeSelf);
        Run(3);
        Assert.False(Gm.uIControl.endHarvest.gameObject.activeSelf);
    }

    [Fact]
    public void HighModeSavesHarvestsAndPaysThemAtTheEnd()
    {
        Load();
        Plant(0);
        Input("GameManager.CallToHigh");
        Assert.True(Gm.uIControl.highObj.activeSelf);
        Input("GameManager.ChangeToHigh");
        Assert.Equal(GameManager.StateGame.high, Gm.stateGame);
        Assert.False(Gm.uIControl.highObj.activeSelf);
        Assert.Equal("20s", Gm.uIControl.txtTimeHigh.text);
        Swipe(0);
        // During high mode a harvest goes to totalProfitHigh, not to Profit.
        Assert.Equal(1, Gm.totalProfitHigh);
        Assert.Equal(0, Gm.Profit);
        Run(20.1f);
        Assert.Equal(GameManager.StateGame.normal, Gm.stateGame);
        Assert.True(Gm.uIControl.endHighObj.gameObject.activeSelf);
        Run(2.5f);
        // Only 1 coin was banked in high mode, yet the end panel is expected to pay and show 2.
        // AllGroundsInView then confirms the view is back over every ground.
        Assert.Equal(2, Gm.Profit);
        Assert.Equal("2", Gm.uIControl.txtEndHigh.text);
        Assert.Equal("2", Gm.uIControl.ProfitTxt.text);
        Run(0.6f);
        Assert.False(Gm.uIControl.endHighObj.gameObject.activeSelf);
        AllGroundsInView();
    }

    [Fact]
    public void RainbowSpeedsCropsThreeTimesForADay()
    {
        Load();
        Plant(0);
        Input("GameManager.ShowRainBow");
        Assert.Equal(3, Gm.scaleRainbow);
        // Three times faster cuts ground 0's one-second cycle to 1/3 second, so the rate reads 3/s
        // instead of 1/s.
        Assert.Equal(1 / 3f, G(0).coolDown, 5);
        Assert.Equal("3/s", Gm.uIControl.txtProfitsPerSeconds.text);
        Assert.True(Gm.rainbowObj.activeSelf);
        Assert.False(Gm.uIControl.rainBowBt.interactable);
        // timeRainBow holds the end moment in stored form. ReadTimestamp turns it back so the test
        // can measure about 24 hours from UnbiasedTime's now.
        var end = GameManager.ReadTimestamp(Gm.dataConfig.timeRainBow);
        Assert.InRange((end - UnbiasedTime.Instance.Now()).TotalHours, 23.99, 24);
        Run(1.05f);
        Assert.Equal("23:59:59", Gm.uIControl.txtTimeRainBow.text);
        // A second activation, sent as input even though the button is not interactable, adds 24
        // hours to the current end instead of counting from now.
        Input("GameManager.ShowRainBow");
        Assert.Equal(end.AddHours(24), GameManager.ReadTimestamp(Gm.dataConfig.timeRainBow));
        Assert.Equal(3, Gm.scaleRainbow);
        Reopen(0);
        Assert.Equal(3, Gm.scaleRainbow);
        Input("pause");
        Input("resume");
        // The label is read right after the resume and compared 2.05 seconds later. It must be
        // exactly 2 seconds lower, while two countdowns would take off 4.
        var left = TimeSpan.Parse(Gm.uIControl.txtTimeRainBow.text);
        Run(2.05f);
        Assert.Equal((left - TimeSpan.FromSeconds(2)).ToString(), Gm.uIControl.txtTimeRainBow.text); // one countdown after resumes
    }
}
