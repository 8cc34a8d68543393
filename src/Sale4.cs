/// <summary>Sale 4: a pack of five gold boxes, opened at once.</summary>
public class Sale4 : SaleOffer
{
    protected override string ProductId { get { return "salegoldbox5"; } }
    protected override int Price { get { return 5; } }

    protected override void Apply(GameManager gm)
    {
        gm.BuyGoldBoxIAP(5);
    }
}
