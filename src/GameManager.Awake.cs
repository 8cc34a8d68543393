/*
 * Builds the game's runtime state when the manager wakes. Awake either creates fresh upgrade lists
 * and config from the base item and product tables, or loads the JSON saved in PlayerPrefs and
 * reconciles it with the current tables. It then sorts products into quality lists and a locked
 * list. The product loop reads dataZiggProducts by the same index as baseProducts, so the
 * reconcile step must run before it. UnlockGround later adds one ground's items to the same lists,
 * and DisplayAva sets an avatar sprite from a cached file or a Facebook profile picture.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Stores;
using UnityEngine.Purchasing.Security;

public partial class GameManager : MonoBehaviour {

	public void Awake (){
		// Set first so that the later Instance.dataConfig and Instance.CreateMission calls in this
		// method refer to this object.
		Instance = this;
		Application.targetFrameRate = 50;

		ShowAds = false;



		// The version check runs only when a network is reachable. A first launch just records
		// indexUpdate. A later launch with a lower stored value shows the update popup once, then
		// stores the new value so the popup does not appear again.
		if(Application.internetReachability != NetworkReachability.NotReachable){
			if(!PlayerPrefs.HasKey("GameVersion")){
				PlayerPrefs.SetInt("GameVersion",takeData.Instance.indexUpdate);
			}else{
				if(PlayerPrefs.GetInt("GameVersion",0)<takeData.Instance.indexUpdate){
					popupUpdateGame.SetActive(true);
					PlayerPrefs.SetInt("GameVersion", takeData.Instance.indexUpdate);
				}
			}
		}

		stateGame = StateGame.normal;
		stateUpgrade = StateUpgrade.one;

		// GetString returns an empty string when the key is missing, so a first launch takes this
		// branch and builds the upgrade lists from the base tables.
		if(PlayerPrefs.GetString("data") == string.Empty){
			
			listGroundData = new ListGroundData();
			listGroundData.maxIndexScaleAllProfit = 6;
			for (int i = 0; i < 11; i++) {
				StructItemList item = new StructItemList();
				item.idItem = baseItemScaleAllProfit.idTypeItem;
				item.state = BaseItem.State.gold;
				// The first five entries come straight from the start tables. Entries 5 to 10 grow
				// geometrically. For example, i = 7 gives price basePrice * scaleValue^2, value
				// level[2] and index 2.
				if(i<5){
					item.price = baseItemScaleAllProfit.startlevelPrice[i];
					item.value = baseItemScaleAllProfit.startlevelValueItem[i];
				}else{
					item.price = baseItemScaleAllProfit.basePrice * Math.Pow(baseItemScaleAllProfit.scaleValue,i-5);
					item.value = baseItemScaleAllProfit.level[i-5];
					item.index = i-5;
				}
                
				listGroundData.structItemList.Add(item);
			}

			for (int i = 0; i < baseItemCutAllTime.startlevelValueItem.Length; i++) {
				StructItemList item = new StructItemList();
				item.idItem = baseItemCutAllTime.idTypeItem;
				item.state = BaseItem.State.gold;
				item.index = i;
				item.price = baseItemCutAllTime.startlevelPrice[i];
				item.value = baseItemCutAllTime.startlevelValueItem[i];
				listGroundData.structItemList.Add(item);
			}

			for (int i = 0; i < baseItemPowerSeed.startlevelValueItem.Length; i++) {
				StructItemList item = new StructItemList();
				item.idItem = baseItemPowerSeed.idTypeItem;
				item.state = BaseItem.State.gold;
				item.index = i;
				item.price = baseItemPowerSeed.startlevelPrice[i];
				item.value = baseItemPowerSeed.startlevelValueItem[i];
				listGroundData.structItemList.Add(item);
			}

			// The gold list is sorted with StructItemList's own comparison after all three groups
			// are added, so the order of the loops above does not decide the final order.
			listGroundData.structItemList.Sort();


			
			listGroundData.maxIndexScaleAllProfitSeed = 10;
			for (int i = 0; i < 11; i++) {
				StructItemList item = new StructItemList();
				item.idItem = baseScaleAllProfitsSeed.idTypeItem;
				item.state = BaseItem.State.seed;
				if(i<1){
					item.price = baseScaleAllProfitsSeed.startlevelPrice[i];
					item.value = baseScaleAllProfitsSeed.startlevelValueItem[i];
				}else{
					// The exponent depends on (i-1)%13. For example, i = 6 uses exponent 5, while
					// i = 7 gives (i-1) = 6 and takes exponent 7. The price curve therefore jumps
					// a step at that point. Value and index always follow i-1.
					if(((i-1)%13) <6){
						item.price = baseScaleAllProfitsSeed.basePrice * Math.Pow(baseScaleAllProfitsSeed.scaleValue,i-1);
					}else if(((i-1)%13) >= 6 && ((i-1)%13) <10){
						item.price = baseScaleAllProfitsSeed.basePrice * Math.Pow(baseScaleAllProfitsSeed.scaleValue,i);
					}else{
						item.price = baseScaleAllProfitsSeed.basePrice * Math.Pow(baseScaleAllProfitsSeed.scaleValue,i+1);
					}
					item.value = baseScaleAllProfitsSeed.level[i-1];
					item.index = i-1;
				}
				listGroundData.itemSeedList.Add(item);
			}
			
			
			

			for (int i = 0; i < basePowerSeedSeed.startlevelValueItem.Length; i++) { 
				StructItemList item = new StructItemList();
				item.idItem = basePowerSeedSeed.idTypeItem;
				item.state = BaseItem.State.seed;
				item.index = i;
				item.price = basePowerSeedSeed.startlevelPrice[i];
				item.value = basePowerSeedSeed.startlevelValueItem[i];
				listGroundData.itemSeedList.Add(item);
			}
			listGroundData.itemSeedList.Sort();


		}else{

			// Any saved entry whose product id no longer matches a base product is given the id of
			// baseProducts[i*8]. For example, entry 2 takes the id at position 16.
			listGroundData = JsonUtility.FromJson<ListGroundData>(PlayerPrefs.GetString("data"));

			for (int i = 0; i < listGroundData.data.Count; i++)
			{
				if(GetBaseProduct(listGroundData.data[i].idProduct) == null){
					listGroundData.data[i].idProduct = baseProducts[i*8].idProduct;
				}								
			}
		}



		if(PlayerPrefs.GetString("dataconfig") == string.Empty){

			dataConfig = new DataConfig ();
			// All four timers start from the same unbiased "now".
			dataConfig.timeClound = WriteTimestamp (UnbiasedTime.Instance.Now());
			dataConfig.timeLoa = WriteTimestamp (UnbiasedTime.Instance.Now());
			dataConfig.timeRainBow = WriteTimestamp (UnbiasedTime.Instance.Now());
			dataConfig.timeThungRac = WriteTimestamp (UnbiasedTime.Instance.Now());

			// One progress record per base product, in base order and starting at index 0, keeps
			// dataZiggProducts parallel to baseProducts.
			for (int i = 0; i < baseProducts.Length; i++)
			{
				DataZiggProduct item = new DataZiggProduct();
				item.idProduct = baseProducts[i].idProduct;
				item.index = 0;
				dataConfig.dataZiggProducts.Add(item);
			}

			for (int i = 0; i < baseDecoration.Length; i++)
			{	
				ListDecoration item = new ListDecoration();
				item.id = baseDecoration[i].id;
				item.nameDecoration = baseDecoration[i].nameDecoration;

				// A decoration's unlock state is taken from a per-id PlayerPrefs key when one
				// exists. Otherwise it uses the table default.
				if(PlayerPrefs.HasKey(baseDecoration[i].id)){
					item.unlockDecoration = PlayerPrefs.GetInt(baseDecoration[i].id);
				}else{					
					item.unlockDecoration = baseDecoration[i].unlockDecoration;
				}
							

				dataConfig.listDecoration.Add(item);
			}
			
		}else{
			dataConfig = JsonUtility.FromJson<DataConfig> (PlayerPrefs.GetString ("dataconfig"));

			// Only decorations past the saved count are appended. This assumes new decorations
			// were added to the end of baseDecoration, so the existing entries still line up by
			// position.
			if(dataConfig.listDecoration.Count < baseDecoration.Length){//cập nhật thêm dữ liệu decoration
				for (int i = dataConfig.listDecoration.Count; i < baseDecoration.Length; i++)
				{
					ListDecoration item = new ListDecoration();
					item.id = baseDecoration[i].id;
					item.nameDecoration = baseDecoration[i].nameDecoration;

					if(baseDecoration[i].id == "trash2"){
						if(PlayerPrefs.HasKey("UnlockTrash3")){
							item.unlockDecoration = PlayerPrefs.GetInt("UnlockTrash3");
						}else{					
							item.unlockDecoration = baseDecoration[i].unlockDecoration;
						}
					}else if(baseDecoration[i].id == "trash3"){
						if(PlayerPrefs.HasKey("UnlockTrash2")){
							item.unlockDecoration = PlayerPrefs.GetInt("UnlockTrash2");
						}else{					
							item.unlockDecoration = baseDecoration[i].unlockDecoration;
						}
					}else{
						if(PlayerPrefs.HasKey(baseDecoration[i].id)){
							item.unlockDecoration = PlayerPrefs.GetInt(baseDecoration[i].id);
						}else{					
							item.unlockDecoration = baseDecoration[i].unlockDecoration;
						}
					}
					// When x5Offline is set, a newly appended dronex5 entry is forced to state 2,
					// whatever the key or default says.
					if(dataConfig.x5Offline && item.id == "dronex5"){
						item.unlockDecoration = 2;
					}


					dataConfig.listDecoration.Add(item);
				}
			}

			// On a count mismatch, the list is rebuilt in baseProducts order. Saved progress is
			// reused by id through GetDatazigg, and products with no saved record get a new one.
			if(baseProducts.Length != dataConfig.dataZiggProducts.Count){
				List<DataZiggProduct> updatelistData = new List<DataZiggProduct>();
				for (int i = 0; i < baseProducts.Length; i++){
					if(GetDatazigg(baseProducts[i].idProduct) != null){
						updatelistData.Add(GetDatazigg(baseProducts[i].idProduct));
					}else
					{
						DataZiggProduct item = new DataZiggProduct();
						item.idProduct = baseProducts[i].idProduct;
						updatelistData.Add(item);
					}								
				}
				dataConfig.dataZiggProducts.Clear();
				dataConfig.dataZiggProducts = updatelistData;
			}else{
				// When the counts match, ids are overwritten by position, so the progress stored
				// at slot i now belongs to baseProducts[i].
				for (int i = 0; i < baseProducts.Length; i++){
					if(baseProducts[i].idProduct != dataConfig.dataZiggProducts[i].idProduct){
						dataConfig.dataZiggProducts[i].idProduct = baseProducts[i].idProduct;
					}
				}
			}

			// A save with exactly three missions is extended to six. Slot 3 gets base 101 and
			// slots 4 and 5 get 102. Each item is added before CreateMission(i) is called for its
			// slot.
			if(Instance.dataConfig.listMission.Count == 3){
				for (int i = 3; i < 6; i++)
				{
					ListMission item = new ListMission();
					if(i == 3){
						item.baseMission = 101;
					}else if(i == 4 || i ==5){
						item.baseMission = 102;
					}
					Instance.dataConfig.listMission.Add(item);							
					Instance.CreateMission(i);
				}
			}

			if(dataConfig.buyGoldMember){
				// The block runs if any one of these five decorations has state 3. It then changes
				// every decoration except the tivi, sofa, hangrao, trash and house families and
				// the three pets.
				if(GetDataDecoration("car4").unlockDecoration == 3 ||
				GetDataDecoration("dieuhoa2").unlockDecoration == 3 ||
				GetDataDecoration("pump2").unlockDecoration == 3 ||
				GetDataDecoration("tuong4").unlockDecoration == 3 ||
				GetDataDecoration("den2").unlockDecoration == 3){
					for (int i = 0; i < dataConfig.listDecoration.Count; i++)
					{
						string id = dataConfig.listDecoration[i].id;

						if(!id.Contains("tivi") && !id.Contains("sofa") &&  
						!(id == "dog")  && !(id == "cat") && !(id == "vet") &&
						!id.Contains("hangrao")  && !id.Contains("trash") &&
						!id.Contains("house")){
							// The six listed decorations become state 2 and are shown. Any other
							// decoration in state 2 is hidden and set to 1. The offline profit
							// multiplier is set to 3.
							if( id == "dieuhoa2" || id =="pump2" || 
							id == "car4" || id == "tuong4" || id =="dronex3" || 
							id == "den2"){
								GetDataDecoration(id).unlockDecoration = 2;
								ShowGameObjectDecoration(id);
							}else if(GetDataDecoration(id).unlockDecoration == 2){
								HideGameObjectDecoration(id);
								GetDataDecoration(id).unlockDecoration = 1;
							}
						}
					}
					dataConfig.xOfflineProfit = 3;
				}
			}

			// Values stored under these PlayerPrefs keys override whatever the loaded config
			// holds.
			if(PlayerPrefs.HasKey("shareFB")){
				dataConfig.shareFB = PlayerPrefs.GetInt("shareFB");
			}

			if(PlayerPrefs.HasKey("likeFB")){
				dataConfig.likeFB = PlayerPrefs.GetInt("likeFB");
			}

			if(PlayerPrefs.HasKey("subYoutube")){
				dataConfig.subYoutube = PlayerPrefs.GetInt("subYoutube");
			}

			if(PlayerPrefs.HasKey("rate")){
				dataConfig.shareFB = PlayerPrefs.GetInt("rate");
			}

			if(PlayerPrefs.HasKey("firstPush")){
				dataConfig.firstPush = PlayerPrefs.GetInt("firstPush");
			}


			
		}





		listComon = new List<BaseProduct>();
		listUnComon = new List<BaseProduct>();
		listRare = new List<BaseProduct>();
		listLegendary = new List<BaseProduct>();
		listVip = new List<BaseProduct>();
		listLock = new List<BaseProduct>();

		// These counters track golden and VIP products already at index 2 or more. If nine or more
		// are found, the matching purchase flag is set after the loop.
		int count_Check_BuyPackGolden = 0;
		int count_Check_BuyPackVip = 0;

		for (int i = 0; i < baseProducts.Length; i++) {

			switch (baseProducts[i].qualityItem) {
			case 0:
				listComon.Add (baseProducts [i]);
				// A product is locked when its progress index is 0, or when there is no progress
				// data at all.
				if (dataConfig.dataZiggProducts.Count != 0) {
					if (dataConfig.dataZiggProducts [i].index == 0) {
						listLock.Add (baseProducts [i]);
					}
				} else {
					listLock.Add (baseProducts [i]);
				}
				break;
			case 1:
				listUnComon.Add (baseProducts [i]);
				if (dataConfig.dataZiggProducts.Count != 0) {
					if (dataConfig.dataZiggProducts [i].index == 0) {
						listLock.Add (baseProducts [i]);
					}
				} else {
					listLock.Add (baseProducts [i]);
				}
				break;
			case 2:
				listRare.Add (baseProducts [i]);
				if (dataConfig.dataZiggProducts.Count != 0) {
					if (dataConfig.dataZiggProducts [i].index == 0) {
						listLock.Add (baseProducts [i]);
					}else if(dataConfig.dataZiggProducts [i].idProduct.Contains("golden") && dataConfig.dataZiggProducts [i].index == 1){
						if(dataConfig.dataZiggProducts[i].normal[0] == 1 && 
						dataConfig.dataZiggProducts[i].normal[1] == 1 && 
						dataConfig.dataZiggProducts[i].normal[2] == 1 && 
						dataConfig.dataZiggProducts[i].normal[3] == 1){
							dataConfig.dataZiggProducts [i].index = 1;
						}else{
							dataConfig.dataZiggProducts [i].index = 0;
							listLock.Add (baseProducts [i]);
						}
					}

					// With buyGolden, every golden product is raised to at least index 2. Without
					// it, the products already at index 2 or more are only counted.
					if(dataConfig.buyGolden){
						if(dataConfig.dataZiggProducts[i].idProduct.Contains("golden")){
							if(dataConfig.dataZiggProducts [i].index <2){
								dataConfig.dataZiggProducts [i].index = 2;
							}
						}
					}else{
						if(dataConfig.dataZiggProducts[i].idProduct.Contains("golden")){
							if(dataConfig.dataZiggProducts [i].index>=2){
								count_Check_BuyPackGolden += 1;
							}
						}
					}
					
				} else {
					listLock.Add (baseProducts [i]);
				}
				break;
			case 3:
				listLegendary.Add (baseProducts [i]);
				if (dataConfig.dataZiggProducts.Count != 0) {
					if (dataConfig.dataZiggProducts [i].index == 0) {
						listLock.Add (baseProducts [i]);
					}
				} else {
					listLock.Add (baseProducts [i]);
				}
				break;
			case 4:
				listVip.Add (baseProducts [i]);
				if (dataConfig.dataZiggProducts.Count != 0) {
						// A VIP product at index 1 is reset to 0. When progress data exists, VIP
						// products are not added to listLock.
						if(dataConfig.dataZiggProducts [i].index == 1){	
							dataConfig.dataZiggProducts [i].index = 0;
						}
						if(dataConfig.buyAllvip){
							if(dataConfig.dataZiggProducts[i].index <2){
								dataConfig.dataZiggProducts[i].index = 2;
							}
						}else{
							if(dataConfig.dataZiggProducts[i].index>=2){
								count_Check_BuyPackVip +=1;
							}
						}
					
				} else {
					if(dataConfig.dataZiggProducts [i].index <2){
						listLock.Add (baseProducts [i]);
					}
				}
				break;
			}
		}
		// The flags are set here, after the loop, so the index raise for the pack happens on the
		// next Awake and not in this one.
		if(count_Check_BuyPackGolden>=9){
			dataConfig.buyGolden = true;
		}
		if(count_Check_BuyPackVip>=9){
			dataConfig.buyAllvip = true;
		}
	}

	/// <summary>
	/// Adds one ground's purchasable items to both lists. All per-ground tables are read at this
	/// index, so index must be valid for each of them. Both lists are re-sorted, and CheckUpgrade
	/// is called last.
	/// </summary>
	public void UnlockGround(int index){

		StructItemList autoItem = new StructItemList();
		autoItem.idItem = baseItemAuto.idTypeItem;
		autoItem.state = BaseItem.State.gold;
		autoItem.index = index;
		autoItem.price = baseItemAuto.startlevelPrice[index];
		autoItem.value = baseItemAuto.startlevelValueItem[index];

		listGroundData.structItemList.Add(autoItem);

		StructItemList saleItem = new StructItemList();
		saleItem.idItem = baseItemSaleUpgrade.idTypeItem;
		saleItem.state = BaseItem.State.gold;
		// The sale item's index is its start value cast to int, not the ground index.
		saleItem.index = (int)(baseItemSaleUpgrade.startlevelValueItem[index]);
		saleItem.price = baseItemSaleUpgrade.startlevelPrice[index];
		saleItem.value = baseItemSaleUpgrade.startlevelValueItem[index];
		listGroundData.structItemList.Add(saleItem);


		// Each profit level for this ground costs basePrice * scaleValue^i. For example, with four
		// levels the prices are basePrice times scaleValue^0, ^1, ^2 and ^3.
		for (int i = 0; i < baseItemScale1Profit[index].level.Length; i++)
		{
			StructItemList profitItem = new StructItemList();
			profitItem.idItem = baseItemScale1Profit[index].idTypeItem;
			profitItem.state = BaseItem.State.gold;
			profitItem.index = index;
			profitItem.price = baseItemScale1Profit[index].basePrice * Math.Pow(baseItemScale1Profit[index].scaleValue,i);
			profitItem.value = baseItemScale1Profit[index].level[i];
			listGroundData.structItemList.Add(profitItem);
		}
		 

		// A further item is added for the same ground, taking its price and value from the first
		// entry of the start tables.
		StructItemList startProfitItem = new StructItemList();
		startProfitItem.idItem = baseItemScale1Profit[index].idTypeItem;
		startProfitItem.state = BaseItem.State.gold;
		startProfitItem.index = index;
		startProfitItem.price = baseItemScale1Profit[index].startlevelPrice[0];
		startProfitItem.value = baseItemScale1Profit[index].startlevelValueItem[0]; 
		listGroundData.structItemList.Add(startProfitItem);


		listGroundData.structItemList.Sort();

		StructItemList saleSeedItem = new StructItemList();
		saleSeedItem.idItem = baseSaleUpgradeSeed.idTypeItem;
		saleSeedItem.state = BaseItem.State.seed;
		saleSeedItem.index = (int)(baseSaleUpgradeSeed.startlevelValueItem[index]);
		saleSeedItem.price = baseSaleUpgradeSeed.startlevelPrice[index];
		saleSeedItem.value = baseSaleUpgradeSeed.startlevelValueItem[index];
		listGroundData.itemSeedList.Add(saleSeedItem);

		for (int i = 0; i < basex31Profits.startlevelPrice.Length; i++)
		{
			// Only x3 packs whose start value, cast to int, equals this ground index are added.
			// Each one is given the fixed value 3.
			if((int)(basex31Profits.startlevelValueItem[i]) ==index){
				StructItemList ipack = new StructItemList();
				ipack.idItem = basex31Profits.idTypeItem;
				ipack.state = BaseItem.State.seed;
				ipack.index = (int)(basex31Profits.startlevelValueItem[i]);
				ipack.price = basex31Profits.startlevelPrice[i];
				ipack.value = 3;

				listGroundData.itemSeedList.Add(ipack);
			}
		}

		for (int i = 0; i < baseupgradeProfit[index].startlevelPrice.Length; i++)
		{
			StructItemList upgradeItem = new StructItemList();
			upgradeItem.idItem = baseupgradeProfit[index].idTypeItem;
			upgradeItem.state = BaseItem.State.seed;
			upgradeItem.index = i;
			upgradeItem.price = baseupgradeProfit[index].startlevelPrice[i];
			upgradeItem.value = baseupgradeProfit[index].startlevelValueItem[i];
			listGroundData.itemSeedList.Add(upgradeItem);
		}

		listGroundData.itemSeedList.Sort();

		CheckUpgrade();
	}

	/// <summary>
	/// The avatar is loaded from a cached ava.png in persistentDataPath when that file exists.
	/// Otherwise the current Facebook user's large profile picture is requested.
	/// </summary>
	IEnumerator DisplayAva(Image img)
	{
		FileInfo info = new FileInfo( Application.persistentDataPath+"/ava.png");

		string url;
		if(info.Exists){
			url = Path.Combine( Application.persistentDataPath, "ava.png" );
		}else{
			url = "https://graph.facebook.com/" + Fbcontrol.Instance.UserId + "/picture?type=large&redirect=true&width=128&height=128";
		}

		// The 2x2 size is only a placeholder. LoadImage resizes the texture to match the decoded
		// image.
		Texture2D tex = new Texture2D(2, 2);
        
        byte[] imgData;
        // Only a URL scheme marks the source as remote. A local path has no "://", so it is read
        // from disk synchronously.
        if( url.Contains("://") || url.Contains(":///") ) {
            using var www = UnityWebRequest.Get( url );
            yield return www.SendWebRequest();
            imgData = www.downloadHandler.data;
        } else {
            imgData = File.ReadAllBytes( url );
        }
        tex.LoadImage( imgData );

		Vector2 pivot = new Vector2(0.5f,0.5f);
		// The sprite covers the whole texture, with a centered pivot and 100 pixels per unit.
		img.sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), pivot,100.0f);

	}
}
