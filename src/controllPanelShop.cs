/*
 * Switches shop tabs and their toggle groups. openShop maps a shop index to one of four toggle
 * groups and records a mission for some indices. It then turns on the matching toggle and turns
 * off the other active ones. selectShop and selectTogle each show one entry of their array and
 * hide the rest, and selectTogle also limits the visible toggleMayBom entries of group 0 by the
 * player's level. Instance points at the last instance whose Awake ran.
 */
using UnityEngine;
using UnityEngine.UI;

public class controllPanelShop : MonoBehaviour
{
    public static controllPanelShop Instance;
    public GameObject[] panelShop;
    public GameObject[] panelToggle;
    public Toggle[] toggle;

    public Toggle[] toggleMayBom;

    private void Awake()
    {
        Instance = this;
    }

    public void openShop(int index)
    {
        // Indices 0, 1, 6 and 7 open group 0; 2 and 3 open group 1; 4 opens group 2; 5 and 8 to 11
        // open group 3. Indices 2, 5 and 8 to 11 also report CheckMission, and any other index
        // goes straight to the toggle loop.
        switch (index)
        {
            case 0:
                selectTogle(0);
                break;
            case 1:
                selectTogle(0);
                break;
            case 2:
                selectTogle(1);
                GameManager.Instance.CheckMission(9, 1);
                break;
            case 3:
                selectTogle(1);
                break;
            case 4:
                selectTogle(2);
                break;
            case 5:
                selectTogle(3);
                GameManager.Instance.CheckMission(13, 1);
                break;
            case 6:
                selectTogle(0);
                break;
            case 7:
                selectTogle(0);
                break;
            case 8:
                selectTogle(3);
                GameManager.Instance.CheckMission(15, 1);
                break;
            case 9:
                selectTogle(3);
                GameManager.Instance.CheckMission(12, 1);
                break;
            case 10:
                selectTogle(3);
                GameManager.Instance.CheckMission(14, 1);
                break;
            case 11:
                selectTogle(3);
                GameManager.Instance.CheckMission(7, 1);
                break;
        }

        // The loop runs over panelShop.Length but indexes toggle, so toggle needs at least that
        // many entries. Inactive toggles keep their state, and changing isOn can fire that
        // toggle's value-changed handler.
        for (var i = 0; i < panelShop.Length; i++)
            if (i == index)
                toggle[i].isOn = true;
            else if (toggle[i].gameObject.activeInHierarchy) toggle[i].isOn = false;
    }

    public void selectShop(int index)
    {
        // Exactly one panel stays active, and an index outside the array hides them all.
        for (var i = 0; i < panelShop.Length; i++)
            if (i == index)
                panelShop[i].SetActive(true);
            else
                panelShop[i].SetActive(false);
    }

    public void selectTogle(int index)
    {
        for (var i = 0; i < panelToggle.Length; i++)
            if (i == index)
                panelToggle[i].SetActive(true);
            else
                panelToggle[i].SetActive(false);

        // Only group 0 limits toggleMayBom by level. Below level 4 one is visible, at 4 to 6 two,
        // at 7 three and at 8 four; from level 9 no branch runs and the earlier visibility stays.
        if (index == 0)
        {
            if (GameManager.Instance.dataConfig.level < 4)
            {
                for (var i = 0; i < toggleMayBom.Length; i++)
                    if (i == 0)
                        toggleMayBom[i].gameObject.SetActive(true);
                    else
                        toggleMayBom[i].gameObject.SetActive(false);
            }
            else if (GameManager.Instance.dataConfig.level >= 4 && GameManager.Instance.dataConfig.level < 7)
            {
                for (var i = 0; i < toggleMayBom.Length; i++)
                    if (i < 2)
                        toggleMayBom[i].gameObject.SetActive(true);
                    else
                        toggleMayBom[i].gameObject.SetActive(false);
            }
            else if (GameManager.Instance.dataConfig.level >= 7 && GameManager.Instance.dataConfig.level < 8)
            {
                for (var i = 0; i < toggleMayBom.Length; i++)
                    if (i < 3)
                        toggleMayBom[i].gameObject.SetActive(true);
                    else
                        toggleMayBom[i].gameObject.SetActive(false);
            }
            else if (GameManager.Instance.dataConfig.level >= 8 && GameManager.Instance.dataConfig.level < 9)
            {
                for (var i = 0; i < toggleMayBom.Length; i++)
                    if (i < 4)
                        toggleMayBom[i].gameObject.SetActive(true);
                    else
                        toggleMayBom[i].gameObject.SetActive(false);
            }
        }
    }
}
