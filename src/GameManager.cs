/*
 * Keeps the farm's economy and booster state in two serialized objects, listGroundData and
 * dataConfig. It exposes them through properties whose setters store the value, redraw the
 * matching UI text and push the change to every ProductControl. Profit, the box counters and the
 * level together decide whether the box badge shows a count, a "!" or nothing. When the app pauses
 * or quits, both objects are saved to PlayerPrefs as JSON with a timestamp, and reminder
 * notifications are scheduled. On resume, booster countdowns are rebuilt from their stored end
 * times and an offline reward covering up to eight hours is offered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using GameAnalyticsSDK;
using GoogleSheet;
using GarvaNor;
using UnityEngine.SceneManagement;
using Facebook.Unity;


public partial class GameManager : MonoBehaviour
{
    private float timeholdRac = 0;
    private int countRes = 0;
    private int deCountRes = 0;
    public static bool isReset = false;
    /// <summary>
    /// Trash bin objects. The one in use is picked by the PlayerPrefs int "trash", which reads as 0
    /// when that key was never set.
    /// </summary>
    public thungRac[] ThungRac;
    [SerializeField]
    public ListGroundData listGroundData;

    /// <summary>
    /// Reads and writes dataConfig.countFreeBox. The badge is touched only once indexOpenLastGround
    /// is at least 6. A positive value becomes the badge text. Zero or less hides the badge, unless
    /// Profit has already reached the box threshold.
    /// </summary>
    public int CountFreeBox
    {
        get
        {
            return dataConfig.countFreeBox;
        }
        set
        {

            dataConfig.countFreeBox = value;
            if (dataConfig.indexOpenLastGround >= 6)
            {
                if (value > 0)
                {
                    if (!uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                    {
                        uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(true);
                    }
                    uIControl.txtCountNotiBox.text = value.ToString();
                }
                else
                {
                    if (uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                    {
                        // The threshold is 10^19 times 3^countOpenBox: 1e19 with countOpenBox 0
                        // and 9e19 with countOpenBox 2. While Profit is at or above it, the badge
                        // stays visible even when no boxes are left.
                        if (Profit < Math.Pow(10, 19) * Math.Pow(3, Instance.dataConfig.countOpenBox))
                        {
                            uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same badge logic as CountFreeBox, but for dataConfig.countGoldBox. Both setters write the
    /// one shared txtCountNotiBox, so the badge shows whichever counter was set last.
    /// </summary>
    public int CountGoldBox
    {
        get
        {
            return dataConfig.countGoldBox;
        }
        set
        {
            dataConfig.countGoldBox = value;
            if (dataConfig.indexOpenLastGround >= 6)
            {
                if (value > 0)
                {
                    if (!uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                    {
                        uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(true);
                    }
                    uIControl.txtCountNotiBox.text = value.ToString();
                }
                else
                {
                    if (uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                    {
                        if (Profit < Math.Pow(10, 19) * Math.Pow(3, Instance.dataConfig.countOpenBox))
                        {
                            uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public GameObject popupRate;
    public GameObject popupUpdateGame;
    public GameObject panelStastPlant;
    public GameObject panelSale;
    public GameObject btnFree;
    public GameObject btnNotFree;
    public GameObject panelDaily;
    public GameObject panelDecoration;
    public GameObject panelSub2;
    public GameObject[] listGameObjectDecoration;

    private bool OpenDaily;
    /// <summary>
    /// When true, the next unpause only resets it to false and skips the booster refresh and the
    /// offline reward for that cycle.
    /// </summary>
    public bool ShowAds;
    public BaseProduct[] baseProducts;
    public BaseProduct[] baseLegendMonth;
    public string nameCashClick;
    public Transform[] positionGround;
    public Transform canvasProduct;
    public BGingame bgInGame;
    public Sprite[] groundSpr;
    public Sprite[] podiumSpr;
    public Sprite[] frameSpr;
    public Sprite[] profitXe;
    public Sprite imgBox;
    public Color[] frameColor;
    public Sprite[] avaKhung;
    public Sprite[] khungChoosePlant;
    public ItemChoseProduct item;
    public Image avaPlants;
    public Text txtnamePlant;
    public Text txtnameClass;
    public Text txtBaseProfit;
    public GameObject btnBuy;
    public GameObject khungava, khungbt, khungcomingsoon, tuong, panelShopTrash,panelRank;
    public DataConfig dataConfig;
    public TutorialUI tutorialUI;

    public ProductControl[] productControl;

    public GameObject bg;
    public GameObject ground;

    public GameObject shopItem;
    public GameObject shopItemNormal;
    public GameObject shopCow;
    public GameObject rainbowObj;
    public GameObject denHighObj;
    public GameObject cowNull;
    public GameObject btnShareFB;
    public GameObject btnYoutube;
    public GameObject btnLikeFB;
    public GameObject sale0;
    public GameObject sale1;
    public GameObject sale2;
    public GameObject sale3;
    public GameObject sale4;
    public GameObject sale5;
    public GameObject sale6;
    public GameObject sale7;
    public GameObject sale8;
    public GameObject sale9, sale10;
    private Sale0 sale0Scripts;
    private Sale1 sale1Scripts;
    private Sale2 sale2Scripts;
    private Sale3 sale3Scripts;
    private Sale4 sale4Scripts;
    private Sale5 sale5Scripts;
    private Sale6 sale6Scripts;
    private Sale7 sale7Scripts;
    private Sale8 sale8Scripts;
    private Sale9 sale9Scripts;
    private Sale10 sale10Scripts;
    public SpriteRenderer bgRender;
    public double[] priceUnlock;
    public touchButton btnThungRac;
    public ParticleSystem phaogiay;

    /// <summary>
    /// Setting the global profit multiplier makes each ProductControl run GetProfit right after the
    /// stored value changes.
    /// </summary>
    public float ScaleAllProfit
    {
        get
        {
            return listGroundData.scaleAllProfit;
        }
        set
        {
            listGroundData.scaleAllProfit = value;
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetProfit();
            }
        }
    }

    /// <summary>
    /// Setting the shared time cut makes each ProductControl rerun GetCoolDown against the new
    /// value.
    /// </summary>
    public float CutAllTime
    {
        get
        {
            return listGroundData.cutAllTime;
        }
        set
        {
            listGroundData.cutAllTime = value;
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetCoolDown();
            }
        }
    }

    public Color gray = new Color32(143, 143, 143, 255);

    /// <summary>
    /// Spendable coins. The setter stores the value, redraws both coin labels, refreshes product
    /// locks, updates the box badge, feeds tutorial quests and then calls CheckUpgrade, in that
    /// order.
    /// </summary>
    public double Profit
    {
        get
        {
            return listGroundData.profit;
        }

        set
        {
            listGroundData.profit = value;
            uIControl.ProfitTxt.text = GetTextUnit(value);
            uIControl.ProfitinShopTxt.text = GetTextUnit(value);
            // Product lock states are refreshed only in the normal view.
            if(stateGame == StateGame.normal)
            {
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].CheckLock();
                }
            }
           
            // From level 6 on, with no free boxes left, the badge works as a "!" hint. It hides
            // while Profit is under 10^19 * 3^countOpenBox and appears once Profit reaches that
            // value. Its text is written only at the moment it is switched on. Only CountFreeBox
            // is checked here, not CountGoldBox.
            if (CountFreeBox <= 0 && dataConfig.level >= 6)
            {
                if (Profit < Math.Pow(10, 19) * Math.Pow(3, Instance.dataConfig.countOpenBox))
                {
                    if (uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                    {
                        uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!uIControl.txtCountNotiBox.transform.parent.gameObject.activeSelf)
                    {
                        uIControl.txtCountNotiBox.transform.parent.gameObject.SetActive(true);
                        uIControl.txtCountNotiBox.text = "!";
                    }
                }
            }

            // Tutorial checks are skipped while the offline panel is active. Otherwise quests 0,
            // 3, 4 and 10 pass the new profit to checkTutorial2, and any other quest index does
            // nothing here.
            if (!getOffline.gameObject.activeSelf)
            {
                switch (dataConfig.questTutorial.indexQuest)
                {
                    case 0:
                        checkTutorial2(value);
                        break;
                    case 3:
                        checkTutorial2(value);
                        break;
                    case 4:
                        checkTutorial2(value);
                        break;
                    case 10:
                        checkTutorial2(value);
                        break;
                }
            }
        
            CheckUpgrade();

        }
    }

    /// <summary>
    /// Running coin total kept in listGroundData. The setter only stores it and updates no UI.
    /// </summary>
    public double ProfitTotal
    {
        get
        {
            return listGroundData.profitTotal;
        }
        set
        {
            listGroundData.profitTotal = value;
        }
    }
    /// <summary>
    /// Gem balance. Writing it redraws both gem labels but leaves the gemPurchase, gemEran and
    /// gemSpend counters unchanged; those are set through their own properties below.
    /// </summary>
    public double Gem
    {
        get
        {
            return dataConfig.gem;
        }
        set
        {

            dataConfig.gem = value;

            uIControl.gemTxt.text = GetTextUnit(value);
            uIControl.geminShopTxt.text = GetTextUnit(value);
        }
    }

    /// <summary>
    /// CashPurchase, CashEarn and CashSpend each store straight into a dataConfig field without
    /// refreshing any UI.
    /// </summary>
    public double CashPurchase
    {
        get
        {
            return dataConfig.gemPurchase;
        }
        set
        {
            dataConfig.gemPurchase = value;

        }
    }

    public double CashEarn
    {
        get
        {
            return dataConfig.gemEran;
        }
        set
        {
            dataConfig.gemEran = value;
        }
    }

    public double CashSpend
    {
        get
        {
            return dataConfig.gemSpend;
        }
        set
        {

            dataConfig.gemSpend = value;
        }
    }

    /// <summary>
    /// Writing Seed redraws the seed labels and the combined power text, which is Seed times
    /// PowerSeedBonus. For example, 10 seeds with a bonus of 2 show GetTextUnit(20) + "%". It then
    /// has each product run GetProfit, redraws the per-second total and calls CheckUpgrade.
    /// </summary>
    public double Seed
    {
        get
        {
            return dataConfig.seed;
        }

        set
        {
            dataConfig.seed = value;

            uIControl.seedTxt.text = GetTextUnit(value);
            uIControl.seedinShopTxt.text = GetTextUnit(value);
            uIControl.powerSeedTxt.text = GetTextUnit(value * PowerSeedBonus) + "%";
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetProfit();
            }
            ShowProfitsPerSeconds();
            CheckUpgrade();
        }
    }


    /// <summary>
    /// The bonus label shows the raw value followed by "%", while the power label multiplies it by
    /// Seed. Products then recompute profit and the per-second total is redrawn. Unlike Seed, this
    /// setter does not call CheckUpgrade.
    /// </summary>
    public double PowerSeedBonus
    {
        get
        {
            return listGroundData.powerSeedBonus;
        }
        set
        {
            listGroundData.powerSeedBonus = value;
            uIControl.powerSeedBonusTxt.text = value.ToString() + "%";
            uIControl.powerSeedTxt.text = GetTextUnit(Seed * value) + "%";
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].GetProfit();
            }
            ShowProfitsPerSeconds();

        }
    }

    public GameObject shop;
    public GameObject btnSaleShop;
    public GameObject btnVipOfferShop;
    public GameObject btnRemoveAds;
    public FlyCam Drone;
    public GameObject rainObj;
    public GameObject coinFly;
    public GameObject expFly;
    public GameObject resetObjFly;
    public GameObject boxFly;
    public GameObject gemFly;
    public GameObject seedFly;
    public static bool isCloseOffline = false;

    private List<int> listIndexBox;
    public ChoseProductControl choseProductControl;
    public UIControl uIControl;
    public GetOffline getOffline;
    public ItemShopItem[] itemShopItems;
    public ItemShopItem[] itemShopNormal;
    public BaseLevelList[] listDataUpgradeGround;

    private bool firstTimeOn;

    public BaseItem baseItemAuto;
    public BaseItem baseItemCutAllTime;
    public BaseItem baseItemPowerSeed;
    public BaseItem baseItemSaleUpgrade;
    public BaseItem baseItemScaleAllProfit;
    public BaseItem[] baseItemScale1Profit;
    public BaseItem[] baseupgradeProfit;
    public BaseItem basePowerSeedSeed;
    public BaseItem baseSaleUpgradeSeed;
    public BaseItem baseScaleAllProfitsSeed;
    public BaseItem basex31Profits;
    public BaseItem[] baseItemGem;
    public BaseItem[] baseItemIap;
    public baseTutorial[] basetutorial;
    public BaseMission[] baseMission;
    public BaseDecoration[] baseDecoration;
    public TrailRenderer trailObj;

    public List<BoxFly> boxFlyList;
    public List<CoinFly> coinFlyList;
    public List<ExpFly> expFlyList;
    public List<GemFly> gemFlyList;
    public List<SeedFly> seedFlyList;
    public List<ResetObjControl> resetObjControls;

    private StructItemList checkUpgradeGold;
    private StructItemList checkUpgradeSeed;


    public double[] StartBootsQuality;
    public double baseBoots;
    public double speedBoots;

    /// <summary>
    /// Remaining booster times. A zero value marks a countdown as not running, and on resume the
    /// cloud, loa and air blocks are skipped when their value is zero.
    /// </summary>
    private TimeSpan timeCountRainBow;
    public TimeSpan timeCountThungRac;
    public TimeSpan timeSale;
    public TimeSpan timeCountLoa;
    public TimeSpan timeCountCloud;
    public TimeSpan timeCountAir;

    List<BaseProduct> listComon;
    List<BaseProduct> listUnComon;
    List<BaseProduct> listRare;
    List<BaseProduct> listLegendary;
    List<BaseProduct> listVip;

    public List<BaseProduct> listLock;
    public bool buyTrashInShop;
    public Animation animXe;
    private bool changeListProductZigg;
    public SpriteRenderer sprProfitXe;

    private int countProductUnlock;
    /// <summary>
    /// Setting the count also redraws the counter against a fixed 60, so 12 shows as "12/60".
    /// </summary>
    public int CountProductUnlock
    {
        get
        {
            return countProductUnlock;
        }
        set
        {
            countProductUnlock = value;
            uIControl.txtCountProductUnlock.text = value + "/60";
        }
    }

    public double totalProfitHigh;

    /// <summary>
    /// Booster multipliers, which are 1 when inactive. On resume, while a countdown still runs,
    /// they are taken from dataConfig (cloud, loa, air) or fixed at 3 (rainbow). They go back to 1
    /// once that countdown has expired.
    /// </summary>
    public double scaleCloud = 1;
    public double scaleRainbow = 1;
    public double scaleLoa = 1;
    public double scaleAir = 1;
    public AudioControl audioControl;
    public TimeSpan oneSeconds = new TimeSpan(0, 0, 1);

    private Action pendingConfirm;

    public StateGame stateGame;
    public StateUpgrade stateUpgrade;

    /// <summary>
    /// Sums GetProfitPerSeconds over every ProductControl and shows the result through GetTextUnit
    /// with "/s" appended. With an empty array, the label shows the formatted zero.
    /// </summary>
    public void ShowProfitsPerSeconds()
    {
        double total = 0;
        for (int i = 0; i < productControl.Length; i++)
        {
            total += (productControl[i].GetProfitPerSeconds());
        }
        uIControl.txtProfitsPerSeconds.text = GetTextUnit(total) + "/s";
    }

    /// <summary>
    /// A pause saves state and schedules reminders. An unpause rebuilds booster timers and offline
    /// earnings, then cancels reminders.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // lastTime is stamped from UnbiasedTime before serializing, so the resume branch can
            // measure time away from this moment. Each object is saved only if it exists, under
            // the keys "data" and "dataconfig".
            if (listGroundData != null)
            {
                listGroundData.lastTime = WriteTimestamp(UnbiasedTime.Instance.Now());
                PlayerPrefs.SetString("data", JsonUtility.ToJson(listGroundData));
            }

            if (dataConfig != null)
            {
                PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(dataConfig));
            }
            LogUserProPerties();

            // The cloud save through SaveGame runs only when the PlayerPrefs int "loginFB" is 1.
            if (PlayerPrefs.GetInt("loginFB") == 1)
            {
                SaveGame.Instance.SaveData();
              
            }

            // The daily reminder fires at 10:00 on the next calendar day, never today's 10:00.
            // Paused at 22:30, the delay is 11h30m; paused at 09:00, it is 25h.
            DateTime tomorrow = UnbiasedTime.Instance.Now().AddDays(1.0);
            DateTime dt = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 10, 0, 0);
            CallNoti(dt.Subtract(UnbiasedTime.Instance.Now()), "New day has come, come and get your Reward for bigger Prize", "dailyBonus");
            // The other three reminders use fixed delays of 8, 24 and 48 hours from the pause.
            // Each has its own key so it can be cancelled separately on resume.
            CallNoti(new TimeSpan(8, 0, 0), "Your Bud Farm is missing you,comback and say \"Hi\"", "8tieng");
            CallNoti(new TimeSpan(24, 0, 0), "Your Bud farm has full of Coins, come and collect all of it", "24tieng");
            CallNoti(new TimeSpan(48, 0, 0), "Someting happen with your Bud farm? They need you help!!!", "48tieng");
            uIControl.animNVTut.Play("idle", 0, 0);
        }
        else
        {
            // The first unpause only sets firstTimeOn. The timer refresh and offline reward run
            // from the second unpause on.
            if (!firstTimeOn)
            {
                firstTimeOn = true;
            }
            else
            {
                if (!ShowAds)
                {

                    // Runs only if a cloud end time was saved and its countdown was still running.
                    // The coroutine is stopped by name before being restarted by the same name, so
                    // only one instance counts down.
                    if (dataConfig.timeClound != string.Empty && timeCountCloud != TimeSpan.Zero)
                    {
                        StopCoroutine("CountDownCloud");
                        var timeClound = ReadTimestamp(dataConfig.timeClound).Subtract(UnbiasedTime.Instance.Now());
                        if (timeClound.TotalSeconds > 1)
                        {
                            timeCountCloud = timeClound;
                            uIControl.rainCountObj.SetActive(true);
                            uIControl.rainCountObjOnAsk.SetActive(true);
                            // A stored scale of 0 defaults to 2. The label reads x4 only for a
                            // scale of exactly 4, and x2 for any other value.
                            if (dataConfig.scaleCloud == 0)
                            {
                                dataConfig.scaleCloud = 2;
                            }
                            scaleCloud = dataConfig.scaleCloud;

                            if (dataConfig.scaleCloud != 4)
                            {
                                uIControl.rainCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
                            }
                            else
                            {
                                uIControl.rainCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
                            }
                            uIControl.txtBtnPump.gameObject.SetActive(false);
                            uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                            uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                            StartCoroutine("CountDownCloud");
                            maybom.active = true;
                            voiPhunNuoc.active = true;
                        }
                        else
                        {
                            // One second or less left counts as expired. The countdown is cleared,
                            // the timer labels are hidden, the pump button text returns, and
                            // scaleCloud drops to 1.
                            timeCountCloud = TimeSpan.Zero;
                            uIControl.rainCountObj.SetActive(false);
                            uIControl.rainCountObjOnAsk.SetActive(false);
                            uIControl.txtBtnPump.gameObject.SetActive(true);
                            scaleCloud = 1;
                            maybom.active = false;
                            voiPhunNuoc.active = false;
                        }
                    }

                    // Same pattern as the cloud block. With more than a second left, it resumes
                    // with the stored scale (0 defaults to 2). Otherwise it clears the countdown
                    // and resets scaleLoa to 1. loaTivi.loaBat follows which branch ran.
                    if (dataConfig.timeLoa != string.Empty && timeCountLoa != TimeSpan.Zero)
                    {
                        StopCoroutine("CountDownLoa");
                        var timeLoa = ReadTimestamp(dataConfig.timeLoa).Subtract(UnbiasedTime.Instance.Now());
                        if (timeLoa.TotalSeconds > 1)
                        {
                            timeCountLoa = timeLoa;
                            uIControl.loaCountObj.SetActive(true);
                            uIControl.loaCountObjAsk.SetActive(true);
                            uIControl.txtBtnTivi.gameObject.SetActive(false);
                            if (dataConfig.scaleLoa == 0)
                            {
                                dataConfig.scaleLoa = 2;
                            }
                            scaleLoa = dataConfig.scaleLoa;
                            uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                            if (dataConfig.scaleLoa != 4)
                            {
                                uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
                            }
                            else
                            {
                                uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
                            }
                            uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                            StartCoroutine("CountDownLoa");
                            loaTivi.loaBat = true;
                        }
                        else
                        {
                            timeCountLoa = TimeSpan.Zero;
                            uIControl.loaCountObj.SetActive(false);
                            uIControl.loaCountObjAsk.SetActive(false);
                            uIControl.txtBtnTivi.gameObject.SetActive(true);
                            scaleLoa = 1;
                            loaTivi.loaBat = false;
                        }
                    }

                    // Air uses dataConfig.scaleExp, whose idle value is 1 rather than 0. A stored
                    // 1 is raised to 2 while the countdown runs, and the expired branch writes 1
                    // back.
                    if (dataConfig.timeAir != string.Empty && timeCountAir != TimeSpan.Zero)
                    {
                        StopCoroutine("CountDownAir");
                        var timeAir = ReadTimestamp(dataConfig.timeAir).Subtract(UnbiasedTime.Instance.Now());
                        if (timeAir.TotalSeconds > 1)
                        {
                            timeCountAir = timeAir;
                            uIControl.AirCountObj.SetActive(true);
                            uIControl.AirCountObjOnAsk.SetActive(true);
                            uIControl.txtBtnAir.gameObject.SetActive(false);
                            if (dataConfig.scaleExp == 1)
                            {
                                dataConfig.scaleExp = 2;
                            }
                            scaleAir = dataConfig.scaleExp;
                            uIControl.airTimeTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
                            uIControl.airTimeOnAskTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
                            StartCoroutine("CountDownAir");
                        }
                        else
                        {
                            timeCountAir = TimeSpan.Zero;
                            uIControl.AirCountObj.SetActive(false);
                            uIControl.AirCountObjOnAsk.SetActive(false);
                            uIControl.txtBtnAir.gameObject.SetActive(true);
                            dataConfig.scaleExp = 1;
                            scaleAir = 1;
                            dieuhoa.active = false;
                        }
                    }

                    // Rainbow is checked whenever an end time is stored, even if its countdown was
                    // zero, and it always uses a fixed multiplier of 3.
                    if (dataConfig.timeRainBow != string.Empty)
                    {
                        StopCoroutine("CountDownRainBow");
                        var timeRainbow = ReadTimestamp(dataConfig.timeRainBow).Subtract(UnbiasedTime.Instance.Now());
                        if (timeRainbow.TotalSeconds > 1)
                        {
                            timeCountRainBow = timeRainbow;
                            uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" + timeCountRainBow.Minutes.ToString("00") + ":" + timeCountRainBow.Seconds.ToString("00");
                            StartCoroutine("CountDownRainBow");
                            if (!uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                            {
                                uIControl.txtTimeRainBow.gameObject.SetActive(true);
                            }
                            scaleRainbow = 3;
                            rainbowObj.SetActive(true);
                        }
                        else
                        {
                            timeCountRainBow = TimeSpan.Zero;
                            uIControl.txtTimeRainBow.gameObject.SetActive(false);
                            if (uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                            {
                                uIControl.txtTimeRainBow.gameObject.SetActive(false);
                            }
                            scaleRainbow = 1;
                            rainbowObj.SetActive(false);
                        }
                    }

                    // While time remains, the selected bin plays "Idle ko rac" and its countdown
                    // resumes. Once expired, it plays "Idle" and the timer label hides. Both paths
                    // set the animator int "type" to 1.
                    if (dataConfig.timeThungRac != string.Empty)
                    {
                        StopCoroutine("CountDownThungRac");
                        var timeThungRac = ReadTimestamp(dataConfig.timeThungRac).Subtract(UnbiasedTime.Instance.Now());
                        if (timeThungRac.TotalSeconds > 1)
                        {
                            timeCountThungRac = timeThungRac;
                            uIControl.timeThungRactxt.gameObject.SetActive(true);

                            ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle ko rac");
                            ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
                            Debug.Log(1);

                            uIControl.timeThungRactxt.text = timeCountThungRac.Hours.ToString("00") + ":" + timeCountThungRac.Minutes.ToString("00") + ":" + timeCountThungRac.Seconds.ToString("00");
                            StartCoroutine("CountDownThungRac");
                        }
                        else
                        {
                            timeCountThungRac = TimeSpan.Zero;
                            uIControl.timeThungRactxt.gameObject.SetActive(false);

                            ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle");
                            ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
                            Debug.Log(2);
                        }
                    }

                    // Offline seconds: under 60 seconds away gives 0, more than 8 hours is capped
                    // at 28800, and anything between is used as is. For example, 3 hours away
                    // gives 10800 and 10 hours gives 28800. An empty lastTime also gives 0.
                    double secs = 0;
                    if (listGroundData.lastTime != string.Empty)
                    {
                        var timeAway = UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(listGroundData.lastTime));
                        if (timeAway.TotalSeconds < 60)
                        {
                            secs = 0;
                        }
                        else if (timeAway.TotalHours > 8)
                        {
                            secs = 8 * 60 * 60;
                        }
                        else
                        {
                            secs = timeAway.TotalSeconds;
                        }
                    }

                    if (secs > 0)
                    {
                        // The offline panel is skipped while the game is in the reset or high
                        // state. When the upgrade view is open, UpGradeButton is called first so
                        // that xpanelSub runs from the normal view.
                        if (stateGame != StateGame.reset && stateGame != StateGame.high)
                        {
                            if (stateGame == StateGame.upgrade)
                            {
                                UpGradeButton();
                            }
                            xpanelSub();

                        }
                    }
                }
                else
                {

                    ShowAds = false;
                }

            }


            // Reminder cancellation runs on every unpause, including the first one and those
            // skipped by ShowAds. It cancels each key whose PlayerPrefs int is non-zero.
            if (PlayerPrefs.GetInt("dailyBonus") != 0)
            {
                CancelNoti("dailyBonus");
            }

            if (PlayerPrefs.GetInt("8tieng") != 0)
            {
                CancelNoti("8tieng");
            }

            if (PlayerPrefs.GetInt("24tieng") != 0)
            {
                CancelNoti("24tieng");
            }

            if (PlayerPrefs.GetInt("48tieng") != 0)
            {
                CancelNoti("48tieng");
            }
        }
    }


    /// <summary>
    /// Performs the same save and reminder scheduling as a pause, except the cloud save runs before
    /// LogUserProPerties and the tutorial animation is not reset.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (listGroundData != null)
        {
            listGroundData.lastTime = WriteTimestamp(UnbiasedTime.Instance.Now());
            PlayerPrefs.SetString("data", JsonUtility.ToJson(listGroundData));
        }
        if (dataConfig != null)
        {
            PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(dataConfig));
        }

        if (PlayerPrefs.GetInt("loginFB") == 1)
        {
            SaveGame.Instance.SaveData();
           
        }

        LogUserProPerties();
        DateTime tomorrow = UnbiasedTime.Instance.Now().AddDays(1.0);
        DateTime dt = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 10, 0, 0);
        CallNoti(dt.Subtract(UnbiasedTime.Instance.Now()), "New day has come, come and get your Reward for bigger Prize", "dailyBonus");
        CallNoti(new TimeSpan(8, 0, 0), "Your Bud Farm is missing you,comback and say \"Hi\"", "8tieng");
        CallNoti(new TimeSpan(24, 0, 0), "Your Bud farm has full of Coins, come and collect all of it", "24tieng");
        CallNoti(new TimeSpan(48, 0, 0), "Someting happen with your Bud farm? They need you help!!!", "48tieng");

    }

    /// <summary>
    /// Shows the reset button and the car when any ProductControl from index 5 upward has a
    /// baseProduct; the first five slots never count. The scan stops at the first match. Oto(0)
    /// plays only when the button switches from hidden to shown. With no match, both are hidden.
    /// </summary>
    public void CheckactiveReset()
    {
        for (int i = 5; i < productControl.Length; i++)
        {
            if (productControl[i].baseProduct != null)
            {
                if (!uIControl.btnResetObj.activeSelf)
                {
                    uIControl.btnResetObj.SetActive(true);
                    animXe.gameObject.SetActive(true);
                    audioControl.Oto(0);
                }
                return;
            }
        }
        uIControl.btnResetObj.SetActive(false);
        animXe.gameObject.SetActive(false);
    }

}
