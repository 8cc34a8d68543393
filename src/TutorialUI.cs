using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial quest panel: the current quest (GameManager.basetutorial[indexQuest]) and its
/// progress; once done, Claim pays the coin reward, flies coins from imgCoin and moves to the
/// next quest; from quest 15 on (a finished tutorial, as GameManager.checkLevel has it) the panel
/// hides.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    public Text txtQuest, txtProgress, txtReward;
    public Image imgCoin;
    public GameObject btnClaim;

    public void Init()
    {
        GameManager gm = GameManager.Instance;
        int q = gm.dataConfig.questTutorial.indexQuest;
        if (q >= 15)
        {
            gameObject.SetActive(false);
            return;
        }
        txtQuest.text = gm.basetutorial[q].nameQuest;
        txtReward.text = gm.GetTextUnit(gm.basetutorial[q].reward);
        Refresh();
    }

    void Refresh()
    {
        GameManager gm = GameManager.Instance;
        DataConfig.QuestTutorial t = gm.dataConfig.questTutorial;
        double need = gm.basetutorial[t.indexQuest].value;
        txtProgress.text = gm.GetTextUnit(System.Math.Min(t.currentValue, need)) + "/" + gm.GetTextUnit(need);
        btnClaim.SetActive(t.currentValue >= need);
    }

    void Update()
    {
        Refresh();
    }

    public void Claim()
    {
        GameManager gm = GameManager.Instance;
        DataConfig.QuestTutorial t = gm.dataConfig.questTutorial;
        if (t.currentValue < gm.basetutorial[t.indexQuest].value) return;
        double reward = gm.basetutorial[t.indexQuest].reward;
        gm.Profit += reward;
        gm.ProfitTotal += reward;
        gm.audioControl.GoldReach(0);
        gm.StartCoroutine(gm.runInitCoin());
        gm.checkNextTutorial();
        Init();
    }
}
