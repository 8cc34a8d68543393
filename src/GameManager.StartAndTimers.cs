/*
 * Restores the farm when the scene starts: it measures time away from the stored last-save stamp,
 * resumes each timed boost from its stored end timestamp, lays out every ground and decoration,
 * and pays offline earnings or plays the harvest-reset sequence. Start runs this setup once, and
 * each live boost then hands off to a countdown coroutine. Each countdown ticks one second,
 * refreshes its labels and starts a fresh copy of itself by name until time runs out, then puts
 * its multiplier back to 1. Update handles the pointer trail, the Escape exit panel and the
 * trash-bin button every frame. The rest are lookup and formatting helpers used from here and
 * elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;
public partial class GameManager : MonoBehaviour
{
    void Start()
    {
        // Stays 0 when no last-save stamp exists, so a first launch pays no offline earnings.
        double timeBreak = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        #region Init
        // Both members are written back with their own values, so nothing changes except whatever
        // their setters do.
        Seed = Seed;
        PowerSeedBonus = PowerSeedBonus;
        #endregion
        #region Check PlAYER NAME

        // An empty string is shown when no name has been saved yet.
        uIControl.txtNameStoner.text = PlayerPrefs.GetString("UserName", string.Empty);

        StartCoroutine(DisplayAva(uIControl.ImgAvaStoner));
        StartCoroutine(DisplayAva(uIControl.ImgAvaStats));
        #endregion
        if (listGroundData.lastTime != string.Empty)
        {
            // Time away is measured with UnbiasedTime rather than the device clock, and it is
            // clamped below: under 6 seconds counts as 0, over 8 hours is capped at 28800 seconds,
            // and anything between is used as is. For example, 3 hours away gives 10800 seconds.
            var timeAway = UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(listGroundData.lastTime));
            if (timeAway.TotalSeconds < 6)
            {
                timeBreak = 0;
            }
            else if (timeAway.TotalHours > 8)
            {
                timeBreak = 8 * 3600;
            }
            else
            {
                timeBreak = timeAway.TotalSeconds;
            }
        }

        #region Counting time cloud

        // Each boost below follows the same rule. The stored value is the boost's end time, so
        // remaining = end − now. Over 1 second resumes the boost and its countdown, and anything
        // else clears it. When the stored string is empty, Start leaves that boost's state
        // untouched.
        if (dataConfig.timeClound != string.Empty)
        {
            var timeCloud = ReadTimestamp(dataConfig.timeClound).Subtract(UnbiasedTime.Instance.Now());
            if (timeCloud.TotalSeconds > 1)
            {
                timeCountCloud = timeCloud;
                uIControl.rainCountObj.SetActive(true);
                uIControl.rainCountObjOnAsk.SetActive(true);
                // A stored scale of 0 is promoted to 2. The badge reads "x4" only for a scale of
                // exactly 4 and "x2" for any other value.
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
                // TimeSpan.Hours is only the hours part (0–23), so any whole days left are not
                // shown in the text.
                uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
                StartCoroutine(nameof(CountDownCloud));
                maybom.active = true;
                voiPhunNuoc.active = true;
            }
            else
            {
                timeCountCloud = new TimeSpan();
                uIControl.rainCountObj.SetActive(false);
                uIControl.rainCountObjOnAsk.SetActive(false);
                uIControl.txtBtnPump.gameObject.SetActive(true);
                maybom.active = false;
                scaleCloud = 1;
                voiPhunNuoc.active = false;
            }
        }
        #endregion

        #region Init Speaker

        // Speaker boost: same pattern as the cloud, with loaTivi.loaBat mirroring whether the
        // boost is running.
        if (dataConfig.timeLoa != string.Empty)
        {
            var timeLoa = ReadTimestamp(dataConfig.timeLoa).Subtract(UnbiasedTime.Instance.Now());
            if (timeLoa.TotalSeconds > 1)
            {
                timeCountLoa = timeLoa;
                uIControl.loaCountObj.SetActive(true);
                uIControl.loaCountObjAsk.SetActive(true);
                if (dataConfig.scaleLoa == 0)
                {
                    dataConfig.scaleLoa = 2;
                }
                scaleLoa = dataConfig.scaleLoa;
                loaTivi.loaBat = true;
                if (dataConfig.scaleLoa != 4)
                {
                    uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
                }
                else
                {
                    uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
                }
                uIControl.txtBtnTivi.gameObject.SetActive(false);
                uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
                StartCoroutine(nameof(CountDownLoa));
            }
            else
            {
                timeCountLoa = new TimeSpan();
                uIControl.loaCountObj.SetActive(false);
                uIControl.loaCountObjAsk.SetActive(false);
                uIControl.txtBtnTivi.gameObject.SetActive(true);
                loaTivi.loaBat = false;
                scaleLoa = 1;
            }
        }
        #endregion

        #region Init Air
        if (dataConfig.timeAir != string.Empty)
        {
            var timeAir = ReadTimestamp(dataConfig.timeAir).Subtract(UnbiasedTime.Instance.Now());
            // Logs only the seconds part of the remaining time, not the total.
            Debug.Log(timeAir.Seconds);
            if (timeAir.TotalSeconds > 1)
            {
                timeCountAir = timeAir;
                uIControl.AirCountObj.SetActive(true);
                uIControl.AirCountObjOnAsk.SetActive(true);
                uIControl.txtBtnAir.gameObject.SetActive(false);
                // For the air boost the stored multiplier is scaleExp, and a stored 1 is raised to
                // 2 while the boost runs. On expiry the stored value is written back to 1 as well
                // as scaleAir.
                if (dataConfig.scaleExp == 1)
                {
                    dataConfig.scaleExp = 2;
                }
                scaleAir = dataConfig.scaleExp;
                uIControl.airTimeTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
                uIControl.airTimeOnAskTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
                StartCoroutine(nameof(CountDownAir));
            }
            else
            {
                timeCountAir = new TimeSpan();
                uIControl.AirCountObj.SetActive(false);
                uIControl.AirCountObjOnAsk.SetActive(false);
                uIControl.txtBtnAir.gameObject.SetActive(true);
                dataConfig.scaleExp = 1;
                scaleAir = 1;
            }
        }
        #endregion

        #region Init Rainbow

        // Init RainBow    
        if (dataConfig.timeRainBow != string.Empty)
        {
            var timeRainbow = ReadTimestamp(dataConfig.timeRainBow).Subtract(UnbiasedTime.Instance.Now());
            if (timeRainbow.TotalSeconds > 1)
            {
                timeCountRainBow = timeRainbow;
                uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" + timeCountRainBow.Minutes.ToString("00") + ":" + timeCountRainBow.Seconds.ToString("00");
                StartCoroutine(nameof(CountDownRainBow));
                // Active RainBow UIControl
                if (!uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                {
                    uIControl.txtTimeRainBow.gameObject.SetActive(true);
                }
                // The rainbow multiplier is always 3 while it runs, as ShowRainBow sets it. There
                // is no stored scale for it.
                scaleRainbow = 3;
                rainbowObj.SetActive(true);
            }
            else
            {
                timeCountRainBow = new TimeSpan();
                if (uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
                {
                    uIControl.txtTimeRainBow.gameObject.SetActive(false);
                }
                uIControl.txtTimeRainBow.gameObject.SetActive(false);
                scaleRainbow = 1;
                rainbowObj.SetActive(false);
            }
        }
        #endregion
        #region InitThungRac
        if (dataConfig.timeThungRac != string.Empty)
        {
            // The bin cooldown has no multiplier. The bin shown is chosen by the PlayerPrefs
            // "trash" index, which GetInt reads as 0 when the key is missing.
            var timeThungRac = ReadTimestamp(dataConfig.timeThungRac).Subtract(UnbiasedTime.Instance.Now());
            if (timeThungRac.TotalSeconds > 1)
            {
                timeCountThungRac = timeThungRac;
                uIControl.timeThungRactxt.gameObject.SetActive(true);

                ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle ko rac");
                ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
                uIControl.timeThungRactxt.text = timeCountThungRac.Hours.ToString("00") + ":" + timeCountThungRac.Minutes.ToString("00") + ":" + timeCountThungRac.Seconds.ToString("00");
                StartCoroutine(nameof(CountDownThungRac));
            }
            else
            {
                timeCountThungRac = new TimeSpan();
                uIControl.timeThungRactxt.gameObject.SetActive(false);

                ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Idle");
                ThungRac[PlayerPrefs.GetInt("trash")].anim.SetInteger("type", 1);
            }
        }
        #endregion
        // VIP members get the rainbow subscription effect and fresh cooldowns on every ground. A
        // car7 decoration found in state 4 is moved to state 1 and turns on x2Seed.
        if (dataConfig.buyVipMember)
        {
            ShowRainBowSub();
            for (int a = 0; a < productControl.Length; a++)
            {
                productControl[a].GetCoolDown();
            }
            ShowProfitsPerSeconds();
            if (GetDataDecoration("car7").unlockDecoration == 4)
            {
                GetDataDecoration("car7").unlockDecoration = 1;
                dataConfig.x2Seed = true;
            }
        }
        StartCoroutine(nameof(CountTimeOnline));

        // Normal launch. Each ground with a product level above 0 is rebuilt from its stored
        // product id and credited with the clamped time away times xOfflineProfit. The returned
        // amounts are summed into offlineTime. Empty grounds are initialised by index only.
        if (isReset == false)
        {
            double offlineTime = 0;
            for (int a = 0; a < listGroundData.data.Count; a++)
            {
                if (listGroundData.data[a].levelProduct > 0)
                {
                    offlineTime += productControl[a].Init(listGroundData.data[a].idProduct, timeBreak * dataConfig.xOfflineProfit);
                }
                else
                {
                    productControl[a].Init(a);
                }

                productControl[a].transform.position = positionGround[a].position;
            }

            // Any offline income hides gameplay and opens the offline popup. It also adds to both
            // offline totals and counts one more game open. checkLevel runs here only if the popup
            // did not stay open.
            if (offlineTime > 0)
            {
                uIControl.gameplayObj.SetActive(false);
                uIControl.obj.SetActive(false);
                CloseAllPopUp();
                getOffline.Init(offlineTime);
                dataConfig.timeOffline += offlineTime;
                listGroundData.timeOffline += offlineTime;
                dataConfig.countStartTime++;
                listGroundData.timeOpen++;
                LogEventOpenGame();
                if (!getOffline.gameObject.activeSelf)
                {
                    checkLevel();
                }
            }
            else
            {
                // The && short-circuits, so CallSale(true) is only tried above level 6. The
                // offline popup is closed directly only when no sale was shown and the popup is
                // not active.
                if (dataConfig.level > 6 && (!CallSale(true) && !getOffline.gameObject.activeSelf))
                {
                    CloseGetOffLine();
                }
            }
        }
        else
        {
            // After a harvest reset every ground starts empty, and the reset banner animates the
            // seed bonus through MoveCountHarvest.
            phaogiay.Play();
            for (int a = 0; a < listGroundData.data.Count; a++)
            {
                productControl[a].Init(a);
                productControl[a].transform.position = positionGround[a].position;
            }
            uIControl.endHarvest.gameObject.SetActive(true);
            uIControl.txtCountHarvest.text = "Harvest Season #" + dataConfig.countReset;
            uIControl.txtScaleHarvest.text = "0%";

            uIControl.gameplayObj.SetActive(true);

            StartCoroutine(nameof(MoveCountHarvest));
        }
        // Both cached upgrade checks are cleared before CheckUpgrade, so it recomputes them from
        // current data.
        checkUpgradeSeed = null;
        checkUpgradeGold = null;
        CheckUpgrade();
        
        // Counts unlocked products. Ordinary products count from index 1. Golden ids and quality-4
        // products count only from index 2, so a golden product at index 1 is not counted.
        countProductUnlock = 0;
        for (int a = 0; a < dataConfig.dataZiggProducts.Count; a++)
        {
            if (dataConfig.dataZiggProducts[a].index >= 1)
            {
                if (dataConfig.dataZiggProducts[a].idProduct.Contains("golden")
                    || GetBaseProduct(dataConfig.dataZiggProducts[a].idProduct).qualityItem == 4)
                {
                    if (dataConfig.dataZiggProducts[a].index > 1)
                    {
                        CountProductUnlock++;
                    }
                }
                else
                {
                    CountProductUnlock++;

                }
            }
        }

        // Profit is loaded from the save, and the other members are written back with their own
        // values so their setters run with the restored data.
        Profit = listGroundData.profit;
        ProfitTotal = ProfitTotal;
        CountProductUnlock = CountProductUnlock;
        Gem = Gem;
        CountFreeBox = CountFreeBox;
        CountGoldBox = CountGoldBox;

        Instance.ShowProfitsPerSeconds();
        audioControl.ChangeMusic(PlayerPrefs.GetFloat("mussic", 1));
        audioControl.ChangeSound(PlayerPrefs.GetFloat("sound", 1));

        // The fly-effect lists start empty on every launch.
        listIndexBox = new List<int>();
        boxFlyList = new List<BoxFly>();
        coinFlyList = new List<CoinFly>();
        expFlyList = new List<ExpFly>();
        gemFlyList = new List<GemFly>();
        seedFlyList = new List<SeedFly>();
        resetObjControls = new List<ResetObjControl>();
        audioControl.OpenBgGame();
        audioControl.OpenBgStart();
        CheckRedDaily();
        // Fills the level bar with exp / (40 × (2 × level − 1)). For example, level 3 needs 40 × 5
        // = 200, so 50 exp shows 0.25.
        uIControl.expControl.Change(dataConfig.level, (float)(dataConfig.exp / (40 * ((2 * dataConfig.level - 1)))));
        CheckactiveReset();
        // The mission button appears once the opened-ground index reaches 6.
        if (dataConfig.indexOpenLastGround >= 6)
        {
            uIControl.btnMissionObj.SetActive(true);
        }
        else
        {
            uIControl.btnMissionObj.SetActive(false);
        }
        CheckDailyMission();

        // Each pending notification whose PlayerPrefs flag is non-zero is cancelled now that the
        // game is open.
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

        // Makes sure the bin index exists before the decoration checks below read or overwrite it.
        if (!PlayerPrefs.HasKey("trash"))
        {
            PlayerPrefs.SetInt("trash", 0);
        }
        int countDecoration = 0;
        int countPet = 0;
        // From level 5, the bin in use (state 2) is picked by priority: trash2 → index 1, then
        // trash3 → index 2, then trash1 → index 0. Lower-priority bins also in state 2 are set
        // back to state 1, so only one stays in use. The chosen bin object is then shown.
        if (dataConfig.level >= 5)
        {
            if (GetDataDecoration("trash2").unlockDecoration == 2)
            {
                if (GetDataDecoration("trash3").unlockDecoration == 2)
                {
                    GetDataDecoration("trash3").unlockDecoration = 1;
                }
                if (GetDataDecoration("trash1").unlockDecoration == 2)
                {
                    GetDataDecoration("trash1").unlockDecoration = 1;
                }
                PlayerPrefs.SetInt("trash", 1);
            }
            else if (GetDataDecoration("trash3").unlockDecoration == 2)
            {
                PlayerPrefs.SetInt("trash", 2);
                if (GetDataDecoration("trash1").unlockDecoration == 2)
                {
                    GetDataDecoration("trash1").unlockDecoration = 1;
                }
            }
            else if (GetDataDecoration("trash1").unlockDecoration == 2)
            {
                PlayerPrefs.SetInt("trash", 0);
            }
            ThungRac[PlayerPrefs.GetInt("trash")].gameObject.SetActive(true);
        }
        // Decoration objects are matched to saved data by GameObject name. State 2 shows the
        // object, hides the tuong wall for any wall decoration, and sets x2Seed for car2 or car7.
        // Every other state hides it. den2, pump2 and dieuhoa2 in state 0 are moved to state 3.
        for (int a = 0; a < listGameObjectDecoration.Length; a++)
        {
            ListDecoration dataDecoration = GetDataDecoration(listGameObjectDecoration[a].name);
            if (dataDecoration.unlockDecoration == 2)
            {
                listGameObjectDecoration[a].SetActive(true);
                if (dataDecoration.id.Contains("tuong"))
                {
                    tuong.SetActive(false);
                }
                if (dataDecoration.id == "car2" || dataDecoration.id == "car7")
                {
                    dataConfig.x2Seed = true;
                }
            }
            else
            {
                if (dataDecoration.unlockDecoration == 0 && dataDecoration.id == "den2")
                {
                    dataDecoration.unlockDecoration = 3;
                }
                if (dataDecoration.unlockDecoration == 0 && dataDecoration.id == "pump2")
                {
                    dataDecoration.unlockDecoration = 3;
                }
                if (dataDecoration.unlockDecoration == 0 && dataDecoration.id == "dieuhoa2")
                {
                    dataDecoration.unlockDecoration = 3;
                }

                listGameObjectDecoration[a].SetActive(false);
            }
            // The four pets are counted only while Buy3Pet is false. Every other decoration counts
            // toward countDecoration when it is owned or in use.
            if ((dataDecoration.id == "cat" || dataDecoration.id == "dog" || dataDecoration.id == "chicken" || dataDecoration.id == "vet"))
            {
                if (!dataConfig.Buy3Pet)
                {
                    if (dataDecoration.unlockDecoration == 1 || dataDecoration.unlockDecoration == 2)
                    {
                        countPet++;
                    }
                }
            }
            else
            {
                if (dataDecoration.unlockDecoration == 2 || dataDecoration.unlockDecoration == 1)
                {
                    countDecoration++;
                }
            }
        }
        // Each milestone flag is set and logged just once, because the check skips it when the
        // flag is already true.
        if (countPet >= 3)
        {
            if (!dataConfig.Buy3Pet)
            {
                dataConfig.Buy3Pet = true;
                LogEventBuy3pet();
            }
        }
        if (countDecoration >= 14)
        {
            if (!dataConfig.Buy5Decoration)
            {
                dataConfig.Buy5Decoration = true;
                LogEventBuy5Decoration();
            }
        }
        checkLevel();
        ShowActionButtons();
        // The VIP offer button shows from level 5 while any one of the five purchases is still
        // missing.
        if (!dataConfig.buyAllCommon || !dataConfig.buyAllvip || !dataConfig.buyAllUncommon || !dataConfig.buyGolden || !(dataConfig.buyGoldMember))
        {
            if (dataConfig.level >= 5)
            {
                uIControl.vipOfferbtn.SetActive(true);
            }
        }

        if (dataConfig.level >= 5)
        {
            // The sale window is 2 hours from the stored start, or a full 2 hours when no start is
            // stored. For example, a sale stored 30 minutes ago leaves 1.5 hours, and one stored
            // more than 2 hours ago gives a negative span.
            if (dataConfig.timeShowSale == string.Empty)
            {
                timeSale = UnbiasedTime.Instance.Now().Add(new TimeSpan(2, 0, 0)).Subtract(UnbiasedTime.Instance.Now());
                uIControl.saleBt.gameObject.SetActive(true);
            }
            else
            {
                timeSale = ReadTimestamp(dataConfig.timeShowSale).Add(new TimeSpan(2, 0, 0)).Subtract(UnbiasedTime.Instance.Now());
                uIControl.saleBt.gameObject.SetActive(true);
            }
            if (dataConfig.buyVipMember)
            {
                panelSub2.SetActive(false);
                uIControl.khungAvaVip.SetActive(true);
                uIControl.khungAvaVipStats.SetActive(true);
            }
            else
            {
                panelSub2.SetActive(true);
            }
        }
        // The ranking button unlocks at level 30.
        if (dataConfig.level >= 30)
        {
            uIControl.btnRank.SetActive(true);
        }
    }
    void hidehandMoveObj()
    {
        uIControl.handMoveObj.SetActive(false);
    }
    public void outAnimtut()
    {
        // Plays from layer 0 at normalized time 0, so the clip restarts even if it is already
        // playing.
        uIControl.animNVTut.Play("out", 0, 0);
    }
    void out2Animtut()
    {
        uIControl.animNVTut.Play("out2", 0, 0);
    }
    /// <summary>
    /// Marks the offline popup as dismissed after the level check has run.
    /// </summary>
    public void CloseGetOffLine()
    {
        checkLevel();
        isCloseOffline = true;
    }
    /// <summary>
    /// Leaves the harvest banner. An offline multiplier of 2, 3 or 5 turns on the matching
    /// decoration at index 27, 28 or 29, and other values show none of them.
    /// </summary>
    public void OutEndHarvest()
    {
        phaogiay.Stop();
        uIControl.endHarvest.Play("popuoout");
        uIControl.gameplayObj.SetActive(true);
        uIControl.obj.SetActive(true);

        if (dataConfig.xOfflineProfit == 2)
        {
            listGameObjectDecoration[27].SetActive(true);
        }
        else if (dataConfig.xOfflineProfit == 3)
        {
            listGameObjectDecoration[28].SetActive(true);
        }
        else if (dataConfig.xOfflineProfit == 5)
        {
            listGameObjectDecoration[29].SetActive(true);
        }
    }
    /// <summary>
    /// Counts the banner up over 60 fixed-update steps, each adding Seed × 2 / 60. For example,
    /// Seed 300 adds 10 per step and ends at 600%. The last line writes Seed × 2 directly, so the
    /// banner ends on that figure whatever the stepwise sum reached.
    /// </summary>
    IEnumerator MoveCountHarvest()
    {
        uIControl.txtScaleHarvest.text = "0%";
        yield return new WaitForSeconds(0.6f);
        double harvestBonus = 0;
        for (int i = 0; i < 60; i++)
        {
            yield return new WaitForFixedUpdate();
            harvestBonus += Seed * 2 / 60;
            uIControl.txtScaleHarvest.text = GetTextUnit(harvestBonus) + "%";
            // Called on every step, it runs InitSeed against the banner's third child.
            InitSeed(uIControl.txtScaleHarvest.transform.parent.GetChild(2));
        }
        uIControl.txtScaleHarvest.text = GetTextUnit(Seed * 2) + "%";

        yield return new WaitForSeconds(0.2f);
        OutEndHarvest();
    }

    private void Update()
    {
        // The trail follows the pointer in world space with z set to 0. It is cleared on each new
        // press so it does not streak from the previous release point.
        trailObj.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        trailObj.transform.position = new Vector3(trailObj.transform.position.x, trailObj.transform.position.y, 0);
        if (Input.GetMouseButtonDown(0))
        {
            trailObj.gameObject.SetActive(true);
            trailObj.Clear();
        }
        if (Input.GetMouseButtonUp(0))
        {
            trailObj.gameObject.SetActive(false);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the exit panel only when no other panel reported by
            // checkGameObjectActive is open.
            if (!uIControl.panelExitGame.activeInHierarchy && !uIControl.checkGameObjectActive())
            {
                uIControl.panelExitGame.SetActive(true);
            }
        }
        // Holding or pressing the bin button calls holdThungRac every frame, and releasing it
        // calls clickUpThungRac. Both happen only while the game is in the normal state.
        if (btnThungRac.CurrentState == touchButton.ButtonState.Held || btnThungRac.CurrentState == touchButton.ButtonState.PressedDown)
        {
            if (stateGame == StateGame.normal)
            {
                holdThungRac();
            }
        }
        if (btnThungRac.CurrentState == touchButton.ButtonState.Released)
        {
            if (stateGame == StateGame.normal)
            {
                clickUpThungRac();
            }
        }
    }
    #region Redefine
    /// <summary>
    /// Each call uses up one of countRes and adds one to deCountRes. Once countRes reaches 0 or
    /// less, the market confirmation opens showing the GetSeedReset amount.
    /// </summary>
    public void ThungCallBack()
    {

        countRes--;
        deCountRes++;
        if (countRes <= 0)
        {
            uIControl.confirmMarketObj.SetActive(true);
            uIControl.txtConfirmToMarket.text = GetTextUnit(GetSeedReset());
            audioControl.Discover(0);
        }
    }
    public void ConfirmMarket()
    {
        uIControl.confirmMarketObj.SetActive(false);
        audioControl.Oto(1);
        audioControl.OpenButtonNormal();
        animXe.Play("xeout");

    }
    /// <summary>
    /// Returns from the market. Every ground goes back to the normal state: grounds with an
    /// animator replay "Appear" and reset, and the rest recheck their lock.
    /// </summary>
    public void OutMarket()
    {
        uIControl.confirmMarketObj.SetActive(false);
        uIControl.obj.SetActive(true);
        uIControl.gameplayObj.SetActive(true);
        sprProfitXe.sprite = null;
        for (int a = 0; a < productControl.Length; a++)
        {
            stateGame = StateGame.normal;
            if (productControl[a].groundSpr.animator != null)
            {
                productControl[a].groundSpr.animator.Play("Appear");
                productControl[a].changeToNormal();
            }
            else
            {
                productControl[a].CheckLock();
            }
        }
    }
    #endregion
    /// <summary>
    /// Each tick waits one second, subtracts oneSeconds and starts a new copy of itself by name, so
    /// only one link of the chain is pending at a time. The tick only changes timeCountCloud, and
    /// Start recomputes the remaining time from the stored end time on the next launch. When time
    /// runs out, every ground recomputes its profit at scale 1 and the profit rate display
    /// refreshes.
    /// </summary>
    IEnumerator CountDownCloud()
    {
        yield return new WaitForSeconds(1);
        timeCountCloud = timeCountCloud.Subtract(oneSeconds);
        if (timeCountCloud.TotalSeconds <= 0)
        {
            timeCountCloud = new TimeSpan();
            uIControl.rainCountObj.SetActive(false);
            uIControl.rainCountObjOnAsk.SetActive(false);
            uIControl.txtBtnPump.gameObject.SetActive(true);
            scaleCloud = 1;
            voiPhunNuoc.active = false;
            for (int a = 0; a < productControl.Length; a++)
            {
                productControl[a].GetProfit();
            }
            ShowProfitsPerSeconds();
        }
        else
        {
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
            voiPhunNuoc.active = true;
            maybom.active = true;
            StartCoroutine(nameof(CountDownCloud));
        }
    }
    /// <summary>
    /// Air countdown: the same one-second chain. On expiry it sets both the stored scaleExp and
    /// scaleAir back to 1 and turns the air-conditioner object off. Profits are not recomputed
    /// here.
    /// </summary>
    IEnumerator CountDownAir()
    {
        yield return new WaitForSeconds(1);
        timeCountAir = timeCountAir.Subtract(oneSeconds);
        if (timeCountAir.TotalSeconds <= 0)
        {
            timeCountAir = new TimeSpan();
            uIControl.AirCountObj.SetActive(false);
            uIControl.AirCountObjOnAsk.SetActive(false);
            uIControl.txtBtnAir.gameObject.SetActive(true);
            dataConfig.scaleExp = 1;
            scaleAir = 1;
            dieuhoa.active = false;
        }
        else
        {

            uIControl.txtBtnAir.gameObject.SetActive(false);
            uIControl.airTimeTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
            uIControl.airTimeOnAskTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
            dieuhoa.active = true;
            StartCoroutine(nameof(CountDownAir));
        }
    }
    /// <summary>
    /// Speaker countdown: the same chain as the cloud. On expiry it switches the TV speaker off and
    /// recomputes every ground's profit at scale 1.
    /// </summary>
    IEnumerator CountDownLoa()
    {
        yield return new WaitForSeconds(1);
        timeCountLoa = timeCountLoa.Subtract(oneSeconds);
        if (timeCountLoa.TotalSeconds <= 0)
        {
            timeCountLoa = new TimeSpan();
            uIControl.loaCountObj.SetActive(false);
            uIControl.loaCountObjAsk.SetActive(false);
            uIControl.txtBtnTivi.gameObject.SetActive(true);
            scaleLoa = 1;
            loaTivi.loaBat = false;
            for (int a = 0; a < productControl.Length; a++)
            {
                productControl[a].GetProfit();
            }
            ShowProfitsPerSeconds();
        }
        else
        {
            if (dataConfig.scaleLoa != 4)
            {
                uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
            }
            else
            {
                uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
            }
            uIControl.txtBtnTivi.gameObject.SetActive(false);
            uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
            uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
            loaTivi.loaBat = true;
            StartCoroutine(nameof(CountDownLoa));
        }
    }
    /// <summary>
    /// On expiry the rainbow sets its multiplier to 1, hides its object, and recomputes cooldowns
    /// rather than profits.
    /// </summary>
    IEnumerator CountDownRainBow()
    {
        yield return new WaitForSeconds(1);
        timeCountRainBow = timeCountRainBow.Subtract(oneSeconds);
        if (timeCountRainBow.TotalSeconds <= 0)
        {
            uIControl.txtTimeRainBow.gameObject.SetActive(false);
            timeCountRainBow = new TimeSpan();
            scaleRainbow = 1;
            for (int a = 0; a < productControl.Length; a++)
            {
                productControl[a].GetCoolDown();
            }
            ShowProfitsPerSeconds();
            rainbowObj.SetActive(false);
        }
        else
        {
            uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" + timeCountRainBow.Minutes.ToString("00") + ":" + timeCountRainBow.Seconds.ToString("00");
            StartCoroutine(nameof(CountDownRainBow));
        }

    }
    /// <summary>
    /// When the bin cooldown ends, the bin replays "Appear" only if its animator's "corac" flag is
    /// false.
    /// </summary>
    public IEnumerator CountDownThungRac()
    {
        yield return new WaitForSeconds(1);
        timeCountThungRac = timeCountThungRac.Subtract(oneSeconds);
        if (timeCountThungRac.TotalSeconds <= 0)
        {
            uIControl.timeThungRactxt.gameObject.SetActive(false);
            timeCountThungRac = new TimeSpan();
            if (ThungRac[PlayerPrefs.GetInt("trash")].anim.GetBool("corac") == false)
            {
                ThungRac[PlayerPrefs.GetInt("trash")].anim.Play("Appear");
            }
        }
        else
        {
            uIControl.timeThungRactxt.gameObject.SetActive(true);

            uIControl.timeThungRactxt.text = timeCountThungRac.Hours.ToString("00") + ":" + timeCountThungRac.Minutes.ToString("00") + ":" + timeCountThungRac.Seconds.ToString("00");
            StartCoroutine(nameof(CountDownThungRac));
        }

    }

    /// <summary>
    /// Linear search that returns the first product with a matching id, or null when none matches.
    /// </summary>
    public BaseProduct GetBaseProduct(string id)
    {
        for (int a = 0; a < baseProducts.Length; a++)
        {
            if (baseProducts[a].idProduct == id)
            {
                return baseProducts[a];
            }
        }

        return null;
    }
    /// <summary>
    /// Acts on every object with that name, not just the first.
    /// </summary>
    public void HideGameObjectDecoration(string id)
    {
        for (int a = 0; a < listGameObjectDecoration.Length; a++)
        {
            if (listGameObjectDecoration[a].name == id)
            {
                listGameObjectDecoration[a].SetActive(false);
            }
        }
    }
    public void ShowGameObjectDecoration(string id)
    {
        for (int a = 0; a < listGameObjectDecoration.Length; a++)
        {
            if (listGameObjectDecoration[a].name == id)
            {
                listGameObjectDecoration[a].SetActive(true);
            }
        }
    }
    public BaseDecoration GetBaseDecoration(string id)
    {
        for (int a = 0; a < baseDecoration.Length; a++)
        {
            if (baseDecoration[a].id == id)
            {
                return baseDecoration[a];
            }
        }
        return null;

    }
    /// <summary>
    /// Returns the saved decoration record itself, so callers that change unlockDecoration change
    /// the saved data. It returns null when the id is unknown.
    /// </summary>
    public ListDecoration GetDataDecoration(string id)
    {
        for (int a = 0; a < dataConfig.listDecoration.Count; a++)
        {
            if (dataConfig.listDecoration[a].id == id)
            {
                return dataConfig.listDecoration[a];
            }
        }
        return null;

    }
    public DataZiggProduct GetDatazigg(string productid)
    {
        for (int a = 0; a < dataConfig.dataZiggProducts.Count; a++)
        {
            if (dataConfig.dataZiggProducts[a].idProduct == productid)
            {
                return dataConfig.dataZiggProducts[a];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns 0 both for a match at the first entry and for no match at all.
    /// </summary>
    public int GetIndexDataZigg(string productId)
    {
        for (int a = 0; a < dataConfig.dataZiggProducts.Count; a++)
        {
            if (dataConfig.dataZiggProducts[a].idProduct == productId)
            {
                return a;
            }
        }
        return 0;
    }

    /// <summary>
    /// Shortens a number to three-digit groups. The exponent is log base 1000 truncated, for
    /// example 1,234,567 gives exponent 2 and a value of 1.234567. Values under 1000, including
    /// zero and negatives, are just rounded to an integer. Larger values keep 3 decimals under 10,
    /// 2 under 100 and 1 otherwise. For example, 45,600 becomes 45.6 with UnitString(0), and
    /// 1,234,567 becomes 1.235 with UnitString(1).
    /// </summary>
    public string GetTextUnit(double value)
    {
        int exponent = 0;
        if (value > 0)
        {
            exponent = (int)(Math.Log(value, 1000));
        }
        else
        {
            exponent = 0;
        }
        if (value < 1000)
        {
            value = Math.Round(value);
            return value.ToString();
        }
        value = value / (Math.Pow(1000, exponent));
        if (value < 10)
        {
            // The suffix index is exponent − 1, so thousands use the first UnitString entry.
            return Math.Round(value, 3) + ((UnitString)(exponent - 1)).ToString();
        }
        else if (value < 100)
        {
            return Math.Round(value, 2) + ((UnitString)(exponent - 1)).ToString();
        }
        return Math.Round(value, 1) + ((UnitString)(exponent - 1)).ToString();
    }


    /// <summary>
    /// Asks every ground to refresh the colour of its upgrade button.
    /// </summary>
    public void ChangeAllColorButtonUpgrade()
    {
        for (int a = 0; a < productControl.Length; a++)
        {
            productControl[a].CheckColorUpgrade();
        }
    }


}
