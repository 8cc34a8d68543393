using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A product card: in the product choice of a ground, and on a mystery box piece.</summary>
public class ItemChoseProduct : MonoBehaviour
{
    public Image imgBg;
    public Image imgIcon;
    public Text txtName;
    [NonSerialized] public BaseProduct product;

    public void Init(DataZiggProduct d)
    {
        GameManager gm = GameManager.Instance;
        product = gm.GetBaseProduct(d.idProduct);
        // The frame colour of its collection tier, as on the mystery box pieces.
        imgBg.color = gm.frameColor[d.index <= 4 ? d.index : 4 + d.index % 2];
        imgIcon.sprite = product.defaultGroundSpr;
        txtName.text = product.nameProduct;
    }

    /// <summary>Plants this product on the ground being bought.</summary>
    public void ClickMe()
    {
        GameManager.Instance.choseProductControl.Chose(product);
    }
}
