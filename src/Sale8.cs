/// <summary>Sale 8: removes the ads.</summary>
public class Sale8 : SaleOffer
{
    protected override string ProductId { get { return "saleremoveads"; } }
    protected override int Price { get { return 3; } }

    protected override void Apply(GameManager gm)
    {
        // The purchase only sets this dataConfig flag, which is stored with the saved config.
        gm.dataConfig.buyFullAds = true;
    }
}
