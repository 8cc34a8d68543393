/// <summary>Sale 5: raises one product of a drawn quality one tier (unlocking it if locked).</summary>
public class Sale5 : Sale2
{
    protected override string ProductId { get { return "saleupgradeplant"; } }
    protected override int Price { get { return 5; } }
}
