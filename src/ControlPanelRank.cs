/*
 * Drives the leaderboard panel: networkLoading and networkError swap the loading and error
 * overlays, and LoadingDone hides the loader and rebuilds both lists from the rankings held in
 * GameManager's save data. Each rebuild destroys the old rows and clones itemRank once per entry,
 * numbering from 1. The level list also looks for the signed-in Facebook user to show their own
 * rank. Awake publishes the instance so other code can reach it through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlPanelRank : MonoBehaviour
{
    public static ControlPanelRank Instance;
    // objError: no connection; objLoading: waiting for the lists; objTopUser/objTopIAP: the two tabs.
    public GameObject objError, objLoading, objTopUser, objTopIAP;
    // A row: its first three children hold the Texts for rank, name and value.
    public GameObject itemRank;
    public Transform contentTopUser, contentTopIAP;
    public Text txtMyRank;

    private void Awake()
    {
        Instance = this;
    }

    public void networkError()
    {
        objLoading.SetActive(false);
        objError.SetActive(true);
    }

    public void networkLoading()
    {
        objError.SetActive(false);
        objLoading.SetActive(true);
    }

    public void LoadingDone()
    {
        objLoading.SetActive(false);
        FillTopUser();
        FillTopIAP();
    }

    // The tab buttons: 0 the players by level, 1 by dollars spent (that list may arrive after LoadingDone).
    public void ShowTab(int index)
    {
        objTopUser.SetActive(index == 0);
        objTopIAP.SetActive(index == 1);
        if (index == 1)
            FillTopIAP();
    }

    public void Close()
    {
        GameManager.Instance.audioControl.OpenButtonBack();
        GameManager.Instance.panelRank.SetActive(false);
    }

    private void FillTopUser()
    {
        ListTopUser[] list = GameManager.Instance.dataConfig.listTopUser;
        Clear(contentTopUser);
        // Stays "-" when the player's id is not in the list, including when the list is empty.
        txtMyRank.text = "-";
        for (int i = 0; i < list.Length; i++)
        {
            AddRow(contentTopUser, i + 1, list[i].user_name, "Lv " + list[i].level);
            // If the id appears more than once, the last match's rank is kept.
            if (list[i].facebook_id == Fbcontrol.Instance.UserId)
                txtMyRank.text = (i + 1).ToString();
        }
    }

    private void FillTopIAP()
    {
        ListTopIAP[] list = GameManager.Instance.dataConfig.listTopIAP;
        Clear(contentTopIAP);
        for (int i = 0; i < list.Length; i++)
            AddRow(contentTopIAP, i + 1, list[i].user_name, "$" + list[i].dollar);
    }

    private void Clear(Transform content)
    {
        for (int i = content.childCount - 1; i >= 0; i--)
            Destroy(content.GetChild(i).gameObject);
    }

    private void AddRow(Transform content, int rank, string name, string value)
    {
        GameObject row = Instantiate(itemRank, content);
        // Each copy is switched on, so rows show even when the itemRank template itself is
        // inactive.
        row.SetActive(true);
        row.transform.GetChild(0).GetComponent<Text>().text = rank.ToString();
        row.transform.GetChild(1).GetComponent<Text>().text = name;
        row.transform.GetChild(2).GetComponent<Text>().text = value;
    }
}
