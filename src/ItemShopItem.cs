using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop card. Gold and seed cards show entry index of the gold or seed offer list; gem and
/// iap cards sell their BaseItem at basePrice. Iap items by idTypeItem: 31 gems (level[0]),
/// 32 gold boxes (level[0] of them), 33 VIP box pack.
/// </summary>
public class ItemShopItem : MonoBehaviour
{
    public Text txtName, txtDescription, txtPrice;
    BaseItem item;
    BaseItem.State state;
    StructItemList offer;

    public void Init(int index, BaseItem baseItem, BaseItem.State st)
    {
        ListGroundData lg = GameManager.Instance.listGroundData;
        offer = st == BaseItem.State.gold ? lg.structItemList[index] : lg.itemSeedList[index];
        Show(baseItem, st, offer.price);
    }

    public void Init(BaseItem baseItem, BaseItem.State st)
    {
        offer = null;
        Show(baseItem, st, baseItem.basePrice);
    }

    void Show(BaseItem baseItem, BaseItem.State st, double price)
    {
        item = baseItem;
        state = st;
        gameObject.SetActive(true);
        txtName.text = item.nameItem;
        txtDescription.text = item.description;
        txtPrice.text = st == BaseItem.State.iap ? "$ " + price : GameManager.Instance.GetTextUnit(price);
    }

    public void Buy()
    {
        GameManager gm = GameManager.Instance;
        switch (state)
        {
            case BaseItem.State.gold:
                if (gm.Profit >= offer.price)
                {
                    // Tutorial quest 5 counts the auto harvest bought, quests 7 and 12 any item
                    // (read before the purchase shows the next offer on this card).
                    int q = gm.dataConfig.questTutorial.indexQuest;
                    bool quest = q == 7 || q == 12 || q == 5 && offer.idItem == gm.baseItemAuto.idTypeItem;
                    gm.buyItemGold(offer);
                    if (quest) gm.checkTutorial(1);
                }
                else gm.OpenThieuCoin();
                break;
            case BaseItem.State.seed:
                // Spending more than half of the seeds (and so of their profit bonus) asks first.
                if (gm.Seed >= offer.price)
                {
                    if (offer.price > gm.Seed / 2) gm.BuyItemSeedOver50(offer);
                    else gm.buyItemSeed(offer);
                }
                break;
            case BaseItem.State.gem:
                if (gm.Gem >= item.basePrice) gm.BuyItemGem(item.idTypeItem);
                else gm.OpenThieuGem();
                break;
            case BaseItem.State.iap:
                BaseItem b = item;
                IapControl.Instance.BuyProductID(b.idProduct, () =>
                {
                    switch (b.idTypeItem)
                    {
                        case 31:
                            gm.Gem += b.level[0];
                            gm.CashPurchase += b.level[0];
                            break;
                        case 32:
                            gm.BuyGoldBoxIAP((int)b.level[0]);
                            break;
                        case 33:
                            gm.BuyVipBoxIAP();
                            break;
                    }
                    gm.dataConfig.countIap++;
                    gm.LogEventTop(0, b.basePrice);
                    gm.LogEventIAP(b.idProduct, (int)b.basePrice);
                    gm.audioControl.GoldReach(1);
                    gm.uIControl.thankIap.SetActive(true);
                });
                break;
        }
    }
}
