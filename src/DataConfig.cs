/*
 * Holds every lasting value as public serializable fields whose initializers are the new-game
 * defaults: level 1, cloud, speaker and sun boosts at 2, experience, gem-profit and offline
 * multipliers at 1, and a spin index of 1. The constructor then adds six mission slots, and the
 * nested QuestTutorial keeps the tutorial's step and progress. The two leaderboard arrays start
 * empty.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's lasting save ("dataconfig" key), kept across harvest seasons: level, gems, seeds,
/// boosts, purchases, product pieces, decorations, missions, tutorial and counters. Times are
/// stored as timestamp strings, empty meaning never.
/// </summary>
[Serializable]
public class DataConfig
{
    /// <summary>Tutorial progress; -1 until the level check places the player.</summary>
    [Serializable]
    public class QuestTutorial
    {
        public int indexQuest = -1;
        /// <summary>
        /// Actions counted so far by checkTutorial, or the highest coin balance seen by
        /// checkTutorial2.
        /// </summary>
        public double currentValue;
    }

    public int level = 1;
    public double exp;
    public double gem;
    public double gemPurchase;
    public double gemEran;
    public double gemSpend;
    public double seed;
    public double profitEarn;

    public float scaleCloud = 2;
    public float scaleLoa = 2;
    public float scaleSun = 2;
    public float scaleExp = 1;
    public float scaleProfitGem = 1;
    public int xOfflineProfit = 1;

    /// <summary>
    /// Written by GameManager.WriteTimestamp as the text of DateTime.ToBinary and read back with
    /// ReadTimestamp, which turns text it cannot parse into DateTime.MinValue.
    /// </summary>
    public string timeClound = "";
    public string timeLoa = "";
    public string timeAir = "";
    public string timeRainBow = "";
    public string timeThungRac = "";
    public string timeDailybonus = "";
    public string timeHarvest = "";
    public string timeLastAds = "";
    public string timeShowSale = "";
    public string timeSpin = "";
    public string firstTime = "";

    public bool buyAllCommon;
    public bool buyAllUncommon;
    public bool buyAllvip;
    public bool buyGolden;
    public bool buyFullAds;
    public bool buyGoldMember;
    public bool buyVipMember;
    public bool buyMonthPack;
    public bool Buy3Pet;
    public bool Buy5Decoration;
    public bool SunRain100;
    public bool loa100;
    public bool x2Seed;
    public bool x5Offline;
    public int buyLuotQuay;
    public int indexLuotQuay = 1;

    public int countFreeBox;
    public int countGoldBox;
    public int countOpenBox;
    public int countReset;
    public int countStartTime;
    public int countMission;
    public int countClickSale;
    public int countIap;
    public int plant_unlock;
    public double timeOffline;
    public int timeOnline;

    public int indexOpenLastGround;
    public int indexDailyBonus;
    public int indexViewAds;
    public int indexSale;
    public string idProfitsSale = "";

    public int shareFB;
    public int likeFB;
    public int subYoutube;
    public int firstPush;

    public QuestTutorial questTutorial = new QuestTutorial();
    public List<DataZiggProduct> dataZiggProducts = new List<DataZiggProduct>();
    public List<ListDecoration> listDecoration = new List<ListDecoration>();
    public List<ListMission> listMission = new List<ListMission>();
    /// <summary>
    /// Empty arrays rather than null, so ControlPanelRank's loops build zero rows before any
    /// ranking is stored.
    /// </summary>
    public ListTopUser[] listTopUser = new ListTopUser[0];
    public ListTopIAP[] listTopIAP = new ListTopIAP[0];

    public DataConfig()
    {
        // Six mission slots, each starting on a different mission.
        for (int i = 0; i < 6; i++)
        {
            ListMission m = new ListMission();
            // baseMission is set to the slot's own index, so the six slots get 0 to 5.
            m.baseMission = i;
            listMission.Add(m);
        }
    }
}
