/*
 * Holds HUD references and runs timed notifications: Show activates an object and records in
 * hideAt when it should close, and Update deactivates and forgets each object whose time has come.
 * A repeated Show of a visible notification only pushes its hide time back. checkGameObjectActive
 * reports whether any entry of popUps is active in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: holds the panels, buttons, texts and sprites the game manager drives, and shows short
/// notifications.
/// </summary>
public class UIControl : MonoBehaviour
{
    public GameObject obj, gameplayObj, settingObj, statsObj, panelFeedBack, panelExitGame, seedInfo, resetObj, highObj;
    public GameObject rainAskObj, loaAskObj, AirAskObj, rainCountObj, rainCountObjOnAsk, loaCountObj, loaCountObjAsk, AirCountObj, AirCountObjOnAsk;
    public GameObject btnBox, btnHighObj, btnLoaObj, btnRainObj, btnMissionObj, btnRank, btnResetObj, btnShopItem, btnUpgrade, btndailyBonus;
    public GameObject confirmGemObj, confirmMarketObj, confirmSeedObj, thieuCoinObj, thieuGemObj, thankIap, thanhTien;
    public GameObject dailyBonusObj, notiRedDailyBonus, onRewardObj, offRewardObj, missionObj, redDailyMission, greenDailyMission, redCheckUpgrade;
    public GameObject handMoveObj, khungAvaVip, khungAvaVipStats, saleBt, vipOfferbtn, uiGem, uiProfitPerSecond, uiSeed;
    public GameObject[] collectedDaily;
    /// <summary>Open panels that keep Back from opening the exit panel.</summary>
    public GameObject[] popUps;
    /// <summary>ShowNoti(int): 0 after a seed purchase, 1 after a gold purchase.</summary>
    public GameObject[] notiBuy;
    /// <summary>ShowNoti(Sprite, string, int): child 0 holds an Image, child 1 a Text.</summary>
    public GameObject[] notiObj;
    /// <summary>
    /// Seconds a notification stays up after its latest Show: shown at Time.time 10 with 1.5, it
    /// hides on the first frame at or after 11.5.
    /// </summary>
    public float timeNoti = 1.5f;

    public Text ProfitTxt, ProfitinShopTxt, gemTxt, geminShopTxt, seedTxt, seedinShopTxt, powerSeedTxt, powerSeedBonusTxt;
    public Text rainTimeTxt, rainTimeOnAskTxt, loaTimeTxt, loaTimeOnAskTxt, airTimeTxt, airTimeOnAskTxt, txtAskRain, txtAskLoa, txtAskAir;
    public Text txtBtnPump, txtBtnTivi, txtBtnAir, txtTimeRainBow, txtTimeHigh, txtHigh, txtEndHigh, timeHarvestTxt, timeThungRactxt;
    public Text totalSeedReset, txtbonusCoin, txtConfirmToMarket, txtCountHarvest, txtScaleHarvest, txtCountNotiBox, txtCountProductUnlock;
    public Text txtProfitsPerSeconds, txtMonth, scale28, txtNvTut, txtNameStoner, txtNameStats;
    public Text statsLevelTxt, statsHarvestTxt, statsCropTxt, statsGoldTxt;

    public Image ImgAvaStoner, ImgAvaStats, ava28, bg28, frame28, imgUpgradeBt, upgradeTypeTxt, rainbowImg, loadingThungRac;
    public Image[] imgRainbow;
    public Sprite likeSpr;
    public Sprite[] boxSpr, checkRainbowSpr, rainbowSpr, sprUpgradeBt, upgradeTypeSpr;

    public Animator animNVTut, animObj, btnClaimDailyBonus, coinAnim, seedAnim, endHarvest, endHighObj;
    public Button rainBowBt;
    public Toggle toggleGem, togleHome;
    public Slider musicSlider, soundSlider;
    public RectTransform rectCotent;
    public Transform tomorrow;

    public FarmLevelUp levelUpObj;
    public expControl expControl;
    public buttonTur buttonTur;
    public missionUI[] missionUI;
    public itemOpenBox itemOpenBox;

    /// <summary>
    /// Maps each shown notification to the Time.time at which Update hides it; entries leave when
    /// hidden.
    /// </summary>
    readonly Dictionary<GameObject, float> hideAt = new Dictionary<GameObject, float>();

    public void ShowNoti(int index)
    {
        Show(notiBuy[index]);
    }

    public void ShowNoti(Sprite spr, string text, int index)
    {
        GameObject o = notiObj[index];
        // A missing Image or Text on those children makes GetComponent return null, and the
        // assignment then throws NullReferenceException.
        o.transform.GetChild(0).GetComponent<Image>().sprite = spr;
        o.transform.GetChild(1).GetComponent<Text>().text = text;
        Show(o);
    }

    void Show(GameObject o)
    {
        o.SetActive(true);
        // Overwrites an earlier hide time, so calls while visible extend the display instead of
        // queuing.
        hideAt[o] = Time.time + timeNoti;
    }

    void Update()
    {
        // Iterates a copy of the keys because removing from the Dictionary while enumerating its
        // Keys throws InvalidOperationException.
        foreach (GameObject o in new List<GameObject>(hideAt.Keys))
        {
            // Time.time follows Time.timeScale, so while timeScale is 0 shown notifications stay
            // up.
            if (Time.time >= hideAt[o])
            {
                o.SetActive(false);
                hideAt.Remove(o);
            }
        }
    }

    public bool checkGameObjectActive()
    {
        foreach (GameObject o in popUps)
        {
            // activeInHierarchy is false when a parent is inactive, so a popup under a closed
            // panel does not count; an empty popUps gives false.
            if (o.activeInHierarchy) return true;
        }
        return false;
    }
}
