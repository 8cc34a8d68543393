/*
 * Runs a lucky-spin wheel panel whose spin count, buy count and spin timestamp live in
 * GameManager's dataConfig. Pressing spin (quay) either spends a spin or opens a gem purchase.
 * When it spends one, showQua picks the reward slot and target angle before the wheel moves, and
 * Update turns the wheel fast, slows it to a fixed speed, stops it at the target and eases it in
 * before showing the reward panel. Closing that panel calls Claim, which pays the reward and sends
 * flying icons toward the matching counter. checkLuotQuay grants one spin per calendar day, and a
 * rewarded ad adds a spin and starts a two-hour countdown driven by CountDownSpin.
 */
using System;

using System.Collections;

using UnityEngine;

using UnityEngine.UI;



public class WheelRoda : MonoBehaviour

{
    /// <summary>
    /// Set in Awake to the instance that most recently awoke.
    /// </summary>
    public static WheelRoda Instance;
    /// <summary>
    /// Source of each slot's icon sprite and count text, shown in the reward panel and used for the
    /// flying icons; showQua describes the indexing.
    /// </summary>
    public ItemController itemController;
    public GameObject PanelSpin;
    public GameObject panelReward;
    public GameObject spin;
    /// <summary>
    /// Hidden by showQua so a second roll can't start mid-spin; checkLuotQuay shows it again.
    /// </summary>
    public GameObject btnQuay;

    /// <summary>
    /// Hidden during a spin and while the buy popup is open; Claim and xBuy show it again.
    /// </summary>
    public GameObject ParQuay;

    public GameObject objFly;
    public GameObject ObjFreeIn;

    public GameObject ObjViewAds;
    public GameObject popupBuy;

    /// <summary>
    /// Slot chosen by showQua when spin is pressed, read later by Claim when the reward panel
    /// closes.
    /// </summary>
    int indexSoQuayvao;

    public Text txtCoin;
    public Text txtSeed;
    public Text txtCash;

    public Text txtLuotQuay;
    public Text txtCashSpin;
    public Text txtTime;
    public Text txtReward;
    public Image iconReward;

    /// <summary>
    /// Degrees turned per frame, not per second: -15 at spin start, then eased to exactly -5.
    /// </summary>
    float speed;

    /// <summary>
    /// Target z rotation in degrees, inside the chosen slot's 20-degree sector.
    /// </summary>
    float angle;
    bool startSpin;
    /// <summary>
    /// startSpin means the wheel is still being turned by speed; quaySpin means the result is still
    /// pending and stays true through the settle phase until the reward panel opens.
    /// </summary>
    bool quaySpin;

    /// <summary>
    /// Maximum seconds the settle phase may last: 6 for the first spin, and 4 after each reset in
    /// Update.
    /// </summary>
    float timeAutoClaim = 6;

    /// <summary>
    /// Time left before the ad button appears, shown as HH:MM:SS in txtTime.
    /// </summary>
    TimeSpan timeCountDown;
    TimeSpan oneSeconds = new TimeSpan(0, 0, 1);

    void Awake()
    {
        Instance = this;
    }

    

