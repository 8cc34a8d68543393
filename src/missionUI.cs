using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One daily mission row (slot index of dataConfig.listMission): the mission and its progress
/// with claim and reroll buttons, the wait until a claimed slot gets a new mission, or a lock.
/// </summary>
public class missionUI : MonoBehaviour
{
    public Text txtName, txtProgress, txtReward, txtTime;
    public Image imgFill;
    public GameObject btnClaim, btnReset, lockObj;
    int index;

    public void Init(int i)
    {
        index = i;
        GameManager gm = GameManager.Instance;
        ListMission m = gm.dataConfig.listMission[i];
        // A claimed slot whose wait is over gets a new mission; CreateMission calls Init again.
        if (m.baseMission == 100 && Left(m).TotalSeconds <= 0)
        {
            gm.CreateMission(i);
            return;
        }
        bool active = m.baseMission < 100;
        lockObj.SetActive(m.baseMission > 100);
        txtTime.gameObject.SetActive(m.baseMission == 100);
        txtName.gameObject.SetActive(active);
        txtProgress.gameObject.SetActive(active);
        txtReward.gameObject.SetActive(active);
        imgFill.gameObject.SetActive(active);
        btnClaim.SetActive(false);
        btnReset.SetActive(false);
        if (active)
        {
            BaseMission b = gm.baseMission[m.baseMission];
            // Slots 0-1 pay 1x, 2-3 pay 2x, 4-5 pay 3x, as ClaimMission does.
            int x = i / 2 + 1;
            bool done = m.currentValue >= b.Count;
            txtName.text = b.nameMission;
            txtProgress.text = gm.GetTextUnit(Math.Min(m.currentValue, b.Count)) + "/" + gm.GetTextUnit(b.Count);
            imgFill.fillAmount = (float)(Math.Min(m.currentValue, b.Count) / b.Count);
            txtReward.text = "+" + b.exp * x + " Exp  +" + b.gem * x + " Cash";
            btnClaim.SetActive(done);
            btnReset.SetActive(!done);
        }
        else if (m.baseMission == 100)
        {
            ShowTime(m);
        }
    }

    static TimeSpan Left(ListMission m)
    {
        return GameManager.ReadTimestamp(m.timeReset) - UnbiasedTime.Instance.Now();
    }

    void ShowTime(ListMission m)
    {
        TimeSpan t = Left(m);
        txtTime.text = "New mission in " + ((int)t.TotalHours).ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
    }

    void Update()
    {
        ListMission m = GameManager.Instance.dataConfig.listMission[index];
        if (m.baseMission != 100) return;
        if (Left(m).TotalSeconds <= 0) Init(index);
        else ShowTime(m);
    }

    public void Claim()
    {
        GameManager.Instance.ClaimMission(index);
    }

    public void ResetMission()
    {
        GameManager.Instance.ResetMission(index);
    }
}
