using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
	public void CloseThankGem()
	{
		this.uIControl.thankIap.SetActive(false);
		this.audioControl.OpenButtonBack();
	}

	public void OpenSeedInfo()
	{
		if (!this.uIControl.seedInfo.activeInHierarchy)
		{
			this.audioControl.OpenButtonNormal();
			this.audioControl.Discover(0);
			this.uIControl.obj.SetActive(false);
			this.uIControl.totalSeedReset.text = GetTextUnit(this.GetSeedReset());
		}
		else
		{
			if (!this.uIControl.gameplayObj.activeInHierarchy)
			{
				this.uIControl.gameplayObj.SetActive(true);
			}
			this.uIControl.obj.SetActive(true);
			this.audioControl.OpenButtonBack();
		}
		// The popup is toggled at the end, so both checks above see its state from before the
		// toggle.
		if (!this.uIControl.seedInfo.activeInHierarchy)
		{
			this.ChangeActiveAnimationProduct(false);
			this.CloseAllPopUp();
		}
		else
		{
			this.ChangeActiveAnimationProduct(true);
		}
		this.uIControl.seedInfo.SetActive(!this.uIControl.seedInfo.activeInHierarchy);
	}

	public void ResetObj()
	{
		if (this.uIControl.obj.activeInHierarchy)
		{
			this.CloseAllPopUp();
			this.ChangeActiveAnimationProduct(false);
			this.uIControl.obj.SetActive(false);
		}
		else
		{
			// Each opening counts toward an interstitial ad, and one is shown once the counter
			// reaches 40.
			if (!this.dataConfig.buyFullAds || !this.dataConfig.buyVipMember)
			{
				int indexAds = AdsControl.Instance.indexAds;
				AdsControl.Instance.indexAds = indexAds + 1;
				if (AdsControl.Instance.indexAds >= 40)
				{
					AdsControl.Instance.showAdsthuong();
				}
			}
			if (!this.uIControl.gameplayObj.activeInHierarchy)
			{
				this.uIControl.gameplayObj.SetActive(true);
			}
			this.ChangeActiveAnimationProduct(true);
			this.uIControl.obj.SetActive(true);
		}
		// The countdown coroutine is started and stopped by name, so both calls must use the same
		// method name string.
		if (!this.uIControl.resetObj.activeSelf)
		{
			this.audioControl.OpenButtonNormal();
			this.audioControl.Discover(0);
			double seedReset = this.GetSeedReset();
			this.uIControl.totalSeedReset.text = "+ " + GetTextUnit(seedReset);
			this.uIControl.txtbonusCoin.text = GetTextUnit(seedReset * 2.0) + "%";
			// An empty timestamp, a time already passed, or VIP status all make the harvest free.
			// Otherwise the countdown runs and the paid button shows.
			if (this.dataConfig.timeHarvest == string.Empty || DateTime.Compare(GameManager.ReadTimestamp(this.dataConfig.timeHarvest), UnbiasedTime.Instance.Now()) <= 0 || this.dataConfig.buyVipMember)
			{
				this.uIControl.timeHarvestTxt.gameObject.SetActive(false);
				this.btnFree.SetActive(true);
				this.btnNotFree.SetActive(false);
			}
			else
			{
				base.StartCoroutine("countdownHarvest");
				this.btnFree.SetActive(false);
				this.btnNotFree.SetActive(true);
			}
		}
		else
		{
			// Closing the panel stops the countdown so it does not keep updating hidden text.
			base.StopCoroutine("countdownHarvest");
			this.audioControl.OpenButtonBack();
		}
		this.uIControl.resetObj.SetActive(!this.uIControl.resetObj.activeInHierarchy);
	}

	private IEnumerator countdownHarvest()
	{
		// The remaining time is read once and then counted down locally by one second per tick,
		// not re-read from the clock.
		TimeSpan x = GameManager.ReadTimestamp(this.dataConfig.timeHarvest).Subtract(UnbiasedTime.Instance.Now());
		// Only the Hours, Minutes and Seconds components are shown, so any whole days in the span
		// do not appear.
		this.uIControl.timeHarvestTxt.text = string.Concat(new object[]
		{
			"Open Market After : ",
			x.Hours,
			"h",
			x.Minutes,
			"m",
			x.Seconds,
			"s"
		});
		this.uIControl.timeHarvestTxt.gameObject.SetActive(true);
		while (x.TotalSeconds > 0.0)
		{
			yield return new WaitForSeconds(1f);
			x = x.Subtract(this.oneSeconds);
			this.uIControl.timeHarvestTxt.text = string.Concat(new object[]
			{
				"Open Market After : ",
				x.Hours,
				"h",
				x.Minutes,
				"m",
				x.Seconds,
				"s"
			});
		}
		this.uIControl.timeHarvestTxt.gameObject.SetActive(false);
		yield break;
	}

	public void HarvestNow()
	{
		// Harvest is immediate when the cooldown is empty or expired. Otherwise it is gated behind
		// a rewarded ad. Every path sets the next free harvest 24 hours ahead.
		if (this.dataConfig.timeHarvest == string.Empty || DateTime.Compare(GameManager.ReadTimestamp(this.dataConfig.timeHarvest), UnbiasedTime.Instance.Now()) <= 0)
		{
			this.uIControl.gameplayObj.SetActive(false);
			this.uIControl.resetObj.SetActive(false);
			this.audioControl.OpenHarvest();
			this.countRes = 0;
			this.deCountRes = 0;
			this.stateGame = GameManager.StateGame.reset;
			this.audioControl.OpenButtonNormal();
			for (int i = 0; i < this.productControl.Length; i++)
			{
				this.productControl[i].ChangeToReset();
				// countRes totals what each product reports after switching to reset. deCountRes
				// restarts at 0 so it can be counted against that total.
				this.countRes += this.productControl[i].CheckCountReset();
			}
			this.dataConfig.timeHarvest = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24.0));
			return;
		}
		AdsControl.Instance.showAdsRewarded(delegate
		{
			this.uIControl.gameplayObj.SetActive(false);
			this.uIControl.resetObj.SetActive(false);
			this.audioControl.OpenHarvest();
			this.countRes = 0;
			this.deCountRes = 0;
			this.stateGame = GameManager.StateGame.reset;
			this.audioControl.OpenButtonNormal();
			this.ShowAds = false;
			for (int j = 0; j < this.productControl.Length; j++)
			{
				this.productControl[j].ChangeToReset();
				this.countRes += this.productControl[j].CheckCountReset();
			}
			this.dataConfig.timeHarvest = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24.0));
			this.LogEventViewAds();
		}, 2);
	}

	public void HarvestNow50()
	{
		// A gem harvest needs at least 50 gems. With fewer gems the call does nothing, and no
		// message is shown.
		if (this.Gem >= 50.0)
		{
			this.Gem -= 50.0;
			this.uIControl.gameplayObj.SetActive(false);
			this.uIControl.resetObj.SetActive(false);
			this.audioControl.OpenHarvest();
			this.countRes = 0;
			this.deCountRes = 0;
			this.stateGame = GameManager.StateGame.reset;
			this.audioControl.OpenButtonNormal();
			for (int i = 0; i < this.productControl.Length; i++)
			{
				this.productControl[i].ChangeToReset();
				this.countRes += this.productControl[i].CheckCountReset();
			}
			this.dataConfig.timeHarvest = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().AddHours(24.0));
		}
	}

	public void Reset()
	{
		// Seeds are computed before anything is cleared, because GetSeedReset depends on the
		// current progress.
		double seedReset = this.GetSeedReset();
		this.Seed += seedReset;
		GameManager.isReset = true;
		this.CheckMission(1, 1.0);
		this.listGroundData = new ListGroundData();
		// The saved ground data is wiped and the config is written back with the incremented reset
		// count before the reload, so the reload sees the new state.
		PlayerPrefs.SetString("data", string.Empty);
		this.listGroundData = new ListGroundData();
		this.dataConfig.countReset++;
		PlayerPrefs.SetString("dataconfig", JsonUtility.ToJson(this.dataConfig));
		ReloadControl.Instance.Load();
		this.LogEventReset();
	}

	public void ChangeActiveAnimationProduct(bool value)
	{
		for (int i = 0; i < this.productControl.Length; i++)
		{
			this.productControl[i].ChangeOnAnimationProduct(value);
		}
		// Boosts that still have time left keep their machines animating when the scene is shown
		// again.
		if (value)
		{
			if (this.timeCountCloud.TotalSeconds > 0.0)
			{
				this.maybom.active = true;
			}
			else
			{
				this.maybom.active = false;
			}
			if (this.timeCountLoa.TotalSeconds > 0.0)
			{
				this.loaTivi.loaBat = true;
			}
			else
			{
				this.loaTivi.loaBat = false;
			}
			// Only one of decorations 27, 28 or 29 is tied to the offline-profit multiplier of 2,
			// 3 or 5. Each branch returns early, so the other multiplier values change nothing.
			if (this.dataConfig.xOfflineProfit == 2)
			{
				this.listGameObjectDecoration[27].SetActive(true);
				return;
			}
			if (this.dataConfig.xOfflineProfit == 3)
			{
				this.listGameObjectDecoration[28].SetActive(true);
				return;
			}
			if (this.dataConfig.xOfflineProfit == 5)
			{
				this.listGameObjectDecoration[29].SetActive(true);
				return;
			}
		}
		else
		{
			if (this.dataConfig.xOfflineProfit == 2)
			{
				this.listGameObjectDecoration[27].SetActive(false);
				return;
			}
			if (this.dataConfig.xOfflineProfit == 3)
			{
				this.listGameObjectDecoration[28].SetActive(false);
				return;
			}
			if (this.dataConfig.xOfflineProfit == 5)
			{
				this.listGameObjectDecoration[29].SetActive(false);
			}
		}
	}

	public void RainClick()
	{
		if (!this.uIControl.gameplayObj.activeInHierarchy)
		{
			this.uIControl.gameplayObj.SetActive(true);
		}
		if (this.timeCountCloud.TotalSeconds <= 0.0)
		{
			if (this.dataConfig.scaleCloud != 4)
			{
				this.uIControl.txtAskRain.text = "View a short video ads to <color=yellow>2x all Profits</color>!";
			}
			else
			{
				this.uIControl.txtAskRain.text = "View a short video ads to <color=yellow>4x all Profits</color>!";
			}
		}
		else if (this.dataConfig.scaleCloud != 4)
		{
			this.uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>2x Profit by 4h</color>!";
		}
		else
		{
			this.uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>4x Profit by 4h</color>!";
		}
		if (this.uIControl.rainAskObj.activeInHierarchy)
		{
			this.uIControl.rainAskObj.SetActive(false);
			this.uIControl.obj.SetActive(true);
			this.ChangeActiveAnimationProduct(true);
			this.audioControl.OpenButtonBack();
			return;
		}
		this.uIControl.rainAskObj.SetActive(true);
		this.uIControl.obj.SetActive(false);
		this.ChangeActiveAnimationProduct(false);
		this.audioControl.OpenButtonNormal();
		this.audioControl.OpenPopupRain();
	}

	public void AirClick()
	{
		if (!this.uIControl.gameplayObj.activeInHierarchy)
		{
			this.uIControl.gameplayObj.SetActive(true);
		}
		if (this.timeCountAir.TotalSeconds <= 0.0)
		{
			this.uIControl.txtAskAir.text = "View a short video ads active <color=yellow>Air</color> and <color=yellow>2x Exp drop by 15m</color>!";
		}
		else
		{
			this.uIControl.txtAskAir.text = "View a short video ads to get <color=yellow>2x Exp drop</color> ";
		}
		if (this.uIControl.AirAskObj.activeInHierarchy)
		{
			this.uIControl.AirAskObj.SetActive(false);
			this.uIControl.obj.SetActive(true);
			this.ChangeActiveAnimationProduct(true);
			this.audioControl.OpenButtonBack();
			return;
		}
		this.uIControl.AirAskObj.SetActive(true);
		this.uIControl.obj.SetActive(false);
		this.ChangeActiveAnimationProduct(false);
		this.audioControl.OpenButtonNormal();
		this.audioControl.OpenPopupRain();
	}

	public void LoaClick()
	{
		if (!this.uIControl.gameplayObj.activeInHierarchy)
		{
			this.uIControl.gameplayObj.SetActive(true);
		}
		if (this.timeCountLoa.TotalSeconds <= 0.0)
		{
			if (this.dataConfig.scaleLoa != 4)
			{
				this.uIControl.txtAskLoa.text = "View a short video ads to <color=yellow>2x all Profits</color>!";
			}
			else
			{
				this.uIControl.txtAskLoa.text = "View a short video ads to <color=yellow>4x all Profits</color>!";
			}
		}
		else if (this.dataConfig.scaleLoa != 4)
		{
			this.uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>2x Profit by 1h</color>!";
		}
		else
		{
			this.uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>4x Profit by 1h</color>!";
		}
		if (this.uIControl.loaAskObj.activeInHierarchy)
		{
			this.uIControl.loaAskObj.SetActive(false);
			this.uIControl.obj.SetActive(true);
			this.ChangeActiveAnimationProduct(true);
			this.audioControl.OpenButtonBack();
			return;
		}
		this.uIControl.loaAskObj.SetActive(true);
		this.uIControl.obj.SetActive(false);
		this.ChangeActiveAnimationProduct(false);
		this.audioControl.OpenButtonNormal();
		this.audioControl.OpenPopupRain();
	}

	public void ShowAdsx2Start()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			double num = 0.0;
			for (int i = 0; i < this.productControl.Length; i++)
			{
				num += this.productControl[i].SetDoubleAds();
			}
			this.ShowAds = false;
			this.getOffline.EndAds(num);
			this.LogEventViewAds();
		}, 3);
	}

	public void EndShowAdsRain()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			base.StopCoroutine("CountDownCloud");
			this.audioControl.OpenButtonNormal();
			this.voiPhunNuoc.active = true;
			this.maybom.active = true;
			this.ShowAds = false;
			this.LogEventViewAds();
			this.uIControl.txtBtnPump.gameObject.SetActive(false);
			// With this flag set, each pump ad also grants one free box.
			if (this.dataConfig.SunRain100)
			{
				this.CountFreeBox++;
			}
			// A remaining pump time of a day or more is capped at exactly 24 hours and restarted
			// from now, not extended. The notification is only rescheduled in the extend branch.
			if (this.timeCountCloud.Days >= 1)
			{
				this.timeCountCloud = new TimeSpan(24, 0, 0);
				this.uIControl.txtAskRain.text = "The pump only works well in <color=yellow>24 hours</color>!";
				this.dataConfig.timeClound = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));
				this.uIControl.rainTimeTxt.text = this.timeCountCloud.Hours.ToString("00") + ":" + this.timeCountCloud.Minutes.ToString("00") + ":" + this.timeCountCloud.Seconds.ToString("00");
				this.uIControl.rainTimeOnAskTxt.text = this.timeCountCloud.Hours.ToString("00") + ":" + this.timeCountCloud.Minutes.ToString("00") + ":" + this.timeCountCloud.Seconds.ToString("00");
				base.StartCoroutine("CountDownCloud");
			}
			else
			{
				// Each ad adds 4 hours to the pump. The stored timestamp is extended by the same 4
				// hours, so the persisted end time matches the in-memory countdown.
				this.timeCountCloud = this.timeCountCloud.Add(new TimeSpan(4, 0, 0));
				if (this.dataConfig.scaleCloud != 4)
				{
					this.uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>2x Profit by 4h</color>!";
					this.uIControl.rainCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
				}
				else
				{
					this.uIControl.txtAskRain.text = "View a short video ads active <color=yellow>Pump</color> and <color=yellow>4x Profit by 4h</color>!";
					this.uIControl.rainCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
				}
				// A multiplier of 1.0 means the boost is not running. Starting it turns on the
				// multiplier, refreshes every product's profit and stamps the end time from now.
				// When the boost is already running, only the stored end time is pushed back.
				if (this.scaleCloud == 1.0)
				{
					// A saved scale of 0 means it was never set, so it falls back to the 2x boost.
					if (this.dataConfig.scaleCloud == 0)
					{
						this.dataConfig.scaleCloud = 2;
					}
					this.scaleCloud = (double)this.dataConfig.scaleCloud;
					this.uIControl.rainCountObj.SetActive(true);
					this.uIControl.rainCountObjOnAsk.SetActive(true);
					this.dataConfig.timeClound = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(4, 0, 0)));
					for (int i = 0; i < this.productControl.Length; i++)
					{
						this.productControl[i].GetProfit();
					}
					this.ShowProfitsPerSeconds();
				}
				else
				{
					this.dataConfig.timeClound = GameManager.WriteTimestamp(GameManager.ReadTimestamp(this.dataConfig.timeClound).Add(new TimeSpan(4, 0, 0)));
				}
				this.uIControl.rainTimeTxt.text = this.timeCountCloud.Hours.ToString("00") + ":" + this.timeCountCloud.Minutes.ToString("00") + ":" + this.timeCountCloud.Seconds.ToString("00");
				this.uIControl.rainTimeOnAskTxt.text = this.timeCountCloud.Hours.ToString("00") + ":" + this.timeCountCloud.Minutes.ToString("00") + ":" + this.timeCountCloud.Seconds.ToString("00");
				base.StartCoroutine("CountDownCloud");
				this.CheckMission(4, 1.0);
				if (PlayerPrefs.GetInt("maybom") != 0)
				{
					this.CancelNoti("maybom");
				}
				// The reminder fires 15 minutes before the pump runs out. Any earlier reminder
				// with the same key is cancelled first so only one stays pending.
				this.CallNoti(this.timeCountCloud.Subtract(new TimeSpan(0, 15, 0)), "Your water pump is about to run out of electricity. Come and Power Up to remain Water.", "maybom");
			}
		}, 0);
	}

	public void EndShowAdsAir()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			base.StopCoroutine("CountDownAir");
			this.audioControl.OpenButtonNormal();
			this.dieuhoa.active = true;
			this.ShowAds = false;
			this.uIControl.txtBtnAir.gameObject.SetActive(false);
			this.LogEventViewAds();
			// The air boost caps at 2 hours. The check uses the Hours component, so it reads only
			// the hour part of the remaining time.
			if (this.timeCountAir.Hours >= 2)
			{
				this.timeCountAir = new TimeSpan(2, 0, 0);
				this.uIControl.txtAskAir.text = "The fresh air only works well in 2 hours!";
				this.dataConfig.timeAir = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(2, 0, 0)));
				this.uIControl.airTimeTxt.text = this.timeCountAir.Hours.ToString("00") + ":" + this.timeCountAir.Minutes.ToString("00") + ":" + this.timeCountAir.Seconds.ToString("00");
				this.uIControl.airTimeOnAskTxt.text = this.timeCountAir.Hours.ToString("00") + ":" + this.timeCountAir.Minutes.ToString("00") + ":" + this.timeCountAir.Seconds.ToString("00");
				base.StartCoroutine("CountDownAir");
			}
			else
			{
				// Each ad adds 15 minutes of air time. The extend and start paths mirror the pump
				// logic, with scaleExp taking the place of the profit scale.
				this.timeCountAir = this.timeCountAir.Add(new TimeSpan(0, 15, 0));
				if (this.scaleAir == 1.0)
				{
					// A saved scaleExp of 1 is promoted to 2, so the first activation always at
					// least doubles experience.
					if (this.dataConfig.scaleExp == 1)
					{
						this.dataConfig.scaleExp = 2;
					}
					this.scaleAir = (double)this.dataConfig.scaleExp;
					this.uIControl.AirCountObj.SetActive(true);
					this.uIControl.AirCountObjOnAsk.SetActive(true);
					this.dataConfig.timeAir = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(0, 15, 0)));
				}
				else
				{
					this.dataConfig.timeAir = GameManager.WriteTimestamp(GameManager.ReadTimestamp(this.dataConfig.timeAir).Add(new TimeSpan(0, 15, 0)));
				}
				this.uIControl.airTimeTxt.text = this.timeCountAir.Hours.ToString("00") + ":" + this.timeCountAir.Minutes.ToString("00") + ":" + this.timeCountAir.Seconds.ToString("00");
				this.uIControl.airTimeOnAskTxt.text = this.timeCountAir.Hours.ToString("00") + ":" + this.timeCountAir.Minutes.ToString("00") + ":" + this.timeCountAir.Seconds.ToString("00");
				base.StartCoroutine("CountDownAir");
				if (this.dataConfig.questTutorial.indexQuest == 18)
				{
					this.checkTutorial(1.0);
				}
				this.CheckMission(16, 1.0);
			}
			if (this.dataConfig.questTutorial.indexQuest == 18)
			{
				this.checkTutorial(1.0);
			}
		}, 7);
	}

	public void EndShowAdsLoa()
	{
		AdsControl.Instance.showAdsRewarded(delegate
		{
			base.StopCoroutine("CountDownLoa");
			this.audioControl.OpenButtonNormal();
			this.ShowAds = false;
			this.loaTivi.loaBat = true;
			this.LogEventViewAds();
			this.uIControl.txtBtnTivi.gameObject.SetActive(false);
			if (this.dataConfig.loa100)
			{
				this.CountFreeBox++;
			}
			// The speaker caps at 24 hours once a day or more remains. Otherwise each ad adds 1
			// hour.
			if (this.timeCountLoa.Days >= 1)
			{
				this.timeCountLoa = new TimeSpan(24, 0, 0);
				this.uIControl.txtAskLoa.text = "The Speaker only works well in 24 hours!";
				this.dataConfig.timeLoa = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));
				if (this.dataConfig.scaleLoa != 4)
				{
					this.uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
				}
				else
				{
					this.uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
				}
				this.uIControl.loaTimeTxt.text = this.timeCountLoa.Hours.ToString("00") + ":" + this.timeCountLoa.Minutes.ToString("00") + ":" + this.timeCountLoa.Seconds.ToString("00");
				this.uIControl.loaTimeOnAskTxt.text = this.timeCountLoa.Hours.ToString("00") + ":" + this.timeCountLoa.Minutes.ToString("00") + ":" + this.timeCountLoa.Seconds.ToString("00");
				base.StartCoroutine("CountDownLoa");
			}
			else
			{
				this.timeCountLoa = this.timeCountLoa.Add(new TimeSpan(1, 0, 0));
				if (this.scaleLoa == 1.0)
				{
					// A saved speaker scale of 0 means it was never set and defaults to 2x.
					if (this.dataConfig.scaleLoa == 0)
					{
						this.dataConfig.scaleLoa = 2;
					}
					this.scaleLoa = (double)this.dataConfig.scaleLoa;
					this.uIControl.loaCountObj.SetActive(true);
					this.uIControl.loaCountObjAsk.SetActive(true);
					this.dataConfig.timeLoa = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(1, 0, 0)));
					for (int i = 0; i < this.productControl.Length; i++)
					{
						this.productControl[i].GetProfit();
					}
					this.ShowProfitsPerSeconds();
					this.loaTivi.loaBat = true;
				}
				else
				{
					this.dataConfig.timeLoa = GameManager.WriteTimestamp(GameManager.ReadTimestamp(this.dataConfig.timeLoa).Add(new TimeSpan(1, 0, 0)));
				}
				this.CheckMission(10, 1.0);
				if (this.dataConfig.scaleLoa != 4)
				{
					this.uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>2x Profit by 1h</color>!";
					this.uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x2";
				}
				else
				{
					this.uIControl.txtAskLoa.text = "View a short video ads active <color=yellow>Speaker</color> and <color=yellow>4x Profit by 1h</color>!";
					this.uIControl.loaCountObj.transform.GetChild(0).gameObject.GetComponent<Text>().text = "x4";
				}
				this.uIControl.loaTimeTxt.text = this.timeCountLoa.Hours.ToString("00") + ":" + this.timeCountLoa.Minutes.ToString("00") + ":" + this.timeCountLoa.Seconds.ToString("00");
				this.uIControl.loaTimeOnAskTxt.text = this.timeCountLoa.Hours.ToString("00") + ":" + this.timeCountLoa.Minutes.ToString("00") + ":" + this.timeCountLoa.Seconds.ToString("00");
				base.StartCoroutine("CountDownLoa");
				if (PlayerPrefs.GetInt("loadai") != 0)
				{
					this.CancelNoti("loadai");
				}
				// The speaker reminder is scheduled 15 minutes before expiry, replacing any
				// pending reminder with the same key.
				this.CallNoti(this.timeCountLoa.Subtract(new TimeSpan(0, 15, 0)), "Your speaker is about to run out of electricity. Come and Power Up to remain Music.", "loadai");
			}
		}, 4);
	}

	public void ShowRainBowSub()
	{
		this.audioControl.Discover(0);
		// The rainbow boost sets the scale to 3.0. Products re-read their cooldown after the
		// change so the new scale takes effect.
		this.scaleRainbow = 3.0;
		this.rainbowObj.SetActive(true);
		for (int i = 0; i < this.productControl.Length; i++)
		{
			this.productControl[i].GetCoolDown();
		}
		this.ShowProfitsPerSeconds();
		this.uIControl.txtTimeRainBow.gameObject.SetActive(false);
		this.dataConfig.countMission = 0;
		for (int j = 0; j < this.uIControl.imgRainbow.Length; j++)
		{
			this.uIControl.imgRainbow[j].sprite = this.uIControl.checkRainbowSpr[1];
		}
		this.uIControl.rainBowBt.interactable = false;
		this.uIControl.rainbowImg.sprite = this.uIControl.rainbowSpr[0];
		base.StopCoroutine("CountDownRainBow");
		this.audioControl.GoldReach(1);
	}

	public void HideRainBowSub()
	{
		base.StopCoroutine("CountDownRainBow");
		this.uIControl.txtTimeRainBow.gameObject.SetActive(false);
		this.timeCountRainBow = TimeSpan.Zero;
		this.rainbowObj.SetActive(false);
		this.audioControl.Discover(0);
		// Cooldowns are restored only when the boost was active, and the saved end time is cleared
		// so it does not resume on load.
		if (this.scaleRainbow == 3.0)
		{
			this.scaleRainbow = 1.0;
			this.rainbowObj.SetActive(false);
			this.dataConfig.timeRainBow = string.Empty;
			for (int i = 0; i < this.productControl.Length; i++)
			{
				this.productControl[i].GetCoolDown();
			}
			this.ShowProfitsPerSeconds();
		}
		for (int j = 0; j < this.uIControl.imgRainbow.Length; j++)
		{
			this.uIControl.imgRainbow[j].sprite = this.uIControl.checkRainbowSpr[1];
		}
		this.uIControl.rainBowBt.interactable = true;
		this.uIControl.rainbowImg.sprite = this.uIControl.rainbowSpr[1];
		this.audioControl.GoldReach(1);
	}

	public void ShowRainBow()
	{
		base.StopCoroutine("CountDownRainBow");
		// Each activation adds 24 hours. A first activation stamps the end time from now, and a
		// later one extends the saved timestamp.
		this.timeCountRainBow = this.timeCountRainBow.Add(new TimeSpan(24, 0, 0));
		this.audioControl.Discover(0);
		if (this.scaleRainbow == 1.0)
		{
			this.scaleRainbow = 3.0;
			this.rainbowObj.SetActive(true);
			this.dataConfig.timeRainBow = GameManager.WriteTimestamp(UnbiasedTime.Instance.Now().Add(new TimeSpan(24, 0, 0)));
			for (int i = 0; i < this.productControl.Length; i++)
			{
				this.productControl[i].GetCoolDown();
			}
			this.ShowProfitsPerSeconds();
		}
		else
		{
			this.dataConfig.timeRainBow = GameManager.WriteTimestamp(GameManager.ReadTimestamp(this.dataConfig.timeRainBow).Add(new TimeSpan(24, 0, 0)));
		}
		this.uIControl.txtTimeRainBow.gameObject.SetActive(true);
		this.uIControl.txtTimeRainBow.text = this.timeCountRainBow.Hours.ToString("00") + ":" + this.timeCountRainBow.Minutes.ToString("00") + ":" + this.timeCountRainBow.Seconds.ToString("00");
		if (!this.uIControl.txtTimeRainBow.gameObject.activeInHierarchy)
		{
			this.uIControl.txtTimeRainBow.gameObject.SetActive(true);
		}
		// Activating the rainbow consumes the mission progress that unlocked it and locks the
		// button.
		this.dataConfig.countMission = 0;
		for (int j = 0; j < this.uIControl.imgRainbow.Length; j++)
		{
			this.uIControl.imgRainbow[j].sprite = this.uIControl.checkRainbowSpr[1];
		}
		this.uIControl.rainBowBt.interactable = false;
		this.uIControl.rainbowImg.sprite = this.uIControl.rainbowSpr[0];
		base.StartCoroutine("CountDownRainBow");
		this.audioControl.GoldReach(1);
	}

	public void CreateBox(Transform trs)
	{
		// No boxes drop until the sixth ground has been opened.
		if (this.dataConfig.indexOpenLastGround < 6)
		{
			return;
		}
		if (this.stateGame == GameManager.StateGame.normal)
		{
			// Box drop odds depend on the game state: 1 in 400 in normal, 1 in 30 in reset and 1
			// in 50 in high. Any other state never drops a box.
			if (UnityEngine.Random.Range(0, 400) != 0)
			{
				return;
			}
			int countFreeBox = this.CountFreeBox;
			this.CountFreeBox = countFreeBox + 1;
			this.InitBox(trs);
			return;
		}
		else if (this.stateGame == GameManager.StateGame.reset)
		{
			if (UnityEngine.Random.Range(0, 30) != 0)
			{
				return;
			}
			int countFreeBox2 = this.CountFreeBox;
			this.CountFreeBox = countFreeBox2 + 1;
			this.InitBox(trs);
			return;
		}
		else
		{
			if (this.stateGame == GameManager.StateGame.high && UnityEngine.Random.Range(0, 50) == 0)
			{
				int countFreeBox3 = this.CountFreeBox;
				this.CountFreeBox = countFreeBox3 + 1;
				this.InitBox(trs);
			}
			return;
		}
	}

	public void InitCoin(Transform trs)
	{
		// Pooled pickups are reused first, and a new one is instantiated only when the pool is
		// empty. Gems, seeds and exp get a random offset of up to ±0.4 or ±0.8 units, so several
		// pickups do not stack on one spot.
		if (this.coinFlyList.Count > 0)
		{
			this.coinFlyList[0].Init(trs.position);
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.coinFly, base.transform);
		gameObject.GetComponent<CoinFly>().Init(trs.position);
	}

	public void InitGem(Transform trs)
	{
		if (this.gemFlyList.Count > 0)
		{
			this.gemFlyList[0].Init(trs.position);
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.gemFly, base.transform);
		gameObject.GetComponent<GemFly>().Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f), 0f));
	}

	public void InitSeed(Transform trs)
	{
		if (this.seedFlyList.Count > 0)
		{
			this.seedFlyList[0].Init(trs.position);
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.seedFly, base.transform);
		gameObject.GetComponent<SeedFly>().Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f), 0f));
	}

	public void InitBox(Transform trs)
	{
		if (this.stateGame == GameManager.StateGame.reset)
		{
			this.CheckMission(6, 1.0);
		}
		if (this.boxFlyList.Count > 0)
		{
			this.boxFlyList[0].Init(trs.position);
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.boxFly, base.transform);
		gameObject.GetComponent<BoxFly>().Init(trs.position);
	}

	public void InitResetObj(Sprite spr, Vector3 pos, bool c = false)
	{
		if (this.resetObjControls.Count > 0)
		{
			this.resetObjControls[0].Init(spr, pos, c);
			return;
		}
		UnityEngine.Object.Instantiate<GameObject>(this.resetObjFly, base.transform).GetComponent<ResetObjControl>().Init(spr, pos, c);
	}

	public void CollectExp(Transform trs, int value = 5)
	{
		// Unity's integer Random.Range excludes its upper bound, so this is always 4 pickups
		// however large the exp value is.
		int num = UnityEngine.Random.Range(4, 5);
		this.dataConfig.exp += (double)value;
		// Experience needed to clear a level is 40 × (2 × level − 1). Level 1 needs 40, level 3
		// needs 200. Reaching it resets exp to 0, so any surplus from this award is dropped.
		if (this.dataConfig.exp >= 40.0 * (2.0 * (double)this.dataConfig.level - 1.0))
		{
			this.dataConfig.exp = 0.0;
			this.dataConfig.level++;
			this.uIControl.expControl.Change(this.dataConfig.level, 0f);
			this.CheckMission(0, 1.0);
			if (!this.uIControl.levelUpObj.gameObject.activeSelf)
			{
				this.uIControl.levelUpObj.gameObject.SetActive(true);
			}
			// A level-up closes the daily panel so the level-up popup is not hidden behind it.
			if (this.panelDaily.activeInHierarchy)
			{
				this.panelDaily.SetActive(false);
				this.CloseMission();
			}
			this.audioControl.playerUpSource.Play();
		}
		else
		{
			// The bar is filled with the fraction of the current level's threshold, using the same
			// formula as the level-up check above.
			this.uIControl.expControl.Change((float)(this.dataConfig.exp / (40.0 * (2.0 * (double)this.dataConfig.level - 1.0))));
		}
		for (int i = 0; i < num; i++)
		{
			if (this.expFlyList.Count > 0)
			{
				this.expFlyList[0].Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f), 0f));
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.expFly, base.transform);
				gameObject.GetComponent<ExpFly>().Init(trs.position + new Vector3(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f), 0f));
			}
		}
	}
}