    /// <summary>
    /// Every enable logs the visit. The first one ever stores the current time as the spin time, so
    /// that a later day gets its free spin; a stored time is kept for Start's cooldown.
    /// </summary>
    private void OnEnable()
    {
        GameManager.Instance.LogEventSpin();
        if (GameManager.Instance.dataConfig.timeSpin == string.Empty)
            GameManager.Instance.dataConfig.timeSpin = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now());
    }

    void Start()
    {
        startSpin = false;
        quaySpin = false;
        txtCoin.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Profit);

        txtCash.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Gem);
        txtSeed.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Seed);
        txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();
        // Runs before the countdown check. If it grants a new day's spin it stores now as the spin
        // time, so the remaining time below comes out near zero and no countdown starts.
        checkLuotQuay();
        ParQuay.SetActive(true);
        if (GameManager.Instance.dataConfig.timeSpin != string.Empty)
        {
            // Positive only when the stored time is in the future, as ExtraTimeAds stores now plus
            // two hours; e.g. stored 12:00 and now 11:30 gives 00:30:00.
            TimeSpan remaining = GameManager.ReadTimestamp(GameManager.Instance.dataConfig.timeSpin).Subtract(UnbiasedTime.Instance.Now());
            if(remaining.TotalSeconds>1)
            {
                timeCountDown = remaining;
                txtTime.text = timeCountDown.Hours.ToString("00") + ":" + timeCountDown.Minutes.ToString("00") + ":" + timeCountDown.Seconds.ToString("00");

                // Started by name so that StopCoroutine("CountDownSpin") can stop it.
                StartCoroutine("CountDownSpin");
            }
            else
            {
                timeCountDown = TimeSpan.Zero;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (startSpin)
        {
            // speed is not scaled by deltaTime, so the turning rate depends on frame rate.
            spin.transform.Rotate(0, 0, speed);
            // A new coroutine starts every frame. Each fires 3 s later and moves speed by one
            // deltaTime, so from 3 s in, speed climbs by about one unit per second and reaches -5
            // roughly ten seconds later.
            StartCoroutine(changeSpeed());
            Sound(speed);
        }
        // The exact float compare holds because MoveTowards returns the target exactly once within
        // reach. This block keeps running after the stop, and quaySpin gates the settle.
        if (speed == -5)
        {
            // eulerAngles.z is reported in 0..360, and angle lies in the same range.
            if (spin.transform.eulerAngles.z >= angle)
            {
                // A negative speed makes z fall and wrap from 0 to 360, so this is true at once if
                // the wheel is above angle, and otherwise only after the wrap; e.g. angle 61 and z
                // 30 keep it turning past 0 to about 355.
                startSpin = false;

                if (quaySpin)
                {
                    // Lerp by smoothDeltaTime may never reach angle exactly, so timeAutoClaim ends
                    // the settle phase.
                    spin.transform.eulerAngles = Vector3.Lerp(spin.transform.eulerAngles, new Vector3(0, 0, angle), Time.smoothDeltaTime);
                    timeAutoClaim -= Time.deltaTime;

                    if (Mathf.Approximately(spin.transform.eulerAngles.z, angle) || timeAutoClaim <= 0)
                    {
                        quaySpin = false;
                        panelReward.SetActive(true);
                        // Shows btnQuay again after showQua hid it.
                        checkLuotQuay();
                        timeAutoClaim = 4;
                    }
                    // Pitch follows the remaining gap: z 250 and angle 241 give 0.025. Sound
                    // closes the audio once the ratio is 0.001 or less.
                    Sound((spin.transform.eulerAngles.z - angle) / 360);
                }
            }
        }

    }

    public void quay()
    {
        if (GameManager.Instance.dataConfig.indexLuotQuay > 0)
        {
            speed = -15;
            // Choosing the result before any motion is what lets Update stop on it.
            showQua();
            startSpin = true;
            quaySpin = true;
            ParQuay.SetActive(false);
            // The spin is spent on the press, and the reward is paid later by Claim.
            GameManager.Instance.dataConfig.indexLuotQuay--;
            txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();

            Sound(speed);

            GameManager.Instance.LogEventRotateSpin("Free_Spin");
        }
        else
        {
            popupBuy.SetActive(true);
            ParQuay.SetActive(false);
            // The price is 10 gems plus 10 for each spin already bought since the last daily
            // reset; buyLuotQuay 2 gives 30.
            txtCashSpin.text = (10 + GameManager.Instance.dataConfig.buyLuotQuay * 10).ToString();
            // Stopping by name before restarting leaves only one countdown chain running.
            StopCoroutine("CountDownSpin");
            StartCoroutine("CountDownSpin");
        }
    }

    public void buy1spinCash()
    {
        if (GameManager.Instance.Gem >= (10 + GameManager.Instance.dataConfig.buyLuotQuay * 10))
        {
            GameManager.Instance.Gem -= 10 + GameManager.Instance.dataConfig.buyLuotQuay * 10;
            GameManager.Instance.LogEventTop(10 + GameManager.Instance.dataConfig.buyLuotQuay * 10, 0);
            GameManager.Instance.CashSpend += 10 + GameManager.Instance.dataConfig.buyLuotQuay * 10;
            txtCash.text = GameManager.Instance.Gem.ToString();
            GameManager.Instance.dataConfig.indexLuotQuay++;

            // Raises the next purchase price by 10.
            GameManager.Instance.dataConfig.buyLuotQuay++;

            txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();

            GameManager.Instance.LogEventRotateSpin("Cash_Spin");
            popupBuy.SetActive(false);
        }
        else
        {
            GameManager.Instance.OpenThieuGem();
            // Disables the whole wheel. Unity does not run Start again on re-enable, only
            // OnEnable.
            gameObject.SetActive(false);

        }
    }
    public void xBuy()
    {
        popupBuy.SetActive(false);
        ParQuay.SetActive(true);
    }


    IEnumerator changeSpeed()
    {
        yield return new WaitForSeconds(3);

        speed = Mathf.MoveTowards(speed, -5, Time.deltaTime);
    }

    public void showQua()
    {
        btnQuay.SetActive(false);
        // Integer Range excludes the maximum, so roll is 0..99. The bands are cumulative
        // thresholds, so their order matters. Each band's width is its chance in percent: 0..15
        // gives slot 0 a 16% chance, and 17..23 gives slot 2 a 7% chance.
        int roll = UnityEngine.Random.Range(0, 100);
        if (roll <= 15)
        {
            Debug.Log("300% so tien hien tai");
            indexSoQuayvao = 0;
        }
        else if (roll <= 16)
        {
            Debug.Log("3 luot quay");
            indexSoQuayvao = 1;
        }
        else if (roll <= 23)
        {
            Debug.Log("25% so seed hien tai");
            indexSoQuayvao = 2;
        }
        else if (roll <= 28)
        {
            Debug.Log("50 cash");
            indexSoQuayvao = 3;
        }
        else if (roll <= 29)
        {
            Debug.Log("5 wood box");
            indexSoQuayvao = 4;
        }
        else if (roll <= 32)
        {
            Debug.Log("1 gold box");
            indexSoQuayvao = 5;
        }
        else if (roll <= 44)
        {
            Debug.Log("500% so coin hien tai");
            indexSoQuayvao = 6;
        }
        else if (roll <= 49)
        {
            Debug.Log("2 luot quay");
            indexSoQuayvao = 7;
        }
        else if (roll <= 51)
        {
            Debug.Log("100 cash");
            indexSoQuayvao = 8;
        }

        else if (roll <= 56)
        {
            Debug.Log("3 normal box");
            indexSoQuayvao = 10;
        }
        else if (roll <= 58)
        {
            Debug.Log("50% so seed hien tai");
            indexSoQuayvao = 11;
        }
        else if (roll <= 66)
        {
            Debug.Log("1000% so coin hien tai");
            indexSoQuayvao = 12;
        }
        else if (roll <= 76)
        {
            Debug.Log("2 wood box");
            indexSoQuayvao = 13;
        }

        else if (roll <= 88)
        {
            Debug.Log("20 cash");
            indexSoQuayvao = 15;
        }
        else if (roll <= 99)
        {
            Debug.Log("1 luot quay");
            indexSoQuayvao = 16;
        }
        else if (roll <= 100)
        {
            Debug.Log("100% so seed hien tai");
            indexSoQuayvao = 17;
        }

        // The integer Range excludes its maximum, so slot i yields 20i+1 to 20i+18, away from the
        // sector edges; slot 3 gives 61 to 78.
        angle = UnityEngine.Random.Range(20 * indexSoQuayvao + 1, 20 * (indexSoQuayvao + 1) - 1);

        // Slot 0 uses Item[0], and the others use Item[18 - slot], so slot 3 maps to Item[15] and
        // slot 17 to Item[1]. Claim uses the same mapping for its flying icons.
        if (indexSoQuayvao == 0)
        {
            iconReward.sprite = itemController.Item[indexSoQuayvao].imgIcon.sprite;
            txtReward.text = itemController.Item[indexSoQuayvao].txtCount.text;
        }
        else
        {
            iconReward.sprite = itemController.Item[18 - indexSoQuayvao].imgIcon.sprite;
            txtReward.text = itemController.Item[18 - indexSoQuayvao].txtCount.text;
        }
    }


    public void Claim()
    {
        // Percentage rewards add a multiple of the current balance, and the last runInitCash
        // argument is how many icons fly: 6 for currencies, or the reward's quantity for spins and
        // boxes.
        switch (indexSoQuayvao)
        {
            case 0:
                // Adds three times the balance, so 100 coins become 400.
                GameManager.Instance.Profit += GameManager.Instance.Profit * 3;

                txtCoin.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Profit);

                StartCoroutine(runInitCash(itemController.Item[indexSoQuayvao].imgIcon.transform, txtCoin.transform, itemController.Item[indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 1:
                GameManager.Instance.dataConfig.indexLuotQuay += 3;
                txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtLuotQuay.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 3));
                break;
            case 2:
                // Adds a quarter of the balance, so 80 seed becomes 100.
                GameManager.Instance.Seed += GameManager.Instance.Seed * 0.25f;

                txtSeed.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Seed);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtSeed.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 3:
                GameManager.Instance.Gem += 50;

                txtCash.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Gem);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtCash.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 4:
                // Box rewards have no counter in this panel, so their icons fly to the spin count
                // text.
                GameManager.Instance.CountFreeBox += 5;
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtLuotQuay.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 5));
                break;
            case 5:
                GameManager.Instance.CountGoldBox += 1;
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtLuotQuay.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 1));
                break;
            case 6:
                GameManager.Instance.Profit += GameManager.Instance.Profit * 5;
                txtCoin.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Profit);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtCoin.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 7:
                GameManager.Instance.dataConfig.indexLuotQuay += 2;
                txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtLuotQuay.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 2));
                break;
            case 8:
                GameManager.Instance.Gem += 100;

                txtCash.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Gem);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtCash.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 9:
                break;
            case 10:
                GameManager.Instance.CountFreeBox += 3;
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtLuotQuay.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 3));
                break;
            case 11:
                GameManager.Instance.Seed += GameManager.Instance.Seed * 0.5f;

                txtSeed.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Seed);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtSeed.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 12:
                GameManager.Instance.Profit += GameManager.Instance.Profit * 10;
                txtCoin.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Profit);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtCoin.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 13:
                GameManager.Instance.CountFreeBox += 2;
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtLuotQuay.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 2));
                break;

            case 14:
                GameManager.Instance.Gem += 500;

                txtCash.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Gem);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtCash.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 15:
                GameManager.Instance.Gem += 20;

                txtCash.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Gem);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtCash.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
            case 16:
                GameManager.Instance.dataConfig.indexLuotQuay++;
                txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtLuotQuay.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 1));
                break;
            case 17:
                GameManager.Instance.Seed += GameManager.Instance.Seed;

                txtSeed.text = GameManager.Instance.GetTextUnit(GameManager.Instance.Seed);
                StartCoroutine(runInitCash(itemController.Item[18 - indexSoQuayvao].imgIcon.transform, txtSeed.transform, itemController.Item[18 - indexSoQuayvao].imgIcon.sprite, 6));
                break;
        }
        ParQuay.SetActive(true);
        // Re-enables the spin button and applies the daily check after paying.
        checkLuotQuay();
    }

    /// <summary>
    /// Re-enables the spin button. When the saved spin time falls on a different day than now, this
    /// grants one spin, resets the buy count, so the price returns to 10, and stores now as the spin
    /// time, so the day's spin is granted once.
    /// </summary>
    private void checkLuotQuay()
    {
        btnQuay.SetActive(true);

        if(GameManager.Instance.dataConfig.timeSpin!=string.Empty)
        {
            // Compares calendar dates only, so 23:59 and 00:01 the next day already count as
            // different days.
            if (UnbiasedTime.Instance.Now().Date != GameManager.ReadTimestamp(GameManager.Instance.dataConfig.timeSpin).Date)
            {
                GameManager.Instance.dataConfig.indexLuotQuay += 1;
                txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();
                GameManager.Instance.dataConfig.buyLuotQuay = 0;
                GameManager.Instance.dataConfig.timeSpin = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now());
            }
        }

    }

    /// <summary>
    /// Spawns count flying icons 0.1 s apart. Balances are already updated before this runs, so the
    /// animation only shows the gain.
    /// </summary>
    IEnumerator runInitCash(Transform _posStart, Transform _posEnd, Sprite spr, int count)
    {
        for (int i = 0; i < count; i++)
        {
            InitObj(_posStart, _posEnd, spr);
            yield return new WaitForSeconds(0.1f);
        }

    }

    public void InitObj(Transform trs, Transform posEnd, Sprite spr)
    {
        // Parented under this panel.
        GameObject fly = Instantiate(objFly, transform);
        fly.GetComponent<Image>().sprite = spr;
        // Jitters the start by up to 0.4 units on x and y so icons launched 0.1 s apart don't
        // overlap.
        fly.GetComponent<objFly>().Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f), 0), posEnd.position);
    }

    IEnumerator CountDownSpin()
    {
        // Each run waits 1 s, subtracts 1 s, and then either stops or starts the next run by name.
        // This forms a chain that StopCoroutine("CountDownSpin") can end.
        yield return new WaitForSeconds(1f);

        timeCountDown = timeCountDown.Subtract(oneSeconds);

        if (timeCountDown.TotalSeconds <= 0)
        {
            // Clamps the countdown to zero and swaps the "free in" label for the ad button, which
            // ExtraTimeAds requires to be active.
            timeCountDown = TimeSpan.Zero;

            ObjViewAds.SetActive(true);
            ObjFreeIn.SetActive(false);
        }
        else
        {
            ObjViewAds.SetActive(false);
            ObjFreeIn.SetActive(true);

            txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();
            // Only the Hours component is shown, so any whole days would not appear.
            txtTime.text = timeCountDown.Hours.ToString("00") + ":" + timeCountDown.Minutes.ToString("00") + ":" + timeCountDown.Seconds.ToString("00");

            StartCoroutine("CountDownSpin");
        }
    }

    private void Sound(float speedSound)
    {
        // Fast spins map to a pitch above 1: speed -15 gives 3, and -10 gives 2.
        if (-5f > speedSound)
        {
            GameManager.Instance.audioControl.OpenAudioSpin();
            GameManager.Instance.audioControl.audioSpin.pitch = speedSound / -5f;
        }
        else if (speedSound > 0.001f)
        {
            GameManager.Instance.audioControl.OpenAudioSpin();
            GameManager.Instance.audioControl.audioSpin.pitch = speedSound;
        }
        else if (speedSound <= 0.001f && speedSound >= -5f)
        {
            GameManager.Instance.audioControl.CloseAudioSpin();
        }
    }


    public void ExtraTimeAds()
    {
        // Only works while the ad button is showing, that is, after the countdown has reached
        // zero.
        if(ObjViewAds.activeInHierarchy)
        {
            AdsControl.Instance.showAdsRewarded(() =>
            {
                GameManager.Instance.dataConfig.indexLuotQuay += 1;
                txtLuotQuay.text = GameManager.Instance.dataConfig.indexLuotQuay.ToString();
                // Runs before the spin time is pushed ahead, so a day change still grants its spin
                // first.
                checkLuotQuay();

                // The countdown was zero when the button appeared, so it becomes 02:00:00.
                timeCountDown = timeCountDown.Add(new TimeSpan(2, 0, 0));
                // Stores the end of the wait so Start can rebuild the countdown after the panel is
                // reopened.
                GameManager.Instance.dataConfig.timeSpin = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(2, 0, 0)));
                txtTime.text = timeCountDown.Hours.ToString("00") + ":" + timeCountDown.Minutes.ToString("00") + ":" + timeCountDown.Seconds.ToString("00");
                StopCoroutine("CountDownSpin");
                StartCoroutine("CountDownSpin");

                // Cancels an earlier "spin" notification when the PlayerPrefs flag is nonzero,
                // then schedules one for the new countdown.
                if (PlayerPrefs.GetInt("spin") != 0)
                {
                    GameManager.Instance.CancelNoti("spin");
                }
                GameManager.Instance.CallNoti(timeCountDown, "Lucky Spin to be ready to start, come back and receive attractive gifts.", "spin");

            }, 8);
        }
        
    }
    public void CloseReward()
    {
        panelReward.SetActive(false);
        // The reward is paid only here, from the slot chosen when spin was pressed.
        Claim();

    }
}
