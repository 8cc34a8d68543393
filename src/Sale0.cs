using UnityEngine.UI;

/// <summary>Sale 0: the water pump boosts x4 instead of x2, at once if it is running.</summary>
public class Sale0 : SaleOffer
{
    protected override string ProductId { get { return "salepumpx4"; } }
    protected override int Price { get { return 2; } }

    protected override void Apply(GameManager gm)
    {
        gm.dataConfig.scaleCloud = 4;
        if (gm.scaleCloud > 1)
        {
            gm.scaleCloud = 4;
            gm.uIControl.rainCountObj.transform.GetChild(0).GetComponent<Text>().text = "x4";
            RefreshProfit(gm);
        }
    }
}
