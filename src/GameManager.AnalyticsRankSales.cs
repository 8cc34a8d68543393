/*
 * Sends gameplay events and user properties to Firebase Analytics, posts the player's stats to a
 * ranking server and reads back two leaderboards, schedules local notifications, and picks and
 * shows timed sale offers. Most event methods call LogUserProPerties first, so the properties
 * built from dataConfig are refreshed before the event is logged. LogEventOpenGame also recounts
 * unlocked plants before that, so unlock_plant is current. The ranking coroutines build their URLs
 * from Fbcontrol.Instance.GetId, and stats are posted only when PlayerPrefs holds the login flag.
 * Both CallSale overloads share dataConfig's sale timestamps, indexSale and idProfitsSale: a new
 * offer is drawn at most once per two hours, and the stored index chooses a sale prefab that is
 * created once and then reused.
 */
using Firebase.Analytics;
using Firebase.RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Logs an "ads" event with the given status and type strings. The user properties are
    /// refreshed first, so they match dataConfig at the moment the event is sent.
    /// </summary>
    public void LogEvenAds(string status, string type)
    {
        LogUserProPerties();
        Parameter[] information = new Parameter[]{
        new Parameter("status", status),
        new Parameter("type", type),
    };
        FirebaseAnalytics.LogEvent("ads", information);
    }
    /// <summary>
    /// Logs an "iap" event with the purchase id, the price and the online and offline play times.
    /// The times are sent as strings, while price stays an integer parameter.
    /// </summary>
    public void LogEventIAP(string id, int price)
    {
        LogUserProPerties();
        Parameter[] information = new Parameter[]{
        new Parameter("iap_type", id),
        new Parameter("play_online_time", dataConfig.timeOnline.ToString()),
        new Parameter("play_offline_time", dataConfig.timeOffline.ToString()),
        new Parameter("price", price),
    };
        FirebaseAnalytics.LogEvent("iap", information);
    }
    /// <summary>
    /// Each of these parameterless loggers refreshes the user properties and then logs its fixed
    /// event name.
    /// </summary>
    public void LogEventOpen5BoxCash()
    {
        LogUserProPerties();
        FirebaseAnalytics.LogEvent("Open5BoxCash");
    }
    public void LogEventBuy5Decoration()
    {
        LogUserProPerties();
        FirebaseAnalytics.LogEvent("Buy5Decoration");
    }

    public void LogEventSpin()
    {
        LogUserProPerties();
        FirebaseAnalytics.LogEvent("click_slot_machine");
    }
    /// <summary>
    /// Logs a spin click and sends the caller's id as spin_type.
    /// </summary>
    public void LogEventRotateSpin(string id)
    {
        LogUserProPerties();
        Parameter[] information = new Parameter[]{
        new Parameter("spin_type", id),
    };
        FirebaseAnalytics.LogEvent("click_spin", information);
    }
    /// <summary>
    /// Counts the ads watched on the current day in dataConfig.indexViewAds and logs a milestone
    /// event at the 5th, 10th, 15th, 20th, 30th and 50th view. Unlike most loggers here, it does
    /// not refresh the user properties.
    /// </summary>
    public void LogEventViewAds()
    {
        // The counter restarts at 1 when no timestamp is stored or the date differs.
        if (dataConfig.timeLastAds == string.Empty || UnbiasedTime.Instance.Now().Date != ReadTimestamp(dataConfig.timeLastAds).Date)
        {
            // The timestamp is written only on a reset, so it keeps the day of the first view and
            // later views that day compare against it. Example: views at 09:00 and 21:00 on one
            // day give counts 1 and 2, and a view the next morning resets the count to 1.
            dataConfig.timeLastAds = WriteTimestamp(UnbiasedTime.Instance.Now());
            dataConfig.indexViewAds = 1;
        }
        else
        {
            dataConfig.indexViewAds++;
        }

        // Only exact matches log, so each milestone fires at most once per day. Counts between
        // milestones, and counts above 50, log nothing.
        switch (dataConfig.indexViewAds)
        {
            case 5:
                FirebaseAnalytics.LogEvent("View_5_Ads");
                break;
            case 10:
                FirebaseAnalytics.LogEvent("View_10_Ads");
                break;
            case 15:
                FirebaseAnalytics.LogEvent("View_15_Ads");
                break;
            case 20:
                FirebaseAnalytics.LogEvent("View_20_Ads");
                break;
            case 30:
                FirebaseAnalytics.LogEvent("View_30_Ads");
                break;
            case 50:
                FirebaseAnalytics.LogEvent("View_50_Ads");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Logs without refreshing the user properties, unlike most loggers here.
    /// </summary>
    public void LogEventVipUser()
    {
        FirebaseAnalytics.LogEvent("User_spend_15$");
    }
    public void LogEventBuy3pet()
    {
        LogUserProPerties();
        FirebaseAnalytics.LogEvent("Buy3pet");
    }
    /// <summary>
    /// Logs a decoration purchase and sends the caller's id under the name parameter.
    /// </summary>
    public void LogEventBuyDecoration(string id)
    {
        LogUserProPerties();
        Parameter[] information = new Parameter[]{
        new Parameter("name", id),
         };
        FirebaseAnalytics.LogEvent("Buy_Decoration", information);
    }
    /// <summary>
    /// Logs a plant unlock and sends the caller's id under the name parameter.
    /// </summary>
    public void LogEventPlant(string id)
    {
        LogUserProPerties();
        Parameter[] information = new Parameter[]{
        new Parameter("name", id),
         };
        FirebaseAnalytics.LogEvent("Unlock_Plant", information);
    }
    /// <summary>
    /// Recounting the unlocked plants before the properties are pushed keeps unlock_plant current
    /// for this open_game event. In the other loggers it carries whatever count was last computed.
    /// </summary>
    public void LogEventOpenGame()
    {
        checkUnlockPlant();
        LogUserProPerties();
        FirebaseAnalytics.LogEvent("open_game");
    }
    /// <summary>
    /// Logs a subscription click and sends the caller's id under the name parameter.
    /// </summary>
    public void LogEventClickSubCription(string id)
    {
        LogUserProPerties();
        Parameter[] information = new Parameter[]{
        new Parameter("name", id),
         };
        FirebaseAnalytics.LogEvent("click_sub", information);
    }
    public void LogEventSubCriptionSucess()
    {
        LogUserProPerties();
        FirebaseAnalytics.LogEvent("subcription_Success");
    }
    /// <summary>
    /// Recounts dataConfig.plant_unlock over dataZiggProducts. A product whose base qualityItem is
    /// below 4 counts once its index is non-zero, while one with quality 4 or more counts only when
    /// its index is above 1. Example: qualities 2, 5 and 5 with indexes 1, 1 and 2 give a count of
    /// 2.
    /// </summary>
    public void checkUnlockPlant()
    {
        // The count starts from zero because the loop only adds to it; without this reset, every
        // call would add to the previous total.
        dataConfig.plant_unlock = 0;
        for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
        {
            if (GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct).qualityItem < 4)
            {
                if (dataConfig.dataZiggProducts[i].index != 0)
                {
                    dataConfig.plant_unlock += 1;
                }
            }
            else
            {
                if (dataConfig.dataZiggProducts[i].index > 1)
                {
                    dataConfig.plant_unlock += 1;
                }
            }
        }
    }
    /// <summary>
    /// Copies the counters from dataConfig and the cash totals into Firebase user properties, each
    /// as a string. unlock_plant sends the value that checkUnlockPlant last computed, so it only
    /// reflects the current state if that method has already run.
    /// </summary>
    public void LogUserProPerties()
    {
        FirebaseAnalytics.SetUserProperty("player_level", dataConfig.level.ToString());
        FirebaseAnalytics.SetUserProperty("reset_time", dataConfig.countReset.ToString());
        FirebaseAnalytics.SetUserProperty("click_sale", dataConfig.countClickSale.ToString());
        FirebaseAnalytics.SetUserProperty("iap_time", dataConfig.countIap.ToString());
        FirebaseAnalytics.SetUserProperty("start_time", dataConfig.countStartTime.ToString());
        FirebaseAnalytics.SetUserProperty("play_online_time", dataConfig.timeOnline.ToString());
        FirebaseAnalytics.SetUserProperty("play_offline_time", dataConfig.timeOffline.ToString());
        FirebaseAnalytics.SetUserProperty("tur_step", dataConfig.questTutorial.indexQuest.ToString());


        FirebaseAnalytics.SetUserProperty("cash_purchase", CashPurchase.ToString());
        FirebaseAnalytics.SetUserProperty("cash_earn", CashEarn.ToString());
        FirebaseAnalytics.SetUserProperty("cash_spend", CashSpend.ToString());
        FirebaseAnalytics.SetUserProperty("unlock_plant", dataConfig.plant_unlock.ToString());


    }
    /// <summary>
    /// Posts the player's stats to the ranking server only when PlayerPrefs holds loginFB equal to
    /// 1; otherwise it does nothing. Level, exp, the reset count, seeds and unlocked plants come
    /// from dataConfig, and only cash and dollar come from the caller.
    /// </summary>
    public void LogEventTop(double _cash, double _dollar)
    {
        if (PlayerPrefs.GetInt("loginFB") == 1)
        {
            // The post runs as a coroutine on this component, so the caller gets no result or
            // error back from it.
            StartCoroutine(pushDataUser(dataConfig.level, dataConfig.exp, _cash, _dollar, dataConfig.plant_unlock, dataConfig.countReset, dataConfig.seed));
        }
    }
    /// <summary>
    /// Builds a form from the arguments plus the stored user name and country, then posts it to the
    /// server base with "putdatauser" appended. The response is awaited but never read.
    /// </summary>
    IEnumerator pushDataUser(double level, double exp, double cash, double dollar, int crops_unlock, double resetTime, double seeds)
    {
        string idLink = Fbcontrol.Instance.GetId;
        WWWForm formData = new WWWForm();
        formData.AddField("facebook_id", Fbcontrol.Instance.UserId);
        formData.AddField("user_name", PlayerPrefs.GetString("UserName"));
        // The exp value is sent under the star field, and crops_unlock further down is sent under
        // tree.
        formData.AddField("star", exp.ToString());
        formData.AddField("cash", cash.ToString());
        formData.AddField("level", level.ToString());
        formData.AddField("tree", crops_unlock.ToString());
        formData.AddField("resettime", resetTime.ToString());
        formData.AddField("seed", seeds.ToString());
        formData.AddField("dollar", dollar.ToString());
        formData.AddField("country", PlayerPrefs.GetString("country"));

        // Passing the raw form bytes makes WWW send a POST. The using block disposes the request
        // after the coroutine resumes from the finished request.
        byte[] rawData = formData.data;
        using (var www = new WWW(idLink + "putdatauser", rawData))
        {
            yield return www;
        }
    }
    /// <summary>
    /// Opens the ranking panel. With a stored login it posts the current stats and fetches both
    /// leaderboards; without one it starts a login through Fbcontrol. LogEventTop is called in both
    /// branches, but in the second it does nothing because the flag it checks is not 1 there.
    /// </summary>
    public void LoginFB()
    {
        panelRank.SetActive(true);
        if (PlayerPrefs.GetInt("loginFB") == 1)
        {
            // Cash and dollar are passed as zero here, so the posted row carries 0 for both.
            LogEventTop(0, 0);
            GetDataTopNormal();// lay data
            GetDataTopIAP();
        }
        else
        {
            LogEventTop(0, 0);
            Fbcontrol.Instance.FbLoginSync = false;
            Fbcontrol.Instance.FbLogin();
        }
    }
    /// <summary>
    /// Each fetch runs as its own coroutine, so the two can finish in either order. Each one writes
    /// only its own list in dataConfig.
    /// </summary>
    public void GetDataTopNormal()
    {
        StartCoroutine(_GetDataTopNormal());

    }
    public void GetDataTopIAP()
    {
        StartCoroutine(_GetDataTopIAP());
    }
    /// <summary>
    /// Besides updating listTopUser, this coroutine sets the rank panel's status: networkError on
    /// an error, networkLoading otherwise, and then LoadingDone when progress reads 1.
    /// </summary>
    private IEnumerator _GetDataTopNormal()
    {
        // Requests the normal ranking for the current user id. Only an answer without an error
        // replaces the list.
        using (var www = new WWW(Fbcontrol.Instance.GetId + "top&facebook_id=" + Fbcontrol.Instance.UserId))
        {
            yield return www;
            if (www.error == null && www.bytes != null && www.bytes.Length >= 3)
            {
                // The first three bytes of the response are skipped before the rest is decoded as
                // UTF-8 JSON. An error, a null body or one shorter than three bytes leaves
                // listTopUser as it was.
                var data = System.Text.Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);
                dataConfig.listTopUser = JsonHelper.getJsonArray<ListTopUser>(data);
            }
            // The status depends only on the error, so a reply without an error but with a body
            // under three bytes still reports loading.
            if (www.error != null) {
                // no connect
                ControlPanelRank.Instance.networkError();
            }
            else {
                ControlPanelRank.Instance.networkLoading();
            }
            // Progress is read after the request has been awaited, and LoadingDone runs only if it
            // equals 1, whether or not there was an error.
            if (www.progress == 1) // done
            {
                ControlPanelRank.Instance.LoadingDone();
            }
        }
    }
    /// <summary>
    /// Fetches the spending leaderboard from the server base with "topdolar" appended. Unlike the
    /// normal ranking, it sends no user id and does not touch the rank panel's status.
    /// </summary>
    private IEnumerator _GetDataTopIAP()
    {
        using (var www = new WWW(Fbcontrol.Instance.GetId + "topdolar"))
        {
            yield return www;
            if (www.error == null && www.bytes != null && www.bytes.Length >= 3)
            {
                // Same decoding as the normal ranking: three leading bytes are dropped, and an
                // error or a body under three bytes keeps the previous listTopIAP.
                var data = System.Text.Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);
                dataConfig.listTopIAP = JsonHelper.getJsonArray<ListTopIAP>(data);
            }

        }
    }
    /// <summary>
    /// Opens a store listing through the market: URL scheme, which the device hands to its store
    /// app.
    /// </summary>
    public void OpenMoreGame()
    {
        Application.OpenURL("market://details?id=com.bud.farm.grass.idle.firm.hempire.miner.tycoon&referrer=utm_source%3DIdle_Bud_Farm");
    }
    public void OpenMoreGame2()
    {
        Application.OpenURL("market://details?id=com.hellfire.stickman.shadow.lol.master.yi.fight&referrer=utm_source%3DIdle_Bud_Farm");
    }
    /// <summary>
    /// Index 0 opens the store page, 1 hides the update popup, and any other value does nothing.
    /// </summary>
    public void UpdateGameNow(int index)
    {
        if (index == 0)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.bud.farm.green.idle.khalifa.hempire");
        }
        else if (index == 1)
        {
            popupUpdateGame.SetActive(false);
        }
    }
    public void ExitGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// Plays the button sound, shows a Coming Soon notice with the like sprite, then plays the
    /// GoldReach sound with argument 2.
    /// </summary>
    public void CommingSoon()
    {
        audioControl.OpenButtonNormal();
        uIControl.ShowNoti(uIControl.likeSpr, "Coming Soon!", 1);
        audioControl.GoldReach(2);
    }

    /// <summary>
    /// Schedules a local notification after delay t with the app icon and stores the returned id in
    /// PlayerPrefs under key, so CancelNoti can later cancel it through the same key. A second call
    /// with the same key overwrites the stored id.
    /// </summary>
    public void CallNoti(TimeSpan t, string txt, string key)
    {
        int idNoti = NotificationManager.SendWithAppIcon(t, "Bud Farm Idle", txt, new Color(0, 0.6f, 1), NotificationIcon.Message);
        PlayerPrefs.SetInt(key, idNoti);
    }
    /// <summary>
    /// Cancels the id stored under key. When nothing is stored there, PlayerPrefs.GetInt returns 0,
    /// so 0 is the id passed.
    /// </summary>
    public void CancelNoti(string key)
    {
        NotificationManager.Cancel(PlayerPrefs.GetInt(key));
    }
    /// <summary>
    /// Picks or keeps the current sale in dataConfig.indexSale, makes sure the sale button is shown
    /// and, when show is true, opens that sale's popup. It returns false only when a redraw finds
    /// no eligible sale, after hiding the button; otherwise it returns true. The very first call
    /// draws from 0 to 2. Later calls redraw only once two hours have passed since timeShowSale,
    /// and between redraws the stored sale is used again.
    /// </summary>
    public bool CallSale(bool show)
    {
        Debug.Log("show Call sale : " + show);
        // An empty firstTime marks the very first call. Both timestamps start now, so the two-hour
        // wait is counted from this moment.
        if (dataConfig.firstTime == string.Empty)
        {
            dataConfig.firstTime = WriteTimestamp(UnbiasedTime.Instance.Now());
            dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
            // With int bounds Range excludes the upper bound, so this draws 0, 1 or 2.
            dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
            if (dataConfig.indexSale == 2)
            {
                // Sale 2 needs a product, so one is picked from listLock and kept in idProfitsSale
                // for its Init.
                dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
            }
        }
        else if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.timeShowSale)).TotalHours >= 2)
        {
            // The timestamp moves forward at the start of a redraw, so even a redraw that returns
            // false waits another two hours.
            dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
            if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.firstTime)).TotalDays >= 0)
            {
                // Each sale index whose condition holds is added once, except 0, which is added
                // twice when both scaleCloud and scaleLoa are 2, doubling its chance. Example:
                // with scaleSun, scaleCloud and scaleLoa all 2, listLock not empty,
                // indexOpenLastGround 3 and no month pack, the list is [1, 0, 0, 2, 6], so sale 0
                // comes up two times in five.
                List<int> listSale = new List<int>();
                if (dataConfig.scaleSun == 2)
                {
                    listSale.Add(1);
                }
                if (dataConfig.scaleCloud == 2)
                {
                    listSale.Add(0);
                }
                if (dataConfig.scaleLoa == 2)
                {
                    listSale.Add(0);
                }
                if (listLock.Count > 0)
                {
                    listSale.Add(2);
                }
                // From the fifth opened ground on, sales 4 and 5 are always eligible, and sale 3
                // is too until SunRain100 is set.
                if (dataConfig.indexOpenLastGround >= 5)
                {
                    if (!dataConfig.SunRain100)
                    {
                        listSale.Add(3);
                    }
                    listSale.Add(4);
                    listSale.Add(5);

                }
                if (!dataConfig.buyMonthPack)
                {
                    listSale.Add(6);
                }
                // With no eligible sale the button is hidden and no popup opens; indexSale keeps
                // its old value.
                if (listSale.Count == 0)
                {
                    uIControl.saleBt.SetActive(false);
                    return false;
                }
                else
                {
                    Debug.Log("a.count : " + listSale.Count);
                    // Range with int bounds excludes the upper bound, so each list entry is
                    // equally likely.
                    dataConfig.indexSale = listSale[UnityEngine.Random.Range(0, listSale.Count)];
                }

            }
            else if (dataConfig.scaleSun == 2 && dataConfig.scaleCloud == 2 && dataConfig.scaleLoa == 2)
            {
                dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
            }
            else
            {
                if (dataConfig.scaleSun == 2)
                {
                    dataConfig.indexSale = UnityEngine.Random.Range(1, 3);
                }
                else
                {
                    if (dataConfig.scaleCloud == 2)
                    {
                        dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
                        if (dataConfig.indexSale == 1)
                        {
                            dataConfig.indexSale = 0;
                        }
                    }
                    else
                    {
                        if (listLock.Count > 0)
                            dataConfig.indexSale = 2;
                    }
                    if (dataConfig.scaleLoa == 2)
                    {
                        dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
                        if (dataConfig.indexSale == 1)
                        {
                            dataConfig.indexSale = 0;
                        }
                    }
                    else
                    {
                        if (listLock.Count > 0)
                            dataConfig.indexSale = 2;
                    }


                }
            }
            // Only sales 2 and 5 get a product id here; the other sales take none in Init.
            switch (dataConfig.indexSale)
            {
                case 2:
                    dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;

                    break;
                case 5:
                    // The tiers are tried in order: legendary at 1/4, then rare at 1/3 of the
                    // rest, then common at 1/2 of what remains, else uncommon. That works out to
                    // 1/4, 3/4 × 1/3 = 1/4, 3/4 × 2/3 × 1/2 = 1/4 and 1/4, so each tier has one
                    // chance in four.
                    if (UnityEngine.Random.Range(0, 4) == 0)
                    {
                        dataConfig.idProfitsSale = listLegendary[UnityEngine.Random.Range(0, listLegendary.Count)].idProduct;
                    }
                    else if (UnityEngine.Random.Range(0, 3) == 0)
                    {
                        dataConfig.idProfitsSale = listRare[UnityEngine.Random.Range(0, listRare.Count)].idProduct;
                    }
                    else if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        dataConfig.idProfitsSale = listComon[UnityEngine.Random.Range(0, listComon.Count)].idProduct;
                    }
                    else
                    {
                        dataConfig.idProfitsSale = listUnComon[UnityEngine.Random.Range(0, listUnComon.Count)].idProduct;
                    }
                    break;
                default:
                    break;
            }
        }
        // This runs both after a redraw and when none is due, so the button is shown again even if
        // an earlier redraw hid it.
        if (!uIControl.saleBt.activeSelf)
        {
            uIControl.saleBt.SetActive(true);
        }
        if (show)
        {
            // Before a popup opens, product animations are turned off, uIControl.obj is hidden and
            // gameplayObj is shown.
            ChangeActiveAnimationProduct(false);
            if (uIControl.obj.activeSelf)
            {
                uIControl.obj.SetActive(false);
            }
            if (!uIControl.gameplayObj.activeSelf)
            {
                uIControl.gameplayObj.SetActive(true);
            }
            // The first time a sale is used, its popup is instantiated under uIControl and the
            // component is cached, so later calls reuse that object. Init then prepares it, and
            // its countdown coroutine is started on this GameManager. Sales 2 and 5 receive
            // idProfitsSale, and an index outside 0 to 10 shows nothing.
            switch (dataConfig.indexSale)
            {
                case 0:
                    if (sale0Scripts == null)
                    {
                        GameObject g = Instantiate(sale0, uIControl.transform);
                        sale0Scripts = g.GetComponent<Sale0>();
                    }
                    sale0Scripts.Init();
                    StartCoroutine(sale0Scripts.CountDownTimeSale());
                    break;
                case 1:
                    if (sale1Scripts == null)
                    {
                        GameObject g = Instantiate(sale1, uIControl.transform);
                        sale1Scripts = g.GetComponent<Sale1>();
                    }
                    sale1Scripts.Init();
                    StartCoroutine(sale1Scripts.CountDownTimeSale());
                    break;
                case 2:
                    if (sale2Scripts == null)
                    {
                        GameObject g = Instantiate(sale2, uIControl.transform);
                        sale2Scripts = g.GetComponent<Sale2>();
                    }
                    sale2Scripts.Init(dataConfig.idProfitsSale);
                    StartCoroutine(sale2Scripts.CountDownTimeSale());
                    break;
                case 3:
                    if (sale3Scripts == null)
                    {
                        GameObject g = Instantiate(sale3, uIControl.transform);
                        sale3Scripts = g.GetComponent<Sale3>();
                    }
                    sale3Scripts.Init();
                    StartCoroutine(sale3Scripts.CountDownTimeSale());
                    break;
                case 4:
                    if (sale4Scripts == null)
                    {
                        GameObject g = Instantiate(sale4, uIControl.transform);
                        sale4Scripts = g.GetComponent<Sale4>();
                    }
                    sale4Scripts.Init();
                    StartCoroutine(sale4Scripts.CountDownTimeSale());
                    break;
                case 5:
                    if (sale5Scripts == null)
                    {
                        GameObject g = Instantiate(sale5, uIControl.transform);
                        sale5Scripts = g.GetComponent<Sale5>();
                    }
                    sale5Scripts.Init(dataConfig.idProfitsSale);
                    StartCoroutine(sale5Scripts.CountDownTimeSale());
                    break;
                case 6:
                    if (sale6Scripts == null)
                    {
                        GameObject g = Instantiate(sale6, uIControl.transform);
                        sale6Scripts = g.GetComponent<Sale6>();
                    }
                    sale6Scripts.Init();
                    StartCoroutine(sale6Scripts.CountDownTimeSale());
                    break;
                case 7:
                    if (sale7Scripts == null)
                    {
                        GameObject g = Instantiate(sale7, uIControl.transform);
                        sale7Scripts = g.GetComponent<Sale7>();
                    }
                    sale7Scripts.Init();
                    StartCoroutine(sale7Scripts.CountDownTimeSale());
                    break;
                case 8:
                    if (sale8Scripts == null)
                    {
                        GameObject g = Instantiate(sale8, uIControl.transform);
                        sale8Scripts = g.GetComponent<Sale8>();
                    }
                    sale8Scripts.Init();
                    StartCoroutine(sale8Scripts.CountDownTimeSale());
                    break;
                case 9:
                    if (sale9Scripts == null)
                    {
                        GameObject g = Instantiate(sale9, uIControl.transform);
                        sale9Scripts = g.GetComponent<Sale9>();
                    }
                    sale9Scripts.Init();
                    StartCoroutine(sale9Scripts.CountDownTimeSale());
                    break;
                case 10:
                    if (sale10Scripts == null)
                    {
                        GameObject g = Instantiate(sale10, uIControl.transform);
                        sale10Scripts = g.GetComponent<Sale10>();
                    }
                    sale10Scripts.Init();
                    StartCoroutine(sale10Scripts.CountDownTimeSale());
                    break;
                default:
                    break;
            }
        }
        return true;
    }
    /// <summary>
    /// Opens a sale popup, hiding the shop first. Outside the normal state, only the shop is closed.
    /// </summary>
    public void CallSale()
    {
        //shop dang mo thi tat 
        if (shop.activeInHierarchy)
        {
            // The open shop and thanhTien are hidden even when the game is not in the normal
            // state.
            shop.SetActive(false);
            uIControl.thanhTien.SetActive(false);
        }

        // Unlike the overload, this version returns nothing and always opens the popup once a sale
        // is set. Its first draw can pick sale 10. A redraw after a full day uses a wider list
        // that adds sales 7, 8 and 9 and includes sale 10 in place of a second 0.
        if (stateGame == StateGame.normal)
        {
            // First call ever: both timestamps start now, so the two-hour wait is counted from
            // here.
            if (dataConfig.firstTime == string.Empty)
            {
                dataConfig.firstTime = WriteTimestamp(UnbiasedTime.Instance.Now());
                dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
                // Range(0, 100) % 4 gives each value from 0 to 3 exactly 25 of the 100 draws. 0, 1
                // and 2 are used as they are, and 3 becomes sale 10. Example: a draw of 47 gives
                // 47 % 4 = 3, which means sale 10.
                int ind = UnityEngine.Random.Range(0, 100) % 4;
                if (ind < 3)
                {
                       dataConfig.indexSale = ind;
                }
                else
                {
                    dataConfig.indexSale = 10;
                }
               
              
                // Sale 2 takes its product from listLock straight away.
                if (dataConfig.indexSale == 2)
                {
                    dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
                }
            }
            else if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.timeShowSale)).TotalHours >= 2)
            {
                // The timestamp moves forward before the draw, so a redraw that finds no eligible
                // sale still waits two hours.
                dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
                // Once a full day has passed since the first call, the draw uses the eligibility
                // list. Before that, the branches below choose among sales 0, 1, 2 and 10 based on
                // the scale values.
                if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.firstTime)).TotalDays >= 1)
                {
                    //ngay thu 1
                    List<int> listSale = new List<int>();
                    // Example: with scaleSun 2, scaleCloud 2, scaleLoa 4, listLock empty,
                    // indexOpenLastGround 9, SunRain100 set, the month pack and full ads bought,
                    // and xOfflineProfit 5, the list is [1, 0, 4, 5, 9], giving five equally
                    // likely sales.
                    if (dataConfig.scaleSun == 2)
                    {
                        listSale.Add(1);
                    }
                    if (dataConfig.scaleCloud == 2)
                    {
                        listSale.Add(0);
                    }
                    if (dataConfig.scaleLoa == 2)
                    {
                        listSale.Add(10);
                    }
                    if (listLock.Count > 0)
                    {
                        listSale.Add(2);
                    }
                    if (dataConfig.indexOpenLastGround >= 5)
                    {
                        if (!dataConfig.SunRain100)
                        {
                            listSale.Add(3);
                        }
                        listSale.Add(4);
                        listSale.Add(5);

                    }
                    if (dataConfig.indexOpenLastGround >= 9)
                    {
                        listSale.Add(9);
                    }

                    if (!dataConfig.buyMonthPack)
                    {
                        listSale.Add(6);
                    }
                    // Sale 7 stays eligible until xOfflineProfit is exactly 5.
                    if (dataConfig.xOfflineProfit != 5)
                    {
                        listSale.Add(7);
                    }
                    if (!dataConfig.buyFullAds)
                    {
                        listSale.Add(8);
                    }
                    // With no eligible sale the button is hidden and the method returns before any
                    // popup opens, leaving indexSale unchanged.
                    if (listSale.Count == 0)
                    {
                        uIControl.saleBt.SetActive(false);
                        return;
                    }
                    else
                    {
                        Debug.Log("a.count : " + listSale.Count);
                        dataConfig.indexSale = listSale[UnityEngine.Random.Range(0, listSale.Count)];
                    }

                }
                else if (dataConfig.scaleSun == 2 && dataConfig.scaleCloud == 2 && dataConfig.scaleLoa == 2)
                {
                    // Same one-in-four split as on first launch: 0, 1 and 2 directly, and 3
                    // becomes sale 10. A draw of sale 2 with listLock empty keeps the previous
                    // value.
                    int ind = UnityEngine.Random.Range(0, 100) % 4;
                   
                    if (ind < 3)
                    {
                        if (ind != 2 || listLock.Count > 0)
                            dataConfig.indexSale = ind;
                    }else
                    {
                        dataConfig.indexSale=10;
                    }
                }else if (dataConfig.scaleCloud == 4)
                {
                        // With scaleCloud at 4, scaleLoa 4 is checked before scaleSun. When
                        // scaleLoa is 4, an even draw picks sale 2 or sale 1; when only scaleSun
                        // is 4, it picks sale 2 or sale 10.
                        if (dataConfig.scaleLoa == 4 || dataConfig.scaleSun == 4)
                        {
                            if (dataConfig.scaleLoa == 4)
                            {
                                // Range(0, 100) % 2 splits the 100 values 50 to 50. A 0 with
                                // listLock empty keeps the previous sale instead of choosing sale
                                // 2.
                                int ind = UnityEngine.Random.Range(0, 100) % 2;
                               
                                if (ind == 0)
                                {
                                    if (listLock.Count > 0)
                                        dataConfig.indexSale = 2;
                                }
                                else
                                {
                                    dataConfig.indexSale = 1;
                                }
                            }
                            else
                            {
                                int ind = UnityEngine.Random.Range(0, 100) % 2;
                               
                                if (ind == 0)
                                {
                                    if (listLock.Count > 0)
                                        dataConfig.indexSale = 2;

                                }
                                else
                                {
                                   dataConfig.indexSale = 10;
                                }
                            }

                        }
                        else
                        {
                            // % 3 gives 0, 1 or 2. The first two become sales 1 and 2, and 2
                            // becomes sale 10, each at one in three. Sale 2 with listLock empty
                            // keeps the previous value.
                            int ind = UnityEngine.Random.Range(0, 100) % 3;
                           
                            if (ind < 2)
                            {
                                if (ind == 0 || listLock.Count > 0)
                                    dataConfig.indexSale = ind + 1;
                            }else
                            {
                                dataConfig.indexSale = 10;
                            }
                        }
                }
                else if (dataConfig.scaleLoa == 4)
                {
                    // With scaleLoa at 4 and scaleCloud not 4, a scaleSun of 2 draws among sales 0
                    // to 2. Any other scaleSun sets sale 2 when listLock has products and
                    // otherwise keeps the previous sale.
                    if (dataConfig.scaleSun == 2)
                    {
                        // indexSale is taken straight from 0..2 here; a draw of sale 2 with
                        // listLock empty keeps indexSale's previous value.
                        int ind = UnityEngine.Random.Range(0, 100) % 3;
                        if (ind != 2 || listLock.Count > 0)
                            dataConfig.indexSale = ind;
                    }
                    else if (listLock.Count > 0)
                    {
                        dataConfig.indexSale = 2;
                    }
                }
                else
                {
                    // Of 0, 1 and 2, the value 1 is replaced by sale 10, so this branch picks
                    // sales 0, 2 or 10 at one in three each. Sale 2 with listLock empty keeps the
                    // previous value.
                    int ind = UnityEngine.Random.Range(0, 100) % 3;
                    if (ind == 1)
                    {
                        dataConfig.indexSale = 10;


                    }
                    else
                    {
                        if (ind == 0 || listLock.Count > 0)
                            dataConfig.indexSale = ind;
                    }

                }
                switch (dataConfig.indexSale)
                {
                    case 2:
                        // A sale 2 kept from before with listLock now empty keeps its product.
                        if (listLock.Count > 0)
                            dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;

                        break;
                    case 5:
                        // The nested draws again give each tier one chance in four, as in the
                        // overload that takes a bool.
                        if (UnityEngine.Random.Range(0, 4) == 0)
                        {
                            dataConfig.idProfitsSale = listLegendary[UnityEngine.Random.Range(0, listLegendary.Count)].idProduct;
                        }
                        else if (UnityEngine.Random.Range(0, 3) == 0)
                        {
                            dataConfig.idProfitsSale = listRare[UnityEngine.Random.Range(0, listRare.Count)].idProduct;
                        }
                        else if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            dataConfig.idProfitsSale = listComon[UnityEngine.Random.Range(0, listComon.Count)].idProduct;
                        }
                        else
                        {
                            dataConfig.idProfitsSale = listUnComon[UnityEngine.Random.Range(0, listUnComon.Count)].idProduct;
                        }
                        break;
                    default:
                        break;
                }
            }
            // This runs whether or not a redraw happened, so between redraws the stored sale opens
            // again and its button is shown again.
            if (!uIControl.saleBt.activeSelf)
            {
                uIControl.saleBt.SetActive(true);
            }
            ChangeActiveAnimationProduct(false);
            if (uIControl.obj.activeSelf)
            {
                uIControl.obj.SetActive(false);
            }
            if (!uIControl.gameplayObj.activeSelf)
            {
                uIControl.gameplayObj.SetActive(true);
            }
            // Uses the same create-once, reuse and Init flow as the overload. Sale 10 is only ever
            // drawn by this method, but either method opens it once it is stored in indexSale.
            switch (dataConfig.indexSale)
            {
                case 0:
                    if (sale0Scripts == null)
                    {
                        GameObject g = Instantiate(sale0, uIControl.transform);
                        sale0Scripts = g.GetComponent<Sale0>();
                    }
                    sale0Scripts.Init();
                    StartCoroutine(sale0Scripts.CountDownTimeSale());
                    break;
                case 1:
                    if (sale1Scripts == null)
                    {
                        GameObject g = Instantiate(sale1, uIControl.transform);
                        sale1Scripts = g.GetComponent<Sale1>();
                    }
                    sale1Scripts.Init();
                    StartCoroutine(sale1Scripts.CountDownTimeSale());
                    break;
                case 2:
                    if (sale2Scripts == null)
                    {
                        GameObject g = Instantiate(sale2, uIControl.transform);
                        sale2Scripts = g.GetComponent<Sale2>();
                    }
                    sale2Scripts.Init(dataConfig.idProfitsSale);
                    StartCoroutine(sale2Scripts.CountDownTimeSale());
                    break;
                case 3:
                    if (sale3Scripts == null)
                    {
                        GameObject g = Instantiate(sale3, uIControl.transform);
                        sale3Scripts = g.GetComponent<Sale3>();
                    }
                    sale3Scripts.Init();
                    StartCoroutine(sale3Scripts.CountDownTimeSale());
                    break;
                case 4:
                    if (sale4Scripts == null)
                    {
                        GameObject g = Instantiate(sale4, uIControl.transform);
                        sale4Scripts = g.GetComponent<Sale4>();
                    }
                    sale4Scripts.Init();
                    StartCoroutine(sale4Scripts.CountDownTimeSale());
                    break;
                case 5:
                    if (sale5Scripts == null)
                    {
                        GameObject g = Instantiate(sale5, uIControl.transform);
                        sale5Scripts = g.GetComponent<Sale5>();
                    }
                    sale5Scripts.Init(dataConfig.idProfitsSale);
                    StartCoroutine(sale5Scripts.CountDownTimeSale());
                    break;
                case 6:
                    if (sale6Scripts == null)
                    {
                        GameObject g = Instantiate(sale6, uIControl.transform);
                        sale6Scripts = g.GetComponent<Sale6>();
                    }
                    sale6Scripts.Init();
                    StartCoroutine(sale6Scripts.CountDownTimeSale());
                    break;
                case 7:
                    if (sale7Scripts == null)
                    {
                        GameObject g = Instantiate(sale7, uIControl.transform);
                        sale7Scripts = g.GetComponent<Sale7>();
                    }
                    sale7Scripts.Init();
                    StartCoroutine(sale7Scripts.CountDownTimeSale());
                    break;
                case 8:
                    if (sale8Scripts == null)
                    {
                        GameObject g = Instantiate(sale8, uIControl.transform);
                        sale8Scripts = g.GetComponent<Sale8>();
                    }
                    sale8Scripts.Init();
                    StartCoroutine(sale8Scripts.CountDownTimeSale());
                    break;
                case 9:
                    if (sale9Scripts == null)
                    {
                        GameObject g = Instantiate(sale9, uIControl.transform);
                        sale9Scripts = g.GetComponent<Sale9>();
                    }
                    sale9Scripts.Init();
                    StartCoroutine(sale9Scripts.CountDownTimeSale());
                    break;
                case 10:
                    if (sale10Scripts == null)
                    {
                        GameObject g = Instantiate(sale10, uIControl.transform);
                        sale10Scripts = g.GetComponent<Sale10>();
                    }
                    sale10Scripts.Init();
                    StartCoroutine(sale10Scripts.CountDownTimeSale());
                    break;
                default:
                    break;
            }
        }
    }
}
