/// <summary>Sale 6: the month pack, which gives this month's legendary product now.</summary>
public class Sale6 : SaleOffer
{
    protected override string ProductId { get { return "salemonthpack"; } }
    protected override int Price { get { return 10; } }

    protected override void Apply(GameManager gm)
    {
        gm.dataConfig.buyMonthPack = true;
        UpgradeProduct(gm, gm.baseLegendMonth[UnbiasedTime.Instance.Now().Month - 1].idProduct);
    }
}
