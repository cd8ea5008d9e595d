/*
 * Runs the magic box popup. It has a choice screen, where the box is opened for one gem (free in
 * two tutorial states) or through a Unity ad, and a result screen that shows what was granted.
 * ButtonActionUseGem picks the reward: fixed rewards for the tutorial steps and for the third and
 * fifth counted opening, and otherwise ItemGetSetting draws one entry without replacement from a
 * stored pool string. GetItem then builds the reward record, adds it to the inventory through the
 * game info controller and fills the result view. Closing or accepting destroys the popup, and
 * accepting also moves the tutorial to its next step.
 */
using UnityEngine;
using System.Collections.Generic;

public class csMagicBoxController : csEventReceiver
{
	public csEventReceiver mListener;
	public GameObject mChoicePopup;
	public GameObject mItemPopup;

	public GameObject mGoldType;
	public GameObject mItemType;
	public GameObject mSubItemType;
	public GameObject mPetItemType;
	public GameObject mGemItemType;
	public GameObject mFreeLabel;
	public GameObject mGemmLabel;

	public UILabel mGoldCountLabel;		// 골드 갯수
	public UILabel mPetItemCountLabel;  // 펫아이템 갯수

	public UISprite mItemSprite;		// 진열대 사진
	public UISprite mItemClassSprite;	// 진열대 등급 사진
	public UILabel mItemNameLabel;		// 진열대
	public GameObject mItemBaseObject;

	public UILabel mSubNameLabel;
	public UILabel mSubDecLabel;
	public UISprite mSubItemSprite;
	public UISprite mSubItemClass;
	public UIButton mUnityAdsButton;

	public string mTag = string.Empty;
	/// <summary>
	/// Parallel stat rows for an equipment reward, filled from index 0 with each nonzero stat; they
	/// need as many entries as stats shown, up to five.
	/// </summary>
	public List<UISprite> mItemInfoSprite = new List<UISprite>();
	public List<UILabel> mItemInfoValue = new List<UILabel>();


	public void ShowMagicBox()
	{
		this.gameObject.SetActive(true);
		mChoicePopup.SetActive(true);
		mItemPopup.SetActive(false);

		string tutostate = csPlayerSecure.GetInstance().GetString("TutorialState");
		// Only these two tutorial states switch to the free label; otherwise both labels keep
		// their scene state.
		if(tutostate == "ShowMagicBox"|| tutostate == "BlackSmithEvent_1" )
		{
			mFreeLabel.SetActive(true);
			mGemmLabel.SetActive(false);
		}

		// When no ad is ready, the ad button is disabled and given a grey sprite.
		bool ready = csSolrofenInAppManager.GetInstance().GetEnableReadyUnityAD();

		if(ready == true)
		{
			mUnityAdsButton.normalSprite = "equip_sell";
			mUnityAdsButton.enabled = true;
		}
		else
		{
			mUnityAdsButton.normalSprite = "trophy_gray_button";
			mUnityAdsButton.enabled = false;
		}
	}

	private void BoxOpenCount()
	{
		// The count is stored as "Count_<n>"; an unset value starts from "Count_0", so the first
		// opening stores "Count_1". The new value is saved both locally and through
		// SetPlayerSecureData.
		string count = csPlayerSecure.GetInstance().GetString("OpenMagicBoxCount");
		if(count == string.Empty)
		{
			count = "Count_0";
		}
		count = count.Replace("Count_", string.Empty);
		int int_count = int.Parse(count);
		int_count++;
		csPlayerSecure.GetInstance().SetString("OpenMagicBoxCount", "Count_" + int_count.ToString());
		csGameInfoController.GetInstance().SetPlayerSecureData("OpenMagicBoxCount", "Count_" + int_count.ToString());

		//10회 오픈 업적
		if(int_count == 10)
		{
			csGoogleplayGameServiceManager.GoogleAchievement(100.0f, "YOUR_ACHIEVEMENT_ID");
		}
	}

