using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One decoration card in ShopDecoration: nameclass is the decoration id, decorationSelect its
/// saved state, and the buy button's currency icon, label and colour.
/// </summary>
public class itemShopDecoration : MonoBehaviour
{
    public string nameclass;
    public ListDecoration decorationSelect;
    public Image imgBtnBuy;
    public Text txtBtBuy;
    public Image imgColorBtnBuy;
}
