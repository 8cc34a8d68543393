using System;
using UnityEngine;

/// <summary>
/// A product that can be planted: qualityItem 0 common, 1 uncommon, 2 rare, 3 legendary, 4 VIP;
/// one harvest every timeProduct seconds pays profit coins (before level and multipliers).
/// </summary>
[Serializable]
public class BaseProduct
{
    public string idProduct = "";
    public string nameProduct = "";
    public int qualityItem;
    public double profit;
    public float timeProduct = 1;
    public Sprite defaultGroundSpr;
}
