using System;

/// <summary>
/// A shop upgrade kind. Gold/seed items are offered as price tables: fixed start tables, then
/// basePrice × scaleValue^n with the value from level[n]; gem items cost basePrice gems; iap
/// items are store product idProduct for basePrice dollars (amount in level[0]).
/// </summary>
[Serializable]
public class BaseItem
{
    public enum State { gold, seed, gem, iap }

    public int idTypeItem;
    public string nameItem = "";
    public string description = "";
    public string idProduct = "";
    public double basePrice;
    public double scaleValue = 1;
    public double[] level = new double[0];
    public double[] startlevelPrice = new double[0];
    public double[] startlevelValueItem = new double[0];
}
