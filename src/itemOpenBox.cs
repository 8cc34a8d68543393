using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The wooden box offer: shows the free boxes left, or the gold price of the next box.</summary>
public class itemOpenBox : MonoBehaviour
{
    public Text txtPrice;
    public Text txtCount;

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        GameManager gm = GameManager.Instance;
        txtCount.text = "x" + gm.CountFreeBox;
        // Same price as GameManager.BuyFreeBox charges once the free boxes are used up.
        txtPrice.text = gm.CountFreeBox > 0 ? "Free" : gm.GetTextUnit(Math.Pow(10, 19) * Math.Pow(3, gm.dataConfig.countOpenBox));
    }
}
