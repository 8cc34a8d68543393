using System;

/// <summary>
/// A decoration for sale. typeDecoration names the currency: "iap" (dollars), "cash" (gems),
/// "coin" (coins) or "ads" (a watched ad); unlockDecoration is the state a new game starts with.
/// </summary>
[Serializable]
public class BaseDecoration
{
    public string id = "";
    public string nameDecoration = "";
    public string typeDecoration = "coin";
    public double priceDecoration;
    public int unlockDecoration;
}
