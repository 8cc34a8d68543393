/*
 * Handles the upgrade-mode toggle, a 20-second ad-rewarded "high" mode with its payout, the
 * hold-to-activate ThungRac button, the shop listings, and the gold, seed and gem purchases. These
 * handlers share stateGame and stateUpgrade, the offer lists in listGroundData (whose first
 * entries are the offers the normal shop shows), the single pendingConfirm action behind both
 * confirmation prompts, and timeholdRac. High mode runs in a fixed order: ChangeToHigh starts
 * OutHigh, OutHigh starts MoveCountHigh, and MoveCountHigh ends by calling OutEndHigh, which
 * credits the reward. Each purchase applies its effect, removes the bought offer, and rebuilds
 * whichever listing is showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Toggles between the normal and upgrade states. Leaving normal switches every product to
    /// upgrade display and hides the rain and loa buttons. Any other state, including high,
    /// switches the products back and ends in normal.
    /// </summary>
    public void UpGradeButton()
    {
        // Each press adds one to the shared ad counter, and once the counter reaches 40 it calls
        // showAdsthuong. OpenShop and OpenGemShop run the same counting.
        AdsControl.Instance.indexAds += 1;
        if (AdsControl.Instance.indexAds >= 40)
        {
            AdsControl.Instance.showAdsthuong();
        }
        if (!uIControl.gameplayObj.activeInHierarchy)
        {
            uIControl.gameplayObj.SetActive(true);
        }
        audioControl.OpenButtonNormal();
        // Only the normal state enters upgrade mode. Every other state falls to the else branch
        // and is forced back to normal.
        if (stateGame == StateGame.normal)
        {
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].ChangeToUpgrade();
            }
            stateGame = StateGame.upgrade;
            uIControl.imgUpgradeBt.sprite = uIControl.sprUpgradeBt[0];
            uIControl.upgradeTypeTxt.gameObject.SetActive(true);
            uIControl.animObj.Play("onUpdate");

            // The sprite index follows the StateUpgrade order: one uses 0, ten uses 1 and max uses
            // 2. ChangeTypeUpgrade uses the same mapping, so the label matches the mode carried
            // over from an earlier upgrade session.
            switch (stateUpgrade)
            {
                case StateUpgrade.one:
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[0];
                    break;
                case StateUpgrade.ten:
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[1];
                    break;
                case StateUpgrade.max:
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[2];
                    break;
            }
            // Both branches activate the decoration that matches the offline-profit multiplier: 2
            // uses slot 27, 3 uses 28 and 5 uses 29. Any other value, such as 1, activates none of
            // them.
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
            if (uIControl.btnRainObj.activeInHierarchy)
            {
                uIControl.btnRainObj.SetActive(false);
            }
            if (uIControl.btnLoaObj.activeInHierarchy)
            {
                uIControl.btnLoaObj.SetActive(false);
            }
            if (uIControl.btnHighObj.activeInHierarchy)
            {
            }
        }
        else
        {
            // The buttons reappear only past level thresholds. Rain needs level 3 or more, loa
            // needs 4 or more, and high needs more than 8. At level 4, for example, rain and loa
            // return and high stays hidden.
            if (!uIControl.btnRainObj.activeInHierarchy && dataConfig.level >= 3)
            {
                uIControl.btnRainObj.SetActive(true);
            }
            if (!uIControl.btnLoaObj.activeInHierarchy && dataConfig.level >= 4)
            {
                uIControl.btnLoaObj.SetActive(true);
            }
            if (!uIControl.btnHighObj.activeInHierarchy && dataConfig.level > 8)
            {
                uIControl.btnHighObj.SetActive(true);
            }
            uIControl.animObj.Play("outUpdate");
            uIControl.upgradeTypeTxt.gameObject.SetActive(false);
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
            // The products switch back only after the animation and the buttons are updated, and
            // stateGame changes last.
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].changeToNormal();
            }
            stateGame = StateGame.normal;
            uIControl.imgUpgradeBt.sprite = uIControl.sprUpgradeBt[1];
        }
    }
    /// <summary>
    /// Starts high mode through a rewarded ad. Everything in the lambda runs only when
    /// showAdsRewarded invokes it, so a declined or failed ad leaves the game state untouched.
    /// </summary>
    public void ChangeToHigh()
    {
        AdsControl.Instance.showAdsRewarded(() =>
        {
            CloseAllPopUp();
            hidePanelTrangTri(panelDecoration);
            phaogiay.Play();
            // The high-mode reward starts from zero for this session. OutEndHigh later pays out
            // this total multiplied by dataConfig.scaleSun.
            totalProfitHigh = 0;
            CheckMission(3, 1);
            ShowAds = false;
            LogEventViewAds();
            // The free-box counter goes up only when SunRain100 is set.
            if (dataConfig.SunRain100)
            {
                CountFreeBox++;
            }
            audioControl.OpenParty();
            if (uIControl.obj.activeInHierarchy)
            {
                uIControl.obj.SetActive(false);

            }
            if (uIControl.gameplayObj.activeInHierarchy)
            {
                uIControl.gameplayObj.SetActive(false);
            }
            // The gameplay UI is hidden and every product is switched to its high behaviour before
            // the visuals change.
            ChangeActiveAnimationProduct(true);
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].ChangeToHigh();
            }
            bgRender.color = gray;
            // Over 0.3 seconds the camera moves up to y 2 and zooms in from orthographic size 5 to
            // 4. OutHigh makes the reverse move back to y 1 and size 5.
            LeanTween.move(Camera.main.gameObject, new Vector3(0, 2.0f, -10.0f), 0.3f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.value(gameObject, SetSizeCam, 5.0f, 4.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);
            uIControl.txtTimeHigh.transform.parent.gameObject.SetActive(true);
            uIControl.txtTimeHigh.text = "20s";
            // The state and the lights are set only after the visuals, and the countdown starts
            // last.
            stateGame = StateGame.high;
            denTran.active = true;
            denHighObj.SetActive(true);

            // The coroutine is started by its method name, so renaming OutHigh would break this
            // string.
            StartCoroutine("OutHigh");
        }, 1);
    }
    /// <summary>
    /// Callback for LeanTween.value. On each tween step it receives the interpolated value, for
    /// example 4.5 halfway through the zoom, and applies it as the main camera's orthographic size.
    /// </summary>
    void SetSizeCam(float v)
    {
        Camera.main.orthographicSize = v;
    }
    /// <summary>
    /// Counts high mode down for 20 seconds, then restores the normal state, camera, background,
    /// products and UI. It finishes by showing the result popup and starting MoveCountHigh.
    /// </summary>
    IEnumerator OutHigh()
    {
        // The label starts at "20s" from ChangeToHigh. Each one-second tick lowers it, so the
        // first tick shows "19 s" and the last shows "0 s".
        int secondsLeft = 20;
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(1);
            secondsLeft--;
            uIControl.txtTimeHigh.text = secondsLeft + " s";
        }
        phaogiay.Play();
        denHighObj.SetActive(false);
        // stateGame returns to normal before the payout animation starts, so the products stop
        // their high behaviour during the count-up.
        stateGame = StateGame.normal;
        bgRender.color = Color.white;
        LeanTween.move(Camera.main.gameObject, new Vector3(0, 1.0f, -10.0f), 0.3f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.value(gameObject, SetSizeCam, 4.0f, 5.0f, 0.3f).setEase(LeanTweenType.easeOutQuad);
        uIControl.txtTimeHigh.transform.parent.gameObject.SetActive(false);
        for (int i = 0; i < productControl.Length; i++)
        {
            productControl[i].changeToNormal();
        }
        ChangeActiveAnimationProduct(false);
        if (!uIControl.obj.activeInHierarchy)
        {
            uIControl.obj.SetActive(true);
        }
        if (!uIControl.gameplayObj.activeInHierarchy)
        {
            uIControl.gameplayObj.SetActive(true);
        }
        denTran.active = false;
        uIControl.endHighObj.gameObject.SetActive(true);
        uIControl.txtEndHigh.text = "0";
        // Control passes to MoveCountHigh, which animates the reward and then calls OutEndHigh.
        StartCoroutine("MoveCountHigh");
    }
    /// <summary>
    /// Pays out the high-mode reward and closes the result popup. It runs at the end of
    /// MoveCountHigh.
    /// </summary>
    public void OutEndHigh()
    {
        phaogiay.Stop();
        // A scaleSun of zero would cancel the reward, so zero is replaced with 4, matching the "4x
        // Profits" offer text in CallToHigh. The replacement is stored in dataConfig.
        if (dataConfig.scaleSun == 0)
        {
            dataConfig.scaleSun = 4;
        }
        // The same amount goes to the current, total and earned profit counters. For example,
        // totalProfitHigh 1000 at scale 4 adds 4000 to each.
        Profit += totalProfitHigh * dataConfig.scaleSun;
        ProfitTotal += totalProfitHigh * dataConfig.scaleSun;
        dataConfig.profitEarn += totalProfitHigh * dataConfig.scaleSun;
        ChangeActiveAnimationProduct(true);
        uIControl.endHighObj.Play("popuoout");
        uIControl.gameplayObj.SetActive(true);
        uIControl.obj.SetActive(true);
        audioControl.CloseBg();
        // When the tutorial is at quest 16, the payout advances the tutorial.
        if (dataConfig.questTutorial.indexQuest == 16)
        {
            checkTutorial(1);
        }
    }
    /// <summary>
    /// Animates the reward figure, counting up from zero over 30 physics steps, then holds the
    /// result for 1.5 seconds before paying out.
    /// </summary>
    IEnumerator MoveCountHigh()
    {
        double shownProfit = 0;
        for (int i = 0; i < 30; i++)
        {
            yield return new WaitForFixedUpdate();
            // Each step adds one thirtieth of the final amount. With 1200 at scale 4, every step
            // adds 160 and the label climbs to 4800.
            shownProfit += (totalProfitHigh * dataConfig.scaleSun / (30d));
            uIControl.txtEndHigh.text = GetTextUnit(shownProfit);
        }
        // The label is set to the exact product afterwards, because thirty added fractions of a
        // double need not sum to it exactly.
        uIControl.txtEndHigh.text = GetTextUnit(totalProfitHigh * dataConfig.scaleSun);
        yield return new WaitForSeconds(1.5f);
        OutEndHigh();
    }
    /// <summary>
    /// Toggles the high-mode offer popup. Opening it hides the main UI and pauses product
    /// animations, and closing it restores both.
    /// </summary>
    public void CallToHigh()
    {
        if (uIControl.obj.activeInHierarchy)
        {
            CloseAllPopUp();
            ChangeActiveAnimationProduct(false);
            uIControl.obj.SetActive(false);
        }
        else
        {
            if (!uIControl.gameplayObj.activeInHierarchy)
            {
                uIControl.gameplayObj.SetActive(true);
            }
            ChangeActiveAnimationProduct(true);
            uIControl.obj.SetActive(true);
        }
        // activeSelf is read before the toggle below. A hidden popup means it is opening, which
        // plays the party sounds; otherwise the back sound plays.
        if (!uIControl.highObj.activeSelf)
        {
            audioControl.OpenButtonNormal();
            audioControl.OpenPopUpParty();
        }
        else
        {
            audioControl.OpenButtonBack();
        }
        uIControl.txtHigh.text = "View a short ad. Get <color=yellow>4x Profits</color> And <color=yellow> 500% box drop rate</color>!";
        // The popup's new state is the opposite of whether it was active in the hierarchy.
        uIControl.highObj.SetActive(!uIControl.highObj.activeInHierarchy);
    }
    /// <summary>
    /// Cycles the upgrade amount and tells every product about it. From one the next step is ten,
    /// but only above level 1. From ten the next step is max above level 10, otherwise back to one.
    /// From max it always returns to one. At level 5, for example, presses alternate one, ten, one.
    /// At level 1 the mode stays at one, though the products are still notified.
    /// </summary>
    public void ChangeTypeUpgrade()
    {
        switch (stateUpgrade)
        {
            case StateUpgrade.one:
                if (dataConfig.level > 1)
                {
                    stateUpgrade = StateUpgrade.ten;
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[1];
                }
                break;
            case StateUpgrade.ten:
                if (dataConfig.level > 10)
                {
                    stateUpgrade = StateUpgrade.max;
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[2];
                }
                else
                {
                    stateUpgrade = StateUpgrade.one;
                    uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[0];
                }
                break;
            case StateUpgrade.max:
                stateUpgrade = StateUpgrade.one;
                uIControl.upgradeTypeTxt.sprite = uIControl.upgradeTypeSpr[0];
                break;
        }
        audioControl.OpenButtonNormal();
        // Products are told after the state has changed, so they read the new stateUpgrade.
        for (int i = 0; i < productControl.Length; i++)
        {
            productControl[i].ChangeTypeUpgrade();
        }
    }
    /// <summary>
    /// The stored "trash" preference picks which ThungRac entry is used. PlayerPrefs.GetInt returns
    /// 0 when the key is missing, so the first entry is the default.
    /// </summary>
    public void clickthungRac()
    {

        ThungRac[PlayerPrefs.GetInt("trash")].OnClick();

    }
    /// <summary>
    /// Called repeatedly while the button is held, since it accumulates Time.deltaTime. Holding for
    /// more than 4 seconds triggers the ThungRac click, and releasing earlier opens the decoration
    /// shop through clickUpThungRac.
    /// </summary>
    public void holdThungRac()
    {
        if (ThungRac[PlayerPrefs.GetInt("trash")].gameObject.activeInHierarchy)
        {
            // While the timer text is showing, holding acts as a plain click and the hold timer
            // does not advance.
            if (uIControl.timeThungRactxt.gameObject.activeInHierarchy)
            {
                ThungRac[PlayerPrefs.GetInt("trash")].OnClick();
            }
            else
            {
                // The progress bar fills in proportion to the time held. After 2 seconds, for
                // example, it is half full.
                timeholdRac += Time.deltaTime;
                uIControl.loadingThungRac.transform.parent.gameObject.SetActive(true);
                if (timeholdRac <= 4)
                {
                    uIControl.loadingThungRac.fillAmount = timeholdRac / 4f;
                }
                else
                {
                    // Past 4 seconds, clickUpThungRac fires at once with timeholdRac above 4 and
                    // takes its click branch. That resets the timer to zero, so continued holding
                    // starts a new fill.
                    uIControl.loadingThungRac.fillAmount = 1;
                    clickUpThungRac();
                }
            }

        }
    }
    /// <summary>
    /// Runs on release, and from holdThungRac once the hold passes 4 seconds. Either way it hides
    /// the progress bar and resets timeholdRac.
    /// </summary>
    public void clickUpThungRac()
    {
        if (ThungRac[PlayerPrefs.GetInt("trash")].gameObject.activeInHierarchy)
        {
            uIControl.loadingThungRac.transform.parent.gameObject.SetActive(false);
            // A hold longer than 4 seconds counts as activation. A shorter press opens the
            // decoration panel with shop tab 4 selected and open.
            if (timeholdRac > 4f)
            {
                timeholdRac = 0;
                ThungRac[PlayerPrefs.GetInt("trash")].OnClick();
            }
            else
            {
                timeholdRac = 0;
                showPanelTrangTri(panelDecoration);
                controllPanelShop.Instance.selectShop(4);
                controllPanelShop.Instance.openShop(4);
            }

        }
    }
    /// <summary>
    /// Acts as a toggle. With the shop open, index 1 switches to the IAP listing and any other
    /// index closes the shop and restores gameplay. With the shop closed, it opens the shop and
    /// rebuilds the normal listing, and index 1 then switches to the gem listing.
    /// </summary>
    public void OpenShop(int index)
    {
        if (shop.activeInHierarchy)
        {
            audioControl.OpenButtonBack();
            if (index == 1)
            {
                OpenIapShop();
                uIControl.toggleGem.isOn = true;
            }
            else
            {
                uIControl.thanhTien.SetActive(false);
                shop.SetActive(false);
                uIControl.obj.SetActive(true);
                ChangeActiveAnimationProduct(true);
                uIControl.gameplayObj.SetActive(true);
                uIControl.thanhTien.SetActive(false);
            }
        }
        else
        {
            // The close branch skips the ad counter, so only opening the shop counts toward the
            // 40-press threshold.
            AdsControl.Instance.indexAds += 1;
            if (AdsControl.Instance.indexAds >= 40)
            {
                AdsControl.Instance.showAdsthuong();
            }
            uIControl.thanhTien.SetActive(true);
            // The sale button needs level 5 or more, and the VIP offer needs plant_unlock of 6 or
            // more. The remove-ads button is hidden once buyFullAds is set.
            if (dataConfig.level >= 5)
            {
                btnSaleShop.SetActive(true);
            }
            else
            {
                btnSaleShop.SetActive(false);
            }
            if (dataConfig.plant_unlock >= 6)
            {
                btnVipOfferShop.SetActive(true);
            }
            else
            {
                btnVipOfferShop.SetActive(false);
            }
            if (dataConfig.buyFullAds)
            {
                btnRemoveAds.SetActive(false);
            }
            else
            {
                btnRemoveAds.SetActive(true);

            }


            audioControl.OpenButtonNormal();
            audioControl.Discover(0);
            if (index == 1)
            {
                CloseAllPopUp();
            }
            else
            {
                if (uIControl.redCheckUpgrade.activeSelf)
                {
                    uIControl.redCheckUpgrade.SetActive(false);
                }
                // The first gold and seed offers are recorded only if the player can afford them
                // at this moment. An unaffordable offer leaves the previous value in place.
                if (Profit >= listGroundData.structItemList[0].price)
                {
                    checkUpgradeGold = listGroundData.structItemList[0];
                }
                if (Seed >= listGroundData.itemSeedList[0].price)
                {
                    checkUpgradeSeed = listGroundData.itemSeedList[0];
                }
                CheckMission(5, 1);
            }
            shop.SetActive(true);
            ChangeActiveAnimationProduct(false);
            shopItem.SetActive(false);
            shopItemNormal.SetActive(true);
            shopCow.gameObject.SetActive(false);
            uIControl.obj.SetActive(false);
            uIControl.togleHome.isOn = true;
            uIControl.gameplayObj.SetActive(false);

            // Gold offer ids 0 to 4 map to fixed templates. Any other id indexes
            // baseItemScale1Profit at id minus 5, so id 5 uses entry 0 and id 7 uses entry 2; an
            // id below 0 would go out of range.
            switch (listGroundData.structItemList[0].idItem)
            {
                case 0:
                    itemShopNormal[0].Init(0, baseItemAuto, BaseItem.State.gold);
                    break;
                case 1:
                    itemShopNormal[0].Init(0, baseItemCutAllTime, BaseItem.State.gold);
                    break;
                case 2:
                    itemShopNormal[0].Init(0, baseItemPowerSeed, BaseItem.State.gold);
                    break;
                case 3:
                    itemShopNormal[0].Init(0, baseItemSaleUpgrade, BaseItem.State.gold);
                    break;
                case 4:
                    itemShopNormal[0].Init(0, baseItemScaleAllProfit, BaseItem.State.gold);
                    break;
                default:
                    itemShopNormal[0].Init(0, baseItemScale1Profit[listGroundData.structItemList[0].idItem - 5], BaseItem.State.gold);
                    break;
            }
            // Seed ids 2, 14, 15 and 25 map to fixed templates. Every other id indexes
            // baseupgradeProfit at id minus 16, so id 16 uses entry 0 and id 20 uses entry 4; the
            // ids left over must be 16 or more.
            switch (listGroundData.itemSeedList[0].idItem)
            {
                case 15:
                    itemShopNormal[1].Init(0, baseScaleAllProfitsSeed, BaseItem.State.seed);
                    break;
                case 2:
                    itemShopNormal[1].Init(0, basePowerSeedSeed, BaseItem.State.seed);
                    break;
                case 25:
                    itemShopNormal[1].Init(0, baseSaleUpgradeSeed, BaseItem.State.seed);
                    break;
                case 14:
                    itemShopNormal[1].Init(0, basex31Profits, BaseItem.State.seed);
                    break;
                default:
                    itemShopNormal[1].Init(0, baseupgradeProfit[listGroundData.itemSeedList[0].idItem - 16], BaseItem.State.seed);
                    break;
            }

            // The int overload of Random.Range excludes its upper bound, so these slots pick from
            // index 1 up to the last entry and never show entry 0.
            itemShopNormal[2].Init(baseItemGem[Random.Range(1, baseItemGem.Length)], BaseItem.State.gem);
            if (dataConfig.xOfflineProfit != 1)
            {
                itemShopNormal[3].gameObject.SetActive(true);
                itemShopNormal[3].Init(baseItemIap[Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
            }
            else
            {
                itemShopNormal[3].gameObject.SetActive(true);
                itemShopNormal[3].Init(baseItemIap[Random.Range(1, baseItemIap.Length)], BaseItem.State.iap);
            }
            // For index 1 the normal listing is built first, then replaced by the gem listing.
            if (index == 1)
            {
                OpenGemShop();
                uIControl.toggleGem.isOn = true;
            }
        }
    }
    /// <summary>
    /// Shows the normal listing, with the first gold offer in slot 0 and the first seed offer in
    /// slot 1. buyItemGold and buyItemSeed call it after a purchase so the next offer in each list
    /// appears.
    /// </summary>
    public void OpenShopNprmal()
    {
        shopItem.SetActive(false);
        shopItemNormal.SetActive(true);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();
        if (uIControl.redCheckUpgrade.activeSelf)
        {
            uIControl.redCheckUpgrade.SetActive(false);
        }
        // The affordability snapshot is repeated here as in OpenShop, so it reflects the balance
        // after a purchase.
        if (Profit >= listGroundData.structItemList[0].price)
        {
            checkUpgradeGold = listGroundData.structItemList[0];
        }
        if (Seed >= listGroundData.itemSeedList[0].price)
        {
            checkUpgradeSeed = listGroundData.itemSeedList[0];
        }
        switch (listGroundData.structItemList[0].idItem)
        {
            case 0:
                itemShopNormal[0].Init(0, baseItemAuto, BaseItem.State.gold);
                break;
            case 1:
                itemShopNormal[0].Init(0, baseItemCutAllTime, BaseItem.State.gold);
                break;
            case 2:
                itemShopNormal[0].Init(0, baseItemPowerSeed, BaseItem.State.gold);
                break;
            case 3:
                itemShopNormal[0].Init(0, baseItemSaleUpgrade, BaseItem.State.gold);
                break;
            case 4:
                itemShopNormal[0].Init(0, baseItemScaleAllProfit, BaseItem.State.gold);
                break;
            default:
                itemShopNormal[0].Init(0, baseItemScale1Profit[listGroundData.structItemList[0].idItem - 5], BaseItem.State.gold);
                break;
        }
        switch (listGroundData.itemSeedList[0].idItem)
        {
            case 15:
                itemShopNormal[1].Init(0, baseScaleAllProfitsSeed, BaseItem.State.seed);
                break;
            case 2:
                itemShopNormal[1].Init(0, basePowerSeedSeed, BaseItem.State.seed);
                break;
            case 25:
                itemShopNormal[1].Init(0, baseSaleUpgradeSeed, BaseItem.State.seed);
                break;
            case 14:
                itemShopNormal[1].Init(0, basex31Profits, BaseItem.State.seed);
                break;
            default:
                itemShopNormal[1].Init(0, baseupgradeProfit[listGroundData.itemSeedList[0].idItem - 16], BaseItem.State.seed);
                break;
        }
    }
    /// <summary>
    /// Lists the gold offers in order, one per slot, using the same id-to-template mapping as the
    /// normal listing.
    /// </summary>
    public void OpenShopGold()
    {
        shopItem.SetActive(true);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();

        // Height is 380 per row plus a 25 gap above, between and below the rows. With 10 slots
        // that is 3800 plus 275, so 4075.
        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemShopItems.Length * 380 + (itemShopItems.Length + 1) * 25);
        if (uIControl.redCheckUpgrade.activeSelf)
        {
            uIControl.redCheckUpgrade.SetActive(false);
        }
        if (Profit >= listGroundData.structItemList[0].price)
        {
            checkUpgradeGold = listGroundData.structItemList[0];
        }
        if (Seed >= listGroundData.itemSeedList[0].price)
        {
            checkUpgradeSeed = listGroundData.itemSeedList[0];
        }
        // structItemList must hold at least as many entries as itemShopItems has slots, or the
        // index goes out of range.
        for (int i = 0; i < itemShopItems.Length; i++)
        {
            // Every slot is switched back on, because the gem and IAP listings hide the slots
            // beyond their own length.
            if (!itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(true);
            }
            switch (listGroundData.structItemList[i].idItem)
            {
                case 0:
                    itemShopItems[i].Init(i, baseItemAuto, BaseItem.State.gold);
                    break;
                case 1:
                    itemShopItems[i].Init(i, baseItemCutAllTime, BaseItem.State.gold);
                    break;
                case 2:
                    itemShopItems[i].Init(i, baseItemPowerSeed, BaseItem.State.gold);
                    break;
                case 3:
                    itemShopItems[i].Init(i, baseItemSaleUpgrade, BaseItem.State.gold);
                    break;
                case 4:
                    itemShopItems[i].Init(i, baseItemScaleAllProfit, BaseItem.State.gold);
                    break;
                default:
                    itemShopItems[i].Init(i, baseItemScale1Profit[listGroundData.structItemList[i].idItem - 5], BaseItem.State.gold);
                    break;
            }
        }
    }
    /// <summary>
    /// Mirrors OpenShopGold for the seed offers. It relies on itemSeedList holding at least as many
    /// entries as itemShopItems has slots.
    /// </summary>
    public void OpenShopSeed()
    {
        shopItem.SetActive(true);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();

        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemShopItems.Length * 380 + (itemShopItems.Length + 1) * 25);
        if (uIControl.redCheckUpgrade.activeSelf)
        {
            uIControl.redCheckUpgrade.SetActive(false);
        }
        if (Profit >= listGroundData.structItemList[0].price)
        {
            checkUpgradeGold = listGroundData.structItemList[0];
        }
        if (Seed >= listGroundData.itemSeedList[0].price)
        {
            checkUpgradeSeed = listGroundData.itemSeedList[0];
        }
        for (int i = 0; i < itemShopItems.Length; i++)
        {
            if (!itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(true);
            }
            // The same seed id mapping as the normal listing, applied to the offer at position i.
            switch (listGroundData.itemSeedList[i].idItem)
            {
                case 15:
                    itemShopItems[i].Init(i, baseScaleAllProfitsSeed, BaseItem.State.seed);
                    break;
                case 2:
                    itemShopItems[i].Init(i, basePowerSeedSeed, BaseItem.State.seed);
                    break;
                case 25:
                    itemShopItems[i].Init(i, baseSaleUpgradeSeed, BaseItem.State.seed);
                    break;
                case 14:
                    itemShopItems[i].Init(i, basex31Profits, BaseItem.State.seed);
                    break;
                default:
                    itemShopItems[i].Init(i, baseupgradeProfit[listGroundData.itemSeedList[i].idItem - 16], BaseItem.State.seed);
                    break;
            }
        }
    }
    /// <summary>
    /// Fills the first baseItemGem.Length slots with gem offers and hides the rest. itemShopItems
    /// must have at least that many slots.
    /// </summary>
    public void OpenGemShop()
    {
        AdsControl.Instance.indexAds += 1;
        if (AdsControl.Instance.indexAds >= 40)
        {
            AdsControl.Instance.showAdsthuong();
        }
        shopItem.SetActive(true);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(false);
        audioControl.OpenButtonNormal();

        // The content height is sized by the gem count rather than the slot count, using the same
        // 380-per-row and 25-gap formula.
        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, baseItemGem.Length * 380 + (baseItemGem.Length + 1) * 25);
        for (int i = 0; i < baseItemGem.Length; i++)
        {
            itemShopItems[i].Init(baseItemGem[i], BaseItem.State.gem);
        }
        // Only the trailing slots are hidden. OpenShopGold and OpenShopSeed switch them back on.
        for (int i = baseItemGem.Length; i < itemShopItems.Length; i++)
        {
            if (itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The IAP version of OpenGemShop. It fills the first baseItemIap.Length slots, hides the rest
    /// and skips the ad counter.
    /// </summary>
    public void OpenIapShop()
    {
        shopItem.SetActive(true);
        shopCow.SetActive(false);
        shopItemNormal.SetActive(false);
        audioControl.OpenButtonNormal();

        uIControl.rectCotent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, baseItemIap.Length * 380 + (baseItemIap.Length + 1) * 25);
        for (int i = 0; i < baseItemIap.Length; i++)
        {
            itemShopItems[i].Init(baseItemIap[i], BaseItem.State.iap);
        }
        for (int i = baseItemIap.Length; i < itemShopItems.Length; i++)
        {
            if (itemShopItems[i].gameObject.activeInHierarchy)
            {
                itemShopItems[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Hides the item and normal listings and leaves only the cow listing showing.
    /// </summary>
    public void OpenCowShop()
    {
        shopItem.SetActive(false);
        shopCow.SetActive(false);
        shopItemNormal.SetActive(false);
        shopCow.SetActive(true);
        audioControl.OpenButtonNormal();
    }
    /// <summary>
    /// Applies a bought gold offer. The price comes off Profit before the effect is applied, and no
    /// balance check is made here.
    /// </summary>
    public void buyItemGold(StructItemList item)
    {
        Profit -= item.price;
        uIControl.ShowNoti(1);
        switch (item.idItem)
        {
            case 0:
                // For id 0, item.index selects the ground data slot that becomes automatic.
                listGroundData.data[item.index].isAuto = true;
                break;
            case 1:
                // CutAllTime moves toward 100 by item.value percent of the remaining gap. For
                // example, at 40 with value 50 it gains 30 and becomes 70.
                float cutGap = 100 - CutAllTime;
                CutAllTime += cutGap * (float)item.value / 100f;
                break;
            case 2:
                PowerSeedBonus += item.value;
                break;
            case 3:
                // Here item.value is a product slot, not a size; saleUpgrade closes 90% of its gap
                // to 100, so 50 becomes 95.
                float saleGap = 100 - (float)listGroundData.data[(int)item.value].saleUpgrade;
                listGroundData.data[(int)item.value].saleUpgrade += saleGap * 90 / 100;
                break;
            case 4:
                ScaleAllProfit *= (float)item.value;
                //Thêm chỉ số tiếp theo
                StructItemList nextItem = new StructItemList();
                // Buying a ScaleAllProfit offer appends the next one. Its step is
                // maxIndexScaleAllProfit modulo 25, so the price pattern restarts every 25
                // purchases. For example, a counter at 27 gives step 2, a price of basePrice times
                // scaleValue squared and level[2] as the value. level must hold at least 25
                // entries.
                int index = listGroundData.maxIndexScaleAllProfit % 25;
                nextItem.idItem = baseItemScaleAllProfit.idTypeItem;
                nextItem.state = BaseItem.State.gold;
                nextItem.price = baseItemScaleAllProfit.basePrice * System.Math.Pow(baseItemScaleAllProfit.scaleValue, index);
                nextItem.value = baseItemScaleAllProfit.level[index];
                nextItem.index = listGroundData.maxIndexScaleAllProfit;
                listGroundData.maxIndexScaleAllProfit++;
                listGroundData.structItemList.Add(nextItem);
                // Every product recomputes its profit, because the global multiplier changed.
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].GetProfit();
                }
                break;
            default:
                // For other ids, id minus 5 names both the data slot and the product slot, so id 7
                // scales product 2 by item.value.
                listGroundData.data[item.idItem - 5].ScaleProfit *= item.value;
                productControl[item.idItem - 5].GetProfit();
                break;
        }
        // The per-second profit display is refreshed after every effect, before the listing is
        // rebuilt.
        GameManager.Instance.ShowProfitsPerSeconds();
        // Remove relies on item being the same instance held in the list; after this the first
        // entry in the list is the next offer.
        listGroundData.structItemList.Remove(item);
        // The listing that was visible is rebuilt, so the removed offer disappears and the next
        // one takes its place.
        if (shopItemNormal.activeInHierarchy)
        {
            OpenShopNprmal();
        }
        else
        {
            OpenShopGold();
        }
    }
    /// <summary>
    /// Seed counterpart of buyItemGold. It deducts Seed, counts mission 2, applies the effect by
    /// id, removes the offer and rebuilds the visible listing.
    /// </summary>
    public void buyItemSeed(StructItemList item)
    {
        Seed -= item.price;
        audioControl.BuySeed();
        uIControl.ShowNoti(0);
        CheckMission(2, 1);
        switch (item.idItem)
        {
            case 15:
                ScaleAllProfit *= (float)item.value;
                StructItemList nextItem = new StructItemList();
                // The replacement seed ScaleAllProfit offer takes its price and level from the
                // gold template baseItemScaleAllProfit. Its step is maxIndexScaleAllProfitSeed
                // modulo 13. Steps 6 to 9 add one to the exponent and steps 10 to 12 add two. For
                // example, a counter of 20 gives step 7 in cycle 1 and an exponent of 14 + 7 + 1 =
                // 22.
                int index = listGroundData.maxIndexScaleAllProfitSeed % 13;
                nextItem.idItem = baseScaleAllProfitsSeed.idTypeItem;
                nextItem.state = BaseItem.State.seed;
                if (index < 6)
                {
                    // The cycle offset is 14 times (maxIndexScaleAllProfitSeed / 13), using integer
                    // division, so the seed price climbs by 14 steps each time the cycle repeats.
                    nextItem.price = baseItemScaleAllProfit.basePrice * System.Math.Pow(baseItemScaleAllProfit.scaleValue, 14 * (listGroundData.maxIndexScaleAllProfitSeed / 13) + index);
                }
                else if (index >= 6 && index < 10)
                {
                    nextItem.price = baseItemScaleAllProfit.basePrice * System.Math.Pow(baseItemScaleAllProfit.scaleValue, 14 * (listGroundData.maxIndexScaleAllProfitSeed / 13) + index + 1);
                }
                else
                {
                    nextItem.price = baseItemScaleAllProfit.basePrice * System.Math.Pow(baseItemScaleAllProfit.scaleValue, 14 * (listGroundData.maxIndexScaleAllProfitSeed / 13) + index + 2);
                }
                nextItem.value = baseItemScaleAllProfit.level[index];
                nextItem.index = listGroundData.maxIndexScaleAllProfitSeed;
                listGroundData.maxIndexScaleAllProfitSeed++;
                listGroundData.itemSeedList.Add(nextItem);
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].GetProfit();
                }
                break;
            case 2:
                PowerSeedBonus += item.value;
                break;
            case 25:
                // Here saleUpgrade closes 20% of its gap to 100 instead of the gold version's 90%,
                // so 50 becomes 60.
                float saleGap = 100 - (float)listGroundData.data[(int)item.value].saleUpgrade;
                listGroundData.data[(int)item.value].saleUpgrade += saleGap * 20 / 100;
                break;
            case 14:
                // For id 14, item.index is the product whose profit scale triples.
                listGroundData.data[item.index].ScaleProfit *= 3;
                productControl[item.index].GetProfit();
                break;
            default:
                // For other ids, id minus 16 selects the product, which gains item.value levels.
                // Id 18 with value 10, for example, raises product 2 by ten levels before its
                // profit is recomputed.
                productControl[item.idItem - 16].UpgradeLEvel((int)item.value);
                productControl[item.idItem - 16].GetProfit();
                break;
        }
        GameManager.Instance.ShowProfitsPerSeconds();
        listGroundData.itemSeedList.Remove(item);
        if (shopItemNormal.activeInHierarchy)
        {
            OpenShopNprmal();
        }
        else
        {
            OpenShopSeed();
        }
    }

    /// <summary>
    /// Defers a seed purchase behind a confirmation popup. The purchase runs only when
    /// ConfirmSeedOver50 invokes the stored action.
    /// </summary>
    public void BuyItemSeedOver50(StructItemList item)
    {
        audioControl.Discover(0);
        pendingConfirm = () =>
        {
            buyItemSeed(item);
            audioControl.BuySeed();

        };
        uIControl.confirmSeedObj.SetActive(true);
    }
    /// <summary>
    /// Calls pendingConfirm without a null check, so a BuyItemSeedOver50 or BuyItemGem call must
    /// come first to set it.
    /// </summary>
    public void ConfirmSeedOver50()
    {
        pendingConfirm();
        uIControl.confirmSeedObj.SetActive(false);
        audioControl.OpenButtonNormal();
    }
    /// <summary>
    /// Closing the popup leaves pendingConfirm set, so a later confirm would still run the stored
    /// action.
    /// </summary>
    public void CloseConfrim()
    {
        uIControl.confirmSeedObj.SetActive(false);
        audioControl.OpenButtonBack();
    }
    /// <summary>
    /// Each case takes the gem price from baseItemGem at the case number minus 26, and logs
    /// the spend. Only case 26 re-reads profits.
    /// </summary>
    public void BuyGem(int index)
    {
        audioControl.GoldReach(0);
        switch (index)
        {
            case 26:
                // Each purchase adds 3 to the gem profit multiplier, so two purchases from 1 reach
                // 7. Slot 0 is re-initialised so its card reflects the new state.
                dataConfig.scaleProfitGem += 3f;
                Gem -= baseItemGem[0].basePrice;
                CashSpend += baseItemGem[0].basePrice;
                LogEventTop(baseItemGem[0].basePrice, 0);
                itemShopItems[0].Init(baseItemGem[0], BaseItem.State.gem);
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].GetProfit();
                }
                uIControl.ShowNoti(uIControl.likeSpr, "Profit multiplier x " + dataConfig.scaleProfitGem, 0);
                ShowProfitsPerSeconds();
                break;
            case 27:
                Gem -= baseItemGem[1].basePrice;
                CashSpend += baseItemGem[1].basePrice;
                LogEventTop(baseItemGem[1].basePrice, 0);
                // The seed amount comes from GetSeedReset, read at purchase time, and is added
                // straight to Seed.
                double seedReset = GetSeedReset();
                Seed += seedReset;
                uIControl.ShowNoti(uIControl.likeSpr, GetTextUnit(seedReset) + " seed stasted", 0);

                break;
            case 28:
                Gem -= baseItemGem[2].basePrice;
                CashSpend += baseItemGem[2].basePrice;
                LogEventTop(baseItemGem[2].basePrice, 0);
                for (int i = 0; i < productControl.Length; i++)
                {
                    // 3600 × 4 is 14400 seconds, or four hours of profit, applied to each product.
                    // Case 29 uses 604800 seconds (a week) and case 30 uses 86400 (a day).
                    productControl[i].SetProfitAfterTimeItem(3600 * 4);
                }
                uIControl.ShowNoti(uIControl.likeSpr, "4 hours passed", 0);

                break;
            case 29:
                Gem -= baseItemGem[3].basePrice;
                CashSpend += baseItemGem[3].basePrice;
                LogEventTop(baseItemGem[3].basePrice, 0);
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].SetProfitAfterTimeItem(3600 * 24 * 7);
                }
                uIControl.ShowNoti(uIControl.likeSpr, "A week passed", 0);
                break;
            case 30:
                Gem -= baseItemGem[4].basePrice;
                CashSpend += baseItemGem[4].basePrice;
                LogEventTop(baseItemGem[4].basePrice, 0);
                for (int i = 0; i < productControl.Length; i++)
                {
                    productControl[i].SetProfitAfterTimeItem(3600 * 24);
                }
                uIControl.ShowNoti(uIControl.likeSpr, "24 hours passed", 0);
                break;
        }
    }

    /// <summary>
    /// Shows the gem prompt. Confirming it opens the shop on the gem side, and closing it restores
    /// the main UI.
    /// </summary>
    public void OpenThieuGem()
    {
        audioControl.OpenButtonNormal();
        audioControl.Discover(0);
        uIControl.thieuGemObj.SetActive(true);
    }
    public void OpenThieuCoin()
    {
        audioControl.OpenButtonNormal();
        audioControl.Discover(0);
        uIControl.thieuCoinObj.SetActive(true);
    }
    /// <summary>
    /// OpenShop(1) opens the shop on the gem listing when it is closed, and switches to the IAP
    /// listing when it is already open.
    /// </summary>
    public void ConfirmThieuGem()
    {
        OpenShop(1);
        uIControl.thieuGemObj.SetActive(false);
    }
    /// <summary>
    /// When the shop is closed, OpenShop(0) opens it on the normal listing and OpenGemShop then
    /// replaces that listing. When the shop is already open, OpenShop(0) takes its close branch
    /// first.
    /// </summary>
    public void ConfirmThieuCoin()
    {
        OpenShop(0);
        OpenGemShop();
        uIControl.thieuCoinObj.SetActive(false);
    }
    /// <summary>
    /// Restores the main UI and product animations, which opening the prompt does not hide.
    /// </summary>
    public void CloseThieuGem()
    {
        uIControl.obj.SetActive(true);
        ChangeActiveAnimationProduct(true);
        uIControl.thieuGemObj.SetActive(false);
        audioControl.OpenButtonBack();
    }
    public void CloseThieuCoin()
    {
        uIControl.obj.SetActive(true);
        ChangeActiveAnimationProduct(true);
        uIControl.thieuCoinObj.SetActive(false);
        audioControl.OpenButtonBack();
    }
    /// <summary>
    /// Defers a gem purchase behind the gem confirmation popup. The index passes through to BuyGem,
    /// which acts only on 26 to 30.
    /// </summary>
    public void BuyItemGem(int index)
    {
        audioControl.BuySeed();
        // This shares the pendingConfirm slot with seed confirmations, so opening one prompt
        // overwrites the other's pending action.
        pendingConfirm = () =>
        {
            BuyGem(index);
        };
        uIControl.confirmGemObj.SetActive(true);
    }
    /// <summary>
    /// The same unconditional call as ConfirmSeedOver50. It runs whichever action was stored most
    /// recently.
    /// </summary>
    public void ConfirmBuyItemGem()
    {
        pendingConfirm();
        audioControl.OpenButtonNormal();
        uIControl.confirmGemObj.SetActive(false);
    }
    public void CloseConfirmGem()
    {
        uIControl.confirmGemObj.SetActive(false);
        audioControl.OpenButtonBack();
    }
}