	/// <summary>
	/// TNK 버튼 
	/// </summary>
	public void ButtonActionTNK(){
		csBGMManager.PlayEffect ("sound_0_09_ui_click");

		// An ad opening is counted here before the ad is shown; this method grants no reward
		// itself.
		BoxOpenCount();
		csSolrofenInAppManager.GetInstance().ShowUnityAD();
	}
	public void ButtonActionUseGem()
	{
		string state = csPlayerSecure.GetInstance().GetString("TutorialState");

		

		// The first tutorial branch deducts no gem and counts no opening. It grants type 3, which
		// is pet items according to GetItem's summary, and that branch ignores the "B" class.
		if(state == "ShowMagicBox")
		{
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			csPlayerSecure.GetInstance().SetString("TutorialState", "ShowMagicBoxEnd");
			GetItem(3, "B");
			

			GameObject mainController = GameObject.Find("MainGameController");
			if(mainController != null)
			{
				mainController.GetComponent<csMainGameController>().RefreshCharge();
				mainController.GetComponent<csMainGameController>().mTutorialListener.Listener("Tutorial_9", null, null);
			}
		}		
		else if(state == "BlackSmithEvent_1")
		{
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			BlackSmithGetItem();
			GameObject mainController = GameObject.Find("MainGameController");
			if(mainController != null)
			{
				mainController.GetComponent<csMainGameController>().RefreshCharge();
				mainController.GetComponent<csMainGameController>().mTutorialListener.Listener("Tutorial_17", null, null);

				csPlayerSecure.GetInstance().SetString("TutorialState", "BlackSmithGetItem");
				Debug.Log("MagicBoxController 101 Line ====");
				csGameInfoController.GetInstance().SetPlayerSecureData("TutorialState", "BlackSmithGetItem");
			}
			
		}
		else
		{
			// The gem count is stored as a string, and at least one gem is needed to open the box.
			int gem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));			
			
			if(gem >= 1)
			{
				csBGMManager.PlayEffect ("sound_0_09_ui_click");
				csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "1");

				BoxOpenCount();

