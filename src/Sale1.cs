/// <summary>Sale 1: high mode pays x4 instead of x2.</summary>
public class Sale1 : SaleOffer
{
    protected override string ProductId { get { return "salesunx4"; } }
    protected override int Price { get { return 2; } }

    protected override void Apply(GameManager gm)
    {
        gm.dataConfig.scaleSun = 4;
    }
}
