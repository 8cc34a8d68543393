// Progression through the farm scene: item shop, ad boosts, experience and levels, tutorial, missions,
// daily bonus, mystery boxes and the trash bin, with their rules.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the farm scene through FarmTest, drives it with typed input or direct
/// GameManager calls, and checks the saved data and the UI objects that the game manager and its UI
/// controller expose.
/// </summary>
public class ProgressionTests : FarmTest
{
    /// <summary>
    /// The property is evaluated on every access, so after Restart rebuilds the scene it returns
    /// the new controller rather than one from the cleared session.
    /// </summary>
    static UIControl Ui => Gm.uIControl;

    /// <summary>
    /// Sets the offset to the tick gap between the wanted time and the local clock at the moment of
    /// the call; a time one day ahead gives 864,000,000,000 ticks.
    /// </summary>
    static void SetNow(DateTime now) => UnbiasedTime.Instance.timeOffset = now.Ticks - DateTime.Now.Ticks;

    /// <summary>
    /// Adds every per-product counter (the four arrays plus index) into one total; tests compare it
    /// before and after an action, so only the difference matters.
    /// </summary>
    static int PiecesCollected() => Gm.dataConfig.dataZiggProducts.Sum(d => d.normal.Sum() + d.gold.Sum() + d.blue.Sum() + d.blue1.Sum() + d.index);

    [Fact]
    public void ShopSellsGoldSeedAndGemItems()
    {
        Load();
        // Balances large enough for every purchase below, so each price shows up as an exact drop
        // in a balance.
        Gm.Profit = 1e6;
        Gm.Seed = 10;
        Gm.Gem = 150;
        Input("GameManager.OpenShop 0");
        Assert.True(Gm.shop.activeInHierarchy);
        var gold = Gm.itemShopNormal[0];
        var seed = Gm.itemShopNormal[1];
        Assert.Equal("Fast growing", gold.txtName.text);
        Assert.Equal("5K", gold.txtPrice.text);
        // The 5K card costs 5000 coins: 1e6 - 5000 = 995000. The card then turns into the next
        // offer, "Profit for all" at 250K.
        Input("itemShopNormal0.Buy");
        Assert.Equal(995000, Gm.Profit);
        Assert.Equal(10, Gm.CutAllTime);
        Assert.Equal("Profit for all", gold.txtName.text);
        Assert.Equal("250K", gold.txtPrice.text);

        Assert.Equal("Seed profit for all", seed.txtName.text);
        Assert.Equal("1", seed.txtPrice.text);
        // The seed card costs one seed (10 → 9), raises ScaleAllProfit to 2, and then shows the
        // next seed offer at 5.
        Input("itemShopNormal1.Buy");
        Assert.Equal(9, Gm.Seed);
        Assert.Equal(2, Gm.ScaleAllProfit);
        Assert.Equal("Seed power", seed.txtName.text);
        Assert.Equal("5", seed.txtPrice.text);

        Input("GameManager.OpenGemShop");
        var gem = Gm.itemShopItems[0];
        Assert.Equal("Profit x3 forever", gem.txtName.text);
        Assert.Equal("100", gem.txtPrice.text);
        // A gem item only opens a confirmation; gems are spent when ConfirmBuyItemGem runs, taking
        // 150 - 100 = 50.
        Input("itemShopItems0.Buy");
        Assert.True(Ui.confirmGemObj.activeSelf);
        Input("GameManager.ConfirmBuyItemGem");
        Assert.Equal(50, Gm.Gem);
        Assert.Equal(4, Gm.dataConfig.scaleProfitGem);
        // With 50 gems against a price of 100, the purchase shows the gem shortfall popup and
        // leaves the balance as it was.
        Input("itemShopItems0.Buy");
        Assert.True(Ui.thieuGemObj.activeSelf);
        Assert.Equal(50, Gm.Gem);
    }

