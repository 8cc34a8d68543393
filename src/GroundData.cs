using System;

/// <summary>
/// Saved state of one ground: its product (empty until planted), product level (0 = nothing
/// growing), auto collect, upgrade discount in percent and its own profit multiplier.
/// </summary>
[Serializable]
public class GroundData
{
    public string idProduct = "";
    public int levelProduct;
    public bool isAuto;
    public double saleUpgrade;
    public double ScaleProfit = 1;
}
