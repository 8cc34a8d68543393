// Scene 1, the farm: the objects, prefabs and layouts that the game's scripts expect from the scene.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Decoration objects, named after the decoration ids (27..29 are the offline x2, x3, x5 drones).</summary>
    public static readonly string[] Decorations = ("car1 car2 car3 car4 car5 car6 car7 tuong1 tuong2 tuong3 tuong4 den1 den2 pump1 pump2 " +
        "dieuhoa1 dieuhoa2 tivi1 tivi2 sofa1 sofa2 hangrao1 hangrao2 house1 house2 dog cat dronex2 dronex3 dronex5 chicken vet ban1 trash1 trash2 trash3").Split(' ');

    /// <summary>The decoration shop's pages, by the index that controllPanelShop opens (4 is the trash bins).</summary>
    public static readonly string[] ShopPages = { "pump1 pump2", "dieuhoa1 dieuhoa2", "car1 car2 car3 car4 car5 car6 car7", "tivi1 tivi2",
        "trash1 trash2 trash3", "sofa1 sofa2 ban1", "den1 den2", "dronex2 dronex3 dronex5", "house1 house2", "tuong1 tuong2 tuong3 tuong4",
        "hangrao1 hangrao2", "dog cat chicken vet" };

    public static void BuildFarm()
    {
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 1, -10); // where OutHigh returns it, at the default size 5
        Add<takeData>("takeData").indexUpdate = 1; // this build's update number
        Add<Fbcontrol>("Fbcontrol");
        Add<AdsControl>("AdsControl");
        Add<IapControl>("IapControl");
        Add<SaveGame>("SaveGame");
        Add<TestFilesDownloadAudio>("TestFilesDownloadAudio");
        Add<ReloadControl>("ReloadControl");
        var audio = Add<AudioControl>("AudioControl");
        // Sound sets picked by index: discover 0, gold 0..2, truck 0..1, box piece tiers 0..4.
        foreach (var (field, n) in new[] { ("discover", 1), ("goldReach", 3), ("oto", 2), ("piece", 5) }) Many<AudioClip>(audio, field, n);
        var gm = Add<GameManager>("GameManager");
        var ui = Add<UIControl>("UIControl");
        // Sprite pairs picked by index: upgrade button on/off, upgrade size one/ten/max, rainbow checks and button on/off.
        foreach (var (field, n) in new[] { ("sprUpgradeBt", 2), ("upgradeTypeSpr", 3), ("checkRainbowSpr", 2), ("rainbowSpr", 2) }) Many<Sprite>(ui, field, n);
        JsonUtility.FromJsonOverwrite(File.ReadAllText(DataFile), gm);
        Many<Sprite>(gm, "profitXe", 5); // the truck's load, a sprite a stage

        // Screens of the HUD.
        gm.panelRank = Add<ControlPanelRank>("ControlPanelRank", ui.transform).gameObject;
        gm.panelRank.SetActive(false);
        // A leaderboard row: the Texts for rank, name and value.
        var row = Holder("itemRank", gm.panelRank.transform, typeof(Text), typeof(Text), typeof(Text));
        row.SetActive(false);
        var rank = gm.panelRank.GetComponent<ControlPanelRank>();
        rank.itemRank = row;
        // Each tab holds its list of rows; the dollars tab starts hidden.
        rank.contentTopUser = Make("contentTopUser", (rank.objTopUser = Make("objTopUser", rank.transform)).transform).transform;
        rank.contentTopIAP = Make("contentTopIAP", (rank.objTopIAP = Make("objTopIAP", rank.transform, false)).transform).transform;
        var sale = Add<SalePlant>("SalePlant", ui.transform);
        gm.panelSale = sale.gameObject;
        Many<GameObject>(sale, "panel", 6);
        Many<Image>(sale, "dot", 6);
        sale.gameObject.SetActive(false);
        var panel = Add<controllPanelShop>("controllPanelShop", ui.transform);
        gm.panelDecoration = panel.gameObject;
        panel.panelShop = ShopPages.Select((ids, i) =>
        {
            var page = Add<ShopDecoration>("shop" + i, panel.transform);
            page.salePlant = sale;
            page.itemDecoration = ids.Split(' ').Select(id => Add<itemShopDecoration>(id + "Card", page.transform)).ToArray();
            foreach (var card in page.itemDecoration) card.nameclass = card.name.Replace("Card", "");
            // Buy button colours (selected, select, members only) and currency icons (gem, coin).
            Many<Sprite>(page, "sprBtnBuy", 3);
            Many<Sprite>(page, "sprBtnIcon", 2);
            page.gameObject.SetActive(false);
            return page.gameObject;
        }).ToArray();
        Many<Toggle>(panel, "toggle", ShopPages.Length);
        Many<GameObject>(panel, "panelToggle", 4);
        Many<Toggle>(panel, "toggleMayBom", 4);
        panel.gameObject.SetActive(false);
        var wheel = Add<WheelRoda>("WheelRoda", ui.transform);
        wheel.gameObject.SetActive(false);
        wheel.itemController = Add<ItemController>("itemController", wheel.transform);
        wheel.itemController.Item = Enumerable.Range(0, 18).Select(i => new ItemController.Slot()).ToArray();
        ui.levelUpObj = Add<FarmLevelUp>("levelUpObj", ui.transform);
        // What each level from 2 to 9 brings (entry 5 also shows from level 10 on).
        ui.levelUpObj.strNewItem = "Upgrades,Water pump,Speaker,Trash bin,Dog house,Mystery boxes,Air conditioner,Light up".Split(',');
        Many<Sprite>(ui.levelUpObj, "sprNewItem", 8);
        ui.levelUpObj.gameObject.SetActive(false);
        gm.rewardOpenBox = Add<UIRewardOpenBox>("UIRewardOpenBox", ui.transform);
        gm.rewardOpenBox.gameObject.SetActive(false);

        // Child layouts that the code looks up by index or through a parent.
        // A boost's counter: its first child the multiplier label, then its countdown.
        foreach (var (name, time) in new[] { ("rainCountObj", "rainTimeTxt"), ("loaCountObj", "loaTimeTxt"), ("AirCountObj", "airTimeTxt") })
        {
            var counter = Holder(name, ui.transform, typeof(Text));
            Set(ui, name, counter);
            Set(ui, time, Add<Text>(time, counter.transform));
        }
        foreach (var name in new[] { "txtCountNotiBox", "txtTimeHigh", "txtScaleHarvest" }) Set(ui, name, Add<Text>(name, Make(name + "Panel", ui.transform).transform));
        ui.loadingThungRac = Add<Image>("loadingThungRac", Make("loadingThungRacPanel", ui.transform).transform);
        Make("seedIcon", ui.txtScaleHarvest.transform.parent);
        Make("seedTarget", ui.txtScaleHarvest.transform.parent);
        ui.buttonTur = Add<buttonTur>("buttonTur", ui.transform);
        Make("hand", ui.buttonTur.transform);
        Make("arrow", ui.buttonTur.transform);
        ui.notiObj = Enumerable.Range(0, 3).Select(i => Holder("notiObj" + i, ui.transform, typeof(Image), typeof(Text))).ToArray();
        ui.collectedDaily = Enumerable.Range(0, 24).Select(i => Make("collected", Add<DailyBonusItem>("day" + (i + 1), ui.transform).transform)).ToArray();
        Many<missionUI>(ui, "missionUI", 6);
        Many<Image>(ui, "imgRainbow", 6);
        Many<Sprite>(ui, "boxSpr", 2);
        Many<Sprite>(gm, "frameSpr", 3);
        foreach (var n in Many<GameObject>(ui, "notiBuy", 2)) n.SetActive(false);

        // Grounds, decorations, trash bins and the truck.
        var farm = Make("Farm").transform;
        gm.positionGround = new Transform[10];
        gm.productControl = new ProductControl[10];
        for (int i = 0; i < 10; i++)
        {
            gm.positionGround[i] = Make("positionGround" + i, farm).transform;
            gm.positionGround[i].position = new Vector3(i % 2 * 2.8f - 1.4f, 4.5f - i / 2 * 2, 0);
            var g = gm.productControl[i] = Add<ProductControl>("ground" + i, farm);
            // The price shows on the lock, the level and its price on the upgrade sign.
            g.txtPriceUnlock = Add<Text>("txtPriceUnlock", (g.lockObj = Make("lockObj", g.transform)).transform);
            g.upgradeObj = Make("upgradeObj", g.transform, false);
            g.txtLevel = Add<Text>("txtLevel", g.upgradeObj.transform);
            g.txtPriceUpgrade = Add<Text>("txtPriceUpgrade", g.upgradeObj.transform);
        }
        gm.listGameObjectDecoration = Decorations.Select(d => Make(d, farm)).ToArray();
        gm.ThungRac = new thungRac[3];
        // The bins stand in the scenery's bin corner, which checkLevel shows from level 5.
        gm.bgInGame = Add<BGingame>("bgInGame", farm);
        gm.bgInGame.bg_thungrac = Make("bg_thungrac", farm);
        for (int i = 0; i < 3; i++)
        {
            var bin = gm.listGameObjectDecoration[Decorations.Length - 3 + i];
            bin.transform.SetParent(gm.bgInGame.bg_thungrac.transform, false);
            var anim = bin.AddComponent<Animator>();
            anim.AddClip("Appear", 1, "chuyenAnimThungRac:1");
            anim.AddClip("Type=1", 1, "EndAnim");
            bin.AddComponent<thungRacControl>().anim = anim;
            gm.ThungRac[i] = bin.AddComponent<thungRac>();
            gm.ThungRac[i].anim = anim;
            bin.SetActive(false);
        }
        var truck = Make("truck", farm);
        gm.animXe = truck.AddComponent<Animation>();
        gm.animXe.AddClip("xeout", 2, "PlayRun@0", "PlayIdle", "EndMove");
        var xe = truck.AddComponent<XeControl>();
        xe.nameCar = Decorations.Take(7).ToArray();
        xe.anim = xe.nameCar.Select(n => Scenes.Find(n).AddComponent<Animator>()).ToArray();
        truck.SetActive(false);
        Add<cirQuay>("windmill", farm).speed = 90;

        // Prefabs: inactive templates that the code instantiates.
        var prefabs = Make("Prefabs", null, false).transform;
        gm.coinFly = Add<CoinFly>("coinFly", prefabs).gameObject;
        gm.expFly = Add<ExpFly>("expFly", prefabs).gameObject;
        gm.gemFly = Add<GemFly>("gemFly", prefabs).gameObject;
        gm.boxFly = Add<BoxFly>("boxFly", prefabs).gameObject;
        gm.seedFly = Add<SeedFly>("seedFly", prefabs).gameObject;
        gm.resetObjFly = Add<ResetObjControl>("resetObjFly", prefabs).gameObject;
        gm.item = Add<ItemChoseProduct>("itemChoseProduct", prefabs);
        wheel.objFly = Add<objFly>("objFly", prefabs).gameObject;
        wheel.objFly.AddComponent<Image>();
        gm.rewardOpenBox.manhCrops = Add<manhOpenBox>("manhOpenBox", prefabs);
        gm.rewardOpenBox.manhCrops.itemChoseProduct = Add<ItemChoseProduct>("pieceCard", gm.rewardOpenBox.manhCrops.transform);
        for (int i = 0; i <= 10; i++)
            Set(gm, "sale" + i, Add(typeof(GameManager).Assembly.GetType("Sale" + i), "sale" + i, prefabs).gameObject);
        // The item shop (closed): the home tab's cards (gold, seed, gem, iap) and the list tab's cards.
        gm.shop = Make("shop", ui.transform, false);
        gm.shopItemNormal = Make("shopItemNormal", gm.shop.transform);
        gm.shopItem = Make("shopItem", gm.shop.transform);
        Many<ItemShopItem>(gm, "itemShopNormal", 4, gm.shopItemNormal.transform);
        Many<ItemShopItem>(gm, "itemShopItems", 5, gm.shopItem.transform);
        FillAll();
        // Popups start hidden, as the scene has them.
        foreach (var name in "getOffline choseProductControl thieuCoinObj thieuGemObj thankIap panelReward popupBuy confirmMarketObj resetObj highObj endHarvest endHighObj txtTimeHighPanel".Split(' ')) Find(name).SetActive(false);
        // The boost asks, purchase confirms, daily bonus, missions and the tutorial panel (shown once the first crop is chosen) too.
        foreach (var name in "rainAskObj loaAskObj AirAskObj confirmGemObj confirmSeedObj dailyBonusObj missionObj tutorialUI".Split(' ')) Find(name).SetActive(false);
        // And what the code shows when its time comes: the harvest button (with the truck), the boost and high buttons
        // (by level), the daily panel, the bin's hold bar, the level-up popup's close button (once its reward is paid)
        // and the VIP frames (for members).
        foreach (var o in new[] { ui.btnResetObj, ui.btnRainObj, ui.btnLoaObj, ui.btnHighObj, gm.panelDaily, ui.loadingThungRac.transform.parent.gameObject, ui.levelUpObj.btnClose, ui.khungAvaVip, ui.khungAvaVipStats }) o.SetActive(false);
        // What the code fills for a panel sits inside it, so it hides with it: the harvest panel, the market confirm,
        // the season and high summaries, the high offer, the boost asks (a running boost's countdown in its counter),
        // missions, stats, daily bonus, the shop's balances, the box button's offer and badge, and the HUD's seed
        // (the seed counter that seeds fly to, at the top), gem and profit groups that the level shows. The harvest's
        // seed count stays on the canvas: the seed info popup shows it too.
        Into(ui.resetObj, ui.txtbonusCoin, ui.timeHarvestTxt, gm.btnFree, gm.btnNotFree);
        Into(ui.confirmMarketObj, ui.txtConfirmToMarket);
        Into(ui.endHarvest, ui.txtCountHarvest, ui.txtScaleHarvest.transform.parent);
        Into(ui.endHighObj, ui.txtEndHigh);
        Into(ui.highObj, ui.txtHigh);
        Into(ui.rainAskObj, ui.txtAskRain, Into(ui.rainCountObjOnAsk, ui.rainTimeOnAskTxt));
        Into(ui.loaAskObj, ui.txtAskLoa, Into(ui.loaCountObjAsk, ui.loaTimeOnAskTxt));
        Into(ui.AirAskObj, ui.txtAskAir, Into(ui.AirCountObjOnAsk, ui.airTimeOnAskTxt));
        Into(ui.missionObj, ui.missionUI);
        Into(ui.statsObj, ui.statsLevelTxt, ui.statsHarvestTxt, ui.statsCropTxt, ui.statsGoldTxt, ui.txtNameStats, ui.ImgAvaStats, ui.khungAvaVipStats);
        Into(ui.dailyBonusObj, ui.collectedDaily.Select(c => c.transform.parent).Concat(new Object[] { ui.txtMonth, ui.scale28, ui.ava28, ui.bg28, ui.frame28, ui.tomorrow, ui.onRewardObj, ui.offRewardObj, ui.btnClaimDailyBonus }).ToArray());
        Into(gm.shop, ui.ProfitinShopTxt, ui.geminShopTxt, ui.seedinShopTxt);
        Into(ui.btnBox, ui.itemOpenBox, ui.txtCountNotiBox.transform.parent);
        Into(ui.uiSeed, ui.seedTxt, ui.seedAnim, ui.powerSeedTxt, ui.powerSeedBonusTxt).position = new Vector3(1.5f, 5.5f, 0);
        Into(ui.uiGem, ui.gemTxt);
        Into(ui.uiProfitPerSecond, ui.txtProfitsPerSeconds);
        // The summaries close by their popuoout clip, which ends with the popup hidden.
        foreach (var a in new[] { ui.endHarvest, ui.endHighObj }) a.AddClip("popuoout", 0.5f, "Hide");
        Add<Text>("txtError", gm.panelRank.GetComponent<ControlPanelRank>().objError.transform).text = "The leaderboard could not be reached. Check your connection and try again.";
        // The wheel's labels: what WheelRoda pays for each slot (slot 0 is Item[0], slot i is Item[18 - i]).
        var rewards = ("+300% coins,3 spins,+25% seeds,50 gems,5 wooden boxes,1 gold box,+500% coins,2 spins,100 gems,Nothing," +
            "3 wooden boxes,+50% seeds,+1000% coins,2 wooden boxes,500 gems,20 gems,1 spin,+100% seeds").Split(',');
        for (int i = 0; i < 18; i++) wheel.itemController.Item[i == 0 ? 0 : 18 - i].txtCount.text = rewards[i];
        // The HUD's panels start hidden; an open popup keeps Back from opening the exit panel.
        ui.popUps = new[] { ui.settingObj, ui.statsObj, ui.panelFeedBack, ui.seedInfo, ui.highObj };
        foreach (var p in ui.popUps.Append(ui.panelExitGame).Append(gm.popupUpdateGame)) p.SetActive(false);
        // The settings sliders call the game manager on every change, as their events are set in the scene.
        ui.musicSlider.onValueChanged.AddListener(v => gm.ChangeMusic());
        ui.soundSlider.onValueChanged.AddListener(v => gm.ChangeSound());
    }

    static void Set(object owner, string field, object value) => owner.GetType().GetField(field).SetValue(owner, value);

    /// <summary>Puts the parts (objects or components) inside the panel; returns the panel's transform.</summary>
    static Transform Into(Object panel, params Object[] parts)
    {
        var at = panel is GameObject g ? g.transform : ((Component)panel).transform;
        foreach (var p in parts) (p is GameObject o ? o.transform : ((Component)p).transform).SetParent(at, false);
        return at;
    }

    /// <summary>An object whose children hold one component each, in order.</summary>
    static GameObject Holder(string name, Transform parent, params System.Type[] children)
    {
        var go = Make(name, parent);
        for (int i = 0; i < children.Length; i++) Add(children[i], name + "_" + i, go.transform);
        return go;
    }
}
