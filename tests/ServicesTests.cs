// The farm's services: decoration shop, lucky wheel, sales, billing, Facebook, leaderboard, cloud save, pause and quit.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test gets a fresh instance, because xUnit constructs the class once per test, so the
/// constructor and Dispose bracket every test; the proxy fields are static and shared by all tests.
/// </summary>
public class ServicesTests : FarmTest, IDisposable
{
    // The game's HttpClient takes its proxy at its first request: one proxy for the run, pointed at the server stand-in while a test runs it.
    static readonly WebProxy proxy = new WebProxy(Environment.GetEnvironmentVariable("http_proxy"));
    /// <summary>
    /// Keeps the address read from http_proxy so Dispose can point the shared proxy back there
    /// after a test has aimed it at the local server.
    /// </summary>
    static readonly Uri envProxy = proxy.Address;
    /// <summary>
    /// The module initializer runs when the test assembly loads, before any test, so every
    /// HttpClient in the run gets this one WebProxy object; tests change its Address instead of
    /// replacing the object.
    /// </summary>
    [ModuleInitializer] internal static void UseProxy() => HttpClient.DefaultProxy = proxy;

    /// <summary>
    /// Null unless the test called StartServer; Dispose checks that before killing it.
    /// </summary>
    Process server;
    int port;

    /// <summary>
    /// Signing out here means a login from an earlier test never carries over into this one.
    /// </summary>
    public ServicesTests() => FB.LogOut();

    /// <summary>
    /// The class lists IDisposable again, so the interface call lands on this method, which must
    /// call base.Dispose itself.
    /// </summary>
    public new void Dispose()
    {
        FB.LogOut();
        // Undoes the clock shifts made by the wheel and sale tests so the next test sees real
        // time.
        UnbiasedTime.Instance.timeOffset = 0;
        // The proxy address is reset only when a server was started, since only StartServer
        // changes it.
        if (server != null) { server.Kill(); server.Dispose(); proxy.Address = envProxy; }
        base.Dispose();
    }

