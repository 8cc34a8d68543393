/*
 * Picks which scenery objects, scenery buttons and HUD controls are visible for the player's
 * level, and advances the stored tutorial step when it has never been set. checkLevel reads
 * dataConfig.level and dataConfig.questTutorial.indexQuest, switches objects held by bgInGame and
 * uIControl on and off, and decides whether the tutorialUI panel is shown and initialized. On
 * level 1, with an empty first ground slot, it chains guide-button callbacks so that unlocking,
 * planting and the swipe hint happen strictly one after another. changeText supplies the short
 * fade used between those tutorial lines. The remaining methods are small button entry points:
 * adding currency, loading saved data or starting a login, opening the policy page, showing the
 * offline panel and restoring purchases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to a GameManager that starts as null, so any reader has to allow for null
    /// until something assigns it.
    /// </summary>
    public static GameManager Instance = null;
    /// <summary>
    /// Declaration order gives these states the integer values 0 to 3, normal being 0 and high
    /// being 3, so any stored or cast value depends on this order.
    /// </summary>
    public enum StateGame
    {
        normal,
        upgrade,
        reset,
        high
    }
    /// <summary>
    /// As with StateGame, the members take the integer values 0, 1 and 2 in declaration order.
    /// </summary>
    public enum StateUpgrade
    {
        one,
        ten,
        max
    }

    /// <summary>
    /// Sets which scenery, scenery buttons and HUD elements are visible for the current level, and
    /// seeds the tutorial quest index on first entry. Each case sets every element itself rather
    /// than building on the previous level, so a case can be edited alone. A level of 0 or below
    /// matches no case and changes nothing.
    /// </summary>
    public void checkLevel()
    {
        // Levels 1 to 10 each get their own hand-set layout. Every level above 10 falls to the
        // else branch, which shows every element the same way whatever the number.
        if (dataConfig.level <= 10)
        {
            switch (dataConfig.level)
            {
                // Level 1 shows only bg_hangrao and bg_den, no scenery buttons, and on the HUD
                // only the gem and profit-per-second displays.
                case 1:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(false);
                    bgInGame.bg_ban.SetActive(false);
                    bgInGame.bg_tivi.SetActive(false);
                    bgInGame.bg_sofa.SetActive(false);
                    bgInGame.bg_thungrac.SetActive(false);
                    bgInGame.bg_chuongcho.SetActive(false);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(false);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(false);
                    bgInGame.btn_tivi.SetActive(false);
                    bgInGame.btn_ghe.SetActive(false);
                    bgInGame.btn_ban.SetActive(false);
                    bgInGame.btn_car.SetActive(false);
                    bgInGame.btn_chuongcho.SetActive(false);
                    bgInGame.btn_hangrao.SetActive(false);
                    bgInGame.btn_tuong.SetActive(false);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(false);
                    uIControl.btnUpgrade.SetActive(false);
                    uIControl.btnBox.SetActive(false);
                    uIControl.btndailyBonus.SetActive(false);
                    uIControl.btnRank.SetActive(false);
                    uIControl.btnShopItem.SetActive(false);
                    // A value of -1 means the tutorial step was never set, and each level seeds
                    // its own starting step. A first entry at level 1 gives 0, level 2 gives 2,
                    // level 3 gives 4, level 4 gives 6, level 5 gives 8, level 6 gives 11, levels
                    // 7 to 10 give 14, and above 10 gives 15. A step that is already set is never
                    // moved back by these checks.
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 0;
                    // The guided first planting runs only when the step is 0 and the first entry
                    // of listGroundData has no product yet. A player who already planted there
                    // goes straight to the regular tutorial panel in the else branch.
                    if (dataConfig.questTutorial.indexQuest == 0 && listGroundData.data[0].idProduct == string.Empty)
                    {
                        uIControl.animNVTut.Play("in2", 0, 0);
                        uIControl.txtNvTut.text = "Hi Boss, my name is Lora, let's me show you how to build your Bud Farm.";
                        // Each buttonTur.Init call points the guide button at a transform and
                        // passes the action for its click. The next step is only set up inside
                        // that callback, so the steps cannot run out of order: unlock ground 0,
                        // then pick the first product, then show the swipe hint.
                        uIControl.buttonTur.Init(positionGround[0], () =>
                        {
                            productControl[0].OnClickLock();
                            // The coroutine is started before the new text is assigned. Its first
                            // frame makes the text transparent at once, so the line swaps while
                            // hidden and reappears 0.5 s later.
                            StartCoroutine(changeText(uIControl.txtNvTut));
                            uIControl.txtNvTut.text = "Let's plant your first crop, California Kush!";
                            uIControl.buttonTur.Init(choseProductControl.itemChoseProducts[0].imgBg.gameObject.transform, () =>
                            {
                                choseProductControl.itemChoseProducts[0].ClickMe();
                                StartCoroutine(changeText(uIControl.txtNvTut));
                                uIControl.txtNvTut.text = "The plant will make money for you, all you have to do is swipe";
                                audioControl.misionSource.Play();
                                uIControl.handMoveObj.SetActive(true);
                                // The hand sprite is placed on the same ground transform the guide
                                // button first pointed at.
                                uIControl.handMoveObj.transform.position = positionGround[0].position;
                                // Invoke finds these methods by their string names, so renaming
                                // hidehandMoveObj or out2Animtut breaks the call without a compile
                                // error. With these delays the animation exit fires at 3 s and the
                                // hand hides at 4 s.
                                Invoke("hidehandMoveObj", 4f);
                                Invoke("out2Animtut", 3f);
                                // In this path the tutorial panel is only shown and initialized at
                                // the end of the guided chain, after the product has been picked.
                                tutorialUI.gameObject.SetActive(true);
                                if (tutorialUI.gameObject.activeInHierarchy == false)
                                {
                                    tutorialUI.gameObject.SetActive(true);
                                }
                                tutorialUI.Init();
                            });
                        });
                    }
                    else
                    {
                        // Without the guided chain, the tutorial panel is shown and initialized as
                        // soon as the level is checked.
                        if (tutorialUI.gameObject.activeInHierarchy == false)
                        {
                            tutorialUI.gameObject.SetActive(true);
                        }
                        tutorialUI.Init();
                    }
                    break;
                // Level 2 uses the same scenery and buttons as level 1 and adds only the upgrade
                // button to the HUD.
                case 2:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(false);
                    bgInGame.bg_ban.SetActive(false);
                    bgInGame.bg_tivi.SetActive(false);
                    bgInGame.bg_sofa.SetActive(false);
                    bgInGame.bg_thungrac.SetActive(false);
                    bgInGame.bg_chuongcho.SetActive(false);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(false);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(false);
                    bgInGame.btn_tivi.SetActive(false);
                    bgInGame.btn_ghe.SetActive(false);
                    bgInGame.btn_ban.SetActive(false);
                    bgInGame.btn_car.SetActive(false);
                    bgInGame.btn_chuongcho.SetActive(false);
                    bgInGame.btn_hangrao.SetActive(false);
                    bgInGame.btn_tuong.SetActive(false);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(false);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(false);
                    uIControl.btndailyBonus.SetActive(false);
                    uIControl.btnRank.SetActive(false);
                    uIControl.btnShopItem.SetActive(false);
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 2;

                    // activeInHierarchy also depends on the parent objects, so this test reads
                    // false while any parent is inactive, and not only when the panel itself is
                    // switched off.
                    if (tutorialUI.gameObject.activeInHierarchy == false)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }
                    tutorialUI.Init();
                    break;
                // Level 3 adds bg_maybom together with its button btn_MayBom.
                case 3:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(false);
                    bgInGame.bg_tivi.SetActive(false);
                    bgInGame.bg_sofa.SetActive(false);
                    bgInGame.bg_thungrac.SetActive(false);
                    bgInGame.bg_chuongcho.SetActive(false);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(false);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(false);
                    bgInGame.btn_ghe.SetActive(false);
                    bgInGame.btn_ban.SetActive(false);
                    bgInGame.btn_car.SetActive(false);
                    bgInGame.btn_chuongcho.SetActive(false);
                    bgInGame.btn_hangrao.SetActive(false);
                    bgInGame.btn_tuong.SetActive(false);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(false);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(false);
                    uIControl.btndailyBonus.SetActive(false);
                    uIControl.btnRank.SetActive(false);
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 4;
                    // Here the shop button follows the tutorial step instead of the level. A
                    // freshly seeded step of 4 keeps it hidden, and a step of 5 or more shows it.
                    if (dataConfig.questTutorial.indexQuest < 5)
                    {
                        uIControl.btnShopItem.SetActive(false);
                    }
                    else
                    {
                        uIControl.btnShopItem.SetActive((true));
                    }
                    if (tutorialUI.gameObject.activeInHierarchy == false)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }
                    tutorialUI.Init();
                    break;
                // Level 4 adds bg_ban, bg_tivi and bg_sofa, plus btn_tivi, btn_ghe and btn_ban,
                // and shows the shop button regardless of the tutorial step.
                case 4:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(true);
                    bgInGame.bg_tivi.SetActive(true);
                    bgInGame.bg_sofa.SetActive(true);
                    bgInGame.bg_thungrac.SetActive(false);
                    bgInGame.bg_chuongcho.SetActive(false);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(false);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(false);
                    bgInGame.btn_chuongcho.SetActive(false);
                    bgInGame.btn_hangrao.SetActive(false);
                    bgInGame.btn_tuong.SetActive(false);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(false);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(false);
                    uIControl.btndailyBonus.SetActive(false);
                    uIControl.btnRank.SetActive(false);
                    uIControl.btnShopItem.SetActive((true));
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 6;
                    if (tutorialUI.gameObject.activeInHierarchy == false)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }
                    tutorialUI.Init();
                    break;
                // Level 5 differs from level 4 only by showing bg_thungrac.
                case 5:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(true);
                    bgInGame.bg_tivi.SetActive(true);
                    bgInGame.bg_sofa.SetActive(true);
                    bgInGame.bg_thungrac.SetActive(true);
                    bgInGame.bg_chuongcho.SetActive(false);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(false);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(false);
                    bgInGame.btn_chuongcho.SetActive(false);
                    bgInGame.btn_hangrao.SetActive(false);
                    bgInGame.btn_tuong.SetActive(false);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(false);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(false);
                    uIControl.btndailyBonus.SetActive(false);
                    uIControl.btnRank.SetActive(false);
                    uIControl.btnShopItem.SetActive((true));
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 8;
                    if (tutorialUI.gameObject.activeInHierarchy == false)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }
                    tutorialUI.Init();
                    break;
                // Level 6 adds bg_chuongcho, turns on btn_car, btn_chuongcho, btn_hangrao and
                // btn_tuong, and shows the seed display on the HUD.
                case 6:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(true);
                    bgInGame.bg_tivi.SetActive(true);
                    bgInGame.bg_sofa.SetActive(true);
                    bgInGame.bg_thungrac.SetActive(true);
                    bgInGame.bg_chuongcho.SetActive(true);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(false);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(true);
                    bgInGame.btn_chuongcho.SetActive(true);
                    bgInGame.btn_hangrao.SetActive(true);
                    bgInGame.btn_tuong.SetActive(true);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(true);
                    bgInGame.btn_chuongcho.SetActive(true);
                    bgInGame.btn_hangrao.SetActive(true);
                    bgInGame.btn_tuong.SetActive(true);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(true);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(false);
                    uIControl.btndailyBonus.SetActive(false);
                    uIControl.btnRank.SetActive(false);
                    uIControl.btnShopItem.SetActive((true));
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 11;
                    if (tutorialUI.gameObject.activeInHierarchy == false)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }
                    tutorialUI.Init();
                    break;
                // Level 7 adds bg_dieuhoa and shows the box and daily bonus buttons.
                case 7:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(true);
                    bgInGame.bg_tivi.SetActive(true);
                    bgInGame.bg_sofa.SetActive(true);
                    bgInGame.bg_thungrac.SetActive(true);
                    bgInGame.bg_chuongcho.SetActive(true);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(true);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(true);
                    bgInGame.btn_chuongcho.SetActive(true);
                    bgInGame.btn_hangrao.SetActive(true);
                    bgInGame.btn_tuong.SetActive(true);
                    bgInGame.btn_den.SetActive(false);
                    bgInGame.btn_dieuhoa.SetActive(false);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(true);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(true);
                    uIControl.btndailyBonus.SetActive(true);
                    uIControl.btnRank.SetActive(false);
                    uIControl.btnShopItem.SetActive((true));
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 14;
                    // From level 7 on, the panel is touched only while the step is 14 or less. A
                    // fresh seed of 14 still shows the panel and runs Init once. A step of 15 or
                    // more leaves the panel exactly as it was, neither shown nor hidden here.
                    if (tutorialUI.gameObject.activeInHierarchy == false && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }

                    // Init runs only if the panel really ended up active, so a panel under an
                    // inactive parent is not initialized.
                    if (tutorialUI.gameObject.activeInHierarchy == true && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.Init();
                    }
                    break;
                // Level 8 keeps the level 7 scenery and turns on btn_den and btn_dieuhoa.
                case 8:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(true);
                    bgInGame.bg_tivi.SetActive(true);
                    bgInGame.bg_sofa.SetActive(true);
                    bgInGame.bg_thungrac.SetActive(true);
                    bgInGame.bg_chuongcho.SetActive(true);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(true);
                    bgInGame.bg_MayXeng.SetActive(false);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(true);
                    bgInGame.btn_chuongcho.SetActive(true);
                    bgInGame.btn_hangrao.SetActive(true);
                    bgInGame.btn_tuong.SetActive(true);
                    bgInGame.btn_den.SetActive(true);
                    bgInGame.btn_dieuhoa.SetActive(true);
                    bgInGame.btn_mayxeng.SetActive(false);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(true);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(true);
                    uIControl.btndailyBonus.SetActive(true);
                    uIControl.btnShopItem.SetActive((true));
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 14;
                    if (tutorialUI.gameObject.activeInHierarchy == false && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }
                    if (tutorialUI.gameObject.activeInHierarchy == true && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.Init();
                    }
                    break;
                // Level 9 adds bg_MayXeng and btn_mayxeng. Its scenery and HUD settings match
                // level 10 and the above-10 branch, and only the tutorial handling differs between
                // them.
                case 9:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(true);
                    bgInGame.bg_tivi.SetActive(true);
                    bgInGame.bg_sofa.SetActive(true);
                    bgInGame.bg_thungrac.SetActive(true);
                    bgInGame.bg_chuongcho.SetActive(true);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(true);
                    bgInGame.bg_MayXeng.SetActive(true);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(true);
                    bgInGame.btn_chuongcho.SetActive(true);
                    bgInGame.btn_hangrao.SetActive(true);
                    bgInGame.btn_tuong.SetActive(true);
                    bgInGame.btn_den.SetActive(true);
                    bgInGame.btn_dieuhoa.SetActive(true);
                    bgInGame.btn_mayxeng.SetActive(true);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(true);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(true);
                    uIControl.btndailyBonus.SetActive(true);
                    uIControl.btnShopItem.SetActive((true));
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 14;
                    if (tutorialUI.gameObject.activeInHierarchy == false && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }

                    if (tutorialUI.gameObject.activeInHierarchy == true && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.Init();
                    }
                    break;
                case 10:
                    bgInGame.bg_hangrao.SetActive(true);
                    bgInGame.bg_maybom.SetActive(true);
                    bgInGame.bg_ban.SetActive(true);
                    bgInGame.bg_tivi.SetActive(true);
                    bgInGame.bg_sofa.SetActive(true);
                    bgInGame.bg_thungrac.SetActive(true);
                    bgInGame.bg_chuongcho.SetActive(true);
                    bgInGame.bg_den.SetActive(true);
                    bgInGame.bg_dieuhoa.SetActive(true);
                    bgInGame.bg_MayXeng.SetActive(true);

                    bgInGame.btn_MayBom.SetActive(true);
                    bgInGame.btn_tivi.SetActive(true);
                    bgInGame.btn_ghe.SetActive(true);
                    bgInGame.btn_ban.SetActive(true);
                    bgInGame.btn_car.SetActive(true);
                    bgInGame.btn_chuongcho.SetActive(true);
                    bgInGame.btn_hangrao.SetActive(true);
                    bgInGame.btn_tuong.SetActive(true);
                    bgInGame.btn_den.SetActive(true);
                    bgInGame.btn_dieuhoa.SetActive(true);
                    bgInGame.btn_mayxeng.SetActive(true);

                    uIControl.uiGem.SetActive(true);
                    uIControl.uiProfitPerSecond.SetActive(true);
                    uIControl.uiSeed.SetActive(true);
                    uIControl.btnUpgrade.SetActive(true);
                    uIControl.btnBox.SetActive(true);
                    uIControl.btndailyBonus.SetActive(true);
                    uIControl.btnShopItem.SetActive((true));
                    if (dataConfig.questTutorial.indexQuest == -1)
                        dataConfig.questTutorial.indexQuest = 14;
                    if (tutorialUI.gameObject.activeInHierarchy == false && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.gameObject.SetActive(true);
                    }
                    if (tutorialUI.gameObject.activeInHierarchy == true && dataConfig.questTutorial.indexQuest <= 14)
                    {
                        tutorialUI.Init();
                    }
                    break;



            }
        }
        else
        {
            // The seed of 15 meets the test below at once, so a first entry above level 10 hides
            // the tutorial. A step carried over below 15, for example 12, shows the panel and runs
            // Init only if the panel was inactive. If it is already active, it is left running
            // without a new Init.
            if (dataConfig.questTutorial.indexQuest == -1)
                dataConfig.questTutorial.indexQuest = 15;
            if (dataConfig.questTutorial.indexQuest >= 15)
            {
                tutorialUI.gameObject.SetActive(false);
            }
            else if (tutorialUI.gameObject.activeInHierarchy == false)
            {
                tutorialUI.gameObject.SetActive(true);
                tutorialUI.Init();
            }
            // Above level 10, every scenery object, every scenery button and every HUD control set
            // here is shown.
            bgInGame.bg_hangrao.SetActive(true);
            bgInGame.bg_maybom.SetActive(true);
            bgInGame.bg_ban.SetActive(true);
            bgInGame.bg_tivi.SetActive(true);
            bgInGame.bg_sofa.SetActive(true);
            bgInGame.bg_thungrac.SetActive(true);
            bgInGame.bg_chuongcho.SetActive(true);
            bgInGame.bg_den.SetActive(true);
            bgInGame.bg_dieuhoa.SetActive(true);
            bgInGame.bg_MayXeng.SetActive(true);

            bgInGame.btn_MayBom.SetActive(true);
            bgInGame.btn_tivi.SetActive(true);
            bgInGame.btn_ghe.SetActive(true);
            bgInGame.btn_ban.SetActive(true);
            bgInGame.btn_car.SetActive(true);
            bgInGame.btn_chuongcho.SetActive(true);
            bgInGame.btn_hangrao.SetActive(true);
            bgInGame.btn_tuong.SetActive(true);
            bgInGame.btn_den.SetActive(true);
            bgInGame.btn_dieuhoa.SetActive(true);
            bgInGame.btn_mayxeng.SetActive(true);

            uIControl.uiGem.SetActive(true);
            uIControl.uiProfitPerSecond.SetActive(true);
            uIControl.uiSeed.SetActive(true);
            uIControl.btnUpgrade.SetActive(true);
            uIControl.btnBox.SetActive(true);
            uIControl.btndailyBonus.SetActive(true);
            uIControl.btnShopItem.SetActive(true);
        }
    }

    /// <summary>
    /// Used as a fade between tutorial lines and has to be started with StartCoroutine, since
    /// calling it directly only creates the iterator. It hides the text by setting alpha to 0,
    /// waits 0.5 s of scaled time, then sets alpha to 255.
    /// </summary>
    public IEnumerator changeText(Text txt)
    {
        // Both assignments set the color to white, so any other color on txt is replaced and only
        // the alpha changes between the two states.
        txt.color = new Color32(255, 255, 255, 0);
        yield return new WaitForSeconds(0.5f);
        txt.color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Adds 1e22 to Profit and 10000 to Gem in a single call. This method applies no check or cap
    /// to either value.
    /// </summary>
    public void ClickCheat()
    {
        Profit += 1e22;
        Gem += 10000;
    }

    /// <summary>
    /// Chooses between loading from save and starting a login, based on a flag stored in
    /// PlayerPrefs.
    /// </summary>
    public void loadData()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a device that never stored loginFB
        // takes the login branch.
        if (PlayerPrefs.GetInt("loginFB") == 1)
        {
            // The current data is fetched before LoadBt runs, keeping the order of these two
            // SaveGame calls.
            SaveGame.Instance.GetDataCurrent();
            SaveGame.Instance.LoadBt();
        }
        else
        {
            // The FbLoginSync flag is set before FbLogin is called, so it is already in place when
            // the login starts.
            Fbcontrol.Instance.FbLoginSync = true;
            Fbcontrol.Instance.FbLogin();
        }
    }

    /// <summary>
    /// Declaration order fixes each member's integer value, with K as 0 and ZZ as 81 across the 82
    /// members. Inserting or reordering a member shifts every value after it.
    /// </summary>
    private enum UnitString
    {
        K,
        M,
        B,
        T,
        aa,
        bb,
        cc,
        dd,
        ee,
        ff,
        gg,
        hh,
        ii,
        jj,
        kk,
        ll,
        mm,
        nn,
        oo,
        pp,
        qq,
        rr,
        ss,
        tt,
        uu,
        vv,
        ww,
        xx,
        yy,
        zz,
        Aa,
        Ab,
        Ac,
        Ad,
        Ae,
        Af,
        Ag,
        Ah,
        Ai,
        Aj,
        Ak,
        Al,
        Am,
        An,
        Ao,
        Ap,
        Aq,
        Ar,
        As,
        At,
        Au,
        Av,
        Aw,
        Ax,
        Ay,
        Az,
        AA,
        BB,
        CC,
        DD,
        EE,
        FF,
        GG,
        HH,
        II,
        JJ,
        KK,
        LL,
        MM,
        NN,
        OO,
        PP,
        QQ,
        RR,
        SS,
        TT,
        UU,
        VV,
        WW,
        XX,
        YY,
        ZZ,
    }

    /// <summary>
    /// Passes a fixed address to Application.OpenURL, which hands it to the platform to open
    /// outside the game.
    /// </summary>
    public void policy()
    {
        Application.OpenURL("https://policy.example/privacy");
    }
    /// <summary>
    /// Only activates the getOffline object and leaves the rest of the panel's setup to that
    /// object.
    /// </summary>
    public void showOffLine()
    {
        getOffline.gameObject.SetActive(true);
    }

    /// <summary>
    /// Forwards the request to IapControl.Instance.RestorePurchases and adds no handling of its
    /// own.
    /// </summary>
    public void restore()
    {
        IapControl.Instance.RestorePurchases();
    }
}
