using System;
using UnityEngine;

/// <summary>
/// A trash bin of the farm. When full, emptying it pays secondsProfit seconds of the farm's
/// production; then it fills again in hoursEmpty hours.
/// </summary>
public class thungRac : MonoBehaviour
{
    public Animator anim;
    public float hoursEmpty = 4;
    public double secondsProfit = 1800;

    public void OnClick()
    {
        GameManager gm = GameManager.Instance;
        TimeSpan t = gm.timeCountThungRac;
        if (t.TotalSeconds > 0)
        {
            gm.uIControl.ShowNoti(gm.uIControl.likeSpr, "The bin is full again in " + t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00"), 0);
            return;
        }
        double x = 0;
        for (int i = 0; i < gm.productControl.Length; i++) x += gm.productControl[i].GetProfitPerSeconds();
        x *= secondsProfit;
        gm.ProfitTotal += x;
        gm.dataConfig.profitEarn += x;
        gm.Profit += x;
        gm.InitCoin(transform);
        anim.SetBool("corac", false);
        anim.Play("Idle ko rac");
        gm.timeCountThungRac = TimeSpan.FromHours(hoursEmpty);
        gm.dataConfig.timeThungRac = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(gm.timeCountThungRac));
        gm.uIControl.timeThungRactxt.gameObject.SetActive(true);
        gm.StopCoroutine("CountDownThungRac");
        gm.StartCoroutine("CountDownThungRac");
    }
}
