/*
 * Picks which sale offer to show, grants one-time social rewards, handles in-app purchases that
 * unlock products or decorations, turns the weekly subscription on and off, and collects offline
 * profit. State is shared through dataConfig, listGroundData and listLock, the list of
 * still-locked products. Purchase callbacks shrink listLock, and GetNewSale reads it to decide
 * whether offer 2 can be picked. Each purchase method passes a delegate to
 * IapControl.Instance.BuyProductID and puts its unlocks, flags, logging and thank-you popup inside
 * it, while sale panels are hidden right away.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Chooses dataConfig.indexSale and, for offers 2 and 5, the product in idProfitsSale. Once a
	/// day has passed since firstTime, it draws uniformly from every offer whose condition holds.
	/// Before that, it draws from a small set that depends on the scaleSun, scaleCloud and scaleLoa
	/// values. Some draws leave the previous indexSale in place.
	/// </summary>
	public void GetNewSale()
	{
		// The show time is stamped before any early return, so it is updated even when no offer is
		// left and the button is hidden.
		dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
		if ((UnbiasedTime.Instance.Now() - ReadTimestamp(dataConfig.firstTime)).TotalDays >= 1.0)
		{
			// Each offer is added at most once, so every eligible offer has the same chance. For
			// example, with five entries each has a one in five chance.
			List<int> offers = new List<int>();
			if (dataConfig.scaleSun == 2)
			{
				offers.Add(1);
			}
			if (dataConfig.scaleCloud == 2)
			{
				offers.Add(0);
			}
			if (dataConfig.scaleLoa == 2)
			{
				offers.Add(10);
			}
			if (listLock.Count > 0)
			{
				offers.Add(2);
			}
			// Offers 4 and 5 share the same ground threshold; offer 3 also needs SunRain100 to be
			// false.
			if (dataConfig.indexOpenLastGround >= 5)
			{
				if (!dataConfig.SunRain100)
				{
					offers.Add(3);
				}
				offers.Add(4);
				offers.Add(5);
			}
			if (dataConfig.indexOpenLastGround >= 9)
			{
				offers.Add(9);
			}
			if (!dataConfig.buyMonthPack)
			{
				offers.Add(6);
			}
			// Offer 7 stays eligible after the gold member purchase sets xOfflineProfit to 3; only
			// a value of exactly 5 removes it.
			if (dataConfig.xOfflineProfit != 5)
			{
				offers.Add(7);
			}
			if (!dataConfig.buyFullAds)
			{
				offers.Add(8);
			}
			// With nothing eligible the sale button is hidden and indexSale keeps its old value.
			if (offers.Count == 0)
			{
				uIControl.saleBt.SetActive(false);
				return;
			}
			Debug.Log("a.count : " + offers.Count);
			dataConfig.indexSale = offers[UnityEngine.Random.Range(0, offers.Count)];
		}
		else if (dataConfig.scaleSun == 2 && dataConfig.scaleCloud == 2 && dataConfig.scaleLoa == 2)
		{
			// Range(0, 100) % 4 splits the 100 values evenly, so 0, 1, 2 and 10 (from 3) each come
			// up 25 times in 100. Offer 2 with listLock empty keeps the previous value.
			int draw = UnityEngine.Random.Range(0, 100) % 4;
			if (draw < 3)
			{
				if (draw != 2 || listLock.Count > 0)
					dataConfig.indexSale = draw;
			}
			else
			{
				dataConfig.indexSale = 10;
			}
		}
		else if (dataConfig.scaleCloud == 4)
		{
			// When scaleLoa and scaleSun are both 4, the scaleLoa branch is checked first and
			// wins.
			if (dataConfig.scaleLoa == 4 || dataConfig.scaleSun == 4)
			{
				if (dataConfig.scaleLoa == 4)
				{
					// Even and odd draws split the 100 values 50/50. Even gives offer 2, but only
					// while locked products remain; odd gives offer 1.
					int draw = UnityEngine.Random.Range(0, 100) % 2;
					if (draw == 0)
					{
						if (listLock.Count > 0)
						{
							dataConfig.indexSale = 2;
						}
					}
					else
					{
						dataConfig.indexSale = 1;
					}
				}
				else
				{
					// Same 50/50 split as above, but odd draws give offer 10 instead of 1.
					int draw = UnityEngine.Random.Range(0, 100) % 2;
					if (draw == 0)
					{
						if (listLock.Count > 0)
						{
							dataConfig.indexSale = 2;
						}
					}
					else
					{
						dataConfig.indexSale = 10;
					}
				}
			}
			else
			{
				// 100 values % 3 gives 34 zeros and 33 each of 1 and 2. Zero maps to offer 1, one
				// to offer 2, and two to offer 10. Offer 2 with listLock empty keeps the previous
				// value.
				int draw = UnityEngine.Random.Range(0, 100) % 3;
				if (draw < 2)
				{
					if (draw == 0 || listLock.Count > 0)
						dataConfig.indexSale = draw + 1;
				}
				else
				{
					dataConfig.indexSale = 10;
				}
			}
		}
		else if (dataConfig.scaleLoa == 4)
		{
			if (dataConfig.scaleSun == 2)
			{
				// Draws map straight to offers 0, 1 and 2 with 34, 33 and 33 chances in 100. Offer
				// 2 is skipped when listLock is empty.
				int draw = UnityEngine.Random.Range(0, 100) % 3;
				if (draw != 2 || listLock.Count > 0)
					dataConfig.indexSale = draw;
			}
			else if (listLock.Count > 0)
			{
				// When scaleSun is not 2, only offer 2 is possible here; with no locked products
				// indexSale is left unchanged.
				dataConfig.indexSale = 2;
			}
		}
		else
		{
			// Here 0 gets 34 of the 100 draws, 1 (mapped to 10) gets 33, and 2 gets 33. Offer 2
			// with listLock empty keeps the previous value.
			int draw = UnityEngine.Random.Range(0, 100) % 3;
			if (draw == 1)
			{
				dataConfig.indexSale = 10;
			}
			else
			{
				if (draw == 0 || listLock.Count > 0)
					dataConfig.indexSale = draw;
			}
		}
		// Runs on the final indexSale, including one kept from an earlier call, so the target
		// product is drawn again each time.
		switch (dataConfig.indexSale)
		{
		case 2:
			// Offer 2 names one random still-locked product as its target. One kept from before
			// with listLock now empty keeps its product.
			if (listLock.Count > 0)
				dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
			break;
		case 5:
			// The tiers come out even. Legendary gets 1/4. Rare gets 3/4 × 1/3 = 1/4. Common gets
			// 3/4 × 2/3 × 1/2 = 1/4, and uncommon gets the remaining 1/4.
			if (UnityEngine.Random.Range(0, 4) == 0)
			{
				dataConfig.idProfitsSale = listLegendary[UnityEngine.Random.Range(0, listLegendary.Count)].idProduct;
			}
			else if (UnityEngine.Random.Range(0, 3) == 0)
			{
				dataConfig.idProfitsSale = listRare[UnityEngine.Random.Range(0, listRare.Count)].idProduct;
			}
			else if (UnityEngine.Random.Range(0, 2) == 0)
			{
				dataConfig.idProfitsSale = listComon[UnityEngine.Random.Range(0, listComon.Count)].idProduct;
			}
			else
			{
				dataConfig.idProfitsSale = listUnComon[UnityEngine.Random.Range(0, listUnComon.Count)].idProduct;
			}
			break;
		}
	}

	public void showRate()
	{
		popupRate.SetActive(true);
	}

	/// <summary>
	/// Starts runInitCash on this MonoBehaviour, so six gem effects appear at _transform over about
	/// 0.6 seconds.
	/// </summary>
	public void runInitCashLevelUp(Transform _transform)
	{
		StartCoroutine(runInitCash(_transform));
	}

	/// <summary>
	/// Spawns six coin effects at the tutorial coin image, one every 0.1 seconds.
	/// </summary>
	public IEnumerator runInitCoin()
	{
		int i = 0;
		while (i < 6)
		{
			InitCoin(tutorialUI.imgCoin.transform);
			yield return new WaitForSeconds(0.1f);
			i++;
		}
	}

	/// <summary>
	/// Same pacing as runInitCoin, but spawns gem effects at the given transform.
	/// </summary>
	public IEnumerator runInitCash(Transform _transform)
	{
		int i = 0;
		while (i < 6)
		{
			InitGem(_transform);
			yield return new WaitForSeconds(0.1f);
			i++;
		}
	}

	/// <summary>
	/// The 30-gem reward is given only while shareFB is 0. The flag is then set to 1, so later
	/// presses only open the share dialog.
	/// </summary>
	public void shareFB()
	{
		if (dataConfig.shareFB == 0)
		{
			Fbcontrol.Instance.ShareFb();
			dataConfig.shareFB = 1;
			Gem += 30.0;
			CashEarn += 30.0;
			// The loop runs for i from 0 to 6, which spawns seven gem effects at once.
			for (int i = 0; i <= 6; i++)
			{
				InitGem(btnShareFB.transform);
			}
			btnShareFB.SetActive(false);
		}
		else
		{
			Fbcontrol.Instance.ShareFb();
		}
	}

	/// <summary>
	/// Follows the same one-time pattern as shareFB, with a reward of 50 gems and seven effects,
	/// then opens the page on every later press.
	/// </summary>
	public void likeFB()
	{
		if (dataConfig.likeFB == 0)
		{
			Application.OpenURL("https://www.facebook.com/example-game-page");
			dataConfig.likeFB = 1;
			Gem += 50.0;
			CashEarn += 50.0;
			for (int i = 0; i <= 6; i++)
			{
				InitGem(btnLikeFB.transform);
			}
			btnLikeFB.SetActive(false);
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/example-game-page");
		}
	}

	/// <summary>
	/// Same one-time reward as shareFB: 30 gems, seven effects, and the button is hidden.
	/// </summary>
	public void yotube()
	{
		if (dataConfig.subYoutube == 0)
		{
			Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
			dataConfig.subYoutube = 1;
			Gem += 30.0;
			CashEarn += 30.0;
			for (int i = 0; i <= 6; i++)
			{
				InitGem(btnYoutube.transform);
			}
			btnYoutube.SetActive(false);
		}
		else
		{
			Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
		}
	}

	/// <summary>
	/// Toggles the panel. When opening it while the shop is visible, it calls OpenShop(0).
	/// </summary>
	public void showPanelTrangTri(GameObject panel)
	{
		// Toggling is ignored outside StateGame.normal.
		if (stateGame == StateGame.normal)
		{
			if (panel.activeInHierarchy)
			{
				panel.SetActive(false);
			}
			else
			{
				panel.SetActive(true);
				if (shop.activeInHierarchy)
				{
					OpenShop(0);
				}
			}
		}
	}

	/// <summary>
	/// Closes the panel and brings back product animation and every HUD object that might have been
	/// hidden, then plays the back sound.
	/// </summary>
	public void hidePanelTrangTri(GameObject panel)
	{
		panel.SetActive(false);
		ChangeActiveAnimationProduct(true);
		if (!uIControl.obj.activeInHierarchy)
		{
			uIControl.obj.SetActive(true);
		}
		audioControl.OpenButtonBack();
		if (!uIControl.gameplayObj.activeInHierarchy)
		{
			uIControl.gameplayObj.SetActive(true);
		}
		if (!uIControl.rainAskObj.activeInHierarchy)
		{
			uIControl.rainAskObj.SetActive(true);
		}
		if (!uIControl.loaAskObj.activeInHierarchy)
		{
			uIControl.loaAskObj.SetActive(true);
		}
		if (!uIControl.AirAskObj.activeInHierarchy)
		{
			uIControl.AirAskObj.SetActive(true);
		}
		if (!uIControl.btnHighObj.activeInHierarchy)
		{
			uIControl.btnHighObj.SetActive(true);
		}
	}

	/// <summary>
	/// Unlocks every quality-0 product still at index 0 by moving it to index 1 and removing it
	/// from listLock, so GetNewSale's offer 2 can no longer target it.
	/// </summary>
	public void unlockAllCommon()
	{
		IapControl.Instance.BuyProductID("unlockallcommon", delegate
		{
			for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
			{
				if (GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct).qualityItem == 0 && dataConfig.dataZiggProducts[i].index == 0)
				{
					listLock.Remove(GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct));
					dataConfig.dataZiggProducts[i].index = 1;
				}
			}
			dataConfig.buyAllCommon = true;
			LogEventTop(0.0, 10.0);
			LogEventIAP("unlockallcommon", 10);
			audioControl.GoldReach(1);
			uIControl.thankIap.SetActive(true);
		});
		// The sale panel closes as soon as the purchase starts, without waiting for the callback.
		panelSale.SetActive(false);
	}

	/// <summary>
	/// Same as unlockAllCommon but for quality 1. It also clears changeListProductZigg.
	/// </summary>
	public void unlockAllUncommon()
	{
		IapControl.Instance.BuyProductID("unlockalluncommon", delegate
		{
			for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
			{
				if (GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct).qualityItem == 1 && dataConfig.dataZiggProducts[i].index == 0)
				{
					listLock.Remove(GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct));
					dataConfig.dataZiggProducts[i].index = 1;
				}
			}
			dataConfig.buyAllUncommon = true;
			changeListProductZigg = false;
			Instance.LogEventTop(0.0, 10.0);
			LogEventIAP("unlockalluncommon", 10);
			audioControl.GoldReach(1);
			uIControl.thankIap.SetActive(true);
		});
		panelSale.SetActive(false);
	}

	public void buyRemoveAds()
	{
		IapControl.Instance.BuyProductID("removeads", delegate
		{
			Instance.dataConfig.buyFullAds = true;
			Instance.LogEventTop(0.0, 3.0);
			LogEventIAP("removeads", 3);
			audioControl.GoldReach(1);
			uIControl.thankIap.SetActive(true);
		});
	}

	public void unlockAllVip()
	{
		IapControl.Instance.BuyProductID("unlockallvip", delegate
		{
			for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
			{
				// Raises any quality-4 product below index 2 straight to index 2, skipping index
				// 1, and removes it from listLock.
				if (dataConfig.dataZiggProducts[i].index < 2 && GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct).qualityItem == 4)
				{
					dataConfig.dataZiggProducts[i].index = 2;
					listLock.Remove(GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct));
				}
			}
			dataConfig.buyAllvip = true;
			changeListProductZigg = false;
			Instance.LogEventTop(0.0, 40.0);
			LogEventIAP("unlockallvip", 40);
			audioControl.GoldReach(1);
			uIControl.thankIap.SetActive(true);
		});
		panelSale.SetActive(false);
	}

	public void unlockAllGolden()
	{
		IapControl.Instance.BuyProductID("unlockallgoldenplantnew", delegate
		{
			for (int i = 0; i < dataConfig.dataZiggProducts.Count; i++)
			{
				// Golden products are found by the "golden" substring in their id, not by quality.
				if (dataConfig.dataZiggProducts[i].index < 2 && dataConfig.dataZiggProducts[i].idProduct.Contains("golden"))
				{
					dataConfig.dataZiggProducts[i].index = 2;
					listLock.Remove(GetBaseProduct(dataConfig.dataZiggProducts[i].idProduct));
				}
			}
			dataConfig.buyGolden = true;
			changeListProductZigg = false;
			Instance.LogEventTop(0.0, 22.0);
			LogEventIAP("unlockallgoldenplantnew", 22);
			audioControl.GoldReach(1);
			uIControl.thankIap.SetActive(true);
		});
		panelSale.SetActive(false);
	}

	/// <summary>
	/// The purchase callback rearranges decorations, sets xOfflineProfit to 3 (the multiplier
	/// xpanelSub applies to offline seconds), adds 1000 gems and hides tuong.
	/// </summary>
	public void buyGoldMember()
	{
		IapControl.Instance.BuyProductID("buygoldmembernew", delegate
		{
			for (int i = 0; i < dataConfig.listDecoration.Count; i++)
			{
				string id = dataConfig.listDecoration[i].id;
				// Decorations whose ids match these names or substrings are left untouched.
				if (!id.Contains("tivi") && !id.Contains("sofa") && id != "dog" && id != "cat" && id != "vet" && !id.Contains("hangrao") && !id.Contains("trash") && !id.Contains("house"))
				{
					// These six ids are set to state 2 and shown. Any other in-scope decoration
					// already at 2 is hidden and dropped to 1.
					if (id == "dieuhoa2" || id == "pump2" || id == "car4" || id == "tuong4" || id == "dronex3" || id == "den2")
					{
						GetDataDecoration(id).unlockDecoration = 2;
						ShowGameObjectDecoration(id);
					}
					else if (GetDataDecoration(id).unlockDecoration == 2)
					{
						HideGameObjectDecoration(id);
						GetDataDecoration(id).unlockDecoration = 1;
					}
				}
			}
			dataConfig.xOfflineProfit = 3;
			Gem += 1000.0;
			for (int j = 0; j < 6; j++)
			{
				InitGem(panelSale.transform);
			}
			tuong.SetActive(false);
			dataConfig.buyGoldMember = true;
			LogEventTop(0.0, 20.0);
			LogEventIAP("buygoldmembernew", 20);
			audioControl.GoldReach(1);
			uIControl.thankIap.SetActive(true);
		});
		panelSale.SetActive(false);
	}

	/// <summary>
	/// Undoes buySubWeekly. car7 goes to state 4 and loses the x2Seed bonus, car1 is shown again at
	/// state 2, and the VIP frames and rainbow are hidden.
	/// </summary>
	public void unSubWeekly()
	{
		for (int i = 0; i < dataConfig.listDecoration.Count; i++)
		{
			string id = dataConfig.listDecoration[i].id;
			if (id.Contains("car"))
			{
				if (id == "car7")
				{
					GetDataDecoration(id).unlockDecoration = 4;
					Instance.dataConfig.x2Seed = false;
					HideGameObjectDecoration(id);
				}
				else if (id == "car1")
				{
					ShowGameObjectDecoration(id);
					GetDataDecoration(id).unlockDecoration = 2;
				}
			}
		}
		// Clearing buyFullAds makes offer 8 eligible again in GetNewSale.
		dataConfig.buyFullAds = false;
		uIControl.khungAvaVip.SetActive(false);
		uIControl.khungAvaVipStats.SetActive(false);
		HideRainBowSub();
	}

	public void buySubWeekly()
	{
		// The subscription panel is hidden before the purchase starts.
		panelSub2.SetActive(false);
		IapControl.Instance.BuyProductID("vipmember", delegate
		{
			ShowRainBowSub();
			LogEventTop(0.0, 7.0);
			uIControl.ShowNoti(Instance.uIControl.likeSpr, "Welcome to Vip World", 1);
			audioControl.GoldReach(1);
			uIControl.thankIap.SetActive(true);
			LogEventIAP("weeklysub", 7);
			dataConfig.buyVipMember = true;
			dataConfig.buyFullAds = true;
			// car7 becomes the shown car and turns on x2Seed; any other car at state 2 is hidden
			// and set to 1.
			for (int i = 0; i < dataConfig.listDecoration.Count; i++)
			{
				string id = dataConfig.listDecoration[i].id;
				if (id.Contains("car"))
				{
					if (id == "car7")
					{
						GetDataDecoration(id).unlockDecoration = 2;
						dataConfig.x2Seed = true;
						ShowGameObjectDecoration(id);
					}
					else if (GetDataDecoration(id).unlockDecoration == 2)
					{
						HideGameObjectDecoration(id);
						GetDataDecoration(id).unlockDecoration = 1;
					}
				}
			}
			uIControl.khungAvaVip.SetActive(true);
			uIControl.khungAvaVipStats.SetActive(true);
		});
	}

	/// <summary>
	/// Works out the time away and pays offline profit for it, then closes the subscription and
	/// sale panels.
	/// </summary>
	public void xpanelSub()
	{
		double seconds = 0.0;
		// An empty lastTime gives zero seconds. Under 60 seconds also counts as zero, and more
		// than 8 hours is capped at 28800 (8 × 3600). For example, 3 hours away gives 10800
		// seconds.
		if (listGroundData.lastTime != string.Empty)
		{
			TimeSpan timeAway = UnbiasedTime.Instance.Now() - ReadTimestamp(listGroundData.lastTime);
			if (timeAway.TotalSeconds < 60.0)
			{
				seconds = 0.0;
			}
			else if (timeAway.TotalHours > 8.0)
			{
				seconds = 28800.0;
			}
			else
			{
				seconds = timeAway.TotalSeconds;
			}
		}
		// The timestamp is reset before payout, so an immediate second call sees under 60 seconds
		// and pays nothing.
		listGroundData.lastTime = WriteTimestamp(UnbiasedTime.Instance.Now());
		double offlineTime = 0.0;
		for (int i = 0; i < listGroundData.data.Count; i++)
		{
			if (listGroundData.data[i].levelProduct > 0)
			{
				// productControl is indexed in step with listGroundData.data, and only levelled
				// grounds earn. With 10800 seconds and xOfflineProfit 3, each ground is given
				// 32400 seconds.
				offlineTime += productControl[i].SetProfitAfterTime(seconds * dataConfig.xOfflineProfit);
			}
		}
		// The offline popup, time totals, open counters and the open-game log all depend on a
		// positive total.
		if (offlineTime > 0.0)
		{
			uIControl.gameplayObj.SetActive(false);
			uIControl.obj.SetActive(false);
			CloseAllPopUp();
			getOffline.Init(offlineTime);
			dataConfig.timeOffline += offlineTime;
			listGroundData.timeOffline += offlineTime;
			dataConfig.countStartTime++;
			listGroundData.timeOpen++;
			LogEventOpenGame();
		}
		// These panels close whether or not any profit was paid.
		panelSub2.SetActive(false);
		if (panelSale.activeInHierarchy)
		{
			panelSale.SetActive(false);
		}
	}
}
