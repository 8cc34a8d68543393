using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ground of the farm: locked until bought for its priceUnlock, then planted with a product
/// that ripens every coolDown seconds and is harvested by a swipe over it (or by itself when the
/// ground is automatic). Profit and cooldown follow the product, the ground's level and every
/// multiplier the game manager keeps.
/// </summary>
public class ProductControl : MonoBehaviour
{
    /// <summary>
    /// The ground's soil. animator is the soil's animator while a crop grows there and null on an
    /// empty ground, so only planted grounds play "Appear" when the market is left.
    /// </summary>
    [Serializable]
    public class GroundView
    {
        public SpriteRenderer spr;
        public Animator anim;
        [NonSerialized] public Animator animator;
    }

    public GroundView groundSpr;
    public SpriteRenderer sprProduct;
    public Image imgTime;
    public GameObject lockObj;
    public Text txtPriceUnlock;
    public GameObject upgradeObj;
    public Text txtLevel;
    public Text txtPriceUpgrade;
    public Image imgBtnUpgrade;
    // How far from the ground's centre a swipe reaches it, in world units.
    public float radius = 1f;

    [NonSerialized] public BaseProduct baseProduct;
    [NonSerialized] public double profit;
    [NonSerialized] public float coolDown;
    int index;
    float timeGrow;
    double profitOffline;
    double bootsValue;
    bool onAnimation = true;

    GameManager gm { get { return GameManager.Instance; } }
    GroundData Data { get { return gm.listGroundData.data[index]; } }
    bool Ripe { get { return baseProduct != null && timeGrow >= coolDown; } }
    bool CanSwipe { get { return onAnimation && (gm.stateGame == GameManager.StateGame.normal || gm.stateGame == GameManager.StateGame.high); } }

    /// <summary>An empty ground at position i.</summary>
    public void Init(int i)
    {
        index = i;
        baseProduct = null;
        profit = 0;
        groundSpr.animator = null;
        sprProduct.gameObject.SetActive(false);
        upgradeObj.SetActive(false);
        CheckLock();
    }

    /// <summary>A planted ground restored from the save; returns what it earned in the seconds away.</summary>
    public double Init(string id, double seconds)
    {
        index = Array.IndexOf(gm.productControl, this);
        SetProduct(gm.GetBaseProduct(id));
        return SetProfitAfterTime(seconds);
    }

    void SetProduct(BaseProduct p)
    {
        baseProduct = p;
        groundSpr.animator = groundSpr.anim;
        sprProduct.sprite = p.defaultGroundSpr;
        sprProduct.gameObject.SetActive(true);
        timeGrow = 0;
        GetCoolDown();
        changeBootsValue();
        CheckLock();
    }

    // Grounds open in order: only the first empty one is for sale.
    bool IsNext()
    {
        return baseProduct == null && (index == 0 || gm.listGroundData.data[index - 1].levelProduct > 0);
    }

    public void CheckLock()
    {
        bool next = IsNext();
        groundSpr.spr.color = baseProduct == null ? gm.gray : Color.white;
        imgTime.gameObject.SetActive(baseProduct != null);
        lockObj.SetActive(next);
        if (next)
        {
            txtPriceUnlock.text = gm.GetTextUnit(gm.priceUnlock[index]);
            txtPriceUnlock.color = gm.Profit >= gm.priceUnlock[index] ? Color.white : gm.gray;
        }
    }

    /// <summary>A tap on the lock: with enough coins the product choice opens.</summary>
    public void OnClickLock()
    {
        if (!IsNext()) return;
        if (gm.Profit < gm.priceUnlock[index])
        {
            gm.OpenThieuCoin();
            return;
        }
        gm.choseProductControl.Init(this);
    }

    /// <summary>Buys the ground for its priceUnlock and plants p on it (from ItemChoseProduct).</summary>
    public void Plant(BaseProduct p)
    {
        double price = gm.priceUnlock[index];
        Data.idProduct = p.idProduct;
        Data.levelProduct = 1;
        if (index > gm.dataConfig.indexOpenLastGround) gm.dataConfig.indexOpenLastGround = index;
        if (index >= 6) gm.uIControl.btnMissionObj.SetActive(true);
        SetProduct(p);
        gm.UnlockGround(index);
        gm.LogEventPlant(p.idProduct);
        // Paying refreshes every lock, so the following ground offers itself.
        gm.Profit -= price;
        gm.ShowProfitsPerSeconds();
        gm.CheckactiveReset();
        // Tutorial quests 2, 6 and 9 count plantings.
        int q = gm.dataConfig.questTutorial.indexQuest;
        if (q == 2 || q == 6 || q == 9) gm.checkTutorial(1);
    }

