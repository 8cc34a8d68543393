/*
 * Shows a paged set of sale offers that the player has not bought yet. On each enable, OnEnable
 * rebuilds panelShow from the six panel entries in their fixed order. It hides and skips any offer
 * whose purchase flag in GameManager's dataConfig is set, and shows one dot per remaining offer.
 * NextSale and PreviewSale move indexSale inside that list, and setSale shows the panel at that
 * position, highlights its dot and sets the arrow buttons. ShopDecoration can set indexSale before
 * enabling this object, so it opens on a chosen offer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SalePlant : MonoBehaviour
{
    public GameObject btnPreview;
    public GameObject btnNext;
    public GameObject[] panel;
    public Image[] dot;
    /// <summary>
    /// Rebuilt on every enable in the order of panel, so position 0 is the first offer not yet
    /// bought, which is not necessarily panel[0].
    /// </summary>
    public List<GameObject> panelShow;
    /// <summary>
    /// A position inside panelShow, not inside panel; it survives between enables and is reset to 0
    /// only when it no longer fits the rebuilt list.
    /// </summary>
    public int indexSale;

    private void OnEnable()
    {
        // Clearing first stops offers from an earlier enable from being listed twice.
        panelShow.Clear();
        if (GameManager.Instance.dataConfig.buyAllvip)
            panel[0].SetActive(false);
        else
            panelShow.Add(panel[0]);
        if (GameManager.Instance.dataConfig.buyVipMember)
            panel[1].SetActive(false);
        else
            panelShow.Add(panel[1]);
        if (GameManager.Instance.dataConfig.buyGoldMember)
            panel[2].SetActive(false);
        else
            panelShow.Add(panel[2]);
        if (GameManager.Instance.dataConfig.buyGolden)
            panel[3].SetActive(false);
        else
            panelShow.Add(panel[3]);
        if (GameManager.Instance.dataConfig.buyAllCommon)
            panel[4].SetActive(false);
        else
            panelShow.Add(panel[4]);
        if (GameManager.Instance.dataConfig.buyAllUncommon)
            panel[5].SetActive(false);
        else
            panelShow.Add(panel[5]);

        // A kept or preset index past the shortened list falls back to the first offer, for
        // example indexSale 4 with three offers left becomes 0.
        if (indexSale >= panelShow.Count) indexSale = 0;
        // Dots past the number of offers are hidden, so dot needs an entry for every offer that
        // can be listed, because setSale indexes it by offer position.
        for (var i = 0; i < dot.Length; i++)
            if (i >= panelShow.Count)
                dot[i].gameObject.SetActive(false);
            else
                dot[i].gameObject.SetActive(true);

        setSale();
    }

    public void NextSale()
    {
        indexSale += 1;
        // Clamps to the last offer instead of wrapping: with three offers, Next at index 2 gives
        // 3, which is pulled back to 2.
        if (indexSale >= panelShow.Count - 1) indexSale = panelShow.Count - 1;
        setSale();
    }

    public void PreviewSale()
    {
        indexSale -= 1;
        // Stops at the first offer instead of wrapping to the last.
        if (indexSale <= 0) indexSale = 0;
        setSale();
    }

    private void setSale()
    {
        // Only dots up to the offer count are recolored, the current one green and the others
        // white; hidden dots keep whatever color they had.
        for (var i = 0; i < panelShow.Count; i++)
        {
            if (i != indexSale)
                dot[i].color = new Color32(255, 255, 255, 255);
            else
                dot[i].color = new Color32(0, 255, 107, 255);
        }

        // Each case shows only the panel at indexSale, hides Previous only at 0, and shows Next
        // when one more offer follows; for example index 2 needs at least four offers.
        switch (indexSale)
        {
            case 0:
                // Next shows only while another offer follows.
                if (panelShow.Count >= 2)
                {
                    btnNext.SetActive(true);
                    btnPreview.SetActive(false);
                }
                else
                {
                    btnNext.SetActive(false);
                    btnPreview.SetActive(false);
                }

                for (var i = 0; i < panelShow.Count; i++)
                    if (i == 0)
                        panelShow[i].SetActive(true);
                    else
                        panelShow[i].SetActive(false);
                break;
            case 1:
                if (panelShow.Count >= 3)
                {
                    btnNext.SetActive(true);
                    btnPreview.SetActive(true);
                }
                else
                {
                    btnNext.SetActive(false);
                    btnPreview.SetActive(true);
                }


                for (var i = 0; i < panelShow.Count; i++)
                    if (i == 1)
                        panelShow[i].SetActive(true);
                    else
                        panelShow[i].SetActive(false);
                break;
            case 2:
                if (panelShow.Count >= 4)
                {
                    btnNext.SetActive(true);
                    btnPreview.SetActive(true);
                }
                else
                {
                    btnNext.SetActive(false);
                    btnPreview.SetActive(true);
                }

                for (var i = 0; i < panelShow.Count; i++)
                    if (i == 2)
                        panelShow[i].SetActive(true);
                    else
                        panelShow[i].SetActive(false);
                break;
            case 3:
                if (panelShow.Count >= 5)
                {
                    btnNext.SetActive(true);
                    btnPreview.SetActive(true);
                }
                else
                {
                    btnNext.SetActive(false);
                    btnPreview.SetActive(true);
                }

                for (var i = 0; i < panelShow.Count; i++)
                    if (i == 3)
                        panelShow[i].SetActive(true);
                    else
                        panelShow[i].SetActive(false);
                break;
            case 4:
                if (panelShow.Count >= 6)
                {
                    btnNext.SetActive(true);
                    btnPreview.SetActive(true);
                }
                else
                {
                    btnNext.SetActive(false);
                    btnPreview.SetActive(true);
                }

                for (var i = 0; i < panelShow.Count; i++)
                    if (i == 4)
                        panelShow[i].SetActive(true);
                    else
                        panelShow[i].SetActive(false);
                break;
            // With six offers listed this is the last position, so Next is hidden without checking
            // the count.
            case 5:
                btnNext.SetActive(false);
                btnPreview.SetActive(true);
                for (var i = 0; i < panelShow.Count; i++)
                    if (i == 5)
                        panelShow[i].SetActive(true);
                    else
                        panelShow[i].SetActive(false);
                break;
        }
    }
}
