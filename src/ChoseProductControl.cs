using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The product choice of a ground being bought: the ground's own crop (every eighth product) and
/// every product the collection has unlocked (VIP ones from tier 2, the others from tier 1, as
/// GameManager counts them) that grows on no other ground.
/// </summary>
public class ChoseProductControl : MonoBehaviour
{
    public List<ItemChoseProduct> itemChoseProducts = new List<ItemChoseProduct>();
    public Transform content;
    ProductControl ground;

    public void Init(ProductControl g)
    {
        GameManager gm = GameManager.Instance;
        ground = g;
        List<BaseProduct> list = new List<BaseProduct> { gm.baseProducts[8 * Array.IndexOf(gm.productControl, g)] };
        foreach (BaseProduct p in gm.baseProducts)
        {
            int tier = gm.GetDatazigg(p.idProduct).index;
            bool unlocked = p.qualityItem == 4 ? tier > 1 : tier > 0;
            if (unlocked && !list.Contains(p) && Array.TrueForAll(gm.productControl, c => c.baseProduct != p)) list.Add(p);
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i == itemChoseProducts.Count) itemChoseProducts.Add(Instantiate(gm.item, content));
            itemChoseProducts[i].gameObject.SetActive(true);
            itemChoseProducts[i].Init(gm.GetDatazigg(list[i].idProduct));
        }
        for (int i = list.Count; i < itemChoseProducts.Count; i++)
        {
            itemChoseProducts[i].gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        gm.ChangeActiveAnimationProduct(false);
        gm.audioControl.OpenButtonNormal();
    }

    public void Chose(BaseProduct p)
    {
        Close();
        ground.Plant(p);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        GameManager.Instance.ChangeActiveAnimationProduct(true);
        GameManager.Instance.audioControl.OpenButtonBack();
    }
}
