/// <summary>Sale 3: every pump or speaker ad also gives a free box.</summary>
public class Sale3 : SaleOffer
{
    protected override string ProductId { get { return "salebox100"; } }
    protected override int Price { get { return 5; } }

    protected override void Apply(GameManager gm)
    {
        gm.dataConfig.SunRain100 = true;
        gm.dataConfig.loa100 = true;
    }
}
