/*
 * Plays a level-up popup. On enable it reads the level, plays the text animation and then the ring
 * animation, and when the ring finishes it shows a reward picked by level, adds 15 to Gem and
 * CashEarn, and reveals the close button. closePopUp starts the cash effect from the shown image,
 * calls levelUp and disables the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class FarmLevelUp : MonoBehaviour
{
    public SkeletonGraphic animTextLevelUp;
    public SkeletonGraphic animVongSang;
    public Image imgNewItem;
    public Text txtNewItem;
    public Sprite[] sprNewItem; 
    public string[] strNewItem;
    public GameObject imgCash;
    public GameObject btnClose;
    
    bool open;
    int level;

    void OnEnable()
    {
        // Read once per showing, so the reward choice and closePopUp both use this same level.
        level = GameManager.Instance.dataConfig.level;        
        open = false;
        if( animVongSang.gameObject.activeInHierarchy)
        {
            animVongSang.gameObject.SetActive(false);
            imgCash.SetActive(false);
            imgNewItem.gameObject.SetActive(false);
        }

        animTextLevelUp.Initialize(true);
        animTextLevelUp.AnimationState.SetAnimation(0, "Appear", false);
        // Complete also fires on each loop of Idle; the open check stops the ring sequence from
        // restarting once the reward is shown.
        animTextLevelUp.AnimationState.Complete += delegate (TrackEntry a)
        {
            if(!open)
            {
                animTextLevelUp.AnimationState.SetAnimation(0, "Idle", true);
                animVongSang.gameObject.SetActive(true);
                animVongSang.Initialize(true);
                animVongSang.AnimationState.SetAnimation(0, "Level Up 2", false);
                animVongSang.AnimationState.Complete += delegate (TrackEntry b)
                {
                    open = true;
                    // For example, level 3 uses index 1 and shows cash, while level 7 or any level
                    // from 10 up uses index 5 and hides cash.
                    if(level < 10 && level != 7)
                    {    
                        imgCash.SetActive(true);
                        imgNewItem.sprite = sprNewItem[level -2];
                        txtNewItem.text = strNewItem[level-2];
                        imgNewItem.gameObject.SetActive(true);
                        imgNewItem.color = new Color32(255,255,255,255);
                    }else
                    {
                        imgCash.SetActive(false);
                        imgNewItem.sprite = sprNewItem[5];
                        txtNewItem.text = strNewItem[5];
                        imgNewItem.gameObject.SetActive(true);
                        imgNewItem.color = new Color32(255,255,255,255);
                    }

                    // Granted when the ring animation completes.
                    GameManager.Instance.Gem+=15;
                    GameManager.Instance.CashEarn+=15;
                    btnClose.SetActive(true);
                };
            }
        };  
    }

    public void closePopUp()
    {
        // Uses the same test as the reward branch, so the cash effect starts from the image that
        // was shown.
        if(level < 10 && level != 7)
            GameManager.Instance.runInitCashLevelUp(imgCash.transform);
         else
            GameManager.Instance.runInitCashLevelUp(imgNewItem.transform);
        
        // Alpha 0 keeps the item hidden until the next reward sets it opaque.
        imgNewItem.color = new Color32(255,255,255,0);
        btnClose.SetActive(false);
        GameManager.Instance.levelUp();
        gameObject.SetActive(false);
    }
}
