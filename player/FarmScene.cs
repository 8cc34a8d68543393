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
        cam.orthographicSize = 8;
        cam.transform.position = new Vector3(0, -4, -10);
        Add<takeData>("takeData");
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
        gm.panelRank.GetComponent<ControlPanelRank>().itemRank = row;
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
        foreach (var name in new[] { "rainCountObj", "loaCountObj" }) Set(ui, name, Holder(name, ui.transform, typeof(Text)));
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
            gm.positionGround[i].position = new Vector3(i % 2 * 4 - 2, -i / 2 * 2.5f, 0);
            gm.productControl[i] = Add<ProductControl>("ground" + i, farm);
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
        gm.animXe.AddClip("xeout", 2, "EndMove");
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
        // The HUD's panels start hidden; an open popup keeps Back from opening the exit panel.
        ui.popUps = new[] { ui.settingObj, ui.statsObj, ui.panelFeedBack, ui.seedInfo };
        foreach (var p in ui.popUps.Append(ui.panelExitGame).Append(gm.popupUpdateGame)) p.SetActive(false);
        // The settings sliders call the game manager on every change, as their events are set in the scene.
        ui.musicSlider.onValueChanged.AddListener(v => gm.ChangeMusic());
        ui.soundSlider.onValueChanged.AddListener(v => gm.ChangeSound());
    }

    static void Set(object owner, string field, object value) => owner.GetType().GetField(field).SetValue(owner, value);

    /// <summary>An object whose children hold one component each, in order.</summary>
    static GameObject Holder(string name, Transform parent, params System.Type[] children)
    {
        var go = Make(name, parent);
        for (int i = 0; i < children.Length; i++) Add(children[i], name + "_" + i, go.transform);
        return go;
    }
}