    public void GetProfit()
    {
        if (baseProduct == null)
        {
            profit = 0;
            return;
        }
        GroundData d = Data;
        BaseLevelList lv = gm.listDataUpgradeGround[index];
        double x = baseProduct.profit * d.levelProduct * d.ScaleProfit * gm.ScaleAllProfit
            * (1 + gm.Seed * gm.PowerSeedBonus / 100) * gm.scaleCloud * gm.scaleLoa
            * gm.dataConfig.scaleProfitGem * (1 + bootsValue / 100);
        // Each level milestone reached multiplies the profit once more.
        for (int i = 0; i < lv.level.Length; i++)
        {
            if (d.levelProduct >= lv.level[i]) x *= lv.value[i];
        }
        profit = x;
    }

    public void GetCoolDown()
    {
        if (baseProduct == null) return;
        coolDown = baseProduct.timeProduct * (100 - gm.CutAllTime) / 100f / (float)gm.scaleRainbow;
    }

    public double GetProfitPerSeconds()
    {
        return baseProduct == null ? 0 : profit / coolDown;
    }

    /// <summary>
    /// Boost of the collected product, in percent: tiers up to 4 give StartBootsQuality of its
    /// quality per tier, from tier 5 it is baseBoots plus speedBoots a tier.
    /// </summary>
    public void changeBootsValue()
    {
        if (baseProduct == null) return;
        int tier = gm.GetDatazigg(baseProduct.idProduct).index;
        bootsValue = tier < 5 ? gm.StartBootsQuality[baseProduct.qualityItem] * tier : gm.baseBoots + (tier - 5) * gm.speedBoots;
        GetProfit();
    }

    void Update()
    {
        if (baseProduct == null || gm.stateGame == GameManager.StateGame.reset) return;
        timeGrow += Time.deltaTime;
        if (Data.isAuto)
        {
            // Harvests every full cooldown, several at once after a long frame.
            int n = (int)(timeGrow / coolDown);
            if (n > 0)
            {
                timeGrow -= n * coolDown;
                Collect(n, false);
            }
        }
        else if (Ripe)
        {
            // A ripe crop waits for the swipe.
            timeGrow = coolDown;
            if (Input.GetMouseButton(0) && CanSwipe)
            {
                Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                p.z = transform.position.z;
                if (Vector3.Distance(p, transform.position) <= radius) Collect(1, true);
            }
        }
        imgTime.fillAmount = timeGrow / coolDown;
        if (upgradeObj.activeSelf) CheckColorUpgrade();
    }

    void Collect(int n, bool swipe)
    {
        double x = profit * n;
        if (swipe) timeGrow = 0;
        // In high mode harvests are saved up and paid times scaleSun when it ends.
        if (gm.stateGame == GameManager.StateGame.high)
        {
            gm.totalProfitHigh += x;
        }
        else
        {
            gm.ProfitTotal += x;
            gm.dataConfig.profitEarn += x;
            gm.Profit += x;
        }
        gm.InitCoin(transform);
        gm.CreateBox(transform);
        if (swipe)
        {
            gm.CollectExp(transform, (int)(5 * gm.scaleAir));
            gm.CheckMission(8, 1);
        }
    }

    // Price of the next n levels: basePrice × scalePrice^level each, less the ground's sale percent.
    double PriceLevels(int n)
    {
        BaseLevelList lv = gm.listDataUpgradeGround[index];
        double first = lv.basePrice * Math.Pow(lv.scalePrice, Data.levelProduct) * (100 - Data.saleUpgrade) / 100;
        return lv.scalePrice == 1 ? first * n : first * (Math.Pow(lv.scalePrice, n) - 1) / (lv.scalePrice - 1);
    }

    // Levels one click buys: 1, 10, or in max mode as many as the coins pay for (at least 1).
    int CountUpgrade()
    {
        if (gm.stateUpgrade == GameManager.StateUpgrade.one) return 1;
        if (gm.stateUpgrade == GameManager.StateUpgrade.ten) return 10;
        double s = gm.listDataUpgradeGround[index].scalePrice, first = PriceLevels(1);
        int n = (int)(s == 1 ? gm.Profit / first : Math.Log(1 + gm.Profit * (s - 1) / first) / Math.Log(s));
        if (n > 1 && PriceLevels(n) > gm.Profit) n--;
        return Math.Max(1, n);
    }

