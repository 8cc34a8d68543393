/// <summary>Sale 9: the VIP box pack (ten red boxes).</summary>
public class Sale9 : SaleOffer
{
    protected override string ProductId { get { return "salevipbox"; } }
    protected override int Price { get { return 10; } }

    protected override void Apply(GameManager gm)
    {
        gm.BuyVipBoxIAP();
    }
}
