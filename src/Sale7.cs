/// <summary>Sale 7: offline earnings x5, shown by the dronex5 decoration.</summary>
public class Sale7 : SaleOffer
{
    protected override string ProductId { get { return "saleofflinex5"; } }
    protected override int Price { get { return 5; } }

    protected override void Apply(GameManager gm)
    {
        // Set on dataConfig, which the local and cloud saves store, so the x5 outlasts the
        // session.
        gm.dataConfig.xOfflineProfit = 5;
        gm.dataConfig.x5Offline = true;
        // One drone is shown at a time: a displayed dronex3 (state 2) drops back to owned (1) and
        // is hidden before dronex5 is shown.
        if (gm.GetDataDecoration("dronex3").unlockDecoration == 2)
        {
            gm.GetDataDecoration("dronex3").unlockDecoration = 1;
            gm.HideGameObjectDecoration("dronex3");
        }
        gm.GetDataDecoration("dronex5").unlockDecoration = 2;
        gm.ShowGameObjectDecoration("dronex5");
    }
}