    [Fact]
    public void AdBoostsRunUntilTheirTimersEnd()
    {
        Load();
        // The tap only opens the ask popup; each EndShowAds call below acts as a finished ad, and
        // countAds goes up once per ad, reaching 3.
        Input("GameManager.RainClick");
        Assert.True(Ui.rainAskObj.activeSelf);
        Input("GameManager.EndShowAdsRain");
        Input("GameManager.EndShowAdsLoa");
        Input("GameManager.EndShowAdsAir");
        Assert.Equal(3, Gm.listGroundData.countAds);
        Assert.Equal((2, 2, 2), (Gm.scaleCloud, Gm.scaleLoa, Gm.scaleAir));
        Assert.Equal((TimeSpan.FromHours(4), TimeSpan.FromHours(1), TimeSpan.FromMinutes(15)), (Gm.timeCountCloud, Gm.timeCountLoa, Gm.timeCountAir));
        Assert.True(Gm.maybom.activeSelf && Gm.voiPhunNuoc.activeSelf && Gm.dieuhoa.activeSelf && Gm.loaTivi.loaBat);
        Assert.True(Ui.rainCountObj.activeSelf && Ui.loaCountObj.activeSelf && Ui.AirCountObj.activeSelf);
        Assert.Equal("x2", Ui.rainCountObj.GetComponentInChildren<UnityEngine.UI.Text>().text);
        // After 1.1 s, one whole second has come off the four-hour rain timer, so it reads
        // 03:59:59.
        Run(1.1f);
        Assert.Equal("03:59:59", Ui.rainTimeTxt.text);
        // The timers are cut to 2 s so their expiry fits into a 2.1 s run instead of hours of
        // frames.
        Gm.timeCountCloud = Gm.timeCountLoa = Gm.timeCountAir = TimeSpan.FromSeconds(2);
        Run(2.1f);
        Assert.Equal((1, 1, 1), (Gm.scaleCloud, Gm.scaleLoa, Gm.scaleAir));
        Assert.False(Gm.voiPhunNuoc.activeSelf || Gm.loaTivi.loaBat || Ui.rainTimeTxt.gameObject.activeInHierarchy || Ui.airTimeTxt.gameObject.activeInHierarchy);
        Assert.True(Ui.txtBtnPump.gameObject.activeSelf && Ui.txtBtnTivi.gameObject.activeSelf);
    }

    [Fact]
    public void ExperienceLevelsUpThroughThePopup()
    {
        Load();
        // 35 exp is not enough to leave level 1, so no popup appears.
        Gm.CollectExp(Gm.transform, 35);
        Assert.Equal(1, Gm.dataConfig.level);
        Assert.False(Ui.levelUpObj.gameObject.activeSelf);
        // The default amount crosses the threshold; the test expects level 2 with exp exactly 0.
        Gm.CollectExp(Gm.transform);
        Assert.Equal((2, 0.0), (Gm.dataConfig.level, Gm.dataConfig.exp));
        Assert.True(Ui.levelUpObj.gameObject.activeSelf);
        Assert.False(Ui.btnUpgrade.activeSelf);
        Assert.False(Ui.levelUpObj.btnClose.activeSelf); // closes only once its reward is paid
        // Four seconds of frames let the popup pay its 15 gems, after which its close button
        // appears.
        Run(4);
        Assert.True(Ui.levelUpObj.btnClose.activeSelf);
        Assert.Equal("Upgrades", Ui.levelUpObj.txtNewItem.text);
        Assert.Equal(15, Gm.Gem);
        Input("levelUpObj.closePopUp");
        Assert.False(Ui.levelUpObj.gameObject.activeSelf);
        Assert.True(Ui.btnUpgrade.activeSelf);
        Assert.False(Gm.bgInGame.bg_maybom.activeSelf);
        // 120 more exp reaches level 3; after the popup is closed, the pump background and rain
        // button show while the TV and speaker stay hidden.
        Gm.CollectExp(Gm.transform, 120);
        Input("levelUpObj.closePopUp");
        Assert.Equal(3, Gm.dataConfig.level);
        Assert.True(Gm.bgInGame.bg_maybom.activeSelf && Gm.bgInGame.btn_MayBom.activeSelf && Ui.btnRainObj.activeSelf);
        Assert.False(Gm.bgInGame.bg_tivi.activeSelf || Ui.btnLoaObj.activeSelf);
    }

