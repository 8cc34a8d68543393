/*
 * Runs the harvest (reset) flow and the timed boosts that a rewarded ad unlocks, for the partial
 * GameManager class, and also spawns flying pickups and grants experience. The UI handlers
 * (OpenSeedInfo, ResetObj and the Rain, Air and Loa click handlers) flip a popup and the main obj
 * view in opposite directions, and ChangeActiveAnimationProduct pauses product animations while a
 * popup is open. A harvest sets stateGame to reset, switches every product to its reset mode and
 * stores a 24-hour cooldown in dataConfig.timeHarvest; Reset then banks the seed reward, persists
 * dataConfig and reloads. Boost handlers run inside rewarded-ad callbacks, extend an in-memory
 * TimeSpan and a stored timestamp together, and restart the matching named countdown coroutine.
 * Spawn helpers reuse the first entry of a pool list when it has one and instantiate a new object
 * otherwise.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Hides the thank-you panel and plays the back-button sound.
	/// </summary>
	public void CloseThankGem()
	{
		uIControl.thankIap.SetActive(false);
		audioControl.OpenButtonBack();
	}

	/// <summary>
	/// Toggles the seed info panel. Both checks read seedInfo's state from before the final
	/// SetActive flips it. Opening hides obj, refreshes the seed-reset total, pauses product
	/// animations and closes other popups. Closing brings back gameplayObj and obj and resumes the
	/// animations.
	/// </summary>
	public void OpenSeedInfo()
	{
		if (!uIControl.seedInfo.activeInHierarchy)
		{
			audioControl.OpenButtonNormal();
			audioControl.Discover(0);
			uIControl.obj.SetActive(false);
			uIControl.totalSeedReset.text = GetTextUnit(GetSeedReset());
		}
		else
		{
			if (!uIControl.gameplayObj.activeInHierarchy)
			{
				uIControl.gameplayObj.SetActive(true);
			}
			uIControl.obj.SetActive(true);
			audioControl.OpenButtonBack();
		}
		if (!uIControl.seedInfo.activeInHierarchy)
		{
			ChangeActiveAnimationProduct(false);
			CloseAllPopUp();
		}
		else
		{
			ChangeActiveAnimationProduct(true);
		}
		// The flip comes last so that every check above sees the state from before the toggle.
		uIControl.seedInfo.SetActive(!uIControl.seedInfo.activeInHierarchy);
	}

	/// <summary>
	/// Toggles the harvest panel (resetObj) against the main obj view. If obj is showing, it is
	/// hidden with popups closed and animations paused. Otherwise obj is shown again, animations
	/// resume and the ad counter may advance.
	/// </summary>
	public void ResetObj()
	{
		if (uIControl.obj.activeInHierarchy)
		{
			CloseAllPopUp();
			ChangeActiveAnimationProduct(false);
			uIControl.obj.SetActive(false);
		}
		else
		{
			if (!dataConfig.buyFullAds || !dataConfig.buyVipMember)
			{
				// The counter is skipped only when both buyFullAds and buyVipMember are set. Once
				// indexAds reaches 40, showAdsthuong runs on this return and on every later one
				// while the counter stays at or above 40.
				AdsControl.Instance.indexAds++;
				if (AdsControl.Instance.indexAds >= 40)
				{
					AdsControl.Instance.showAdsthuong();
				}
			}
			if (!uIControl.gameplayObj.activeInHierarchy)
			{
				uIControl.gameplayObj.SetActive(true);
			}
			ChangeActiveAnimationProduct(true);
			uIControl.obj.SetActive(true);
		}
		if (!uIControl.resetObj.activeSelf)
		{
			audioControl.OpenButtonNormal();
			audioControl.Discover(0);
			// The bonus percentage shown is twice the seed reward, so a reward of 15 is shown as
			// 30%, formatted by GetTextUnit.
			double seedReset = GetSeedReset();
			uIControl.totalSeedReset.text = "+ " + GetTextUnit(seedReset);
			uIControl.txtbonusCoin.text = GetTextUnit(seedReset * 2.0) + "%";
			// The free button appears in three cases: no cooldown is stored, the stored time has
			// passed, or buyVipMember is set. In every other case the other button shows and the
			// countdown starts.
			if (dataConfig.timeHarvest == string.Empty || DateTime.Compare(ReadTimestamp(dataConfig.timeHarvest), UnbiasedTime.Instance.Now()) <= 0 || dataConfig.buyVipMember)
			{
				uIControl.timeHarvestTxt.gameObject.SetActive(false);
				btnFree.SetActive(true);
				btnNotFree.SetActive(false);
			}
			else
			{
				// Started by name so that the close branch can stop it with
				// StopCoroutine("countdownHarvest").
				StartCoroutine("countdownHarvest");
				btnFree.SetActive(false);
				btnNotFree.SetActive(true);
			}
		}
		else
		{
			// Closing the panel stops the countdown before resetObj is hidden below.
			StopCoroutine("countdownHarvest");
			audioControl.OpenButtonBack();
		}
		uIControl.resetObj.SetActive(!uIControl.resetObj.activeInHierarchy);
	}

	/// <summary>
	/// Shows the time left until the next free harvest and hides the label once it reaches zero.
	/// The remaining time is computed once from the stored timestamp and UnbiasedTime. A local copy
	/// is then lowered by oneSeconds each real second, and the clock is not read again.
	/// </summary>
	private IEnumerator countdownHarvest()
	{
		TimeSpan timeLeft = ReadTimestamp(dataConfig.timeHarvest).Subtract(UnbiasedTime.Instance.Now());
		uIControl.timeHarvestTxt.text = "Open Market After : " + timeLeft.Hours + "h" + timeLeft.Minutes + "m" + timeLeft.Seconds + "s";
		uIControl.timeHarvestTxt.gameObject.SetActive(true);
		while (timeLeft.TotalSeconds > 0.0)
		{
			yield return new WaitForSeconds(1f);
			timeLeft = timeLeft.Subtract(oneSeconds);
			uIControl.timeHarvestTxt.text = "Open Market After : " + timeLeft.Hours + "h" + timeLeft.Minutes + "m" + timeLeft.Seconds + "s";
		}
		uIControl.timeHarvestTxt.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts a harvest: hides the gameplay and harvest panels, sets stateGame to reset, switches
	/// each product to reset mode, sums their CheckCountReset values into countRes, then stores a
	/// 24-hour cooldown. If the cooldown is empty or elapsed, this runs at once; otherwise the same
	/// steps run only inside the rewarded-ad callback.
	/// </summary>
	public void HarvestNow()
	{
		if (dataConfig.timeHarvest == string.Empty || DateTime.Compare(ReadTimestamp(dataConfig.timeHarvest), UnbiasedTime.Instance.Now()) <= 0)
		{
			uIControl.gameplayObj.SetActive(false);
			uIControl.resetObj.SetActive(false);
			audioControl.OpenHarvest();
			// countRes and deCountRes restart at zero so their totals come only from this harvest.
			countRes = 0;
			deCountRes = 0;
			stateGame = StateGame.reset;
			audioControl.OpenButtonNormal();
			for (int i = 0; i < productControl.Length; i++)
			{
				productControl[i].ChangeToReset();
				countRes += productControl[i].CheckCountReset();
			}
			// The next free harvest is set 24 hours after the current UnbiasedTime.
			dataConfig.timeHarvest = WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24.0));
			return;
		}
		// The ad path also clears ShowAds and logs the view; the trailing 2 is passed through to
		// showAdsRewarded.
		AdsControl.Instance.showAdsRewarded(delegate
		{
			uIControl.gameplayObj.SetActive(false);
			uIControl.resetObj.SetActive(false);
			audioControl.OpenHarvest();
			countRes = 0;
			deCountRes = 0;
			stateGame = StateGame.reset;
			audioControl.OpenButtonNormal();
			ShowAds = false;
			for (int j = 0; j < productControl.Length; j++)
			{
				productControl[j].ChangeToReset();
				countRes += productControl[j].CheckCountReset();
			}
			dataConfig.timeHarvest = WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24.0));
			LogEventViewAds();
		}, 2);
	}

	/// <summary>
	/// Paid harvest: runs the same steps as HarvestNow for 50 gems, whatever the cooldown. With
	/// fewer than 50 gems nothing happens and no message is shown.
	/// </summary>
	public void HarvestNow50()
	{
		if (Gem >= 50.0)
		{
			Gem -= 50.0;
			uIControl.gameplayObj.SetActive(false);
			uIControl.resetObj.SetActive(false);
			audioControl.OpenHarvest();
			countRes = 0;
			deCountRes = 0;
			stateGame = StateGame.reset;
			audioControl.OpenButtonNormal();
			for (int i = 0; i < productControl.Length; i++)
			{
				productControl[i].ChangeToReset();
				countRes += productControl[i].CheckCountReset();
			}
			dataConfig.timeHarvest = WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24.0));
		}
	}

	/// <summary>
	/// Completes a harvest: adds the seed reward to Seed, clears the saved ground data under the
	/// "data" key and counts the reset. dataConfig is saved as JSON before
	/// ReloadControl.Instance.Load runs, so the reload reads the incremented countReset.
	/// </summary>
	public void Reset()
	{
		double seedReset = GetSeedReset();
		Seed += seedReset;
		isReset = true;
		CheckMission(1, 1);
		listGroundData = new ListGroundData();
		PlayerPrefs.SetString("data", string.Empty);
		listGroundData = new ListGroundData();
		dataConfig.countReset++;
		PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(dataConfig));
		ReloadControl.Instance.Load();
		LogEventReset();
	}

	/// <summary>
	/// Pauses or resumes every product's animation. On resume it also sets maybom.active and
	/// loaTivi.loaBat from whether the cloud and Loa timers still have time left; on pause those
	/// two are left as they are.
	/// </summary>
	public void ChangeActiveAnimationProduct(bool value)
	{
		for (int i = 0; i < productControl.Length; i++)
		{
			productControl[i].ChangeOnAnimationProduct(value);
		}
		if (value)
		{
			if (timeCountCloud.TotalSeconds > 0.0)
			{
				maybom.active = true;
			}
			else
			{
				maybom.active = false;
			}
			if (timeCountLoa.TotalSeconds > 0.0)
			{
				loaTivi.loaBat = true;
			}
			else
			{
				loaTivi.loaBat = false;
			}
			// Only one offline-profit decoration is toggled: index 27 for xOfflineProfit 2, 28 for
			// 3 and 29 for 5. Any other value toggles none.
			if (dataConfig.xOfflineProfit == 2)
			{
				listGameObjectDecoration[27].SetActive(true);
				return;
			}
			if (dataConfig.xOfflineProfit == 3)
			{
				listGameObjectDecoration[28].SetActive(true);
				return;
			}
			if (dataConfig.xOfflineProfit == 5)
			{
				listGameObjectDecoration[29].SetActive(true);
				return;
			}
		}
		else
		{
			if (dataConfig.xOfflineProfit == 2)
			{
				listGameObjectDecoration[27].SetActive(false);
				return;
			}
			if (dataConfig.xOfflineProfit == 3)
			{
				listGameObjectDecoration[28].SetActive(false);
				return;
			}
			if (dataConfig.xOfflineProfit == 5)
			{
				listGameObjectDecoration[29].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills in the rain prompt and toggles it. With no pump time left, the text offers the
	/// all-profits multiplier; with time left, it offers 4 more hours. The multiplier shown is 4x
	/// only when dataConfig.scaleCloud is 4, and 2x for any other value.
	/// </summary>
	public void RainClick()
	{
		if (!uIControl.gameplayObj.activeInHierarchy)
		{
			uIControl.gameplayObj.SetActive(true);
		}
		if (timeCountCloud.TotalSeconds <= 0.0)
		{
			if (dataConfig.scaleCloud != 4)
			{
				uIControl.txtAskRain.text = "View a short video ads to <color=yellow>2x all Profits</color>!";
			}
			else
			{
				uIControl.txtAskRain.text = "View a short video ads to <color=yellow>4x all Profits</color>!";
			}
		}
		else if (dataConfig.scaleCloud != 4)
		{
			uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>2x Profit by 4h</color>!";
		}
		else
		{
			uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>4x Profit by 4h</color>!";
		}
		// Closing restores obj and the animations, and opening hides obj and pauses them, the same
		// as the other popups.
		if (uIControl.rainAskObj.activeInHierarchy)
		{
			uIControl.rainAskObj.SetActive(false);
			uIControl.obj.SetActive(true);
			ChangeActiveAnimationProduct(true);
			audioControl.OpenButtonBack();
			return;
		}
		uIControl.rainAskObj.SetActive(true);
		uIControl.obj.SetActive(false);
		ChangeActiveAnimationProduct(false);
		audioControl.OpenButtonNormal();
		audioControl.OpenPopupRain();
	}

	/// <summary>
	/// Same toggle pattern as RainClick for the Air prompt; its text depends only on whether
	/// timeCountAir has time left.
	/// </summary>
	public void AirClick()
	{
		if (!uIControl.gameplayObj.activeInHierarchy)
		{
			uIControl.gameplayObj.SetActive(true);
		}
		if (timeCountAir.TotalSeconds <= 0.0)
		{
			uIControl.txtAskAir.text = "View a short video ads active <color=yellow>Air</color> and <color=yellow>2x Exp drop by 15m</color>!";
		}
		else
		{
			uIControl.txtAskAir.text = "View a short video ads to get <color=yellow>2x Exp drop</color> ";
		}
		if (uIControl.AirAskObj.activeInHierarchy)
		{
			uIControl.AirAskObj.SetActive(false);
			uIControl.obj.SetActive(true);
			ChangeActiveAnimationProduct(true);
			audioControl.OpenButtonBack();
			return;
		}
		uIControl.AirAskObj.SetActive(true);
		uIControl.obj.SetActive(false);
		ChangeActiveAnimationProduct(false);
		audioControl.OpenButtonNormal();
		audioControl.OpenPopupRain();
	}

	/// <summary>
	/// Same toggle pattern as RainClick for the Loa prompt, offering 1 more hour; 4x is shown only
	/// when dataConfig.scaleLoa is 4.
	/// </summary>
	public void LoaClick()
	{
		if (!uIControl.gameplayObj.activeInHierarchy)
		{
			uIControl.gameplayObj.SetActive(true);
		}
		if (timeCountLoa.TotalSeconds <= 0.0)
		{
			if (dataConfig.scaleLoa != 4)
			{
				uIControl.txtAskLoa.text = "View a short video ads to <color=yellow>2x all Profits</color>!";
			}
			else
			{
				uIControl.txtAskLoa.text = "View a short video ads to <color=yellow>4x all Profits</color>!";
			}
		}
		else if (dataConfig.scaleLoa != 4)
		{
			uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>2x Profit by 1h</color>!";
		}
		else
		{
			uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>4x Profit by 1h</color>!";
		}
		if (uIControl.loaAskObj.activeInHierarchy)
		{
			uIControl.loaAskObj.SetActive(false);
			uIControl.obj.SetActive(true);
			ChangeActiveAnimationProduct(true);
			audioControl.OpenButtonBack();
			return;
		}
		uIControl.loaAskObj.SetActive(true);
		uIControl.obj.SetActive(false);
		ChangeActiveAnimationProduct(false);
		audioControl.OpenButtonNormal();
		audioControl.OpenPopupRain();
	}

	/// <summary>
	/// After a rewarded ad, adds up what each product's SetDoubleAds returns and passes the sum to
	/// getOffline.EndAds.
	/// </summary>
	public void ShowAdsx2Start()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			double offlineProfit = 0.0;
			for (int i = 0; i < productControl.Length; i++)
			{
				offlineProfit += productControl[i].SetDoubleAds();
			}
			ShowAds = false;
			getOffline.EndAds(offlineProfit);
			LogEventViewAds();
		}, 3);
	}

	/// <summary>
	/// After a rewarded ad, extends the pump (cloud) boost. If a day or more is already left, the
	/// timer is set to exactly 24 hours from now instead of growing. Otherwise 4 hours are added,
	/// so 3h left becomes 7h and the stored expiry moves 4h later.
	/// </summary>
	public void EndShowAdsRain()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			StopCoroutine("CountDownCloud");
			audioControl.OpenButtonNormal();
			voiPhunNuoc.active = true;
			maybom.active = true;
			ShowAds = false;
			LogEventViewAds();
			uIControl.txtBtnPump.gameObject.SetActive(false);
			// With SunRain100 set, each ad watched here also grants one free box.
			if (dataConfig.SunRain100)
			{
				CountFreeBox++;
			}
			if (timeCountCloud.Days >= 1)
			{
				timeCountCloud = new TimeSpan(24, 0, 0);
				uIControl.txtAskRain.text = "The pump only works well in <color=yellow>24 hours</color>!";
				dataConfig.timeClound = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));
				uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
				uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
				StartCoroutine("CountDownCloud");
			}
			else
			{
				timeCountCloud = timeCountCloud.Add(new TimeSpan(4, 0, 0));
				if (dataConfig.scaleCloud != 4)
				{
					uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>2x Profit by 4h</color>!";
					uIControl.rainCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
				}
				else
				{
					uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>4x Profit by 4h</color>!";
					uIControl.rainCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
				}
				// A scaleCloud of 1 means the boost is not running, so this activates it. A stored
				// scale of 0 becomes 2, the expiry is set from now, and products recompute their
				// profit with the new multiplier. If the boost is already running, only the stored
				// expiry is pushed back.
				if (scaleCloud == 1.0)
				{
					if (dataConfig.scaleCloud == 0)
					{
						dataConfig.scaleCloud = 2;
					}
					scaleCloud = dataConfig.scaleCloud;
					uIControl.rainCountObj.SetActive(true);
					uIControl.rainCountObjOnAsk.SetActive(true);
					dataConfig.timeClound = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(4, 0, 0)));
					for (int i = 0; i < productControl.Length; i++)
					{
						productControl[i].GetProfit();
					}
					ShowProfitsPerSeconds();
				}
				else
				{
					dataConfig.timeClound = WriteTimestamp(ReadTimestamp(dataConfig.timeClound).Add(new TimeSpan(4, 0, 0)));
				}
				uIControl.rainTimeTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
				uIControl.rainTimeOnAskTxt.text = timeCountCloud.Hours.ToString("00") + ":" + timeCountCloud.Minutes.ToString("00") + ":" + timeCountCloud.Seconds.ToString("00");
				StartCoroutine("CountDownCloud");
				CheckMission(4, 1);
				// An earlier reminder under the "maybom" key is cancelled when PlayerPrefs holds a
				// nonzero value for that key. A new reminder is then scheduled 15 minutes before
				// the boost ends.
				if (PlayerPrefs.GetInt("maybom") != 0)
				{
					CancelNoti("maybom");
				}
				CallNoti(timeCountCloud.Subtract(new TimeSpan(0, 15, 0)), "Your water pump is about to run out of electricity. Come and Power Up to remain Water.", "maybom");
			}
		}, 0);
	}

	/// <summary>
	/// Air counterpart of EndShowAdsRain. Once two or more hours remain, the timer is capped at
	/// exactly 2 hours. Otherwise 15 minutes are added, and if scaleAir is 1 it is switched on from
	/// dataConfig.scaleExp, with a stored 1 becoming 2.
	/// </summary>
	public void EndShowAdsAir()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			StopCoroutine("CountDownAir");
			audioControl.OpenButtonNormal();
			dieuhoa.active = true;
			ShowAds = false;
			uIControl.txtBtnAir.gameObject.SetActive(false);
			LogEventViewAds();
			if (timeCountAir.Hours >= 2)
			{
				timeCountAir = new TimeSpan(2, 0, 0);
				uIControl.txtAskAir.text = "The fresh air only works well in 2 hours!";
				dataConfig.timeAir = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(2, 0, 0)));
				uIControl.airTimeTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
				uIControl.airTimeOnAskTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
				StartCoroutine("CountDownAir");
			}
			else
			{
				// Example: 1h50m left plus 15 minutes gives 2h05m; the next view sees Hours of 2
				// and resets the timer to 2h.
				timeCountAir = timeCountAir.Add(new TimeSpan(0, 15, 0));
				if (scaleAir == 1.0)
				{
					if (dataConfig.scaleExp == 1)
					{
						dataConfig.scaleExp = 2;
					}
					scaleAir = dataConfig.scaleExp;
					uIControl.AirCountObj.SetActive(true);
					uIControl.AirCountObjOnAsk.SetActive(true);
					dataConfig.timeAir = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(0, 15, 0)));
				}
				else
				{
					dataConfig.timeAir = WriteTimestamp(ReadTimestamp(dataConfig.timeAir).Add(new TimeSpan(0, 15, 0)));
				}
				uIControl.airTimeTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
				uIControl.airTimeOnAskTxt.text = timeCountAir.Hours.ToString("00") + ":" + timeCountAir.Minutes.ToString("00") + ":" + timeCountAir.Seconds.ToString("00");
				StartCoroutine("CountDownAir");
				if (dataConfig.questTutorial.indexQuest == 18)
				{
					checkTutorial(1);
				}
				CheckMission(16, 1);
			}
			if (dataConfig.questTutorial.indexQuest == 18)
			{
				checkTutorial(1);
			}
		}, 7);
	}

	/// <summary>
	/// Loa counterpart of EndShowAdsRain, using 1-hour steps and a 24-hour cap. On activation a
	/// stored scaleLoa of 0 becomes 2. loa100 adds a free box per view, and the reminder uses the
	/// "loadai" key.
	/// </summary>
	public void EndShowAdsLoa()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			StopCoroutine("CountDownLoa");
			audioControl.OpenButtonNormal();
			ShowAds = false;
			loaTivi.loaBat = true;
			LogEventViewAds();
			uIControl.txtBtnTivi.gameObject.SetActive(false);
			if (dataConfig.loa100)
			{
				CountFreeBox++;
			}
			if (timeCountLoa.Days >= 1)
			{
				timeCountLoa = new TimeSpan(24, 0, 0);
				uIControl.txtAskLoa.text = "The Speaker only works well in 24 hours!";
				dataConfig.timeLoa = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));
				if (dataConfig.scaleLoa != 4)
				{
					uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
				}
				else
				{
					uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
				}
				uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
				uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
				StartCoroutine("CountDownLoa");
			}
			else
			{
				timeCountLoa = timeCountLoa.Add(new TimeSpan(1, 0, 0));
				if (scaleLoa == 1.0)
				{
					if (dataConfig.scaleLoa == 0)
					{
						dataConfig.scaleLoa = 2;
					}
					scaleLoa = dataConfig.scaleLoa;
					uIControl.loaCountObj.SetActive(true);
					uIControl.loaCountObjAsk.SetActive(true);
					dataConfig.timeLoa = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(1, 0, 0)));
					for (int i = 0; i < productControl.Length; i++)
					{
						productControl[i].GetProfit();
					}
					ShowProfitsPerSeconds();
					loaTivi.loaBat = true;
				}
				else
				{
					dataConfig.timeLoa = WriteTimestamp(ReadTimestamp(dataConfig.timeLoa).Add(new TimeSpan(1, 0, 0)));
				}
				CheckMission(10, 1);
				if (dataConfig.scaleLoa != 4)
				{
					uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>2x Profit by 1h</color>!";
					uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
				}
				else
				{
					uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>4x Profit by 1h</color>!";
					uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
				}
				uIControl.loaTimeTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
				uIControl.loaTimeOnAskTxt.text = timeCountLoa.Hours.ToString("00") + ":" + timeCountLoa.Minutes.ToString("00") + ":" + timeCountLoa.Seconds.ToString("00");
				StartCoroutine("CountDownLoa");
				if (PlayerPrefs.GetInt("loadai") != 0)
				{
					CancelNoti("loadai");
				}
				CallNoti(timeCountLoa.Subtract(new TimeSpan(0, 15, 0)), "Your speaker is about to run out of electricity. Come and Power Up to remain Music.", "loadai");
			}
		}, 4);
	}

	/// <summary>
	/// Turns the rainbow effect on with multiplier 3 and no countdown: the timer label is hidden,
	/// CountDownRainBow is stopped and products recompute their cooldowns. The mission checkmarks
	/// and counter are also reset, and the button is disabled.
	/// </summary>
	public void ShowRainBowSub()
	{
		audioControl.Discover(0);
		scaleRainbow = 3.0;
		rainbowObj.SetActive(true);
		for (int i = 0; i < productControl.Length; i++)
		{
			productControl[i].GetCoolDown();
		}
		ShowProfitsPerSeconds();
		uIControl.txtTimeRainBow.gameObject.SetActive(false);
		dataConfig.countMission = 0;
		for (int j = 0; j < uIControl.imgRainbow.Length; j++)
		{
			uIControl.imgRainbow[j].sprite = uIControl.checkRainbowSpr[1];
		}
		uIControl.rainBowBt.interactable = false;
		uIControl.rainbowImg.sprite = uIControl.rainbowSpr[0];
		StopCoroutine("CountDownRainBow");
		audioControl.GoldReach(1);
	}

	/// <summary>
	/// Ends the rainbow effect and zeroes its timer. If the multiplier was 3, it goes back to 1,
	/// the stored expiry is cleared and products recompute their cooldowns. The button becomes
	/// clickable again.
	/// </summary>
	public void HideRainBowSub()
	{
		StopCoroutine("CountDownRainBow");
		uIControl.txtTimeRainBow.gameObject.SetActive(false);
		timeCountRainBow = TimeSpan.Zero;
		rainbowObj.SetActive(false);
		audioControl.Discover(0);
		if (scaleRainbow == 3.0)
		{
			scaleRainbow = 1.0;
			rainbowObj.SetActive(false);
			dataConfig.timeRainBow = string.Empty;
			for (int i = 0; i < productControl.Length; i++)
			{
				productControl[i].GetCoolDown();
			}
			ShowProfitsPerSeconds();
		}
		for (int j = 0; j < uIControl.imgRainbow.Length; j++)
		{
			uIControl.imgRainbow[j].sprite = uIControl.checkRainbowSpr[1];
		}
		uIControl.rainBowBt.interactable = true;
		uIControl.rainbowImg.sprite = uIControl.rainbowSpr[1];
		audioControl.GoldReach(1);
	}

	/// <summary>
	/// Adds 24 hours of rainbow effect. If it was off (scaleRainbow 1), it starts with multiplier 3
	/// and an expiry 24 hours from now; if it is already on, the stored expiry moves 24 hours
	/// later. The countdown is stopped first and restarted last, so only one instance runs.
	/// </summary>
	public void ShowRainBow()
	{
		StopCoroutine("CountDownRainBow");
		timeCountRainBow = timeCountRainBow.Add(new TimeSpan(24, 0, 0));
		audioControl.Discover(0);
		if (scaleRainbow == 1.0)
		{
			scaleRainbow = 3.0;
			rainbowObj.SetActive(true);
			dataConfig.timeRainBow = WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));
			for (int i = 0; i < productControl.Length; i++)
			{
				productControl[i].GetCoolDown();
			}
			ShowProfitsPerSeconds();
		}
		else
		{
			dataConfig.timeRainBow = WriteTimestamp(ReadTimestamp(dataConfig.timeRainBow).Add(new TimeSpan(24, 0, 0)));
		}
		uIControl.txtTimeRainBow.gameObject.SetActive(true);
		uIControl.txtTimeRainBow.text = timeCountRainBow.Hours.ToString("00") + ":" + timeCountRainBow.Minutes.ToString("00") + ":" + timeCountRainBow.Seconds.ToString("00");
		if (!uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
		{
			uIControl.txtTimeRainBow.gameObject.SetActive(true);
		}
		// Using the rainbow resets mission progress: countMission returns to 0 and every checkmark
		// goes back to checkRainbowSpr[1].
		dataConfig.countMission = 0;
		for (int j = 0; j < uIControl.imgRainbow.Length; j++)
		{
			uIControl.imgRainbow[j].sprite = uIControl.checkRainbowSpr[1];
		}
		uIControl.rainBowBt.interactable = false;
		uIControl.rainbowImg.sprite = uIControl.rainbowSpr[0];
		StartCoroutine("CountDownRainBow");
		audioControl.GoldReach(1);
	}

	/// <summary>
	/// Rolls for a free box at trs, but only once dataConfig.indexOpenLastGround is at least 6.
	/// Random.Range with ints excludes its upper bound, so the chance is 1 in 400 in the normal
	/// state, 1 in 30 during a reset and 1 in 50 in the high state. Any other state never drops a
	/// box.
	/// </summary>
	public void CreateBox(Transform trs)
	{
		if (dataConfig.indexOpenLastGround < 6)
		{
			return;
		}
		if (stateGame == StateGame.normal)
		{
			if (UnityEngine.Random.Range(0, 400) != 0)
			{
				return;
			}
			CountFreeBox++;
			InitBox(trs);
			return;
		}
		else if (stateGame == StateGame.reset)
		{
			if (UnityEngine.Random.Range(0, 30) != 0)
			{
				return;
			}
			CountFreeBox++;
			InitBox(trs);
			return;
		}
		else
		{
			if (stateGame == StateGame.high && UnityEngine.Random.Range(0, 50) == 0)
			{
				CountFreeBox++;
				InitBox(trs);
			}
			return;
		}
	}

	/// <summary>
	/// Reuses the first pooled CoinFly when the list has one; otherwise instantiates a new one as a
	/// child of this object.
	/// </summary>
	public void InitCoin(Transform trs)
	{
		if (coinFlyList.Count > 0)
		{
			coinFlyList[0].Init(trs.position);
			return;
		}
		Instantiate(coinFly, transform).GetComponent<CoinFly>().Init(trs.position);
	}

	public void InitGem(Transform trs)
	{
		if (gemFlyList.Count > 0)
		{
			gemFlyList[0].Init(trs.position);
			return;
		}
		// Only newly instantiated gems and seeds get a random offset of up to 0.4 units; pooled
		// ones start exactly at trs.
		Instantiate(gemFly, transform).GetComponent<GemFly>().Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f), 0f));
	}

	public void InitSeed(Transform trs)
	{
		if (seedFlyList.Count > 0)
		{
			seedFlyList[0].Init(trs.position);
			return;
		}
		Instantiate(seedFly, transform).GetComponent<SeedFly>().Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f), 0f));
	}

	/// <summary>
	/// Counts toward mission 6 only for boxes spawned during a reset, then spawns from the pool
	/// like the other Init helpers.
	/// </summary>
	public void InitBox(Transform trs)
	{
		if (stateGame == StateGame.reset)
		{
			CheckMission(6, 1);
		}
		if (boxFlyList.Count > 0)
		{
			boxFlyList[0].Init(trs.position);
			return;
		}
		Instantiate(boxFly, transform).GetComponent<BoxFly>().Init(trs.position);
	}

	/// <summary>
	/// Pool-or-instantiate spawn of a ResetObjControl, passing on the sprite, the position and the
	/// callBack flag.
	/// </summary>
	public void InitResetObj(Sprite spr, Vector3 pos, bool callBack = false)
	{
		if (resetObjControls.Count > 0)
		{
			resetObjControls[0].Init(spr, pos, callBack);
			return;
		}
		Instantiate(resetObjFly, transform).GetComponent<ResetObjControl>().Init(spr, pos, callBack);
	}

	/// <summary>
	/// Adds value to exp and levels up when exp reaches 40 × (2 × level − 1): 40 at level 1, 120 at
	/// level 2, 200 at level 3. Exp beyond the threshold is dropped, so at level 2 with 118 exp, +5
	/// gives 123, the level becomes 3 and exp returns to 0. Otherwise the bar shows exp divided by
	/// the threshold.
	/// </summary>
	public void CollectExp(Transform trs, int value = 5)
	{
		// Random.Range(int, int) excludes its maximum, so this is 4 every time.
		int pickupCount = UnityEngine.Random.Range(4, 5);
		dataConfig.exp += value;
		if (dataConfig.exp >= 40.0 * (2.0 * dataConfig.level - 1.0))
		{
			dataConfig.exp = 0.0;
			dataConfig.level++;
			uIControl.expControl.Change(dataConfig.level, 0f);
			CheckMission(0, 1);
			if (!uIControl.levelUpObj.gameObject.activeSelf)
			{
				uIControl.levelUpObj.gameObject.SetActive(true);
			}
			// A level-up closes the daily panel and its mission view if they are open.
			if (panelDaily.activeInHierarchy)
			{
				panelDaily.SetActive(false);
				CloseMission();
			}
			audioControl.playerUpSource.Play();
		}
		else
		{
			uIControl.expControl.Change((float)(dataConfig.exp / (40.0 * (2.0 * dataConfig.level - 1.0))));
		}
		// Spawns the exp particles around trs with a random offset of up to 0.8 units on each
		// axis.
		for (int i = 0; i < pickupCount; i++)
		{
			if (expFlyList.Count > 0)
			{
				expFlyList[0].Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f), 0f));
			}
			else
			{
				Instantiate(expFly, transform).GetComponent<ExpFly>().Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f), 0f));
			}
		}
	}
}
