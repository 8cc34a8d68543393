using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    // The machines a boost runs (pump, sprinkler, air conditioner, the high-mode light), turned on
    // and off through active, and the TV speaker.
    public GameObject maybom, voiPhunNuoc, dieuhoa, denTran;
    public LoaTivi loaTivi;
    public UIRewardOpenBox rewardOpenBox;

    /// <summary>
    /// Times are saved as the text of DateTime.ToBinary. An empty or unreadable text (never set)
    /// reads as DateTime.MinValue, long past, so a timer that was never started counts as over.
    /// </summary>
    public static string WriteTimestamp(DateTime time)
    {
        return time.ToBinary().ToString();
    }

    public static DateTime ReadTimestamp(string time)
    {
        long binary;
        return long.TryParse(time, out binary) ? DateTime.FromBinary(binary) : DateTime.MinValue;
    }

    /// <summary>
    /// Lights the shop button's marker while the cheapest gold or seed offer is affordable and is
    /// not the one already seen in the shop (opening the shop remembers it), else puts it out.
    /// </summary>
    public void CheckUpgrade()
    {
        StructItemList gold = listGroundData.structItemList[0];
        StructItemList seed = listGroundData.itemSeedList[0];
        bool show = (Profit >= gold.price && gold != checkUpgradeGold) || (Seed >= seed.price && seed != checkUpgradeSeed);
        if (uIControl.redCheckUpgrade.activeSelf != show)
        {
            uIControl.redCheckUpgrade.SetActive(show);
        }
    }

    /// <summary>
    /// Hides every open popup (UIControl.popUps) before another panel takes the screen; the
    /// market countdown stops with its panel.
    /// </summary>
    public void CloseAllPopUp()
    {
        foreach (GameObject popUp in uIControl.popUps)
        {
            popUp.SetActive(false);
        }
        StopCoroutine("countdownHarvest");
    }

    /// <summary>
    /// Seeds that selling this season's harvest pays: the square root of the coins earned this
    /// season counted in millions, whole seeds only, doubled while a seed car (x2Seed) is in use.
    /// </summary>
    public double GetSeedReset()
    {
        double seeds = Math.Floor(Math.Sqrt(ProfitTotal / 1e6));
        return dataConfig.x2Seed ? seeds * 2 : seeds;
    }

    /// <summary>
    /// Counts value more toward the current tutorial quest (actions done). TutorialUI shows the
    /// progress and offers the claim once it reaches the quest's value.
    /// </summary>
    public void checkTutorial(double value)
    {
        dataConfig.questTutorial.currentValue += value;
    }

    /// <summary>
    /// Progress of a quest to reach a coin balance: the highest balance seen, so spending after
    /// reaching the goal keeps the quest done.
    /// </summary>
    public void checkTutorial2(double value)
    {
        dataConfig.questTutorial.currentValue = Math.Max(dataConfig.questTutorial.currentValue, value);
    }

    /// <summary>
    /// Applies a level that CollectExp reached once its popup closes: scenery, HUD and tutorial by
    /// level, the action buttons, the trash bin from 5, the rank from 30 and the daily bonus badge.
    /// </summary>
    public void levelUp()
    {
        checkLevel();
        ShowActionButtons();
        if (dataConfig.level >= 5)
        {
            ThungRac[PlayerPrefs.GetInt("trash")].gameObject.SetActive(true);
        }
        if (dataConfig.level >= 30)
        {
            uIControl.btnRank.SetActive(true);
        }
        CheckRedDaily();
    }

    /// <summary>
    /// The action buttons by level outside upgrade mode (pump from 3, speaker from 4, high above 8,
    /// as leaving upgrade mode shows them); the farm's start shows them for a reopened save.
    /// </summary>
    public void ShowActionButtons()
    {
        if (stateGame == StateGame.normal)
        {
            uIControl.btnRainObj.SetActive(dataConfig.level >= 3);
            uIControl.btnLoaObj.SetActive(dataConfig.level >= 4);
            uIControl.btnHighObj.SetActive(dataConfig.level > 8);
        }
    }

    /// <summary>
    /// Opens a mystery box ("Hop nau" wooden, "Hop vang" gold, "Hop do" red) of count pieces. The
    /// first piece is drawn at once, so the opening sound matches its tier; delayOpenBox deals the
    /// rest once the box has opened.
    /// </summary>
    public void startOpenBox(string nameHop, int count)
    {
        rewardOpenBox.gameObject.SetActive(true);
        rewardOpenBox.open = false;
        OpenPiece(nameHop);
        rewardOpenBox.openHop(nameHop, count);
    }

    /// <summary>
    /// Run by the reward panel when the box has opened: one more piece every half second, then the
    /// close button.
    /// </summary>
    public IEnumerator delayOpenBox(string nameHop, int count)
    {
        for (int i = 1; i < count; i++)
        {
            yield return new WaitForSeconds(0.5f);
            OpenPiece(nameHop);
        }
        yield return new WaitForSeconds(0.5f);
        rewardOpenBox.close.SetActive(true);
    }

    /// <summary>
    /// Draws one piece: a quality by the box's odds in percent (common, uncommon, rare, legendary,
    /// VIP), a product of it, and a cell of the picture its tier collects. The last missing cell
    /// raises the tier (a product reaching tier 1 is unlocked) and empties the grid when the next
    /// tier collects the same one.
    /// </summary>
    void OpenPiece(string nameHop)
    {
        int[] odds = nameHop == "Hop vang" ? new[] { 0, 35, 45, 20, 0 } : nameHop == "Hop do" ? new[] { 0, 0, 40, 40, 20 } : new[] { 55, 30, 12, 3, 0 };
        int roll = UnityEngine.Random.Range(0, 100), quality = 0;
        while (roll >= odds[quality])
        {
            roll -= odds[quality++];
        }
        List<BaseProduct> list = new[] { listComon, listUnComon, listRare, listLegendary, listVip }[quality];
        BaseProduct product = list[UnityEngine.Random.Range(0, list.Count)];
        DataZiggProduct d = GetDatazigg(product.idProduct);
        int[] pieces = Pieces(d);
        int cell = UnityEngine.Random.Range(0, pieces.Length);
        bool duplicate = pieces[cell] == 1;
        pieces[cell] = 1;
        bool upgrade = Array.IndexOf(pieces, 0) < 0;
        if (upgrade)
        {
            d.index++;
            if (Pieces(d) == pieces)
            {
                Array.Clear(pieces, 0, pieces.Length);
            }
            if (d.index == 1)
            {
                listLock.Remove(product);
            }
            for (int i = 0; i < productControl.Length; i++)
            {
                productControl[i].changeBootsValue();
            }
            ShowProfitsPerSeconds();
        }
        rewardOpenBox.Change(d, cell, upgrade, duplicate);
    }

    // The grid a product's tier collects: tier 0 normal, 1 gold, 2-3 blue, 4 and up blue1.
    static int[] Pieces(DataZiggProduct d)
    {
        return d.index == 0 ? d.normal : d.index == 1 ? d.gold : d.index < 4 ? d.blue : d.blue1;
    }
}
