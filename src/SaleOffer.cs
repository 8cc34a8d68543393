using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the sale popups Sale0..Sale10: one store offer with its price, the countdown of the
/// two-hour sale window (from dataConfig.timeShowSale) and a buy button. A paid offer, or an
/// ended window, draws the next offer with GetNewSale.
/// </summary>
public abstract class SaleOffer : MonoBehaviour
{
    public Text txtTime, txtPrice;

    protected abstract string ProductId { get; }
    protected abstract int Price { get; }
    protected abstract void Apply(GameManager gm);

    public virtual void Init()
    {
        gameObject.SetActive(true);
        txtPrice.text = "$ " + Price;
        ShowTime();
    }

    static TimeSpan Left()
    {
        return GameManager.ReadTimestamp(GameManager.Instance.dataConfig.timeShowSale).AddHours(2) - UnbiasedTime.Instance.Now();
    }

    void ShowTime()
    {
        TimeSpan t = Left();
        if (t < TimeSpan.Zero) t = TimeSpan.Zero;
        txtTime.text = ((int)t.TotalHours).ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
    }

    /// <summary>Runs on the game manager while the popup is open.</summary>
    public IEnumerator CountDownTimeSale()
    {
        while (gameObject.activeInHierarchy)
        {
            if (Left().TotalSeconds <= 0)
            {
                GameManager.Instance.GetNewSale();
                Close();
                yield break;
            }
            ShowTime();
            yield return new WaitForSeconds(1f);
        }
    }

    public void Buy()
    {
        GameManager gm = GameManager.Instance;
        gm.dataConfig.countClickSale++;
        IapControl.Instance.BuyProductID(ProductId, () =>
        {
            Apply(gm);
            gm.dataConfig.countIap++;
            gm.LogEventTop(0, Price);
            gm.LogEventIAP(ProductId, Price);
            gm.audioControl.GoldReach(1);
            gm.uIControl.thankIap.SetActive(true);
            gm.GetNewSale();
        });
        Close();
    }

    public void Close()
    {
        GameManager gm = GameManager.Instance;
        gameObject.SetActive(false);
        gm.uIControl.obj.SetActive(true);
        gm.ChangeActiveAnimationProduct(true);
        gm.audioControl.OpenButtonBack();
    }

    /// <summary>Products re-read their profit after a multiplier changed.</summary>
    protected static void RefreshProfit(GameManager gm)
    {
        for (int i = 0; i < gm.productControl.Length; i++)
        {
            gm.productControl[i].GetProfit();
        }
        gm.ShowProfitsPerSeconds();
    }

    /// <summary>Unlocks a locked product (VIP ones at tier 2, as the VIP pack does) or raises its tier.</summary>
    protected static void UpgradeProduct(GameManager gm, string id)
    {
        DataZiggProduct d = gm.GetDatazigg(id);
        if (d.index == 0)
        {
            gm.CountProductUnlock += 1;
            for (int i = 0; i < d.normal.Length; i++) d.normal[i] = 1;
            d.index = gm.GetBaseProduct(id).qualityItem == 4 ? 2 : 1;
            gm.listLock.Remove(gm.GetBaseProduct(id));
        }
        else d.index++;
        for (int i = 0; i < gm.productControl.Length; i++)
        {
            gm.productControl[i].changeBootsValue();
        }
        gm.ShowProfitsPerSeconds();
    }
}