    /// <summary>A tap on the ground in upgrade mode buys the shown levels.</summary>
    public void OnClickUpgrade()
    {
        if (baseProduct == null || gm.stateGame != GameManager.StateGame.upgrade) return;
        int n = CountUpgrade();
        double price = PriceLevels(n);
        if (gm.Profit < price)
        {
            gm.OpenThieuCoin();
            return;
        }
        Data.levelProduct += n;
        GetProfit();
        gm.Profit -= price;
        gm.ShowProfitsPerSeconds();
        ChangeTypeUpgrade();
        gm.ChangeAllColorButtonUpgrade();
        gm.audioControl.OpenButtonNormal();
        gm.CheckMission(11, n);
        // Tutorial quests 1, 8, 11 and 13 count levels bought.
        int q = gm.dataConfig.questTutorial.indexQuest;
        if (q == 1 || q == 8 || q == 11 || q == 13) gm.checkTutorial(n);
    }

    /// <summary>Free levels (seed shop).</summary>
    public void UpgradeLEvel(int n)
    {
        Data.levelProduct += n;
        ChangeTypeUpgrade();
    }

    public void ChangeTypeUpgrade()
    {
        if (baseProduct == null) return;
        ShowLevel();
        CheckColorUpgrade();
    }

    void ShowLevel()
    {
        int n = CountUpgrade();
        txtLevel.text = "Lv." + Data.levelProduct + (n > 1 ? " +" + n : "");
        txtPriceUpgrade.text = gm.GetTextUnit(PriceLevels(n));
    }

    public void CheckColorUpgrade()
    {
        if (baseProduct == null) return;
        // In max mode the count follows the coins, so the labels change with them.
        if (gm.stateUpgrade == GameManager.StateUpgrade.max) ShowLevel();
        imgBtnUpgrade.color = gm.Profit >= PriceLevels(CountUpgrade()) ? Color.white : gm.gray;
    }

    public void ChangeToUpgrade()
    {
        if (baseProduct == null) return;
        upgradeObj.SetActive(true);
        ChangeTypeUpgrade();
    }

    public void changeToNormal()
    {
        upgradeObj.SetActive(false);
        if (baseProduct != null) sprProduct.gameObject.SetActive(true);
        CheckLock();
    }

    /// <summary>High mode starts with every crop ripe.</summary>
    public void ChangeToHigh()
    {
        if (baseProduct != null) timeGrow = coolDown;
    }

    /// <summary>Harvest season: the crop flies into the truck (one ThungCallBack, see CheckCountReset).</summary>
    public void ChangeToReset()
    {
        upgradeObj.SetActive(false);
        lockObj.SetActive(false);
        if (baseProduct == null) return;
        groundSpr.animator.Play("Disappear");
        sprProduct.gameObject.SetActive(false);
        gm.InitResetObj(baseProduct.defaultGroundSpr, sprProduct.transform.position, true);
        gm.CreateBox(transform);
    }

    public int CheckCountReset()
    {
        return baseProduct == null ? 0 : 1;
    }

    /// <summary>
    /// Time away: an automatic ground earns its rate for the whole time (paid by the offline
    /// panel), any other ground only ripens.
    /// </summary>
    public double SetProfitAfterTime(double seconds)
    {
        profitOffline = 0;
        if (baseProduct == null) return 0;
        if (Data.isAuto) profitOffline = GetProfitPerSeconds() * seconds;
        else timeGrow = Math.Min(coolDown, timeGrow + (float)seconds);
        return profitOffline;
    }

    /// <summary>A time skip bought or won: pays every planted ground its rate for the seconds.</summary>
    public void SetProfitAfterTimeItem(double seconds)
    {
        double x = GetProfitPerSeconds() * seconds;
        if (x <= 0) return;
        gm.ProfitTotal += x;
        gm.dataConfig.profitEarn += x;
        gm.Profit += x;
        gm.InitCoin(transform);
    }

    /// <summary>The offline earnings once more, for the watched ad; they can be doubled once.</summary>
    public double SetDoubleAds()
    {
        double x = profitOffline;
        profitOffline = 0;
        return x;
    }

    /// <summary>False while a panel covers the farm: the ground stands still and takes no swipe.</summary>
    public void ChangeOnAnimationProduct(bool value)
    {
        onAnimation = value;
        if (groundSpr.animator != null) groundSpr.animator.enabled = value;
    }
}