    // The server stand-in as a child process on a free loopback port; the game reaches it through the proxy.
    void StartServer()
    {
        // Port 0 lets the OS choose a free port; the listener is stopped at once so the child
        // process can bind the same port.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        // GameServer.dll is run from the test output folder with the port as its only argument;
        // stdout is redirected so readiness can be seen.
        server = new Process { StartInfo = new ProcessStartInfo("dotnet") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), port.ToString() }, RedirectStandardOutput = true } };
        var ready = new ManualResetEventSlim();
        // Any line from the child sets the event, so its first line of output counts as ready.
        server.OutputDataReceived += (s, e) => ready.Set();
        server.Start();
        // Without BeginOutputReadLine no OutputDataReceived events fire, and the wait below would
        // time out.
        server.BeginOutputReadLine();
        // Gives the child 20 seconds to print before the test fails.
        Assert.True(ready.Wait(20000));
        // The proxy is redirected only after the server reports ready, so the game's first request
        // cannot reach a closed port.
        proxy.Address = new Uri("http://127.0.0.1:" + port);
    }

    // What the server answers to an action, asked directly.
    string Ask(string query)
    {
        // UseProxy is false so this query goes straight to loopback rather than through the shared
        // proxy.
        using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
        // The query is placed after action= without escaping, so callers can append parameters
        // such as &facebook_id=; .Result blocks until the answer arrives.
        return http.GetStringAsync($"http://127.0.0.1:{port}/?action={query}").Result;
    }

    // Frames until done, for answers that come over the network.
    static void Until(Func<bool> done)
    {
        // Each pass runs one 0.02 s engine frame, then sleeps 5 ms so network callbacks can
        // arrive, for at most 15 s of wall time.
        for (var sw = Stopwatch.StartNew(); !done() && sw.ElapsedMilliseconds < 15000; Thread.Sleep(5)) EngineLoop.Tick(0.02f);
        // Checked once more so a timeout fails the test instead of passing silently.
        Assert.True(done());
    }

    static T Find<T>(string name) where T : Component => Scenes.Find(name).GetComponent<T>();
    /// <summary>
    /// The true argument lets GetComponentInChildren find the Text even while it is inactive.
    /// </summary>
    static string Noti => Gm.uIControl.notiObj[1].GetComponentInChildren<Text>(true).text;

    [Fact]
    public void DecorationShopSellsForGemsAndCoinsAndSwitchesTabs()
    {
        Load();
        // 250 gems and 20000 coins cover both cars: 250 - 200 leaves 50, and 20000 - 10000 leaves
        // 10000.
        Gm.Gem = 250;
        Gm.Profit = 20000;
        Gm.showPanelTrangTri(Gm.panelDecoration);
        Input("controllPanelShop.selectShop 2");
        Input("controllPanelShop.openShop 2");
        var tabs = Find<controllPanelShop>("controllPanelShop");
        var cars = Find<ShopDecoration>("shop2");
        // Exactly one of the twelve shop panels is active, the one selected.
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 12).Where(i => tabs.panelShop[i].activeSelf));
        Assert.True(tabs.toggle[2].isOn);
        Assert.True(tabs.panelToggle[1].activeSelf);

        Input("shop2.buy 1"); // car2 for 200 gems
        Assert.Equal(50, Gm.Gem);
        Assert.True(Scenes.Find("car2").activeSelf);
        Assert.Equal("Selected", cars.itemDecoration[1].txtBtBuy.text);
        // Buying car2 sets x2Seed; buying car1 below clears it again.
        Assert.True(Gm.dataConfig.x2Seed);
        Input("shop2.buy 0"); // car1 for 10000 coins: the car shown before goes back to owned
        Assert.Equal(10000, Gm.Profit);
        Assert.False(Gm.dataConfig.x2Seed);
        Assert.True(Scenes.Find("car1").activeSelf);
        Assert.False(Scenes.Find("car2").activeSelf);
        Assert.Equal("Select", cars.itemDecoration[1].txtBtBuy.text);
        // unlockDecoration 1 on car2 means it stays owned but is no longer shown, matching its
        // "Select" button.
        Assert.Equal(1, Gm.GetDataDecoration("car2").unlockDecoration);

        Input("controllPanelShop.selectShop 11");
        Input("controllPanelShop.openShop 11");
        Assert.Equal(new[] { 11 }, Enumerable.Range(0, 12).Where(i => tabs.panelShop[i].activeSelf));
        Assert.True(tabs.toggle[11].isOn);
        Assert.False(tabs.toggle[2].isOn);
        Assert.True(tabs.panelToggle[3].activeSelf);
        Assert.False(tabs.panelToggle[1].activeSelf);
        // Exactly enough for both pets, so the balance ends at 0.
        Gm.Gem = 200;
        Input("shop11.buy 0");
        Input("shop11.buy 2"); // the dog and the chicken, for gems, stand together
        Assert.True(Scenes.Find("dog").activeSelf && Scenes.Find("chicken").activeSelf);
        Assert.Equal(0, Gm.Gem);

        var pets = new[] { "cat", "dog", "chicken", "vet" };
        // Marks the first fourteen entries of listDecoration that are not pets as owned; the pets
        // are left out of the count.
        foreach (var d in Gm.dataConfig.listDecoration.Where(d => !pets.Contains(d.id)).Take(14)) d.unlockDecoration = 1;
        Input("pause");
        // Buy5Decoration is checked only after the restart, when the owned decorations are
        // reloaded.
        Restart(); // fourteen decorations owned, pets aside: the milestone is logged
        Assert.True(Gm.dataConfig.Buy5Decoration);
    }

    [Fact]
    public void WheelSpinsFreeShowsAndClaimsTheRewardThenSellsSpinsForGems()
    {
        // The offset makes UnbiasedTime report noon today, so moving a day back or a minute
        // forward cannot cross midnight.
        UnbiasedTime.Instance.timeOffset = (DateTime.Today.AddHours(12) - DateTime.Now).Ticks; // noon, clear of midnight
        Load();
        var wheel = Find<WheelRoda>("WheelRoda");
        // A timeSpin of yesterday with indexLuotQuay at 0 should make opening the wheel grant one
        // spin.
        Gm.dataConfig.timeSpin = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddDays(-1));
        Gm.dataConfig.indexLuotQuay = 0;
        Input("show WheelRoda"); // last opened yesterday: today's free spin
        Run(0.1f);
        Assert.Equal((1, "1"), (Gm.dataConfig.indexLuotQuay, wheel.txtLuotQuay.text));
        UnityEngine.Random.InitState(1); // draws 24: the 50 gems slot
        Input("WheelRoda.quay");
        // The spin is used up on the press, before the wheel finishes turning.
        Assert.Equal(0, Gm.dataConfig.indexLuotQuay);
        Assert.Equal("0", wheel.txtLuotQuay.text);
        // Thirty seconds covers the whole spin; the reward is shown here but the gems are added
        // only when the panel is closed.
        Run(30);
        Assert.True(wheel.panelReward.activeSelf);
        Assert.Equal("50 gems", wheel.txtReward.text);
        Assert.Equal(0, Gm.Gem);
        Input("WheelRoda.CloseReward");
        Assert.Equal(50, Gm.Gem);
        Assert.False(wheel.panelReward.activeSelf);

        Input("WheelRoda.quay"); // no spin left: the buy popup at 10 gems
        Assert.True(wheel.popupBuy.activeSelf);
        Assert.Equal("10", wheel.txtCashSpin.text);
        Input("WheelRoda.buy1spinCash");
        // 50 - 10 = 40 gems, and the bought spin raises indexLuotQuay to 1.
        Assert.Equal(40, Gm.Gem);
        Assert.Equal(1, Gm.dataConfig.indexLuotQuay);
        Assert.False(wheel.popupBuy.activeSelf);

        Gm.Gem = 15; // the next spin costs 20
        Input("WheelRoda.buy1spinCash");
        Assert.Equal(15, Gm.Gem);
        Assert.Equal(1, Gm.dataConfig.indexLuotQuay);
        // Too few gems leaves gems and spins unchanged, hides the wheel and opens thieuGemObj.
        Assert.True(Gm.uIControl.thieuGemObj.activeSelf);
        Assert.False(wheel.gameObject.activeSelf);

        Gm.dataConfig.timeSpin = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddMinutes(1)); // an ad's cooldown, a minute left
        Gm.dataConfig.indexLuotQuay = 0;
        Input("pause");
        Restart();
        wheel = Find<WheelRoda>("WheelRoda");
        Input("show WheelRoda");
        Run(0.1f);
        // txtTime holds a TimeSpan string; 50 to 59 seconds allows for the time the restart takes.
        var left = TimeSpan.Parse(wheel.txtTime.text);
        Assert.InRange(left.TotalSeconds, 50, 59);
        Input("WheelRoda.quay");
        Input("WheelRoda.quay"); // pressed again with no spin: still one countdown
        Run(2.05f);
        // After 2.05 s the countdown is exactly 2 s lower, so the two presses did not start a
        // second countdown.
        Assert.Equal(left - TimeSpan.FromSeconds(2), TimeSpan.Parse(wheel.txtTime.text));
    }

    /// <summary>
    /// SingleOrDefault gives null when no offer is active and throws when two are, so a duplicate
    /// popup fails the test.
    /// </summary>
    static SaleOffer ShownSale => Object.FindObjectsOfType<SaleOffer>().SingleOrDefault(s => s.gameObject.activeInHierarchy);

    [Fact]
    public void SaleButtonShowsAnOfferWithItsCountdown()
    {
        Load();
        UnityEngine.Random.InitState(3); // draws 29: 29 % 4 picks sale 1
        Input("GameManager.CallSale");
        var sale = ShownSale;
        Assert.IsType<Sale1>(sale);
        Assert.Equal("$ 2", sale.txtPrice.text);
        // A two-hour window, read either at once or one second later.
        Assert.Matches("^(02:00:00|01:59:59)$", sale.txtTime.text);
        // uIControl.obj stays hidden while an offer is open and returns once it closes.
        Assert.False(Gm.uIControl.obj.activeSelf);
        // 90 minutes into the two hours leaves 30, shown as 00:29:xx after one more second is
        // ticked.
        UnbiasedTime.Instance.timeOffset = TimeSpan.FromMinutes(90).Ticks;
        Run(1.1f);
        Assert.StartsWith("00:29:", sale.txtTime.text);
        UnbiasedTime.Instance.timeOffset = TimeSpan.FromHours(3).Ticks; // the window ends: the popup closes
        Run(1.1f);
        Assert.Null(ShownSale);
        Assert.True(Gm.uIControl.obj.activeSelf);
    }

    [Theory]
    [InlineData(2, false, false, 8)] // after the first day: drawn from what is left to buy, here only the ad removal
    [InlineData(2, false, true, -1)] // after the first day with nothing left: no popup, the sale button hidden
    [InlineData(0.5, true, false, 2)] // within the first day, the speaker at x4: a locked plant
    public void SaleChoiceFollowsThePlayersState(double days, bool locked, bool adsRemoved, int expected)
    {
        Load();
        var dc = Gm.dataConfig;
        var now = UnbiasedTime.Instance.Now();
        // firstTime sets how many days the player has been playing.
        dc.firstTime = GameManager.WriteTimestamp(now.AddDays(-days));
        // Three hours ago is past the two-hour window, so CallSale must draw a fresh offer.
        dc.timeShowSale = GameManager.WriteTimestamp(now.AddHours(-3));
        dc.indexSale = -1;
        // These values mark the other offers as already taken, leaving only what each row varies.
        dc.scaleSun = dc.scaleLoa = 4;
        dc.scaleCloud = 1;
        dc.buyMonthPack = true;
        dc.xOfflineProfit = 5;
        dc.buyFullAds = adsRemoved;
        // An empty listLock means no plant is locked.
        if (!locked) Gm.listLock.Clear();
        Input("GameManager.CallSale");
        Assert.Equal(expected, dc.indexSale);
        // The sale button is visible exactly when an offer index was chosen.
        Assert.Equal(expected >= 0, Gm.uIControl.saleBt.activeSelf);
        Assert.Equal(expected < 0 ? null : "Sale" + expected, ShownSale?.GetType().Name);
        // Sale2 names the product stored in idProfitsSale.
        if (expected == 2) Assert.Equal(Gm.GetBaseProduct(dc.idProfitsSale).nameProduct, ((Sale2)ShownSale).txtName.text);
    }

    [Theory]
    [InlineData(4, 2, 1, 2)]  // the speaker at x4, the sun at x2: 77 % 3 draws sale 2
    [InlineData(2, 2, 2, 6)]  // all three at x2: 86 % 4
    [InlineData(1, 1, 4, 14)] // the pump alone at x4: 4 % 3, which stands for sale 2
    [InlineData(1, 1, 1, 2)]  // none at x4: 77 % 3
    public void FirstDayDrawOfTheLockedPlantSaleWithNothingLockedKeepsTheOfferBefore(int loa, int sun, int cloud, int seed)
    {
        Load();
        var dc = Gm.dataConfig;
        // Twelve hours ago keeps the player inside the first day.
        dc.firstTime = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(-12));
        dc.timeShowSale = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(-3));
        (dc.scaleLoa, dc.scaleSun, dc.scaleCloud, dc.indexSale) = (loa, sun, cloud, 0);
        // With nothing locked, the plant sale these seeds lead to cannot be offered.
        Gm.listLock.Clear();
        UnityEngine.Random.InitState(seed);
        Input("GameManager.CallSale");
        // The draw falls through, so indexSale keeps the 0 set before and Sale0 is shown again.
        Assert.Equal(0, dc.indexSale);
        Assert.IsType<Sale0>(ShownSale);
        ShownSale.Close();
        UnityEngine.Random.InitState(seed);
        // GetNewSale is called directly with the same seed to check the same draw outside
        // CallSale.
        Gm.GetNewSale(); // as when the window ends
        Assert.Equal(0, dc.indexSale);

        (dc.indexSale, dc.idProfitsSale) = (2, "blue_dream"); // a plant sale just bought unlocked the last plant
        UnityEngine.Random.InitState(seed);
        Gm.GetNewSale();
        // An offer already set to a plant sale keeps both its index and its product id.
        Assert.Equal((2, "blue_dream"), (dc.indexSale, dc.idProfitsSale));
        // Expires the window again so CallSale shows the kept offer.
        dc.timeShowSale = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(-3));
        UnityEngine.Random.InitState(seed);
        Input("GameManager.CallSale");
        Assert.Equal(Gm.GetBaseProduct("blue_dream").nameProduct, ((Sale2)ShownSale).txtName.text);
    }

    [Fact]
    public void SaleCarouselPagesThroughTheOffersLeft()
    {
        Load();
        var sp = Find<SalePlant>("SalePlant");
        Gm.dataConfig.buyAllvip = true; // bought: five offers left
        Input("show SalePlant");
        // Panel 1 is the first page, so panel 0 is not in the carousel once buyAllvip is set.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 6).Where(i => sp.panel[i].activeSelf));
        // One dot per offer left.
        Assert.Equal(5, sp.dot.Count(d => d.gameObject.activeSelf));
        Assert.True(sp.btnNext.activeSelf);
        Assert.False(sp.btnPreview.activeSelf);
        Input("SalePlant.NextSale");
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 6).Where(i => sp.panel[i].activeSelf));
        Assert.True(sp.btnPreview.activeSelf);
        // The current page's dot is tinted (0, 255, 107) and the others are white; the Color32 is
        // cast so both sides compare as Color.
        Assert.Equal((Color)new Color32(0, 255, 107, 255), sp.dot[1].color);
        Assert.Equal(Color.white, sp.dot[0].color);
        Input("SalePlant.PreviewSale");
        // A second press on the first page stays there without wrapping round.
        Input("SalePlant.PreviewSale");
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 6).Where(i => sp.panel[i].activeSelf));
        Assert.False(sp.btnPreview.activeSelf);

        // Hiding first lets the next show rebuild panelShow from the new flags.
        Input("hide SalePlant"); // everything bought: an empty carousel
        var dc = Gm.dataConfig;
        dc.buyVipMember = dc.buyGoldMember = dc.buyGolden = dc.buyAllCommon = dc.buyAllUncommon = true;
        Input("show SalePlant");
        // Paging through an empty carousel must not throw.
        Input("SalePlant.NextSale");
        Assert.Empty(sp.panelShow);
        Assert.DoesNotContain(true, sp.panel.Select(p => p.activeSelf).Concat(sp.dot.Select(d => d.gameObject.activeSelf)));
        Assert.False(sp.btnNext.activeSelf || sp.btnPreview.activeSelf);
    }

    /// <summary>
    /// Counts dataZiggProducts entries whose index is 0 and whose base product has qualityItem 0.
    /// </summary>
    int LockedCommon => Gm.dataConfig.dataZiggProducts.Count(p => p.index == 0 && Gm.GetBaseProduct(p.idProduct).qualityItem == 0);

    [Fact]
    public void CommonPackStaysLockedUnpaidAndUnlocksWhenPaid()
    {
        Load();
        var sp = Find<SalePlant>("SalePlant");
        int locked = LockedCommon;
        Input("show SalePlant");
        // No approval is queued, so the purchase fails; the panel closes at once, before the
        // outcome.
        Input("GameManager.unlockAllCommon");
        Assert.False(sp.gameObject.activeSelf);
        // The purchase result arrives a frame later, so the engine is run briefly first.
        Run(0.1f);
        Assert.False(Gm.dataConfig.buyAllCommon);
        Assert.Equal(locked, LockedCommon);
        Assert.Equal("Purchase failed", Noti);

        // Queues approval for the next purchase of unlockallcommon only.
        StoreStandIn.ApproveNextPurchase("unlockallcommon");
        Input("show SalePlant");
        Input("GameManager.unlockAllCommon");
        Run(0.1f);
        Assert.True(Gm.dataConfig.buyAllCommon);
        Assert.Equal(0, LockedCommon);
        // Only quality 0 products leave listLock; quality 1 stays locked.
        Assert.DoesNotContain(Gm.listLock, p => p.qualityItem == 0);
        Assert.Contains(Gm.listLock, p => p.qualityItem == 1);
        Assert.True(Gm.uIControl.thankIap.activeSelf);
        Input("show SalePlant");
        // Panel 4 drops out of the carousel once this pack is bought, while panel 5 stays.
        Assert.DoesNotContain(sp.panel[4], sp.panelShow);
        Assert.Contains(sp.panel[5], sp.panelShow);
    }

    [Fact]
    public void UnpaidSubscriptionChangesNothing()
    {
        Load();
        // A snapshot of everything saved: dataConfig and listGroundData as JSON plus the listLock
        // count.
        string Saved() => JsonUtility.ToJson(Gm.dataConfig) + JsonUtility.ToJson(Gm.listGroundData) + Gm.listLock.Count;
        var before = Saved();
        Input("GameManager.buySubWeekly");
        Run(0.1f);
        Assert.Equal(before, Saved());
        Assert.Equal("Purchase failed", Noti);
        // Neither the thank-you popup nor car7 appears without payment.
        Assert.False(Gm.uIControl.thankIap.activeSelf || Scenes.Find("car7").activeSelf);
    }

    [Fact]
    public void FacebookLoginThenShareLikeAndChannelPayOnce()
    {
        // The server must run before Load so the game's first request goes to it.
        StartServer();
        Load();
        Input("GameManager.LoginFB");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(1, PlayerPrefs.GetInt("loginFB"));
        // The name comes from FB_USER_NAME, or "Farmer" when it is unset.
        Assert.Equal(Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Farmer", PlayerPrefs.GetString("UserName"));
        Assert.True(Gm.panelRank.activeSelf);
        // Each button is pressed twice; the 110 gems below show that only the first press of each
        // pays.
        foreach (var click in new[] { "shareFB", "likeFB", "yotube", "shareFB", "likeFB", "yotube" }) Input("GameManager." + click);
        Assert.Equal(110, Gm.Gem);
        Assert.Equal(110, Gm.CashEarn);
        Assert.False(Gm.btnShareFB.activeSelf || Gm.btnLikeFB.activeSelf || Gm.btnYoutube.activeSelf);
    }

    [Fact]
    public void LeaderboardShowsTheTopListAfterThePlayersStatsArePosted()
    {
        StartServer();
        Load();
        Input("GameManager.LoginFB");
        Gm.dataConfig.level = 7;
        Gm.Gem = 100;
        Input("show WheelRoda");
        Input("WheelRoda.buy1spinCash"); // a gem spend posts the player's stats (putdatauser)
        // Polls the server's top list until the spend has posted level 7.
        Until(() => Ask("top").Contains("\"level\":\"7\""));
        StoreStandIn.ApproveNextPurchase("unlockallcommon"); // a $10 pack posts its dollars
        Input("GameManager.unlockAllCommon");
        Until(() => Ask("topdolar").Contains("\"dollar\":\"10\""));
        Input("GameManager.OpenIapShop");
        StoreStandIn.ApproveNextPurchase("gempack3"); // and $9.99 more adds up to the cent
        Input("itemShopItems2.Buy");
        // $10 plus $9.99 must total exactly "19.99".
        Until(() => Ask("topdolar").Contains("\"dollar\":\"19.99\""));
        Input("ControlPanelRank.Close");
        // Signing in again reopens the rank panel and reloads both lists.
        Input("GameManager.LoginFB");
        var rank = Find<ControlPanelRank>("ControlPanelRank");
        // Waits for a single row whose first child shows rank "1"; its children hold rank, name
        // and level in that order.
        Until(() => rank.contentTopUser.childCount == 1 && rank.contentTopUser.GetChild(0).GetChild(0).GetComponent<Text>().text == "1");
        var row = rank.contentTopUser.GetChild(0);
        Assert.Equal(PlayerPrefs.GetString("UserName"), row.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("Lv 7", row.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("1", rank.txtMyRank.text);
        Assert.False(rank.objLoading.activeSelf || rank.objError.activeSelf);
        // Only the level list is shown on the default tab.
        Assert.False(rank.contentTopIAP.gameObject.activeInHierarchy);
        Until(() => Gm.dataConfig.listTopIAP.Length == 1);
        Input("ControlPanelRank.ShowTab 1"); // the dollars tab shows its list alone, and signing in again kept the dollars
        Assert.True(rank.contentTopIAP.gameObject.activeInHierarchy);
        Assert.False(rank.contentTopUser.gameObject.activeInHierarchy);
        // The dollars sit in the third child of each dollar row.
        Assert.Equal("$19.99", rank.contentTopIAP.GetChild(0).GetChild(2).GetComponent<Text>().text);
    }

    [Fact]
    public void CloudSaveBringsTheFarmBackOnAFreshDevice()
    {
        StartServer();
        Load();
        Input("GameManager.LoginFB");
        Gm.Gem = 123;
        Gm.dataConfig.level = 5;
        Input("pause"); // saves, and with a login also to the cloud (SaveGame.SaveData)
        // The saved JSON comes back escaped inside a string, so the match text is gem\":123.
        Until(() => Ask("loaddata&facebook_id=" + AccessToken.CurrentAccessToken.UserId).Contains("gem\\\":123"));

        EngineLoop.Clear();
        // A new empty persistentDataPath leaves no local save.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(dir, "fresh")).FullName;
        Load();
        // Kept so the wait below can tell when the reload has replaced it.
        var fresh = Gm;
        Assert.Equal(0, Gm.Gem);
        Input("GameManager.loadData"); // the load button: signs in, brings the cloud save and reloads the farm
        // Done only when a different instance has 123 gems, meaning the cloud data was loaded into
        // a new farm.
        Until(() => Gm != fresh && Gm != null && Gm.Gem == 123);
        Assert.Equal(5, Gm.dataConfig.level);
        // The reload ends on the scene with build index 1.
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PauseSavesAndSchedulesRemindersResumeCancelsThemQuitSavesAndTheNextStartRestores()
    {
        Load();
        Plant(0);
        // These PlayerPrefs keys hold the ids of the four scheduled reminders.
        var keys = new[] { "dailyBonus", "8tieng", "24tieng", "48tieng" };
        Gm.Gem = 42;
        Input("pause");
        // Pause writes the dataconfig JSON to PlayerPrefs right away.
        Assert.Equal(42, JsonUtility.FromJson<DataConfig>(PlayerPrefs.GetString("dataconfig")).gem);
        var ids = keys.Select(k => PlayerPrefs.GetInt(k)).ToArray();
        Assert.All(ids, id => Assert.True(NotificationManager.Scheduled.ContainsKey(id)));
        // The fourth reminder fires after 48 hours.
        Assert.Equal(TimeSpan.FromHours(48), NotificationManager.Scheduled[ids[3]].Delay);
        Input("resume");
        // Resuming cancels all four reminders.
        Assert.All(ids, id => Assert.False(NotificationManager.Scheduled.ContainsKey(id)));

        Gm.Gem = 43;
        Gm.Profit = 50;
        Input("quit");
        EngineLoop.SendApplicationQuit(); // as the player does once its loop ends
        // Quitting schedules the reminders again, under the ids stored at that point.
        Assert.All(keys, k => Assert.True(NotificationManager.Scheduled.ContainsKey(PlayerPrefs.GetInt(k))));
        Restart();
        Assert.Equal(43, Gm.Gem);
        Assert.Equal("50", Gm.uIControl.ProfitTxt.text);
        // The field planted at the start comes back: product 0 at level 1, and the next field's
        // unlock price shows 60.
        Assert.Equal(Gm.baseProducts[0], Gm.productControl[0].baseProduct);
        Assert.Equal(1, Gm.listGroundData.data[0].levelProduct);
        Assert.Equal("60", Gm.productControl[1].txtPriceUnlock.text);
    }
}