    [Fact]
    public void TutorialQuestIsClaimedAndTheNextOneShown()
    {
        Load();
        var tut = Gm.tutorialUI;
        Assert.False(tut.gameObject.activeSelf);
        // Two taps on the guide button plant the first ground, which gives it levelProduct 1 and
        // brings up the tutorial.
        Input("buttonTur.Click");
        Input("buttonTur.Click");
        Assert.Equal(1, Gm.listGroundData.data[0].levelProduct);
        Assert.True(tut.gameObject.activeSelf);
        Assert.Equal("Earn 10 coins by swiping your crop", tut.txtQuest.text);
        // A claim before the quest is complete leaves indexQuest at 0.
        Input("TutorialUI.Claim");
        Assert.Equal(0, Gm.dataConfig.questTutorial.indexQuest);
        // Converts the crop's world position to screen coordinates so the mouse input lands on it.
        var p = Camera.main.WorldToScreenPoint(Gm.productControl[0].transform.position);
        Input($"mouse {p.x} {p.y}");
        // Holding the button for six seconds is one swipe harvest; one hold earns between 1 and 9
        // coins, short of the goal of 10.
        Input("mousedown");
        Run(6);
        Input("mouseup");
        Run(0.1f);
        Assert.InRange(Gm.Profit, 1, 9);
        Assert.Equal(Gm.Profit + "/10", tut.txtProgress.text);
        Assert.False(tut.btnClaim.activeSelf);
        Input("mousedown");
        Run(6);
        Input("mouseup");
        Run(0.1f);
        Assert.Equal("10/10", tut.txtProgress.text);
        Assert.True(tut.btnClaim.activeSelf);
        // The claim pays the quest's 10 coins on top of the balance held just before it.
        double before = Gm.Profit;
        Input("TutorialUI.Claim");
        Assert.Equal(before + 10, Gm.Profit);
        Assert.Equal(1, Gm.dataConfig.questTutorial.indexQuest);
        Assert.Equal("Upgrade your crop", tut.txtQuest.text);
        // One short frame lets the progress text refresh to the new quest's 0/1.
        Run(0.1f);
        Assert.Equal("0/1", tut.txtProgress.text);
        Assert.False(tut.btnClaim.activeSelf);
    }

    [Fact]
    public void TutorialShopQuestsGoOnByTheGuidedTaps()
    {
        Load();
        Input("buttonTur.Click");
        Input("buttonTur.Click");
        var q = Gm.dataConfig.questTutorial;
        (q.indexQuest, q.currentValue, Gm.Profit) = (4, 1000, 1000);
        Input("TutorialUI.Claim"); // quest 5: the guide points at the shop, then at its first card
        // The first guided tap opens the shop, whose first card is then Auto harvest; the second
        // tap buys it and sets ground 0 to auto.
        Input("buttonTur.Click");
        Assert.Equal("Auto harvest", Gm.itemShopNormal[0].txtName.text);
        Input("buttonTur.Click");
        Assert.True(Gm.listGroundData.data[0].isAuto);
        Input("TutorialUI.Claim");
        Assert.Equal(6, q.indexQuest);
        // Unlocking and planting the second ground meets quest 6, so the claim moves on to the
        // shop quest.
        Plant(1);
        Input("TutorialUI.Claim");
        Assert.Equal("Buy an item in the shop", Gm.tutorialUI.txtQuest.text);
        // Buying the first card meets the shop quest, so the following claim reaches quest 8.
        Input("itemShopNormal0.Buy");
        Input("TutorialUI.Claim");
        Assert.Equal(8, q.indexQuest);
    }

