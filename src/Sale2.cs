using UnityEngine.UI;

/// <summary>Sale 2: unlocks one locked product (Init's id), shown with its icon and name.</summary>
public class Sale2 : SaleOffer
{
    public Image imgProduct;
    public Text txtName;
    string idProduct;

    protected override string ProductId { get { return "saleunlockplant"; } }
    protected override int Price { get { return 3; } }

    public void Init(string id)
    {
        idProduct = id;
        BaseProduct p = GameManager.Instance.GetBaseProduct(id);
        imgProduct.sprite = p.defaultGroundSpr;
        txtName.text = p.nameProduct;
        Init();
    }

    protected override void Apply(GameManager gm)
    {
        UpgradeProduct(gm, idProduct);
    }
}
