using System;

/// <summary>
/// Level-upgrade table of one ground: level n costs basePrice × scalePrice^n; reaching level[i]
/// multiplies the ground's profit by value[i].
/// </summary>
[Serializable]
public class BaseLevelList
{
    public double basePrice;
    public double scalePrice = 1;
    public int[] level = new int[0];
    public double[] value = new double[0];
}
