using System;

/// <summary>
/// A product's collection progress from mystery boxes: index is its tier (0 locked, 1 unlocked,
/// higher = upgraded) and each array marks the collected pieces (1) of one picture grid:
/// normal = tier 0 (2x2), gold = tier 1 (2x2), blue = tiers 2-3 (3x3), blue1 = tier 4 up (4x4).
/// </summary>
[Serializable]
public class DataZiggProduct
{
    public string idProduct = "";
    public int index;
    public int[] normal = new int[4];
    public int[] gold = new int[4];
    public int[] blue = new int[9];
    public int[] blue1 = new int[16];
}
