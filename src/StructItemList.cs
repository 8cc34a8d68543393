using System;

/// <summary>
/// One offer in the gold or seed shop list. Lists of offers sort cheapest first; a bought offer
/// is removed by reference (no Equals override).
/// </summary>
[Serializable]
public class StructItemList : IComparable<StructItemList>
{
    public int idItem;
    public BaseItem.State state;
    public int index;
    public double price;
    public double value;

    public int CompareTo(StructItemList other)
    {
        return price.CompareTo(other.price);
    }
}