    [Fact]
    public void ALevelSixTutorialCanBeFinished()
    {
        Load();
        Plant(0);
        // Level 6 and quest index -1 are set before the pause; the assertions after Restart expect
        // the reloaded session to show these values.
        Gm.dataConfig.level = 6;
        Gm.dataConfig.questTutorial.indexQuest = -1;
        Input("pause");
        Restart();
        Assert.Equal((true, true, false), (Ui.btnRainObj.activeSelf, Ui.btnLoaObj.activeSelf, Ui.btnHighObj.activeSelf)); // pump and speaker by level
        var tut = Gm.tutorialUI;
        // With index -1 on a level 6 save, the reloaded tutorial opens on the 25-upgrade quest.
        Assert.Equal("Upgrade crops 25 times", tut.txtQuest.text);
        // 1e12 coins cover every upgrade and purchase in the steps below.
        Gm.Profit = 1e12;
        Input("GameManager.UpGradeButton");
        // The upgrade type is switched before the taps; three taps followed by a claim, then two
        // shop purchases and another claim, bring up the 50-upgrade quest.
        Input("GameManager.ChangeTypeUpgrade");
        for (int i = 0; i < 3; i++) Input("ground0.OnClickUpgrade");
        Input("TutorialUI.Claim");
        Input("GameManager.UpGradeButton");
        Input("GameManager.OpenShop 0");
        Input("itemShopNormal0.Buy");
        Input("itemShopNormal0.Buy");
        Input("TutorialUI.Claim");
        Assert.Equal("Upgrade crops 50 times", tut.txtQuest.text);
        Input("GameManager.UpGradeButton");
        for (int i = 0; i < 5; i++) Input("ground0.OnClickUpgrade");
        Input("TutorialUI.Claim");
        Input("GameManager.UpGradeButton");
        // Claiming the daily bonus completes the last guided quest before the final claim.
        Input("GameManager.ShowDailyBonus");
        Input("GameManager.ClampDaily");
        Input("TutorialUI.Claim");
        // At index 15 the tutorial object is hidden.
        Assert.Equal(15, Gm.dataConfig.questTutorial.indexQuest);
        Assert.False(tut.gameObject.activeSelf); // quest 15 on is a finished tutorial
    }

    [Fact]
    public void MissionsProgressClaimAndRerollByAd()
    {
        Load();
        // Level 7 is where missions start counting, and the last open ground is set to 6 as the
        // mission state for this test.
        Gm.dataConfig.level = 7;
        Gm.dataConfig.indexOpenLastGround = 6;
        Input("GameManager.OpenMissionPopUp");
        Assert.True(Ui.missionObj.activeSelf);
        var row = Ui.missionUI[0];
        Assert.Equal("Level up", row.txtName.text);
        Assert.Equal("0/1", row.txtProgress.text);
        Assert.True(row.btnReset.activeSelf);
        Assert.False(row.btnClaim.activeSelf);
        // 520 exp takes level 7 to 8, which counts one step of the "Level up" mission and lights
        // the green marker.
        Gm.CollectExp(Gm.transform, 520);
        Assert.Equal(8, Gm.dataConfig.level);
        Assert.Equal(1, Gm.dataConfig.listMission[0].currentValue);
        Assert.True(Ui.greenDailyMission.activeSelf);
        // Closing hides the rows; the reopened popup shows the refreshed 1/1 and a claim button.
        Input("GameManager.CloseMission");
        Assert.False(row.gameObject.activeInHierarchy);
        Input("GameManager.OpenMissionPopUp");
        Assert.Equal("1/1", row.txtProgress.text);
        Assert.True(row.btnClaim.activeSelf);
        // The claim pays 2 gems and 20 exp, marks the slot with baseMission 100, hides its name,
        // and starts a timer just under eight hours.
        Input("missionUI0.Claim");
        Assert.Equal(2, Gm.Gem);
        Assert.Equal(20, Gm.dataConfig.exp);
        Assert.Equal(100, Gm.dataConfig.listMission[0].baseMission);
        Assert.Equal(1, Gm.dataConfig.countMission);
        Assert.False(row.txtName.gameObject.activeSelf);
        Assert.StartsWith("New mission in 07:59:5", row.txtTime.text);

        // Reseeded so that the mission drawn by the reroll below is the same on every run.
        UnityEngine.Random.InitState(3);
        Assert.Equal("Finish a harvest season", Ui.missionUI[1].txtName.text);
        Gm.dataConfig.listMission[1].currentValue = 0.5;
        // The reroll counts one ad, draws a mission other than 1, resets progress to 0, and shows
        // the name from the baseMission table.
        Input("missionUI1.ResetMission");
        Assert.Equal(1, Gm.listGroundData.countAds);
        Assert.NotEqual(1, Gm.dataConfig.listMission[1].baseMission);
        Assert.Equal(0, Gm.dataConfig.listMission[1].currentValue);
        Assert.Equal(Gm.baseMission[Gm.dataConfig.listMission[1].baseMission].nameMission, Ui.missionUI[1].txtName.text);
    }

