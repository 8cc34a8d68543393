using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The lucky wheel's 18 reward slots, each with its icon and amount label.</summary>
public class ItemController : MonoBehaviour
{
    [Serializable]
    public class Slot
    {
        public Image imgIcon;
        public Text txtCount;
    }

    public Slot[] Item;
}