				// This re-reads the count that BoxOpenCount just wrote. Ad openings are counted
				// too, so the third and fifth openings can include ad ones. The third grants type
				// 5 (a pet) of class C, the fifth grants type 6 (a horse) of class B, and all
				// others draw from the pool.
				string count = csPlayerSecure.GetInstance().GetString("OpenMagicBoxCount");
				count = count.Replace("Count_", string.Empty);
				if(count == "3")
				{
					GetItem(5, "C");
					GameObject mainController = GameObject.Find("MainGameController");
					if(mainController != null)
					{
						mainController.GetComponent<csMainGameController>().RefreshCharge();
					}
				}
				else if(count == "5")
				{
					GetItem(6, "B");
					GameObject mainController = GameObject.Find("MainGameController");
					if(mainController != null)
					{
						mainController.GetComponent<csMainGameController>().RefreshCharge();
					}
				}
				else
				{
					ItemGetSetting();
				}
			}
			else
			{
				// Without gems, an alert asks for confirmation, and its answer comes back to
				// Listener under the tag "GoGemShop".
				GameObject mainController = GameObject.Find("MainGameController");
				if(mainController != null)
				{
					mainController.GetComponent<csMainGameController>().ShowMessageAlert(LO.GetInstance().mStringList[15], this, "GoGemShop");
				}
			}
		}
	}

	public void ItemGetSetting()
	{
		Debug.Log("ItemGetSetting IN");
		//랜덤뽑기
		string str = csPlayerInfoManager.GetInstance().GetBoxRandom();
		string[] arrString = str.Split('_');
		int randomIndex = Random.Range(0, arrString.Length);
		string result = arrString[randomIndex];
		string resultClass = string.Empty;
		string remainString = string.Empty;

		// Rebuilds the pool without the drawn entry. With "Item-B_Gold_Sub-A" and randomIndex 1
		// the loop yields "Item-B_Sub-A". With randomIndex 2, the last entry, an underscore is
		// added only while i < Length - 2, so it yields "Item-B_Gold" with no trailing separator.
		for(int i = 0; i < arrString.Length; i++)
		{
			if(i != randomIndex)
			{
				remainString += arrString[i];
				if(randomIndex == arrString.Length-1)
				{
					if(i < arrString.Length- 2)
					{
						remainString += "_";
					}
				}	
				else
				{
					if(i != arrString.Length -1)
					remainString += "_";
				}
			}
		}

		// Drawing from a one-entry pool leaves an empty string, so ResetBoxRandom refills the pool
		// instead of saving it.
		if(remainString == string.Empty || remainString == "_")
		{
			csPlayerInfoManager.GetInstance().ResetBoxRandom();
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("RandomBoxClassRandomContainer",remainString);
			csPlayerInfoManager.GetInstance().SetBoxRandom(remainString);
		}


		// Entries without "-" leave resultClass empty; the Item, Sub and Pet branches of GetItem
		// then fall back to class C.
		if(result.Contains("-"))
		{
			string[] split = result.Split('-');
			result = split[0];
			resultClass = split[1];
		}
		Debug.Log("Class ==="+ resultClass);
		Debug.Log("ItemType ==== "+ result);



		// Maps the type name to GetItem's index; any unknown name falls back to 4, the gem reward.
		if(result == "Item")
		{
			randomIndex = 0;
		}
		else if(result == "Gold")
		{
			randomIndex = 1;
		}
		else if(result == "Sub")
		{
			randomIndex = 2;
		}
		else if(result == "PetItem")
		{
			randomIndex = 3;
		}
		else if(result == "Gem")
		{
			randomIndex = 4;
		}
		else if(result == "Pet")
		{
			randomIndex = 5;
		}
		else if(result == "Horse")
		{
			randomIndex = 6;
		}
		else
		{
			randomIndex = 4;
		}

		GetItem(randomIndex, resultClass);
		GameObject mainController = GameObject.Find("MainGameController");
		if(mainController != null)
		{
			mainController.GetComponent<csMainGameController>().RefreshCharge();
		}
	}
	public override void Listener (string _tag = "", Dictionary<string,string> _info = null, Transform _transform = null)
	{
		if(_tag == "GoGemShop")
		{
			// Only a "Y" result acts: it destroys this popup through ButtonActionClose and then
			// opens the gem shop.
			string type = _info["RESULT"];
			if(type == "Y")
			{
				ButtonActionClose();
				GameObject mainController = GameObject.Find("MainGameController");
				if(mainController != null)
				{
					mainController.GetComponent<csMainGameController>().ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem, null);
				}
			}
		}
	}

	private void BlackSmithGetItem()
	{
		mChoicePopup.SetActive(false);
		mItemPopup.SetActive(true);
		mGoldType.SetActive(false);
		mItemType.SetActive(false);
		mSubItemType.SetActive(true);
		mPetItemType.SetActive(false);
		mGemItemType.SetActive(false);

		// The reward is always magic stone 4 of class C. It is merged into the Sub list the same
		// way as GetItem type 2, but without the pop sound or the "BlacksmithNew" flag.
		int subItemIndex = 0;
		subItemIndex = 4;
		string subClassType = "C";
		
		
		// "en" becomes "us" to match the localized field suffixes, such as "Name_us" and "Dec_us".
		string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(language == "en")
		{
			language = "us";
		}
		
		//갯수늘리룽기
		Dictionary<string, string> subInfo = csGameInfoController.GetInstance().GetItemXmlInfo("Sub", "MagicStone_" + subItemIndex.ToString() + "_" + subClassType);
		string keyString = "MagicStone_" + subItemIndex.ToString() + "_" + subClassType;
		Dictionary<string, string> subArray = new Dictionary<string, string>();
		subArray.Add("ImageName", subInfo["ImageName"]);
		subArray.Add("Name", subInfo["Name_"+language]);
		subArray.Add("Class", subInfo["Class"]);
		subArray.Add("Count", "1");
		subArray.Add("StrongType", subInfo["StrongType"]);
		subArray.Add("StrongValue", subInfo["StrongValue"]);
		subArray.Add("Dec", subInfo["Dec_" + language]);
		subArray.Add("Key", keyString);

		// An index equal to the Sub list count is treated as a stone not yet owned: the count
		// starts at "0" and SetItemInfo writes at that index.
		int index = csGameInfoController.GetInstance().GetListIndex("Sub", keyString);
		int subListCount = int.Parse(csGameInfoController.GetInstance().GetItemCount("Sub"));
		
		string getCount = "0";
		if(index != subListCount)
		{
			getCount = csGameInfoController.GetInstance().GetItemInfo("Sub", index, "Count");
		}
		
		int getCountInt = int.Parse(getCount);
		
		//아이템의 갯수
		string count = subArray["Count"];
		// The granted count is added to the owned count, so owning 3 stores "4".
		getCountInt = getCountInt + int.Parse(count);
		subArray["Count"] = getCountInt.ToString();

		csGameInfoController.GetInstance().SetItemInfo("Sub", index, subArray);

		mSubItemSprite.spriteName = subInfo["ImageName"];
		mSubItemClass.spriteName = ConverterClass(subInfo["Class"]);
		mSubNameLabel.text = subInfo["Name_"+language];
		mSubDecLabel.text = subInfo["Dec_"+language];
	}

	/// <summary>
	/// 0:Item/ 1:Gold/ 2:Sub/ 3:PetItem/ 4:Gem/ 5:Pet/ 6:Horse
	/// </summary>
	/// <param name="_type">Type.</param>
	private void GetItem(int _type, string _class)
	{
		// Every result view is hidden first, so only the view of the chosen branch ends up
		// visible.
		mChoicePopup.SetActive(false);
		mItemPopup.SetActive(true);
		mGoldType.SetActive(false);
		mItemType.SetActive(false);
		mSubItemType.SetActive(false);
		mPetItemType.SetActive(false);
		mGemItemType.SetActive(false);
		csBGMManager.PlayEffect ("sound_0_3_pop");

		Debug.Log("MagicBox Type ==== " + _type);
		
		if(_type == 0)
		{
			mItemType.SetActive(true);
			Dictionary<string,string> output = new Dictionary<string, string>();
			Dictionary<string,string> arrayAdd = new Dictionary<string, string>();
			
			// name, num 초기화
			string num = string.Empty;
			string type = string.Empty;
			string randClass = _class;
			if(randClass == string.Empty)
			{
				randClass = "C";
			}


			// Random.Range with ints excludes the maximum, so randInt is 1 to 46 and typeInt is 0
			// to 2; for example, typeInt 1 and randInt 12 with class B look up "helm_12_B".
			int randInt = Random.Range(1,47);
			int typeInt = Random.Range(0, 3);
			if(typeInt == 0)
			{
				type = "Weapon";
				num = "weapon_" + randInt.ToString();
			}
			else if(typeInt == 1)
			{
				type = "Helmet";
				num = "helm_" + randInt.ToString();
			}
			else if(typeInt == 2)
			{
				type = "Armor";
				num = "armor_" + randInt.ToString();
			}

			output = csGameInfoController.GetInstance().GetItemXmlInfo(type, num+"_"+randClass);

			//다 가져왔으면 Random 적용
			string[] randArray = output["Att"].Split('_');
			string[] randArray2 = output["Def"].Split('_');
			string[] randArray3 = output["Cri"].Split('_');
			string[] randArray4 = output["Hp"].Split('_');
			string[] randArray5 = output["Mp"].Split('_');
			int att = (int)RandomValueChange(randArray[0], randArray[1]); // att
			int def = (int)RandomValueChange(randArray2[0], randArray2[1]); // def
			float cri = RandomValueChange(randArray3[0], randArray3[1]); // cri
			int hp = (int)RandomValueChange(randArray4[0], randArray4[1]); // hp
			int mp = (int)RandomValueChange(randArray5[0], randArray5[1]); // mp
			
			int count = 0;

			// Nonzero stats fill the rows in the fixed order Att, Def, Cri, Hp, Mp, and count ends
			// as the number of rows used.
			if(att != 0)
			{
				mItemInfoValue[count].text = att.ToString();
				mItemInfoSprite[count].gameObject.SetActive(true);
				mItemInfoSprite[count].spriteName = "equip_Att";
				count++;
			}

			if(def != 0)
			{
				mItemInfoValue[count].text = def.ToString();
				mItemInfoSprite[count].gameObject.SetActive(true);
				mItemInfoSprite[count].spriteName = "equip_Def";
				count++;
			}
			
			string criString = string.Empty;
			if(cri != 0.0f) 
			{			
				// critemp is the tenths part of cri. For 3.0 it is 30 % 10 = 0, so the plain "3"
				// is shown; for 2.37 it is 3.7, so "N1" formats "2.4".
				float critemp = cri * 10.0f;
				critemp = critemp % 10.0f;
				
				if(critemp <= 0.0f)
				{
					criString = cri.ToString();
				}
				else
				{
					criString = cri.ToString("N1");
				}
				
				mItemInfoValue[count].text = criString;
				mItemInfoSprite[count].gameObject.SetActive(true);
				mItemInfoSprite[count].spriteName = "equip_Cri";
				count++;			
			}
			else
			{
				// A zero critical value is still saved, as "0".
				criString = "0";
			}
			
			if(hp != 0)
			{
				mItemInfoValue[count].text = hp.ToString();
				mItemInfoSprite[count].gameObject.SetActive(true);
				mItemInfoSprite[count].spriteName = "equip_Hp";
				count++;
			}
			
			
			if(mp != 0)
			{
				mItemInfoValue[count].text = mp.ToString();
				mItemInfoSprite[count].gameObject.SetActive(true);
				mItemInfoSprite[count].spriteName = "equip_Mp";
				count++;
			}

			Vector3 pos = mItemBaseObject.transform.localPosition;
			
			// The base object moves up 20 units for each shown stat after the first; three stats
			// raise it by 40.
			for(int i =1 ; i < count; i ++)
			{
				pos.y += 20.0f;
			}
			mItemBaseObject.transform.localPosition = pos;

			string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if(language == "en")
			{
				language = "us";
			}
			
			arrayAdd.Add("Att"		,	att.ToString());
			arrayAdd.Add("Def"		,	def.ToString());
			arrayAdd.Add("Cri"		,	criString);
			arrayAdd.Add("Hp"		,	hp.ToString());
			arrayAdd.Add("Mp"		,	mp.ToString());




			arrayAdd.Add("Type",					 	type);
			arrayAdd.Add("ImageName",					num);
			arrayAdd.Add("Class",					output["Class"]);

			arrayAdd.Add("Price" ,					output["Price"]);
			// A new equipment record starts with all strengthening fields at zero or "N"; prices
			// and upgrade-stone counts come from the XML entry.
			arrayAdd.Add("StrongCount" ,			"0");
			arrayAdd.Add("StrongType" ,			"N");
			arrayAdd.Add("StrongValue" ,			"0");
			arrayAdd.Add("StrengthenCount" ,		"0");
			arrayAdd.Add("StrengthenPrice" ,			output["StrengthenPrice"]);
			arrayAdd.Add("UpgradestoneCount" ,		output["UpgradestoneCount"]);
			arrayAdd.Add("UpgradestoneCountPlus" ,	output["UpgradestoneCountPlus"]);
			arrayAdd.Add("Name" ,					output["Name"+"_"+language]);

			// The key is the image name plus class, the same key used for the XML lookup above.
			arrayAdd.Add("Key", num+"_"+randClass);
			
			csGameInfoController.GetInstance().AddItemInfo(type, arrayAdd);

			mItemSprite.spriteName = num;
			mItemClassSprite.spriteName = ConverterClass(output["Class"]);
			mItemNameLabel.text = output["Name_"+language];
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");		
		}		
		else if(_type == 1)
		{
			mGoldType.SetActive(true);
			string level = csPlayerInfoManager.GetInstance().GetHeroInfo("Level");
			int intLevel = int.Parse(level);

			// Gold scales with hero level; level 12 gives 1200.
			int getgold = intLevel * 100;

			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold", getgold.ToString());

			mGoldType.SetActive(true);
			mGoldCountLabel.text = getgold.ToString();
		}
		else if(_type == 2)
		{
			mSubItemType.SetActive(true);

			int subItemIndex = 0;
			// The magic stone index is 0 to 4, and missing classes default to C.
			subItemIndex = Random.Range(0, 5);
			string subClassType = _class;
			if(subClassType == string.Empty)
			{
				subClassType = "C";
			}
			
			
			string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if(language == "en")
			{
				language = "us";
			}

			//갯수늘리룽기
			Dictionary<string, string> subInfo = csGameInfoController.GetInstance().GetItemXmlInfo("Sub", "MagicStone_" + subItemIndex.ToString() + "_" + subClassType);
			string keyString = "MagicStone_" + subItemIndex.ToString() + "_" + subClassType;
			Dictionary<string, string> subArray = new Dictionary<string, string>();
			subArray.Add("ImageName", subInfo["ImageName"]);
			subArray.Add("Name", subInfo["Name_"+language]);
			subArray.Add("Class", subInfo["Class"]);
			subArray.Add("Count", "1");
			subArray.Add("StrongType", subInfo["StrongType"]);
			subArray.Add("StrongValue", subInfo["StrongValue"]);
			subArray.Add("Dec", subInfo["Dec_" + language]);
			subArray.Add("Key", keyString);

			int index = csGameInfoController.GetInstance().GetListIndex("Sub", keyString);
			int subListCount = int.Parse(csGameInfoController.GetInstance().GetItemCount("Sub"));
			
			string getCount = "0";
			// As in BlackSmithGetItem, an index equal to the list count means the stone is not
			// owned yet, so the count starts from 0.
			if(index != subListCount)
			{
				getCount = csGameInfoController.GetInstance().GetItemInfo("Sub", index, "Count");
			}
			
			int getCountInt = int.Parse(getCount);
			
			//아이템의 갯수
			string count = subArray["Count"];
			getCountInt = getCountInt + int.Parse(count);
			subArray["Count"] = getCountInt.ToString();

			csGameInfoController.GetInstance().SetItemInfo("Sub", index, subArray);

			mSubItemSprite.spriteName = subInfo["ImageName"];
			mSubItemClass.spriteName = ConverterClass(subInfo["Class"]);
			mSubNameLabel.text = subInfo["Name_"+language];
			mSubDecLabel.text = subInfo["Dec_"+language];
			csPlayerSecure.GetInstance().SetString("BlacksmithNew", "Y");
		}
		else if(_type == 3)
		{
			mPetItemType.SetActive(true);
			// Grants 1 to 3 pet items; the label appends localized string 40 to the number.
			int index = Random.Range(1, 4);
			mPetItemCountLabel.text = index.ToString()+LO.GetInstance().mStringList[40];
			csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount", index.ToString());
		}
		else if(_type == 4)
		{
			mGemItemType.SetActive(true);
			// The gem reward is always 2 gems.
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "2");
		}
		else if(_type == 5)
		{
			mItemType.SetActive(true);
			string cla = string.Empty;
			
			if(_class == string.Empty)
			{
				_class = "C";
			}
			
			// The class letter becomes a digit appended to the pet image name, so B gives "2";
			// other letters leave it empty.
			if(_class == "C")
			{
				cla = "1";
			}
			else if(_class == "B")
			{
				cla = "2";
			}
			else if(_class == "A")
			{
				cla = "3";
			}
			else if(_class == "S")
			{
				cla = "4";
			}
			
			// num is 1 to 9 and 9 is turned into 7, so only pets 1 to 8 occur and pet 7 has a 2 in
			// 9 chance.
			int num = Random.Range(1, 10);
			
			if(num == 9)
			{
				num = 7;
			}
			
			string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if(language == "en")
			{
				language = "us";
			}
			Dictionary<string,string> info = csPlayerInfoManager.GetInstance().GetPetInfo("Pet_" + num.ToString());
			
			Dictionary<string,string> array = new Dictionary<string, string>();
			array.Add("Name"					,	info["Name_"+language]);
			array.Add("Type"					,	info["Type"]);
			array.Add("Class"					,	_class);
			array.Add("Level"					,	"1");
			array.Add("ImageName"				,	info["ImageName"] + cla);
			array.Add("Dec"					,	info["Dec_"+language]);
			array.Add("ValueDec"				,	info["ValueDec"]);
			array.Add("StrengthenPrice"			,	info["StrengthenPrice"]);
			// The price is read per class, for example "Price_B", while the stored key below
			// leaves the class out.
			array.Add("Price" 					,	info["Price_"+_class]);

			array.Add("Key", "Pet_" + num.ToString());
			
			csGameInfoController.GetInstance().AddItemInfo("Pet", array);
			
			mItemSprite.spriteName = info["ImageName"] + cla;
			mItemClassSprite.spriteName = ConverterClass(array["Class"]);
			mItemNameLabel.text = info["Name_"+language];
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");		
		}
		else if(_type == 6)
		{
			mItemType.SetActive(true);
			string randClass = _class;
			string num = string.Empty;
			
			//Horse random
			int horseNumber = Random.Range(1, 9);
			num = horseNumber.ToString();
			
			string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if(language == "en")
			{
				language = "us";
			}
			Dictionary<string,string> horseInfo = csPlayerInfoManager.GetInstance().GetHorseInfo("Horse_" + num + "_" + randClass);
			
			Dictionary<string,string> horseArray = new Dictionary<string, string>();
			
			horseArray.Add("Name",			horseInfo["Name_"+language]);
			horseArray.Add("Level",			"1");
			horseArray.Add("Class",			randClass);
			horseArray.Add("ImageName",		horseInfo["ImageName"]);
			horseArray.Add("Cri",				horseInfo["Cri"]);
			horseArray.Add("Mp",				horseInfo["Mp"]);
			horseArray.Add("Speed",			horseInfo["Speed"]);
			horseArray.Add("KnockBack",		horseInfo["KnockBack"]);
			horseArray.Add("GoldPocket",		horseInfo["GoldPocket"]);
			horseArray.Add("Push",				horseInfo["Push"]);
			horseArray.Add("Price",			horseInfo["Price"]);
			horseArray.Add("Key",		"Horse_"+num);
			
			horseArray.Add("StrengthenPrice" ,	horseInfo["StrengthenPrice"]);
			
			csGameInfoController.GetInstance().AddItemInfo("Horse", horseArray, true);
			
			mItemSprite.spriteName = horseInfo["ImageName"];
			mItemClassSprite.spriteName = ConverterClass(horseArray["Class"]);
			mItemNameLabel.text = horseInfo["Name_"+language];
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
		}
	}

	private string ConverterClass(string _class)
	{
		if(_class == "C")
		{
			return "rank_c";
		}
		else if(_class == "B")
		{
			return "rank_b";
		}
		else if(_class == "A")
		{
			return "rank_a";
		}
		else if(_class == "S")
		{
			return "rank_s";
		}
		return string.Empty;
	}
	
	// 랜덤 범위 가져오기
	private float RandomValueChange (string _min, string _max)
	{
		float Min = float.Parse(_min);
		float Max = float.Parse(_max);
		float randNum = Random.Range(Min, Max);

		return randNum;
	}

	public void ButtonActionClose()
	{
		// Closes without any tutorial change; the popup object is destroyed, so a new one is
		// needed to show the box again.
		csBGMManager.PlayEffect ("sound_0_09_ui_click");
		mSubItemType.SetActive(false);
		this.gameObject.SetActive(false);
		GameObject.Destroy(this.gameObject);
	}

	public void ButtonActionAccept()
	{
		// mainController is kept and reused below, after the destroy call. Destroy takes effect at
		// the end of the frame, so the rest of this method still runs.
		GameObject mainController = GameObject.Find("MainGameController");
		if(mainController != null)
		{
			csMainGameController mainControllerScript = mainController.GetComponent<csMainGameController>();
			mainControllerScript.mMagicBoxButton.SetActive(false);
		}

		csBGMManager.PlayEffect ("sound_0_09_ui_click");
		mSubItemType.SetActive(false);
		this.gameObject.SetActive(false);
		GameObject.Destroy(this.gameObject);

		string state = csPlayerSecure.GetInstance().GetString("TutorialState");
		// In this state the arrow is pointed at the "Tutorial_4" target, and the saved tutorial
		// state is not changed.
		if(state == "ShowMagicBoxEnd")
		{
			if(mainController != null)
			{
				csMainGameController mainControllerScript = mainController.GetComponent<csMainGameController>();
				mainControllerScript.FindHeirachyTransform(mainControllerScript.gameObject.GetComponent<csTutorialFindObject>().hierarchyContainer[0].transform
				                                           , false, "Tutorial_4");
				mainControllerScript.mTutorialArrowObj.SetActive(true);
				mainControllerScript.mTutorialArrowObj.transform.localPosition = new Vector3(-380.0f, -289f, 0);
			}
		}
		else if(state == "BlackSmithGetItem")
		{
			List<string> keyList 		= new List<string>();
			List<string> valueList   = new List<string>();

			// The state moves to "BlackSmithGetItemEnd" and is saved both locally and through the
			// list overload of SetPlayerSecureData.
			csPlayerSecure.GetInstance().SetString("TutorialState", "BlackSmithGetItemEnd");

			keyList.Add("TutorialState");
			valueList.Add("BlackSmithGetItemEnd");

			csGameInfoController.GetInstance().SetPlayerSecureData(keyList, valueList);
			if(mainController != null)
			{
				csMainGameController mainControllerScript = mainController.GetComponent<csMainGameController>();
				mainControllerScript.FindHeirachyTransform(mainControllerScript.gameObject.GetComponent<csTutorialFindObject>().hierarchyContainer[0].transform
				                                           , false, "Tutorial_18");
				mainControllerScript.mTutorialArrowObj.SetActive(true);
				mainControllerScript.mTutorialArrowObj.transform.localPosition = new Vector3(-81f, -293f, 0);
			}
		}
	}
}