    [Fact]
    public void DailyBonusIsClaimedOncePerDay()
    {
        // A fixed date makes the month label read "March!".
        SetNow(new DateTime(2024, 3, 10, 12, 0, 0));
        Load();
        Input("GameManager.ShowDailyBonus");
        Assert.True(Ui.dailyBonusObj.activeSelf);
        Assert.Equal("March!", Ui.txtMonth.text);
        // Before any claim, the tomorrow marker sits on the second slot.
        Assert.Equal(Ui.collectedDaily[1].transform.parent, Ui.tomorrow.parent);
        Input("GameManager.ClampDaily");
        Assert.Equal(5, Gm.Gem);
        Assert.Equal(1, Gm.dataConfig.indexDailyBonus);
        Assert.True(Ui.collectedDaily[0].activeSelf);
        // A second claim on the same day changes neither the gems nor the index.
        Input("GameManager.ClampDaily");
        Assert.Equal(5, Gm.Gem);
        Assert.Equal(1, Gm.dataConfig.indexDailyBonus);
        Input("GameManager.CloseDaily");

        // On the next calendar day the first slot stays collected and the second slot can be
        // claimed; its reward leaves CountFreeBox at 2.
        SetNow(new DateTime(2024, 3, 11, 9, 0, 0));
        Input("GameManager.ShowDailyBonus");
        Assert.True(Ui.collectedDaily[0].activeSelf);
        Assert.False(Ui.collectedDaily[1].activeSelf);
        Input("GameManager.ClampDaily");
        Assert.Equal(2, Gm.CountFreeBox);
        Assert.Equal(2, Gm.dataConfig.indexDailyBonus);
        Assert.True(Ui.collectedDaily[1].activeSelf);
    }

    [Fact]
    public void MysteryBoxDealsItsPieces()
    {
        Load();
        // Reseeded after Load so that the pieces the box deals do not depend on draws made while
        // the scene was built.
        UnityEngine.Random.InitState(7);
        int pieces = PiecesCollected();
        Gm.Gem = 100;
        // Three boxes cost 80 gems (100 → 20) and count as one opened box.
        Input("GameManager.Buy3Box");
        Assert.Equal(20, Gm.Gem);
        Assert.Equal(1, Gm.dataConfig.countOpenBox);
        var box = Gm.rewardOpenBox;
        Assert.True(box.gameObject.activeSelf);
        // The box starts with one piece on show and adds the rest over time; after three seconds
        // there are 3 children and a close button.
        Assert.Equal(1, box.content.childCount);
        Assert.False(box.close.activeSelf);
        Run(3);
        Assert.Equal(3, box.content.childCount);
        Assert.True(box.close.activeSelf);
        // The collected counters rise by at least 1 and at most 3 across the three pieces.
        Assert.InRange(PiecesCollected(), pieces + 1, pieces + 3);
        // Each piece names its product on a card of its own; the ground-choice card stays blank.
        var piece = box.content.GetChild(0).GetComponent<manhOpenBox>();
        Assert.Equal(piece.itemChoseProduct.product.nameProduct, piece.itemChoseProduct.txtName.text);
        Assert.Equal("", Gm.item.txtName.text);
        Input("UIRewardOpenBox.Close");
        Assert.False(box.gameObject.activeSelf);
    }

