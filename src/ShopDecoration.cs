/*
 * Runs the decoration shop, where each itemDecoration entry pairs a saved decoration record with
 * its buy button, and the record's unlockDecoration is the state both methods switch on. OnEnable
 * reloads every record from GameManager and labels its button by that state. For unowned items the
 * label also depends on the payment type. buy handles a press: it pays by in-app purchase, gems,
 * coins or a rewarded ad, marks the item Selected, shows it in the scene and moves other Selected
 * items back to Select. For the Gold Member state it opens the SalePlant offers instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopDecoration : MonoBehaviour
{
    /// <summary>
    /// The label follows unlockDecoration: 0 shows the price, 1 Select, 2 Selected, 3 Gold Member
    /// and 4 Vip Only, as set in OnEnable and kept in step by buy.
    /// </summary>
    public itemShopDecoration[] itemDecoration;
    /// <summary>
    /// Index 0 is the Selected button look, index 1 the normal look, index 2 the look for Gold
    /// Member and Vip Only items.
    /// </summary>
    public Sprite[] sprBtnBuy;
    /// <summary>
    /// Icons placed beside prices: index 0 for gem prices, index 1 for coin prices.
    /// </summary>
    public Sprite[] sprBtnIcon;

    public RectTransform content;
    public SalePlant salePlant;

    /// <summary>
    /// Branches on the item's unlockDecoration, and only the values 0 to 3 have a branch here.
    /// Buying happens at 0, reselecting at 1, opening offers at 3, and deselecting a pet at 2.
    /// </summary>
    public void buy(int index)
    {
        if (itemDecoration[index].decorationSelect.unlockDecoration == 0)
        {
            // Price and payment type come from the base decoration looked up by id, not from the
            // saved record.
            var decoration = GameManager.Instance.GetBaseDecoration(itemDecoration[index].decorationSelect.id);

            switch (decoration.typeDecoration)
            {
                case "iap":
                    // Only trash2 and trash3 get a store product name here.
                    var nameIAP = string.Empty;

                    if (decoration.id == "trash2")
                    {
                        nameIAP = "supertrash";
                    }
                    else if (decoration.id == "trash3")
                    {
                        nameIAP = "greentrash";
                    }

                    // The unlock, selection and logging are all inside the callback given to
                    // BuyProductID, so nothing in this case changes the item unless that callback
                    // is invoked.
                    IapControl.Instance.BuyProductID(nameIAP, () =>
                    {
                        // The price goes in the second argument of LogEventTop, while gem
                        // purchases put it in the first.
                        GameManager.Instance.LogEventTop(0, decoration.priceDecoration);
                        itemDecoration[index].decorationSelect.unlockDecoration = 2;
                        itemDecoration[index].imgBtnBuy.gameObject.SetActive(false);
                        itemDecoration[index].txtBtBuy.text = "Selected";
                        itemDecoration[index].imgColorBtnBuy.sprite = sprBtnBuy[0];
                        GameManager.Instance.ShowGameObjectDecoration(itemDecoration[index].decorationSelect.id);
                        GameManager.Instance.LogEventBuyDecoration("Buy_" +
                                                                   itemDecoration[index].decorationSelect
                                                                       .nameDecoration);
                        // Unlike the gem and reselect paths, this loop also runs for pet items, so
                        // afterwards the bought item is the only Selected one.
                        for (var i = 0; i < itemDecoration.Length; i++)
                            if (i != index)
                                if (itemDecoration[i].decorationSelect.unlockDecoration == 2)
                                {
                                    itemDecoration[i].decorationSelect.unlockDecoration = 1;
                                    itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                                    itemDecoration[i].txtBtBuy.text = "Select";
                                    itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[1];
                                    GameManager.Instance.HideGameObjectDecoration(itemDecoration[i].decorationSelect.id);
                                }

                        // Buying a trash decoration restarts its timer from the current
                        // UnbiasedTime value, zeroes the running count and hides the timer text.
                        // PlayerPrefs keeps the item's position in itemDecoration under the key
                        // trash.
                        if (decoration.id.Contains("trash"))
                        {
                            GameManager.Instance.dataConfig.timeThungRac =
                                GameManager.WriteTimestamp(UnbiasedTime.Instance.Now());
                            GameManager.Instance.timeCountThungRac = TimeSpan.Zero;
                            GameManager.Instance.uIControl.timeThungRactxt.gameObject.SetActive(false);
                            PlayerPrefs.SetInt("trash", index);
                        }

                        GameManager.Instance.uIControl.thankIap.SetActive(true);

                        if (nameIAP == "supertrash")
                        {
                            GameManager.Instance.LogEventIAP(nameIAP, 5);
                        }
                        else
                        {
                            GameManager.Instance.LogEventIAP(nameIAP, 4);
                        }
                    });

                    break;
                case "cash":
                    // The gem balance must cover the full price, and an equal balance is enough:
                    // 50 gems buy a 50 gem item and leave 0.
                    if (GameManager.Instance.Gem >= decoration.priceDecoration)
                    {
                        // The tutorial step is checked before any gems are taken.
                        if (GameManager.Instance.dataConfig.questTutorial.indexQuest == 14)
                            GameManager.Instance.checkTutorial(1);
                        GameManager.Instance.Gem -= decoration.priceDecoration;
                        // CashSpend grows by exactly the amount Gem shrinks, and LogEventTop gets
                        // the same price.
                        GameManager.Instance.CashSpend += decoration.priceDecoration;
                        GameManager.Instance.LogEventTop(decoration.priceDecoration, 0);
                        itemDecoration[index].decorationSelect.unlockDecoration = 2;
                        itemDecoration[index].imgBtnBuy.gameObject.SetActive(false);
                        itemDecoration[index].txtBtBuy.text = "Selected";
                        itemDecoration[index].imgColorBtnBuy.sprite = sprBtnBuy[0];
                        GameManager.Instance.ShowGameObjectDecoration(itemDecoration[index].decorationSelect.id);
                        GameManager.Instance.LogEventBuyDecoration("Buy_" +
                                                                   itemDecoration[index].decorationSelect
                                                                       .nameDecoration);

                        // cat, dog, vet and chicken may stay selected alongside other items, so
                        // buying one of them leaves current selections alone. Buying any other
                        // item turns every other Selected item back to Select and hides its scene
                        // object.
                        if (itemDecoration[index].nameclass != "cat" && itemDecoration[index].nameclass != "dog" &&
                            itemDecoration[index].nameclass != "vet" && itemDecoration[index].nameclass != "chicken")
                        {
                            for (var i = 0; i < itemDecoration.Length; i++)
                                if (i != index)
                                    if (itemDecoration[i].decorationSelect.unlockDecoration == 2)
                                    {
                                        itemDecoration[i].decorationSelect.unlockDecoration = 1;
                                        itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                                        itemDecoration[i].txtBtBuy.text = "Select";
                                        itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[1];
                                        GameManager.Instance.HideGameObjectDecoration(itemDecoration[i]
                                            .decorationSelect.id);
                                    }

                            Debug.Log(itemDecoration[index].nameclass);
                        }

                        // Buying a decoration whose nameclass contains tuong hides
                        // GameManager.tuong.
                        if (itemDecoration[index].nameclass.Contains("tuong")) GameManager.Instance.tuong.SetActive(false);


                        // car2 and car7 turn on double seeds, and any other car turns them off,
                        // as reselecting an owned car does.
                        if (itemDecoration[index].nameclass.Contains("car2") ||
                            itemDecoration[index].nameclass.Contains("car7"))
                        {
                            GameManager.Instance.dataConfig.x2Seed = true;
                        }
                        else if (itemDecoration[index].nameclass.Contains("car"))
                        {
                            GameManager.Instance.dataConfig.x2Seed = false;
                        }
                    }
                    else
                    {
                        // When gems are short the shortage panel opens and this shop's parent is
                        // hidden; the item stays unbought and no gems are taken.
                        GameManager.Instance.OpenThieuGem();
                        GameManager.Instance.hidePanelTrangTri(transform.parent.gameObject);
                    }

                    break;
                case "coin":
                    // Coins come from Profit, with the same equal-or-more rule as gems; this path
                    // deselects the other items even when the bought item is a pet.
                    if (GameManager.Instance.Profit >= decoration.priceDecoration)
                    {
                        if (GameManager.Instance.dataConfig.questTutorial.indexQuest == 14)
                            GameManager.Instance.checkTutorial(1);

                        GameManager.Instance.Profit -= decoration.priceDecoration;
                        itemDecoration[index].decorationSelect.unlockDecoration = 2;
                        itemDecoration[index].imgBtnBuy.gameObject.SetActive(false);
                        itemDecoration[index].txtBtBuy.text = "Selected";
                        itemDecoration[index].imgColorBtnBuy.sprite = sprBtnBuy[0];
                        GameManager.Instance.ShowGameObjectDecoration(itemDecoration[index].decorationSelect.id);
                        GameManager.Instance.LogEventBuyDecoration("Buy_" +
                                                                   itemDecoration[index].decorationSelect
                                                                       .nameDecoration);
                        for (var i = 0; i < itemDecoration.Length; i++)
                            if (i != index)
                                if (itemDecoration[i].decorationSelect.unlockDecoration == 2)
                                {
                                    itemDecoration[i].decorationSelect.unlockDecoration = 1;
                                    itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                                    itemDecoration[i].txtBtBuy.text = "Select";
                                    itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[1];
                                    GameManager.Instance.HideGameObjectDecoration(itemDecoration[i].decorationSelect.id);
                                }
                        // Double seeds follow the car in use, as on a gem purchase.
                        if (itemDecoration[index].nameclass.Contains("car2") || itemDecoration[index].nameclass.Contains("car7")) GameManager.Instance.dataConfig.x2Seed = true;
                        else if (itemDecoration[index].nameclass.Contains("car")) GameManager.Instance.dataConfig.x2Seed = false;
                    }
                    else
                    {
                        // When coins are short the coin shortage panel opens, the shop's parent is
                        // hidden and nothing is taken.
                        GameManager.Instance.OpenThieuCoin();
                        GameManager.Instance.hidePanelTrangTri(transform.parent.gameObject);
                    }

                    break;
                case "ads":
                    // All changes to the item happen inside the callback handed to
                    // showAdsRewarded, so nothing in this case touches the item outside that
                    // callback.
                    AdsControl.Instance.showAdsRewarded(() =>
                        {
                            if (GameManager.Instance.dataConfig.questTutorial.indexQuest == 14)
                                GameManager.Instance.checkTutorial(1);
                            GameManager.Instance.Profit -= decoration.priceDecoration;
                            itemDecoration[index].decorationSelect.unlockDecoration = 2;
                            itemDecoration[index].imgBtnBuy.gameObject.SetActive(false);
                            itemDecoration[index].txtBtBuy.text = "Selected";
                            itemDecoration[index].imgColorBtnBuy.sprite = sprBtnBuy[0];
                            GameManager.Instance.ShowGameObjectDecoration(itemDecoration[index].decorationSelect.id);
                            GameManager.Instance.LogEventBuyDecoration("Buy_" +
                                                                       itemDecoration[index].decorationSelect
                                                                           .nameDecoration);
                            for (var i = 0; i < itemDecoration.Length; i++)
                                if (i != index)
                                    if (itemDecoration[i].decorationSelect.unlockDecoration == 2)
                                    {
                                        itemDecoration[i].decorationSelect.unlockDecoration = 1;
                                        itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                                        itemDecoration[i].txtBtBuy.text = "Select";
                                        itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[1];
                                        GameManager.Instance.HideGameObjectDecoration(itemDecoration[i]
                                            .decorationSelect.id);
                                    }
                            if (itemDecoration[index].nameclass.Contains("car2") || itemDecoration[index].nameclass.Contains("car7")) GameManager.Instance.dataConfig.x2Seed = true;
                            else if (itemDecoration[index].nameclass.Contains("car")) GameManager.Instance.dataConfig.x2Seed = false;
                        }
                        , 9);
                    break;
            }
        }
        else if (itemDecoration[index].decorationSelect.unlockDecoration == 1)
        {
            // An owned item is selected again without payment. Here the scene object is found by
            // nameclass, while the purchase paths pass the record id.
            itemDecoration[index].decorationSelect.unlockDecoration = 2;
            itemDecoration[index].imgBtnBuy.gameObject.SetActive(false);
            itemDecoration[index].txtBtBuy.text = "Selected";
            itemDecoration[index].imgColorBtnBuy.sprite = sprBtnBuy[0];
            GameManager.Instance.ShowGameObjectDecoration(itemDecoration[index].nameclass);

            // Reselecting a trash item also updates the stored trash position, without restarting
            // its timer.
            if (itemDecoration[index].nameclass.Contains("trash")) PlayerPrefs.SetInt("trash", index);


            // Same pet rule as the gem path: reselecting a pet leaves other selections in place,
            // and any other item replaces the current ones.
            if (itemDecoration[index].nameclass != "cat" && itemDecoration[index].nameclass != "dog" &&
                itemDecoration[index].nameclass != "vet" && itemDecoration[index].nameclass != "chicken")
            {
                Debug.Log(itemDecoration[index].nameclass);
                for (var i = 0; i < itemDecoration.Length; i++)
                    if (i != index)
                        if (itemDecoration[i].decorationSelect.unlockDecoration == 2)
                        {
                            itemDecoration[i].decorationSelect.unlockDecoration = 1;
                            itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                            itemDecoration[i].txtBtBuy.text = "Select";
                            itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[1];
                            GameManager.Instance.HideGameObjectDecoration(itemDecoration[i]
                                .nameclass);
                        }
            }

            if (itemDecoration[index].nameclass.Contains("car2") || itemDecoration[index].nameclass.Contains("car7"))
            {
                GameManager.Instance.dataConfig.x2Seed = true;
            }
            else if (itemDecoration[index].nameclass.Contains("car"))
            {
                GameManager.Instance.dataConfig.x2Seed = false;
            }
        }
        else if (itemDecoration[index].decorationSelect.unlockDecoration == 3)
        {
            // indexSale is set before activation because SalePlant.OnEnable reads it; if the
            // offers are already open they stay on their current offer.
            if (!salePlant.gameObject.activeInHierarchy)
            {
                salePlant.indexSale = 1;
                salePlant.gameObject.SetActive(true);
            }


            // The parent panel is hidden whether or not the offers were already open.
            GameManager.Instance.hidePanelTrangTri(transform.parent.gameObject);
        }
        else if (itemDecoration[index].decorationSelect.unlockDecoration == 2)
        {
            // Pressing a selected pet deselects it back to Select. Pressing any other selected
            // item does nothing, so a non-pet is only replaced by choosing another item.
            if (itemDecoration[index].nameclass == "cat" || itemDecoration[index].nameclass == "dog" ||
                itemDecoration[index].nameclass == "vet" || itemDecoration[index].nameclass == "chicken")
            {
                itemDecoration[index].decorationSelect.unlockDecoration = 1;
                itemDecoration[index].imgBtnBuy.gameObject.SetActive(false);
                itemDecoration[index].txtBtBuy.text = "Select";
                itemDecoration[index].imgColorBtnBuy.sprite = sprBtnBuy[1];
                GameManager.Instance.HideGameObjectDecoration(itemDecoration[index].nameclass);
            }
        }
    }

    public void Preview(int index)
    {
    }

    private void OnEnable()
    {
        for (var i = 0; i < itemDecoration.Length; i++)
        {
            // Records are fetched by nameclass on every enable, and buy works on these fetched
            // records until the next enable.
            itemDecoration[i].decorationSelect = GameManager.Instance.GetDataDecoration(itemDecoration[i].nameclass);

            if (itemDecoration[i].decorationSelect.unlockDecoration == 0)
            {
                var dc = GameManager.Instance.GetBaseDecoration(itemDecoration[i].decorationSelect.id);
                // Only unowned items show a price. Gem prices print as a plain number, coin prices
                // go through GetTextUnit, and iap prices get a dollar sign in front.
                switch (dc.typeDecoration)
                {
                    case "iap":
                        itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                        itemDecoration[i].txtBtBuy.text = "$ " + dc.priceDecoration;
                        break;
                    case "cash":
                        itemDecoration[i].imgBtnBuy.gameObject.SetActive(true);
                        itemDecoration[i].imgBtnBuy.sprite = sprBtnIcon[0];
                        itemDecoration[i].txtBtBuy.text = dc.priceDecoration.ToString();
                        break;
                    case "coin":
                        itemDecoration[i].imgBtnBuy.gameObject.SetActive(true);
                        itemDecoration[i].imgBtnBuy.sprite = sprBtnIcon[1];
                        itemDecoration[i].txtBtBuy.text = GameManager.Instance.GetTextUnit(dc.priceDecoration);
                        break;
                    case "ads":
                        itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                        itemDecoration[i].txtBtBuy.text = "View Ads";
                        break;
                }

                // Every unowned item uses the normal button look, whatever its payment type.
                itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[1];
            }
            else if (itemDecoration[i].decorationSelect.unlockDecoration == 2)
            {
                itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                itemDecoration[i].txtBtBuy.text = "Selected";
                itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[0];
            }
            else if (itemDecoration[i].decorationSelect.unlockDecoration == 1)
            {
                itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                itemDecoration[i].txtBtBuy.text = "Select";
                itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[1];
            }
            else if (itemDecoration[i].decorationSelect.unlockDecoration == 3)
            {
                itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                itemDecoration[i].txtBtBuy.text = "Gold Member";
                itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[2];
            }
            else if (itemDecoration[i].decorationSelect.unlockDecoration == 4)
            {
                itemDecoration[i].imgBtnBuy.gameObject.SetActive(false);
                itemDecoration[i].txtBtBuy.text = "Vip Only";
                itemDecoration[i].imgColorBtnBuy.sprite = sprBtnBuy[2];
            }
        }

        // Content width grows by 370 for each item past the first three; for example 8 items give
        // (8 - 3) * 370 = 1850.
        content.sizeDelta = new Vector2((itemDecoration.Length - 3) * 370, 0);
    }
}
