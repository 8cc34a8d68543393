using UnityEngine.UI;

/// <summary>Sale 10: the speaker boosts x4 instead of x2, at once if it is playing.</summary>
public class Sale10 : SaleOffer
{
    protected override string ProductId { get { return "saleloax4"; } }
    protected override int Price { get { return 2; } }

    protected override void Apply(GameManager gm)
    {
        gm.dataConfig.scaleLoa = 4;
        if (gm.scaleLoa > 1)
        {
            gm.scaleLoa = 4;
            gm.uIControl.loaCountObj.transform.GetChild(0).GetComponent<Text>().text = "x4";
            RefreshProfit(gm);
        }
    }
}