    [Fact]
    public void TrashBinFromLevelFivePaysThenCountsDown()
    {
        Load();
        Plant(0);
        var bin = Gm.ThungRac[0];
        // Level 4 plus 280 exp levels up, but the bin appears only once the level-up popup is
        // closed.
        Gm.dataConfig.level = 4;
        Gm.CollectExp(Gm.transform, 280);
        Assert.False(bin.gameObject.activeInHierarchy);
        Input("levelUpObj.closePopUp");
        Assert.True(bin.gameObject.activeInHierarchy);
        double profit = Gm.Profit;
        // The first tap pays 1800 coins and starts a four-hour timer.
        Input("GameManager.clickthungRac");
        Assert.Equal(profit + 1800, Gm.Profit);
        Assert.Equal(TimeSpan.FromHours(4), Gm.timeCountThungRac);
        Assert.True(Ui.timeThungRactxt.gameObject.activeSelf);
        Input("pause");
        Input("resume");
        Run(2.05f);
        // A single countdown over 2.05 s leaves about 14397.95 s; two countdowns would leave about
        // 14395.9, which is below the lower bound of 14397.
        Assert.InRange(Gm.timeCountThungRac.TotalSeconds, 4 * 3600 - 3, 4 * 3600 - 1.5); // one countdown after a resume
        profit = Gm.Profit;
        // While the timer runs, a tap pays nothing.
        Input("GameManager.clickthungRac");
        Assert.Equal(profit, Gm.Profit);
        // The timer is cut to 2 s, so 2.1 s of frames end it and hide its text.
        Gm.timeCountThungRac = TimeSpan.FromSeconds(2);
        Run(2.1f);
        Assert.False(Ui.timeThungRactxt.gameObject.activeSelf);
    }

    // Rules

    [Theory]
    [InlineData(999.4, "999")]
    [InlineData(-5, "-5")]
    [InlineData(1500, "1.5K")]
    [InlineData(12346, "12.35K")]
    [InlineData(123456, "123.5K")]
    [InlineData(1e15, "1aa")]
    public void GetTextUnitShortensByThousands(double value, string text)
    {
        Load();
        // 12346 is 12.346K and is shown as 12.35K, while 123456 is 123.456K and is shown as
        // 123.5K, so there are fewer decimals as the whole part grows; 999.4 rounds to 999, and -5
        // stays unscaled.
        Assert.Equal(text, Gm.GetTextUnit(value));
    }

    [Fact]
    public void GoldOffersSortCheapestFirstAndProfitForAllCyclesEvery25()
    {
        Load();
        Plant(0);
        var gold = Gm.listGroundData.structItemList;
        // The offers must already be in ascending price order, with the 1000-coin idItem 0 offer
        // first.
        Assert.Equal(gold.Select(x => x.price).OrderBy(x => x), gold.Select(x => x.price));
        Assert.Equal(1000, gold[0].price);
        Assert.Contains(gold, x => x.idItem == 0 && x.price == 1000);
        var item = gold.First(x => x.idItem == 4);
        // With the counter at 26, buying the id 4 offer removes it, raises ScaleAllProfit to 3,
        // appends a new id 4 offer at index 26 priced 1e18, and advances the counter to 27.
        Gm.listGroundData.maxIndexScaleAllProfit = 26;
        Gm.Profit = item.price;
        Input("GameManager.OpenShop 0");
        Gm.buyItemGold(item);
        Assert.DoesNotContain(item, gold);
        Assert.Equal(3, Gm.ScaleAllProfit);
        var next = gold.Last();
        Assert.Equal((4, 26, 1e18), (next.idItem, next.index, next.price));
        Assert.Equal(27, Gm.listGroundData.maxIndexScaleAllProfit);
    }

