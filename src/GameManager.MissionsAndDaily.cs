/*
 * Runs the guided tutorial steps, the six-slot daily mission list with its rainbow track, loot box
 * purchases, the 24-step monthly daily bonus calendar, the stats, settings and feedback panels, a
 * per-second online timer and two Firebase Analytics events. Panel openers hide uIControl.obj and
 * gameplayObj and call ChangeActiveAnimationProduct(false), and the matching closers reverse that.
 * A mission slot in dataConfig.listMission holds an index into baseMission, and 100 marks a
 * claimed slot that waits for its timeReset. CheckMission adds progress, ClaimMission pays out and
 * starts the cooldown, CreateMission rerolls a slot, and CheckDailyMission turns slot state into
 * the red or green badge. The daily bonus is drawn by ShowDailyBonus, which also resets the
 * calendar when the month changes, and is claimed by ClampDaily; both work from
 * dataConfig.timeDailybonus and dataConfig.indexDailyBonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Moves the tutorial forward one step, clears that step's progress, and then runs any setup
    /// for the new step number. Step numbers with no case here, such as 2, 4, 9 or anything above
    /// 10, only advance the counter and reset currentValue.
    /// </summary>
    public void checkNextTutorial()
    {
        dataConfig.questTutorial.indexQuest++;
        dataConfig.questTutorial.currentValue = 0;
        switch (dataConfig.questTutorial.indexQuest)
        {
            case 1:
                uIControl.btnUpgrade.SetActive(true);
                // Child 1 of the pointer is mirrored on x while it points at the upgrade button.
                // The tap callback below sets it back to a scale of 1 before doing anything else.
                uIControl.buttonTur.transform.GetChild(1).transform.localScale = new Vector3(-1, 1, 1);
                uIControl.buttonTur.Init(uIControl.btnUpgrade.transform, () =>
                {
                    uIControl.buttonTur.transform.GetChild(1).transform.localScale = new Vector3(1, 1, 1);
                    UpGradeButton();
                    uIControl.handMoveObj.SetActive(true);
                    // The hand hint is placed on the first ground slot. Both it and the character
                    // hint are cleared 3 seconds later by the two Invoke calls.
                    uIControl.handMoveObj.transform.position = positionGround[0].position;
                    uIControl.animNVTut.Play("in2", 0, 0);
                    uIControl.txtNvTut.text = "Upgrade your crop to increase profits, tap or hold to upgrade";
                    // Invoke finds hidehandMoveObj and out2Animtut by name on this component.
                    // Renaming either method breaks this call without any compile error, and the
                    // same holds for every string-based Invoke in this file.
                    Invoke("hidehandMoveObj", 3f);
                    Invoke("out2Animtut", 3f);
                });
                break;
            case 3:
                UpGradeButton();
                break;
            case 5:
                uIControl.btnShopItem.SetActive(true);
                uIControl.animNVTut.Play("in", 0, 0);
                uIControl.txtNvTut.text = "This is shop, you can upgrade your profits here";
                // Step 5 points at two targets in turn. The outer callback opens shop tab 0 and
                // moves the pointer to the first normal shop item, and that item's own callback
                // buys it.
                uIControl.buttonTur.Init(uIControl.btnShopItem.transform, () =>
                {
                    outAnimtut();
                    OpenShop(0);
                    audioControl.misionSource.Play();
                    uIControl.animNVTut.Play("in2", 0, 0);
                    uIControl.txtNvTut.text = "Buy this automatic upgrade, so your plant will automatically make money without stopping";
                    uIControl.buttonTur.Init(itemShopNormal[0].transform, () =>
                    {
                        itemShopNormal[0].Buy();
                        audioControl.misionSource.Play();
                        out2Animtut();
                    });
                });
                break;
            case 6:
                OpenShop(0);
                break;
            case 7:
                // Step 7 sets nothing up right away. It only schedules TutQ7 to run 4 seconds
                // later.
                Invoke("TutQ7", 4f);
                break;
            case 8:
                OpenShop(0);
                break;
            case 10:
                uIControl.saleBt.SetActive(true);
                uIControl.vipOfferbtn.SetActive(true);
                uIControl.animNVTut.Play("in2", 0, 0);
                uIControl.txtNvTut.text = "Light up your farm to get double protfits for 20s.";
                // Step 10 points at btnHighObj. Its callback calls CallToHigh, opens the
                // decoration panel, opens and selects shop tab 6 through controllPanelShop, and
                // clears the hint after 2 seconds.
                uIControl.buttonTur.Init(uIControl.btnHighObj.transform, () =>
                {
                    CallToHigh();
                    showPanelTrangTri(panelDecoration);
                    controllPanelShop.Instance.openShop(6);
                    controllPanelShop.Instance.selectShop(6);
                    audioControl.misionSource.Play();
                    Invoke("out2Animtut", 2f);
                });
                break;
        }
    }
    /// <summary>
    /// Shows the step-7 hint and hides it 4 seconds later through outAnimtut.
    /// </summary>
    void TutQ7()
    {
        uIControl.animNVTut.Play("in", 0, 0);
        uIControl.txtNvTut.text = "Let's go shop,and build item shop coin upgrade your farm !";
        Invoke("outAnimtut", 4);
    }

    /// <summary>
    /// Nothing happens until dataConfig.indexOpenLastGround reaches 6. Below that, the call does
    /// not even bump the ad counter.
    /// </summary>
    public void OpenMissionPopUp()
    {
        if (dataConfig.indexOpenLastGround >= 6)
        {
            // AdsControl.Instance.indexAds is a counter shared by several panel openers in this
            // file. Once it is 40 or more, each of those calls also shows an ad through
            // showAdsthuong.
            AdsControl.Instance.indexAds++;
            if (AdsControl.Instance.indexAds >= 40)
            {
                AdsControl.Instance.showAdsthuong();
            }
            audioControl.OpenButtonNormal();
            audioControl.Discover(0);
            uIControl.obj.SetActive(false);
            uIControl.gameplayObj.SetActive(false);
            ChangeActiveAnimationProduct(false);
            uIControl.missionObj.SetActive(true);
            audioControl.Discover(0);
            if (uIControl.redDailyMission.activeSelf)
            {
                uIControl.redDailyMission.SetActive(false);
            }
            if (uIControl.greenDailyMission.activeSelf)
            {
                uIControl.greenDailyMission.SetActive(false);
            }
            // Each mission row redraws itself from its own slot index, so rows pick up any changes
            // made to listMission while the panel was closed.
            for (int i = 0; i < uIControl.missionUI.Length; i++)
            {
                uIControl.missionUI[i].Init(i);
            }
            // The rainbow track ticks one image for each mission claimed. For example, with 6
            // images and countMission 4, images 0–3 get checkRainbowSpr[0], images 4–5 get
            // checkRainbowSpr[1], and count ends at 4. Because count is capped at the number of
            // images, a countMission above that still reads as full.
            int count = 0;
            for (int i = 0; i < uIControl.imgRainbow.Length; i++)
            {
                if (i < dataConfig.countMission)
                {
                    count++;
                    uIControl.imgRainbow[i].sprite = uIControl.checkRainbowSpr[0];
                }
                else
                {
                    uIControl.imgRainbow[i].sprite = uIControl.checkRainbowSpr[1];
                }
            }
            // The rainbow button can be pressed only when every image is ticked. The unlit sprite
            // is not set here, because the VIP and timer checks below decide it.
            if (count == uIControl.imgRainbow.Length)
            {
                uIControl.rainBowBt.interactable = true;
                uIControl.rainbowImg.sprite = uIControl.rainbowSpr[0];
            }
            else
            {
                uIControl.rainBowBt.interactable = false;
            }
            // VIP members always see the rainbow icon lit, whatever the mission count, and its
            // timer while one runs.
            if (dataConfig.buyVipMember)
            {
                if (!uIControl.txtTimeRainBow.gameObject.activeSelf)
                {
                    uIControl.txtTimeRainBow.gameObject.SetActive(true);
                }
                uIControl.rainbowImg.sprite = uIControl.rainbowSpr[0];
            }
            // A running rainbow timer shows the timer text and lights the icon, whatever the
            // mission count.
            if (timeCountRainBow.TotalSeconds > 0)
            {
                if (!uIControl.txtTimeRainBow.gameObject.activeSelf)
                {
                    uIControl.txtTimeRainBow.gameObject.SetActive(true);
                }
                uIControl.rainbowImg.sprite = uIControl.rainbowSpr[0];
            }
            else
            {
                // With no rainbow timer running, the timer text is hidden.
                if (uIControl.txtTimeRainBow.gameObject.activeSelf)
                {
                    uIControl.txtTimeRainBow.gameObject.SetActive(false);
                }
                // The icon falls back to the unlit sprite only when there is no timer, no VIP and
                // an unfilled track. Any one of these three keeps the icon lit.
                if (!dataConfig.buyVipMember && count != uIControl.imgRainbow.Length)
                {
                    uIControl.rainbowImg.sprite = uIControl.rainbowSpr[1];
                }
            }
            if (uIControl.redDailyMission.activeSelf)
            {
                uIControl.redDailyMission.SetActive(false);
            }
            if (uIControl.dailyBonusObj.activeSelf)
            {
                uIControl.dailyBonusObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reverses OpenMissionPopUp: it restores the HUD and product animations and hides the missions
    /// panel.
    /// </summary>
    public void CloseMission()
    {
        Debug.Log("CloseMission");
        audioControl.OpenButtonBack();
        if (uIControl.redDailyMission.activeSelf)
        {
            uIControl.redDailyMission.SetActive(false);
        }
        uIControl.obj.SetActive(true);
        uIControl.gameplayObj.SetActive(true);
        ChangeActiveAnimationProduct(true);
        uIControl.missionObj.SetActive(false);
    }

    /// <summary>
    /// Adds progress to the open mission slots whose baseMission entry has the given id. This only
    /// happens from level 7 onward, and below that the progress is dropped, not stored.
    /// </summary>
    public void CheckMission(int id, double value)
    {
        if (dataConfig.level >= 7)
        {
            for (int i = 0; i < dataConfig.listMission.Count; i++)
            {
                // The baseMission < 100 test skips claimed slots, so slots in cooldown gather no
                // progress. It also keeps the 100 marker from being used as an index into
                // baseMission.
                if (dataConfig.listMission[i].baseMission < 100 && id == baseMission[dataConfig.listMission[i].baseMission].id)
                {
                    dataConfig.listMission[i].currentValue += value;
                    // Matching slots are updated in list order. The first one whose total reaches
                    // its target lights the green badge and ends the scan, so matching slots after
                    // it get no share of this value.
                    if (dataConfig.listMission[i].currentValue >= baseMission[dataConfig.listMission[i].baseMission].Count)
                    {
                        if (uIControl.redDailyMission.activeSelf)
                        {
                            uIControl.redDailyMission.SetActive(false);
                        }

                        if (!uIControl.greenDailyMission.activeSelf)
                        {
                            uIControl.greenDailyMission.SetActive(true);
                        }
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rerolls one mission slot to a random baseMission entry with zero progress, then redraws its
    /// row.
    /// </summary>
    public void CreateMission(int index)
    {

        // Any value up to and including 100 passes this test. That means a claimed slot that is
        // still in cooldown can also be rerolled into a fresh mission.
        if (dataConfig.listMission[index].baseMission <= 100)
        {
            if (dataConfig.indexOpenLastGround >= 9)
            {
                dataConfig.listMission[index].baseMission = UnityEngine.Random.Range(0, baseMission.Length);
            }
            else
            {
                // The integer form of Random.Range leaves out its upper bound. With 12 entries, a
                // player below ground 9 gets indexes 0–8, while a player at ground 9 or beyond
                // gets 0–11, so the last three entries stay locked early on.
                dataConfig.listMission[index].baseMission = UnityEngine.Random.Range(0, baseMission.Length - 3);
            }
            dataConfig.listMission[index].currentValue = 0;
            uIControl.missionUI[index].Init(index);

        }
    }

    /// <summary>
    /// The reroll happens only inside the rewarded-ad callback, and the lambda captures index for
    /// when the ad completes. The meaning of the second argument, 5, is not shown here.
    /// </summary>
    public void ResetMission(int index)
    {
        AdsControl.Instance.showAdsRewarded(() =>
        {
            audioControl.GoldReach(2);
            CreateMission(index);
            LogEventViewAds();
        }, 5);
    }

    /// <summary>
    /// Pays out a finished mission, puts the slot into cooldown and moves the rainbow track
    /// forward. The caller has to make sure the slot is complete and that its baseMission is still
    /// a real index and not 100.
    /// </summary>
    public void ClaimMission(int index)
    {
        audioControl.GoldReach(2);

        // Reward scales with the slot position: slots 0–1 pay ×1, slots 2–3 pay ×2 and slots 4–5
        // pay ×3. For example, an entry worth 10 exp and 5 gems pays 20 exp and 10 gems in slot 3.
        // An index above 5 pays nothing but is still reset below.
        if (index == 0 || index == 1)
        {
            CollectExp(transform, baseMission[dataConfig.listMission[index].baseMission].exp);
            Gem += baseMission[dataConfig.listMission[index].baseMission].gem;
            // CashEarn follows the gem amount, so it keeps a running total of gems earned.
            CashEarn += baseMission[dataConfig.listMission[index].baseMission].gem;
        }
        else if (index == 2 || index == 3)
        {
            CollectExp(transform, baseMission[dataConfig.listMission[index].baseMission].exp * 2);
            Gem += baseMission[dataConfig.listMission[index].baseMission].gem * 2;
            CashEarn += baseMission[dataConfig.listMission[index].baseMission].gem * 2;
        }
        else if (index == 4 || index == 5)
        {
            CollectExp(transform, baseMission[dataConfig.listMission[index].baseMission].exp * 3);
            Gem += baseMission[dataConfig.listMission[index].baseMission].gem * 3;
            CashEarn += baseMission[dataConfig.listMission[index].baseMission].gem * 3;
        }

        // Setting baseMission to 100 marks the slot as claimed. Its timeReset is set 8 hours ahead
        // on UnbiasedTime, and CheckDailyMission compares that time to the clock to decide when
        // the slot is ready again.
        dataConfig.listMission[index].baseMission = 100;
        dataConfig.listMission[index].currentValue = 0;
        dataConfig.listMission[index].timeReset = WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(8));
        uIControl.missionUI[index].Init(index);
        // The rainbow loop below is the same one OpenMissionPopUp runs, repeated so the track
        // updates while the panel is open.
        dataConfig.countMission++;
        int count = 0;
        for (int i = 0; i < uIControl.imgRainbow.Length; i++)
        {
            if (i < dataConfig.countMission)
            {
                count++;
                uIControl.imgRainbow[i].sprite = uIControl.checkRainbowSpr[0];
            }
            else
            {
                uIControl.imgRainbow[i].sprite = uIControl.checkRainbowSpr[1];
            }
        }
        if (count == uIControl.imgRainbow.Length)
        {
            uIControl.rainBowBt.interactable = true;
            // Only non-VIP players get ShowRainBow automatically when a claim fills the track. VIP
            // players only see the icon lit.
            if (!dataConfig.buyVipMember)
            {
                ShowRainBow();
            }
            uIControl.rainbowImg.sprite = uIControl.rainbowSpr[0];
        }
        else
        {
            uIControl.rainBowBt.interactable = false;
        }
    }

    /// <summary>
    /// Spends 80 gems for three boxes from startOpenBox("Hop nau", 3). Without 80 gems it calls
    /// OpenThieuGem and changes nothing else.
    /// </summary>
    public void Buy3Box()
    {
        if (Gem >= 80)
        {
            Gem -= 80;
            CashSpend += 80;
            LogEventTop(80, 0);
            startOpenBox("Hop nau", 3);
            uIControl.ShowNoti(uIControl.boxSpr[0], "Thank you", 0);
            audioControl.GoldReach(0);
            dataConfig.countOpenBox++;
            // The == 5 check fires LogEventOpen5BoxCash only at the moment the count reaches
            // exactly 5 on this path or the gem path of BuyGoldBox. Other increments of
            // countOpenBox do not check for it.
            if (dataConfig.countOpenBox == 5)
            {
                LogEventOpen5BoxCash();
            }
        }
        else
        {
            OpenThieuGem();
        }
    }

    /// <summary>
    /// Opens one box by spending a free charge if there is one, and otherwise pays with Profit.
    /// </summary>
    public void BuyFreeBox()
    {
        if (CountFreeBox > 0)
        {
            CountFreeBox--;
            uIControl.itemOpenBox.Init();
            startOpenBox("Hop nau", 1);
            uIControl.ShowNoti(uIControl.boxSpr[0], "Thank you", 0);
        }
        else
        {
            // The Profit price grows threefold with each box counted in dataConfig.countOpenBox,
            // and the gem box paths add to that count too. For example, a count of 2 gives 10^19 ×
            // 9 = 9×10^19. If Profit is too low, nothing happens and no message is shown.
            double money = Math.Pow(10, 19) * Math.Pow(3, Instance.dataConfig.countOpenBox);
            if (money <= Profit)
            {
                Profit -= money;
                dataConfig.countOpenBox++;
                uIControl.itemOpenBox.Init();
                startOpenBox("Hop nau", 1);
                uIControl.ShowNoti(uIControl.boxSpr[0], "Thank you", 0);
            }
        }
    }

    /// <summary>
    /// Uses a stored gold box first. Only when CountGoldBox is 0 does it charge 80 gems, and that
    /// paid path is the only one here that logs spend and checks for the fifth box.
    /// </summary>
    public void BuyGoldBox()
    {
        if (CountGoldBox == 0)
        {
            if (Gem >= 80)
            {
                Gem -= 80;
                CashSpend += 80;
                LogEventTop(80, 0);
                startOpenBox("Hop vang", 1);
                uIControl.ShowNoti(uIControl.boxSpr[1], "Thank you", 0);
                dataConfig.countOpenBox++;
                if (dataConfig.countOpenBox == 5)
                {
                    LogEventOpen5BoxCash();
                }
            }
            else
            {
                OpenThieuGem();
            }
        }
        else
        {
            startOpenBox("Hop vang", 1);
            CountGoldBox--;
            dataConfig.countOpenBox++;
            uIControl.ShowNoti(uIControl.boxSpr[1], "Thank you", 0);
        }
    }

    /// <summary>
    /// Opens index gold boxes at once with no check and no charge, so the caller must already have
    /// handled payment.
    /// </summary>
    public void BuyGoldBoxIAP(int index)
    {
        startOpenBox("Hop vang", index);
        uIControl.ShowNoti(uIControl.boxSpr[1], "Thank you", 0);
    }

    /// <summary>
    /// Opens ten boxes of the "Hop do" kind with no charge. The same caller rule applies as for
    /// BuyGoldBoxIAP.
    /// </summary>
    public void BuyVipBoxIAP()
    {
        startOpenBox("Hop do", 10);
        uIControl.ShowNoti(uIControl.boxSpr[1], "Thank you", 0);
    }

    /// <summary>
    /// Sets the mission button badge, and does so only while btnMissionObj is active in the
    /// hierarchy. Green means a reward can be claimed, red means a mission is open or a cooldown
    /// has ended, and neither badge shows otherwise. The checks run in that order of priority.
    /// </summary>
    public void CheckDailyMission()
    {
        if (uIControl.btnMissionObj.activeInHierarchy)
        {
            for (int i = 0; i < dataConfig.listMission.Count; i++)
            {
                // The first pass looks for any open slot that has reached its target. Green wins
                // over red, so one finished mission hides the red badge even when other missions
                // are still open.
                if (dataConfig.listMission[i].baseMission < 100 && dataConfig.listMission[i].currentValue >= baseMission[dataConfig.listMission[i].baseMission].Count)
                {
                    if (uIControl.redDailyMission.activeSelf)
                    {
                        uIControl.redDailyMission.SetActive(false);
                    }

                    if (!uIControl.greenDailyMission.activeSelf)
                    {
                        uIControl.greenDailyMission.SetActive(true);
                    }
                    return;
                }
            }

            // The second pass stops at the first slot in list order that is either open or claimed
            // with an expired timeReset. A claimed slot whose timeReset is still in the future is
            // skipped.
            for (int i = 0; i < dataConfig.listMission.Count; i++)
            {
                if (dataConfig.listMission[i].baseMission < 100)
                {
                    if (!uIControl.redDailyMission.activeSelf)
                    {
                        uIControl.redDailyMission.SetActive(true);
                    }

                    if (uIControl.greenDailyMission.activeSelf)
                    {
                        uIControl.greenDailyMission.SetActive(false);
                    }
                    return;
                }
                else
                {
                    // A claimed slot whose cooldown has ended turns the badge red even though the
                    // slot is still marked 100. The badge reflects a slot that is ready again, not
                    // one that has been rerolled.
                    if (DateTime.Compare(ReadTimestamp(Instance.dataConfig.listMission[i].timeReset), UnbiasedTime.Instance.Now()) <= 0)
                    {
                        if (!uIControl.redDailyMission.activeSelf)
                        {
                            uIControl.redDailyMission.SetActive(true);
                        }

                        if (uIControl.greenDailyMission.activeSelf)
                        {
                            uIControl.greenDailyMission.SetActive(false);
                        }
                        return;
                    }
                }
            }

            // Reached only when every slot is claimed and still in cooldown, so both badges are
            // hidden.
            if (uIControl.redDailyMission.activeSelf)
            {
                uIControl.redDailyMission.SetActive(false);
            }

            if (uIControl.greenDailyMission.activeSelf)
            {
                uIControl.greenDailyMission.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the daily bonus red dot when no claim has ever been stored or the last claim fell on a
    /// different day of the month. Only the Day field is compared, not the month or year. It runs
    /// only from level 7 and only while the daily button is active in the hierarchy.
    /// </summary>
    public void CheckRedDaily()
    {
        if (dataConfig.level >= 7 && uIControl.btndailyBonus.activeInHierarchy)
        {
            if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Day != ReadTimestamp(dataConfig.timeDailybonus).Day)
            {
                if (!uIControl.notiRedDailyBonus.activeSelf)
                {
                    uIControl.notiRedDailyBonus.SetActive(true);
                }
            }
            else
            {
                if (uIControl.notiRedDailyBonus.activeSelf)
                {
                    uIControl.notiRedDailyBonus.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Opens the daily bonus calendar. The first block sets up the panel and claim button only when
    /// the panel is not already open. The second block redraws the calendar on the first open of
    /// this GameManager's life, through the OpenDaily flag, or whenever the day has changed.
    /// </summary>
    public void ShowDailyBonus()
    {
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 40)
        {
            AdsControl.Instance.showAdsthuong();
        }
        if (!uIControl.dailyBonusObj.activeSelf)
        {
            CloseAllPopUp();
            audioControl.OpenButtonNormal();
            ChangeActiveAnimationProduct(false);
            uIControl.dailyBonusObj.SetActive(true);
            if (uIControl.missionObj.activeSelf)
            {
                uIControl.missionObj.SetActive(false);
            }
            uIControl.obj.SetActive(false);
            uIControl.gameplayObj.SetActive(false);
            if (uIControl.notiRedDailyBonus.activeSelf)
            {
                uIControl.notiRedDailyBonus.SetActive(false);
            }
            // When there is no internet connection, offRewardObj replaces onRewardObj. This is the
            // only reachability check in the file.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (uIControl.onRewardObj.activeSelf)
                {
                    uIControl.onRewardObj.SetActive(false);
                }
                if (!uIControl.offRewardObj.activeSelf)
                {
                    uIControl.offRewardObj.SetActive(true);
                }
            }
            else
            {
                if (!uIControl.onRewardObj.activeSelf)
                {
                    uIControl.onRewardObj.SetActive(true);
                }
                if (uIControl.offRewardObj.activeSelf)
                {
                    uIControl.offRewardObj.SetActive(false);
                }
            }
            // The claim button plays its on animation only when today is unclaimed and at least
            // one of the 24 rewards (index 0–23) remains. Once indexDailyBonus reaches 24 the
            // button stays off until the month resets.
            if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Day != ReadTimestamp(dataConfig.timeDailybonus).Day)
            {
                if (dataConfig.indexDailyBonus <= 23)
                {
                    uIControl.btnClaimDailyBonus.Play("btclaimon");
                }
                else
                {
                    uIControl.btnClaimDailyBonus.Play("btclaimoff");
                }
            }
            else
            {
                uIControl.btnClaimDailyBonus.Play("btclaimoff");
            }
        }


        // The condition comes down to !OpenDaily or a new day, because the OpenDaily term inside
        // the parentheses is always true once the first test fails.
        if (!OpenDaily || (OpenDaily && (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Day != ReadTimestamp(dataConfig.timeDailybonus).Day)))
        {
            OpenDaily = true;
            switch (UnbiasedTime.Instance.Now().Month)
            {
                case 1:
                    uIControl.txtMonth.text = "January!";
                    break;
                case 2:
                    uIControl.txtMonth.text = "February!";
                    break;
                case 3:
                    uIControl.txtMonth.text = "March!";
                    break;
                case 4:
                    uIControl.txtMonth.text = "April!";
                    break;
                case 5:
                    uIControl.txtMonth.text = "May!";
                    break;
                case 6:
                    uIControl.txtMonth.text = "June!";
                    break;
                case 7:
                    uIControl.txtMonth.text = "July!";
                    break;
                case 8:
                    uIControl.txtMonth.text = "August!";
                    break;
                case 9:
                    uIControl.txtMonth.text = "September!";
                    break;
                case 10:
                    uIControl.txtMonth.text = "October!";
                    break;
                case 11:
                    uIControl.txtMonth.text = "November!";
                    break;
                case 12:
                    uIControl.txtMonth.text = "December!";
                    break;
            }
            // The month rollover reset lives only here. indexDailyBonus goes back to 0 and
            // buyMonthPack is cleared when the stored claim is from another month, so ClampDaily
            // depends on this having run first.
            if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Month != ReadTimestamp(dataConfig.timeDailybonus).Month)
            {
                dataConfig.indexDailyBonus = 0;
                dataConfig.buyMonthPack = false;
            }

            // Slots before indexDailyBonus show their collected tick, and the slot at the index
            // shows none. If the index is at or past collectedDaily.Length, no slot matches and
            // the tomorrow marker is left where it was.
            for (int i = 0; i < uIControl.collectedDaily.Length; i++)
            {
                if (i < dataConfig.indexDailyBonus)
                {
                    if (!uIControl.collectedDaily[i].activeSelf)
                    {
                        uIControl.collectedDaily[i].SetActive(true);
                    }
                }
                else if (i == dataConfig.indexDailyBonus)
                {
                    if (uIControl.collectedDaily[i].activeSelf)
                    {
                        uIControl.collectedDaily[i].SetActive(false);
                    }
                    // While today is still claimable, the tomorrow marker goes on the slot after
                    // the current one. It is hidden from index 22 on, because slot 23 is the last.
                    if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Day != ReadTimestamp(dataConfig.timeDailybonus).Day)
                    {
                        if (dataConfig.indexDailyBonus >= 22)
                        {
                            if (uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (!uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(true);
                            }
                            // The marker is moved under the parent of the target slot's tick and
                            // its local position is zeroed, which centres it on that slot.
                            uIControl.tomorrow.parent = uIControl.collectedDaily[dataConfig.indexDailyBonus + 1].transform.parent;
                            uIControl.tomorrow.localPosition = Vector3.zero;
                        }
                    }
                    else
                    {
                        // Once today has been claimed, ClampDaily has already moved the index
                        // forward, so the current slot is tomorrow's reward. For example, after
                        // claiming slot 3 the index is 4 and the marker sits on slot 4.
                        if (dataConfig.indexDailyBonus >= 23)
                        {
                            if (uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (!uIControl.tomorrow.gameObject.activeSelf)
                            {
                                uIControl.tomorrow.gameObject.SetActive(true);
                            }
                            uIControl.tomorrow.parent = uIControl.collectedDaily[dataConfig.indexDailyBonus].transform.parent;
                            uIControl.tomorrow.localPosition = Vector3.zero;
                        }
                    }
                }
                else
                {
                    if (uIControl.collectedDaily[i].activeSelf)
                    {
                        uIControl.collectedDaily[i].SetActive(false);
                    }
                }
            }

            // Slot 28's avatar and boost label come from this month's legend product. Month − 1
            // maps January to entry 0, so baseLegendMonth needs 12 entries.
            uIControl.ava28.sprite =
            baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].defaultGroundSpr;
            int indexMonth = GetIndexDataZigg(
            baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].idProduct);
            // The switch has only a default case, so it acts as a plain if-chain on the product's
            // level.
            switch (dataConfig.dataZiggProducts[indexMonth].index)
            {
                default:
                    // Levels 0 through 3 all show frameColor[3], frameSpr[1] and "2500%", and
                    // level 4 shows "20000%".
                    if (dataConfig.dataZiggProducts[indexMonth].index == 0)
                    {
                        uIControl.bg28.color = frameColor[3];
                        uIControl.frame28.sprite = frameSpr[1];
                        uIControl.scale28.text = "2500%";
                    }
                    else if (dataConfig.dataZiggProducts[indexMonth].index == 1)
                    {
                        uIControl.bg28.color = frameColor[3];
                        uIControl.frame28.sprite = frameSpr[1];
                        uIControl.scale28.text = "2500%";
                    }
                    else if (dataConfig.dataZiggProducts[indexMonth].index == 2)
                    {
                        uIControl.bg28.color = frameColor[3];
                        uIControl.frame28.sprite = frameSpr[1];
                        uIControl.scale28.text = "2500%";
                    }
                    else if (dataConfig.dataZiggProducts[indexMonth].index == 3)
                    {
                        uIControl.bg28.color = frameColor[3];
                        uIControl.frame28.sprite = frameSpr[1];
                        uIControl.scale28.text = "2500%";
                    }
                    else if (dataConfig.dataZiggProducts[indexMonth].index == 4)
                    {
                        uIControl.bg28.color = frameColor[4];
                        uIControl.frame28.sprite = frameSpr[2];
                        uIControl.scale28.text = "20000%";
                    }
                    else
                    {
                        // Above level 4 the colour alternates, with odd levels using frameColor[4]
                        // and even levels using frameColor[5]. The label is baseBoots + (level −
                        // 5) × speedBoots, so level 7 shows baseBoots + 2 × speedBoots.
                        if (dataConfig.dataZiggProducts[indexMonth].index % 2 == 1)
                        {
                            uIControl.bg28.color = frameColor[4];
                        }
                        else
                        {
                            uIControl.bg28.color = frameColor[5];
                        }
                        uIControl.frame28.sprite = frameSpr[2];
                        uIControl.scale28.text =
                        GetTextUnit(baseBoots + (dataConfig.dataZiggProducts[indexMonth].index - 5) * speedBoots) +
                        "%";
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Claims today's daily reward if no claim is stored for today's day of the month and
    /// indexDailyBonus is 23 or less, and does nothing otherwise. The timestamp is written before
    /// the reward is applied, so a second tap on the same day fails the first check.
    /// </summary>
    public void ClampDaily()
    {
        if (dataConfig.timeDailybonus == string.Empty || UnbiasedTime.Instance.Now().Day != ReadTimestamp(dataConfig.timeDailybonus).Day)
        {
            if (dataConfig.indexDailyBonus <= 23)
            {
                uIControl.collectedDaily[dataConfig.indexDailyBonus].SetActive(true);
                uIControl.btnClaimDailyBonus.Play("btclaimoff");
                audioControl.OpenButtonNormal();
                audioControl.GoldReach(0);
                uIControl.ShowNoti(uIControl.likeSpr, "Daily Reward Collected", 0);
                dataConfig.timeDailybonus = WriteTimestamp(UnbiasedTime.Instance.Now());
                // Rewards repeat in a rough pattern of gems, free boxes, 4 hours of profit, a Seed
                // multiplier and a Profit multiplier, with amounts rising through the month. Day
                // 23 gives one level of the month's legend product.
                switch (dataConfig.indexDailyBonus)
                {
                    case 0:
                        Gem += 5;
                        CashEarn += 5;
                        break;
                    case 1:
                        CountFreeBox += 2;
                        break;
                    case 2:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            // 4 × 60 × 60 = 14 400 seconds, so each product is credited with four
                            // hours of profit.
                            productControl[i].SetProfitAfterTimeItem(4 * 60 * 60);
                        }
                        break;
                    case 3:
                        Seed *= 1.4f;
                        break;
                    case 4:
                        Profit *= 2;
                        break;
                    case 5:
                        // Adding to scaleProfitGem changes the profit formula, so each product
                        // recomputes its profit and the per-second display is refreshed.
                        dataConfig.scaleProfitGem += 3;
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].GetProfit();
                        }
                        ShowProfitsPerSeconds();
                        break;
                    case 6:
                        Gem += 10;
                        CashEarn += 10;
                        break;
                    case 7:
                        CountFreeBox += 3;
                        break;
                    case 8:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].SetProfitAfterTimeItem(4 * 60 * 60);
                        }
                        break;
                    case 9:
                        Seed *= 1.6f;
                        break;
                    case 10:
                        Profit *= 4;
                        break;
                    case 11:
                        CountFreeBox += 10;
                        break;
                    case 12:
                        Gem += 25;
                        CashEarn += 25;
                        break;
                    case 13:
                        CountFreeBox += 5;
                        break;
                    case 14:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].SetProfitAfterTimeItem(4 * 60 * 60);
                        }
                        break;
                    case 15:
                        Seed *= 1.8f;
                        break;
                    case 16:
                        Profit *= 8;
                        break;
                    case 17:
                        CountFreeBox += 15;
                        break;
                    case 18:
                        Gem += 75;
                        CashEarn += 75;
                        break;
                    case 19:
                        CountFreeBox += 8;
                        break;
                    case 20:
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].SetProfitAfterTimeItem(4 * 60 * 60);
                        }
                        break;
                    case 21:
                        Seed *= 2;
                        break;
                    case 22:
                        Profit *= 16;
                        break;
                    case 23:
                        int indexMonth = GetIndexDataZigg(
                        baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].idProduct);
                        // A legend product at level 3 or below jumps straight to level 4. Its gold
                        // array is filled with 1, and it is removed from listLock if present.
                        // CountProductUnlock rises only when the level was 0, so a product that
                        // was already unlocked is not counted twice.
                        if (dataConfig.dataZiggProducts[indexMonth].index <= 3)
                        {
                            if (dataConfig.dataZiggProducts[indexMonth].index == 0)
                            {
                                CountProductUnlock += 1;
                            }
                            dataConfig.dataZiggProducts[indexMonth].index = 4;
                            for (int i = 0; i < dataConfig.dataZiggProducts[indexMonth].gold.Length; i++)
                            {
                                dataConfig.dataZiggProducts[indexMonth].gold[i] = 1;
                            }
                            if (listLock.Contains(GetBaseProduct(dataConfig.dataZiggProducts[indexMonth].idProduct)))
                            {
                                listLock.Remove(GetBaseProduct(dataConfig.dataZiggProducts[indexMonth].idProduct));
                            }
                        }
                        else
                        {
                            // A product already at level 4 or above goes up by one, so the new
                            // level is at least 5. ShowDailyBonus labels level 5 as baseBoots + 0
                            // × speedBoots.
                            dataConfig.dataZiggProducts[indexMonth].index++;
                            if (dataConfig.dataZiggProducts[indexMonth].index - 2 == 0)
                            {
                                for (int i = 0; i < dataConfig.dataZiggProducts[indexMonth].blue.Length; i++)
                                {
                                    dataConfig.dataZiggProducts[indexMonth].blue[i] = 1;
                                    dataConfig.dataZiggProducts[indexMonth].blue1[i] = 0;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < dataConfig.dataZiggProducts[indexMonth].blue.Length; i++)
                                {
                                    dataConfig.dataZiggProducts[indexMonth].blue[i] = 0;
                                    dataConfig.dataZiggProducts[indexMonth].blue1[i] = 1;
                                }
                            }
                        }
                        // Every product recomputes its profit and boost after the legend change,
                        // since the new level feeds both values.
                        for (int i = 0; i < productControl.Length; i++)
                        {
                            productControl[i].GetProfit();
                            productControl[i].changeBootsValue();
                        }
                        break;
                }
                // Tutorial step 14 is finished by a daily claim.
                if (dataConfig.questTutorial.indexQuest == 14)
                {
                    checkTutorial(1);
                }
                // The index moves forward after the reward. Claiming index 23 leaves it at 24,
                // which blocks further claims until ShowDailyBonus sees a new month.
                dataConfig.indexDailyBonus++;
            }
        }
    }

    /// <summary>
    /// Hides the daily panel and restores the HUD without checking what else is open.
    /// </summary>
    public void CloseDaily()
    {
        uIControl.dailyBonusObj.SetActive(false);
        uIControl.obj.SetActive(true);
        uIControl.gameplayObj.SetActive(true);
        ChangeActiveAnimationProduct(true);
        audioControl.OpenButtonBack();
    }

    /// <summary>
    /// Fills the stats panel with level, reset count, unlocked products, lifetime profit, player
    /// name and avatar. The name falls back to a fixed default when PlayerPrefs has no "UserName"
    /// key.
    /// </summary>
    public void OpenStats()
    {
        audioControl.OpenButtonNormal();
        uIControl.statsObj.SetActive(true);
        ChangeActiveAnimationProduct(false);
        // When gameplayObj is inactive, this activates uIControl's own gameObject, not
        // gameplayObj.
        if (!uIControl.gameplayObj.activeSelf)
        {
            uIControl.gameObject.SetActive(true);
        }
        if (uIControl.obj.activeSelf)
        {
            uIControl.obj.SetActive(false);
        }
        uIControl.statsLevelTxt.text = dataConfig.level.ToString();
        uIControl.statsHarvestTxt.text = dataConfig.countReset.ToString();
        uIControl.statsCropTxt.text = CountProductUnlock.ToString();
        uIControl.statsGoldTxt.text = GetTextUnit(dataConfig.profitEarn);
        uIControl.txtNameStats.text = PlayerPrefs.GetString("UserName", "Name Stoner");
        uIControl.ImgAvaStats.sprite = SaveGame.Instance.imgAva.sprite;
    }

    /// <summary>
    /// Unlike the other closers, this restores only obj and product animations. It leaves
    /// gameplayObj as it is.
    /// </summary>
    public void CloseStats()
    {
        uIControl.statsObj.SetActive(false);
        ChangeActiveAnimationProduct(true);
        audioControl.OpenButtonBack();
        if (!uIControl.obj.activeSelf)
        {
            uIControl.obj.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the settings panel with the sliders loaded from PlayerPrefs, using 1 when no value is
    /// stored. The keys "mussic" and "sound" must match the spelling ChangeMusic and ChangeSound
    /// write with.
    /// </summary>
    public void OpenSetting()
    {
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 40)
        {
            AdsControl.Instance.showAdsthuong();
        }
        audioControl.OpenButtonNormal();
        uIControl.settingObj.SetActive(true);
        uIControl.musicSlider.value = PlayerPrefs.GetFloat("mussic", 1);
        uIControl.soundSlider.value = PlayerPrefs.GetFloat("sound", 1);
        ChangeActiveAnimationProduct(false);
        uIControl.obj.SetActive(false);
        uIControl.gameplayObj.SetActive(false);
    }

    /// <summary>
    /// Same sequence as OpenSetting, but it shows panelFeedBack. The slider values are loaded here
    /// as well.
    /// </summary>
    public void OpenFeedBack()
    {
        AdsControl.Instance.indexAds++;
        if (AdsControl.Instance.indexAds >= 40)
        {
            AdsControl.Instance.showAdsthuong();
        }
        audioControl.OpenButtonNormal();
        uIControl.panelFeedBack.SetActive(true);
        uIControl.musicSlider.value = PlayerPrefs.GetFloat("mussic", 1);
        uIControl.soundSlider.value = PlayerPrefs.GetFloat("sound", 1);
        ChangeActiveAnimationProduct(false);
        uIControl.obj.SetActive(false);
        uIControl.gameplayObj.SetActive(false);
    }

    public void CloseFeedBack()
    {
        uIControl.panelFeedBack.SetActive(false);
        ChangeActiveAnimationProduct(true);
        uIControl.obj.SetActive(true);
        audioControl.OpenButtonBack();
        uIControl.gameplayObj.SetActive(true);
    }
    public void CloseExitGame()
    {
        uIControl.panelExitGame.SetActive(false);
        ChangeActiveAnimationProduct(true);
        uIControl.obj.SetActive(true);
        audioControl.OpenButtonBack();
        uIControl.gameplayObj.SetActive(true);
    }

    /// <summary>
    /// Settings can be opened over the shop. The HUD is restored only when the shop is not active
    /// in the hierarchy, so closing settings there keeps the shop in front.
    /// </summary>
    public void CloseSetting()
    {
        audioControl.OpenButtonBack();
        uIControl.settingObj.SetActive(false);
        if (!shop.activeInHierarchy)
        {
            uIControl.gameplayObj.SetActive(true);
            ChangeActiveAnimationProduct(true);
            uIControl.obj.SetActive(true);
        }
    }

    /// <summary>
    /// Called on each slider change. It saves the value before passing it on, so the next
    /// OpenSetting shows the same position.
    /// </summary>
    public void ChangeSound()
    {
        PlayerPrefs.SetFloat("sound", uIControl.soundSlider.value);
        audioControl.ChangeSound(uIControl.soundSlider.value);
    }

    public void ChangeMusic()
    {
        PlayerPrefs.SetFloat("mussic", uIControl.musicSlider.value);
        audioControl.ChangeMusic(uIControl.musicSlider.value);
    }

    /// <summary>
    /// Endless coroutine that adds one second to both online-time counters. It must be started with
    /// StartCoroutine, and Unity stops it when this object is disabled or destroyed.
    /// </summary>
    IEnumerator CountTimeOnline()
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, so a changed Time.timeScale speeds up or slows down
            // the count.
            yield return new WaitForSeconds(1);
            dataConfig.timeOnline++;
            listGroundData.timeOnline++;
        }
    }

    /// <summary>
    /// Sends the "reset" Firebase event after refreshing user properties. Every value is passed as
    /// a string parameter.
    /// </summary>
    public void LogEventReset()
    {
        LogUserProPerties();
        Parameter[] parameters =
        {
          new Parameter("player_level", dataConfig.level.ToString()),
          new Parameter("played_time", listGroundData.timeOpen.ToString()),
          new Parameter("time_reset",dataConfig.countReset.ToString()),
          new Parameter("total_ads_view", listGroundData.countAds.ToString()),
          new Parameter("play_online_time",listGroundData.timeOnline.ToString()),
          new Parameter("play_offline_time", listGroundData.timeOffline.ToString())
        };
        FirebaseAnalytics.LogEvent("reset", parameters);
    }
    /// <summary>
    /// Sends "cash_in_game" with the caller's type string as its only parameter, after refreshing
    /// user properties.
    /// </summary>
    public void LogEvenCash(string type)
    {
        LogUserProPerties();
        Parameter[] parameters =
        {
            new Parameter("type", type)
        };
        FirebaseAnalytics.LogEvent("cash_in_game", parameters);
    }
}
