using UnityEngine;
using UnityEngine.UI;

/// <summary>The offline earnings panel: collect them, or watch an ad (GameManager.ShowAdsx2Start) to double them.</summary>
public class GetOffline : MonoBehaviour
{
    public Text txtProfit;
    double value;

    public void Init(double x)
    {
        value = x;
        txtProfit.text = GameManager.Instance.GetTextUnit(x);
        gameObject.SetActive(true);
    }

    /// <summary>The ad was watched: x more is added and everything is collected.</summary>
    public void EndAds(double x)
    {
        value += x;
        txtProfit.text = GameManager.Instance.GetTextUnit(value);
        Collect();
    }

    public void Collect()
    {
        GameManager gm = GameManager.Instance;
        gameObject.SetActive(false);
        gm.uIControl.gameplayObj.SetActive(true);
        gm.uIControl.obj.SetActive(true);
        gm.ProfitTotal += value;
        gm.dataConfig.profitEarn += value;
        gm.Profit += value;
        gm.InitCoin(txtProfit.transform);
        value = 0;
        gm.CloseGetOffLine();
    }
}