    [Fact]
    public void SeedProfitX3PackTriplesItsOwnGround()
    {
        Load();
        Plant(0);
        // Zeroing PowerSeedBonus leaves the pack as the only change to the profit, so ground 0's
        // profit triples exactly while the other grounds keep ScaleProfit 1.
        Gm.PowerSeedBonus = 0;
        var pack = Gm.listGroundData.itemSeedList.Single(x => x.idItem == 14);
        Gm.Seed = pack.price;
        double before = Gm.productControl[0].profit;
        Gm.buyItemSeed(pack);
        Assert.Equal(3 * before, Gm.productControl[0].profit);
        Assert.All(Gm.listGroundData.data.Skip(1), d => Assert.Equal(1, d.ScaleProfit));
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(20, 22)] // a repeat adds 14 steps, counted by seed purchases (the gold counter stays at 6)
    [InlineData(11, 13)]
    public void SeedProfitForAllPriceSkipsSteps(int seedIndex, int power)
    {
        Load();
        Gm.listGroundData.maxIndexScaleAllProfitSeed = seedIndex;
        Gm.Seed = 10;
        Input("GameManager.OpenShop 0");
        Input("itemShopNormal1.Buy");
        var next = Gm.listGroundData.itemSeedList.Last();
        // The next seed offer costs 1e15 × 1000^power; for example, index 11 gives power 13, so
        // 1e15 × 1e39 = 1e54.
        Assert.Equal(1e15 * Math.Pow(1000, power), next.price);
        // The appended offer has idItem 15 and takes the old counter as its index, and the counter
        // then moves up by one.
        Assert.Equal((15, seedIndex, BaseItem.State.seed), (next.idItem, next.index, next.state));
        Assert.Equal(seedIndex + 1, Gm.listGroundData.maxIndexScaleAllProfitSeed);
    }

