using System;
using System.Collections.Generic;

/// <summary>
/// The save of one harvest season ("data" key): one GroundData per ground, the gold and seed
/// shop offers, the global multipliers and the coin balance. A reset starts a new one.
/// </summary>
[Serializable]
public class ListGroundData
{
    public List<GroundData> data = new List<GroundData>();
    public List<StructItemList> structItemList = new List<StructItemList>();
    public List<StructItemList> itemSeedList = new List<StructItemList>();
    public int maxIndexScaleAllProfit;
    public int maxIndexScaleAllProfitSeed;
    public float scaleAllProfit = 1;
    public float cutAllTime;
    public double powerSeedBonus = 2;
    public double profit;
    public double profitTotal;
    public string lastTime = "";
    public double timeOffline;
    public int timeOnline;
    public int timeOpen;
    public int countAds;

    public ListGroundData()
    {
        for (int i = 0; i < 10; i++)
        {
            data.Add(new GroundData());
        }
    }
}