    [Theory]
    [InlineData(1, 0, "Free", 0, 2)]
    [InlineData(0, 9e19, "90bb", 0, 3)]
    [InlineData(0, 8.9e19, "90bb", 8.9e19, 2)]
    public void WoodenBoxIsFreeThenCosts1e19Times3PowBoxesOpened(int free, double profit, string price, double profitAfter, int opened)
    {
        // With two boxes already opened, a paid box costs 1e19 × 3² = 9e19, shown as "90bb";
        // 8.9e19 coins is short, so nothing changes.
        Load();
        Gm.CountFreeBox = free;
        Gm.dataConfig.countOpenBox = 2;
        Gm.Profit = profit;
        Ui.itemOpenBox.Init();
        Assert.Equal(price, Ui.itemOpenBox.txtPrice.text);
        Input("GameManager.BuyFreeBox");
        Assert.Equal((0, profitAfter, opened), (Gm.CountFreeBox, Gm.Profit, Gm.dataConfig.countOpenBox));
        // The reward popup opens only when the box was free or coins were spent.
        Assert.Equal(profit != profitAfter || free > 0, Gm.rewardOpenBox.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(6, 0)]
    [InlineData(7, 1)]
    public void MissionsCountFromLevelSeven(int level, double progress)
    {
        // At level 6 a mission check adds nothing; at level 7 it adds its value.
        Load();
        Gm.dataConfig.level = level;
        Gm.CheckMission(0, 1);
        Assert.Equal(progress, Gm.dataConfig.listMission[0].currentValue);
    }

    [Fact]
    public void ClaimedMissionSlotGetsANewMissionAfterEightHours()
    {
        var now = new DateTime(2024, 3, 10, 12, 0, 0);
        SetNow(now);
        Load();
        Gm.dataConfig.level = 7;
        Gm.dataConfig.indexOpenLastGround = 6;
        Gm.dataConfig.listMission[0].currentValue = 1;
        Input("GameManager.OpenMissionPopUp");
        Input("missionUI0.Claim");
        // At 7.9 hours the claimed slot still holds baseMission 100; a frame at 8.01 hours draws a
        // new mission in the range 0–13 and shows its name.
        SetNow(now.AddHours(7.9));
        Run(0.1f);
        Assert.Equal(100, Gm.dataConfig.listMission[0].baseMission);
        SetNow(now.AddHours(8.01));
        Run(0.1f);
        Assert.InRange(Gm.dataConfig.listMission[0].baseMission, 0, 13);
        Assert.True(Ui.missionUI[0].txtName.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(8, 13)]
    [InlineData(9, 16)]
    public void LastThreeMissionsNeedGroundNine(int ground, int highest)
    {
        Load();
        Gm.dataConfig.indexOpenLastGround = ground;
        // The fixed seed and 60 draws make the highest mission reached repeatable: 13 with ground
        // 8 and 16 with ground 9.
        UnityEngine.Random.InitState(1);
        int max = 0;
        for (int i = 0; i < 60; i++)
        {
            Gm.CreateMission(2);
            max = Math.Max(max, Gm.dataConfig.listMission[2].baseMission);
        }
        Assert.Equal(highest, max);
    }

    [Theory]
    [InlineData("2024-03-31 20:00", "2024-04-01 08:00", 5, 1)]
    [InlineData("2024-03-10 20:00", "2024-03-11 08:00", 24, 24)]
    public void DailyBonusStartsAgainEachMonthAndStaysOnTheLastSlot(string last, string now, int slot, int slotAfter)
    {
        Load();
        // The last claim is stored as a timestamp; a claim in a new month returns slot 5 to 1,
        // while a claim on the next day at slot 24 stays at 24.
        Gm.dataConfig.timeDailybonus = GameManager.WriteTimestamp(DateTime.Parse(last));
        Gm.dataConfig.indexDailyBonus = slot;
        SetNow(DateTime.Parse(now));
        Input("GameManager.ShowDailyBonus");
        Input("GameManager.ClampDaily");
        Assert.Equal(slotAfter, Gm.dataConfig.indexDailyBonus);
    }

    [Fact]
    public void ShortOfCoinsGemsOrSeedsBuysNothing()
    {
        Load();
        // Each balance is just short of its price: 4999 coins against 5000, 79 gems against 80 for
        // three boxes, and 0.5 seeds against 1.
        Gm.Profit = 4999;
        Gm.Gem = 79;
        Gm.Seed = 0.5;
        int offers = Gm.listGroundData.structItemList.Count;
        Input("GameManager.OpenShop 0");
        Input("itemShopNormal0.Buy");
        Assert.True(Ui.thieuCoinObj.activeSelf);
        // A failed coin purchase leaves both the balance and the offer list unchanged.
        Assert.Equal((4999, offers), (Gm.Profit, Gm.listGroundData.structItemList.Count));
        Input("itemShopNormal1.Buy");
        // Too few seeds buys nothing and does not open the confirmation.
        Assert.Equal(0.5, Gm.Seed);
        Assert.False(Ui.confirmSeedObj.activeSelf);
        Input("GameManager.Buy3Box");
        Assert.True(Ui.thieuGemObj.activeSelf);
        Assert.Equal((79, 0), (Gm.Gem, Gm.dataConfig.countOpenBox));
        Assert.False(Gm.rewardOpenBox.gameObject.activeSelf);
        // Spending more than half of the seeds asks first.
        Gm.Seed = 1.5;
        Input("itemShopNormal1.Buy");
        Assert.True(Ui.confirmSeedObj.activeSelf);
        Assert.Equal(1.5, Gm.Seed);
        // Confirming spends the one seed, leaving 0.5.
        Input("GameManager.ConfirmSeedOver50");
        Assert.Equal(0.5, Gm.Seed);
    }
}
