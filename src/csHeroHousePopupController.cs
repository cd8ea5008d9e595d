/*
 * Runs the hero house popup: it shows the equipped item icons and the hero's stat totals, a
 * standing preview of the hero on the current horse, and four tabs (weapon, armor, pet, horse).
 * Enabling the object refreshes charge, icons and stats, while the preview is only built when
 * Listener receives "ShowPopup". Listener also opens the weapon/armor or pet detail popup for the
 * equipped item after switching to the matching tab. Each tab switch shows one tab base and cover,
 * hides the rest and calls BaseTapChange on all four base controllers. Closing first forwards the
 * close request to an active child popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class csHeroHousePopupController : csEventReceiver {

	/// <summary>
	/// Check markers spawned by SetCheck, in the order they were made; RemoveCheck(int) relies on
	/// this order.
	/// </summary>
	public List<GameObject> mCheckObj = new List<GameObject>();
	/// <summary>
	/// Child popups that ButtonActionClose asks to close before this popup closes itself.
	/// </summary>
	public List<csEventReceiver> mPopupList = new List<csEventReceiver>(); 

	public Transform mHeroPos;
	public GameObject mTabBase1;
	public GameObject mTabBase2;
	public GameObject mTabBase3;
	public GameObject mTabBase4;
	public GameObject mTabSpriteCover1;
	public GameObject mTabSpriteCover2;
	public GameObject mTabSpriteCover3;
	public GameObject mTabSpriteCover4;
	/// <summary>
	/// Equipped-item icons in slot order 0 Weapon, 1 Helmet, 2 Armor, 3 Pet, as RefreshItemSpirte
	/// reads them; mItemClassSpriteList must be at least as long, with matching indexes.
	/// </summary>
	public List<UISprite> mItemSpriteList = new List<UISprite>();
	public List<UISprite> mItemClassSpriteList = new List<UISprite>();
	public csWeaponPopupController mItemPopupController;
	public csPetUpgradePopup mPetPopupController;
	public csWeaponBaseController mWeaponController;
	public csWeaponBaseController mArmorController;
	public csPetBaseController mPetController;
	public csHorseBaseController mHorseController;
	/// <summary>
	/// Six labels in order Att, Def, Hp, Cri, Mp and horse speed, filled by RefreshStatusLabel.
	/// </summary>
	public List<UILabel> mStatusLabel = new List<UILabel>();

	/// <summary>
	/// Set by ShowHeroHousePopup and by each tab action.
	/// </summary>
	private HouseType mCurrentType;
	/// <summary>
	/// Preview instances built by RefreshHero and replaced on each call.
	/// </summary>
	private GameObject mHorseObj;
	private GameObject mHeroObj;

	// Use this for initialization
	void Start () {
		

	}

	/// <summary>
	/// "HeroHouseNew" is a one-shot flag: the first time it reads "Y" it is set to "N" and the main
	/// controller is told to hide its marker. The three refreshes then run on every enable.
	/// </summary>
	void OnEnable()
	{
		string result = csPlayerSecure.GetInstance().GetString("HeroHouseNew");
		if(result == "Y")
		{
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "N");
			GameObject mainController = GameObject.Find("MainGameController");
			if(mainController != null)
			{
				mainController.GetComponent<csMainGameController>().OffHeroHouseNew();
			}
		}
		RefreshCharge();
		RefreshItemSpirte();
		RefreshStatusLabel();
	}

	/// <summary>
	/// Destroys the previous preview, then spawns the default hero at mHeroPos and mounts the horse
	/// from item slot 0. The hero's move animation and the horse's Animator are switched off, so
	/// the preview stands still. The old horse is destroyed only when a hero exists, because both
	/// are always created together.
	/// </summary>
	public void RefreshHero()
	{
		if(mHeroObj != null)
		{
			Destroy(mHorseObj);
			Destroy(mHeroObj);
		}

		mHeroObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("HeroDefaultGirl");
		mHeroObj.transform.position = mHeroPos.position;
		mHeroObj.transform.localScale = new Vector3(1f, 1f, 1f);

		csBattleHeroDefault battleHero = mHeroObj.GetComponent<csBattleHeroDefault>();

		string horseKey = csGameInfoController.GetInstance().GetItemInfo("Horse", 0, "Key");
		string level = csGameInfoController.GetInstance().GetItemInfo("Horse", 0, "Level");
		string classLevel = csGameInfoController.GetInstance().GetItemInfo("Horse", 0, "Class");

		// The horse's "Key" item value is used directly as the prefab name.
		mHorseObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString(horseKey);
		mHorseObj.transform.parent = battleHero.mHorsePos.transform;
		mHorseObj.transform.localPosition = Vector3.zero;
		mHorseObj.transform.localScale = new Vector3(1f, 1f, 1f);
		mHorseObj.GetComponentInChildren<Animator>().enabled = false;

		battleHero.mMoveAnim.enabled = false;  

		csHorseLayerSetting horseLayer = mHorseObj.GetComponent<csHorseLayerSetting>();
		if(horseLayer != null)
			horseLayer.HeroHouseSetting(horseKey, classLevel);
		// Body and head draw at order 9 and the weapon at 10 on the same layer, so the weapon
		// renders on top.
		battleHero.mRenderer_Body.sortingLayerID = 0;
		battleHero.mRenderer_Body.sortingOrder = 9;

		battleHero.mRenderer_Head.sortingLayerID = 0;
		battleHero.mRenderer_Head.sortingOrder = 9;

		battleHero.mRenderer_Weapon.sortingLayerID = 0;
		battleHero.mRenderer_Weapon.sortingOrder = 10;

		// The world position was already set, and assigning parent keeps it. SettingHeroPos then
		// moves mHeroPos itself, which carries the hero with it.
		mHeroObj.transform.parent = mHeroPos;

		SettingHeroPos(horseKey);
	}

	/// <summary>
	/// Removes the "Horse_" prefix and sets only the local y of mHeroPos for that horse. For
	/// example, "Horse_4" becomes "4" and y = 41.2. Keys outside "1" to "12" leave the position
	/// unchanged, so the previous horse's offset stays.
	/// </summary>
	public void SettingHeroPos(string _index)
	{
		_index = _index.Replace("Horse_", string.Empty);

		Vector3 pos = mHeroPos.transform.localPosition;

		if(_index == "1")
		{
			pos.y = -3.4f;
		}
		else if(_index == "2")
		{
			pos.y = -3.4f;
		}
		else if(_index == "3")
		{
			pos.y = -3.4f;
		}
		else if(_index == "4")
		{
			pos.y = 41.2f;
		}else if(_index == "5")
		{
			pos.y = 8.9f;
		}else if(_index == "6")
		{
			pos.y = 41.8f;
		}else if(_index == "7")
		{
			pos.y = -15.7f;
		}else if(_index == "8")
		{
			pos.y = 32.4f;
		}else if(_index == "9")
		{
			pos.y = 20.1f;
		}else if(_index == "10")
		{
			pos.y = -11.6f;
		}else if(_index == "11")
		{
			pos.y = 47.7f;
		}else if(_index == "12")
		{
			pos.y = 38.9f;
		}
	
		mHeroPos.transform.localPosition = pos;
	}

	/// <summary>
	/// Spawns a "Check" prefab as a child of _transform, at unit scale and at its world position.
	/// </summary>
	public void SetCheck(Transform _transform)
	{
		GameObject obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Check");
		
		obj.transform.parent = _transform;
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		obj.transform.position = _transform.position;
		
		Vector3 pos = obj.transform.localPosition;
		obj.transform.localPosition = pos;
		
		// Appended, so its index here is the number of SetCheck calls made since the last full
		// RemoveCheck.
		mCheckObj.Add(obj);
	}

	/// <summary>
	/// Removes the entry before destroying it, so every later marker's index drops by one. An index
	/// out of range throws ArgumentOutOfRangeException.
	/// </summary>
	public void RemoveCheck(int _index)
	{
		GameObject obj = mCheckObj[_index];
		mCheckObj.RemoveAt(_index);
		Destroy(obj);
	}

	/// <summary>
	/// Destroys every marker that is still alive, then empties the list, so later indexes start
	/// again from 0.
	/// </summary>
	public void RemoveCheck()
	{
		for(int i = 0; i < mCheckObj.Count; i++)
		{
			if(mCheckObj[i] != null)
				Destroy(mCheckObj[i]);
		}
		
		mCheckObj.Clear();
	}

	/// <summary>
	/// Looks the main controller up by name each call; nothing happens if it is not in the scene.
	/// </summary>
	public void RefreshCharge()
	{
		GameObject mainController = GameObject.Find("MainGameController");
		if(mainController != null)
		{
			csMainGameController mainGameController = mainController.GetComponent<csMainGameController>();
			mainGameController.RefreshCharge();
		}
	}

	/// <summary>
	/// For each icon slot, reads the stored "Current" + type value, strips "Current_" and uses the
	/// number as an index into that type's item list. An empty value defaults to "0" for Weapon and
	/// Armor and to "1" for Helmet. Pet stays empty, and both of its sprites are hidden. Slots past
	/// 3 get an empty type.
	/// </summary>
	public void RefreshItemSpirte()
	{


		for(int i =0; i < mItemSpriteList.Count; i++)
		{
			string type = string.Empty;
			if(i == 0)
			{
				type = "Weapon";
			}
			else if(i == 1)
			{
				type = "Helmet";
			}
			else if(i == 2)
			{
				type = "Armor";
			}
			else if(i == 3)
			{
				type = "Pet";
			}

			// For example, "Current_2" becomes "2", which selects the third entry of the list.
			string index = csPlayerSecure.GetInstance().GetString("Current" + type);
			index = index.Replace("Current_", string.Empty);

			if(index == string.Empty)
			{
				if((type != "Pet") && (type != "Helmet"))
				{
					index = "0";
				}
				else if(type == "Helmet")
				{
					index = "1";
				}
			}
	
			List<Dictionary<string, string>> itemInfoList = new List<Dictionary<string, string> >(); 
			itemInfoList = csGameInfoController.GetInstance().GetItemTypeList(type);

			if(index != string.Empty)
			{
				// int.Parse throws on a non-numeric value, and an index past the list end throws
				// on the lookup below.
				int currentIndex = int.Parse(index);

				mItemSpriteList[i].gameObject.SetActive(true);

				// Armor icons are drawn at 1.7 times scale, all others at 1.
				if(type == "Armor")
				{
					mItemSpriteList[i].transform.localScale = new Vector3(1.7f, 1.7f, 0f);
				}
				else
				{
					mItemSpriteList[i].transform.localScale = new Vector3(1f, 1f, 0f);
				}

				mItemSpriteList[i].spriteName = itemInfoList[currentIndex]["ImageName"];
				mItemClassSpriteList[i].gameObject.SetActive(true);
				mItemClassSpriteList[i].spriteName = ConverterClass(itemInfoList[currentIndex]["Class"]);
			}
			else
			{
				mItemSpriteList[i].gameObject.SetActive(false);
				mItemClassSpriteList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Starts from the player's five "All" totals, then adds the StrongValue of the weapon (slot
	/// 0), helmet (slot 1) and armor (slot 0) to the stat named by its StrongType. It writes the
	/// labels, and finally applies avatar bonuses by parsing and rewriting the label text.
	/// </summary>
	public void RefreshStatusLabel()
	{
		List<float> mPopupInfoNumber = new List<float>(); 
		mPopupInfoNumber.Add(float.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllAtt")));
		mPopupInfoNumber.Add(float.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllDef")));
		mPopupInfoNumber.Add(float.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllHp")));
		mPopupInfoNumber.Add(float.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllCri")));
		mPopupInfoNumber.Add(float.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllMp")));

		string selectWeaponStrongType = csGameInfoController.GetInstance().GetItemInfo("Weapon", 0, "StrongType");
		string selectHelmetStrongType = csGameInfoController.GetInstance().GetItemInfo("Helmet", 1, "StrongType");
		string selectArmorStrongType = csGameInfoController.GetInstance().GetItemInfo("Armor", 0, "StrongType");

		// Empty or "N" means the item has no bonus. A StrongType other than the five names leaves
		// the index at 0, so the value is added to Att.
		if(selectWeaponStrongType != string.Empty && selectWeaponStrongType != "N")
		{
			int weaponId = 0;
			
			if(selectWeaponStrongType == "Att")
			{
				weaponId = 0;;
			}
			else if(selectWeaponStrongType == "Def")
			{
				weaponId = 1;
			}
			else if(selectWeaponStrongType == "Hp")
			{
				weaponId = 2;
			}
			else if(selectWeaponStrongType == "Cri")
			{
				weaponId = 3;
			}
			else if(selectWeaponStrongType == "Mp")
			{
				weaponId = 4;
			}
			
			string strongValue = csGameInfoController.GetInstance().GetItemInfo("Weapon", 0, "StrongValue");
			
			// Cri bonuses may be fractional and are parsed as float. The other stats are parsed
			// with int.Parse.
			if(selectWeaponStrongType != "Cri")
			{
				mPopupInfoNumber[weaponId] += int.Parse(strongValue);
			}
			else
			{
				mPopupInfoNumber[weaponId]+= float.Parse(strongValue);
			}
		}
		
		if(selectHelmetStrongType != string.Empty && selectHelmetStrongType != "N")
		{
			int selectId = 0;
			
			if(selectHelmetStrongType == "Att")
			{
				selectId = 0;;
			}
			else if(selectHelmetStrongType == "Def")
			{
				selectId = 1;
			}
			else if(selectHelmetStrongType == "Hp")
			{
				selectId = 2;
			}
			else if(selectHelmetStrongType == "Cri")
			{
				selectId = 3;
			}
			else if(selectHelmetStrongType == "Mp")
			{
				selectId = 4;
			}
			
			string strongValue = csGameInfoController.GetInstance().GetItemInfo("Helmet", 1, "StrongValue");
			
			if(selectHelmetStrongType != "Cri")
			{
				mPopupInfoNumber[selectId] += int.Parse(strongValue);
			}
			else
			{
				mPopupInfoNumber[selectId] += float.Parse(strongValue);
			}
		}
		
		if(selectArmorStrongType != string.Empty && selectArmorStrongType != "N")
		{
			int selectId = 0;
			
			if(selectArmorStrongType == "Att")
			{
				selectId = 0;;
			}
			else if(selectArmorStrongType == "Def")
			{
				selectId = 1;
			}
			else if(selectArmorStrongType == "Hp")
			{
				selectId = 2;
			}
			else if(selectArmorStrongType == "Cri")
			{
				selectId = 3;
			}
			else if(selectArmorStrongType == "Mp")
			{
				selectId = 4;
			}
			
			string strongValue = csGameInfoController.GetInstance().GetItemInfo("Armor", 0, "StrongValue");
			
			if(selectArmorStrongType != "Cri")
			{
				mPopupInfoNumber[selectId] += int.Parse(strongValue);
			}
			else
			{
				mPopupInfoNumber[selectId] += float.Parse(strongValue);
			}
		}

		// Labels 0 to 4 follow the list order Att, Def, Hp, Cri, Mp. Label 5 shows the horse's
		// "Speed" string as stored.
		mStatusLabel[0].text = mPopupInfoNumber[0].ToString();
		mStatusLabel[1].text = mPopupInfoNumber[1].ToString();
		mStatusLabel[2].text = mPopupInfoNumber[2].ToString();
		mStatusLabel[3].text = mPopupInfoNumber[3].ToString();
		mStatusLabel[4].text = mPopupInfoNumber[4].ToString();
		string speed = csGameInfoController.GetInstance().GetItemInfo("Horse", 0, "Speed");
		mStatusLabel[5].text = speed;


		//Avatar 타격력 방어력 체력 크리티컬 이동속도 적용
		string index = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
		// A bonus applies when its avatar is the current one, or when "Avatar_1" is "Y", in which
		// case every unlocked avatar's bonus stacks. Each bonus also needs its own "Avatar_N" to
		// be "Y".
		index = index.Replace("Current_", string.Empty);

		string avatarBaseSetting = csPlayerSecure.GetInstance().GetString("Avatar_1");
		if(index == "4" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_4");
			if(open == "Y")
			{
				// Def +10. This and the other avatar bonuses read the value back from the label
				// text, so they build on whatever earlier blocks wrote.
				int defValue = int.Parse(mStatusLabel[1].text);
				defValue += 10;
				mStatusLabel[1].text = defValue.ToString();
			}
		}

		if(index == "5" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_5");
			if(open == "Y")
			{
				// Att +10.
				int hValue = int.Parse(mStatusLabel[0].text);
				hValue += 10;
				mStatusLabel[0].text = hValue.ToString();
			}
		}

		if(index == "7" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_7");
			if(open == "Y")
			{
				// Move speed is parsed as float, so fractional speeds survive, and 1 is added.
				float moveValue = float.Parse(mStatusLabel[5].text);
				moveValue += 1f;
				mStatusLabel[5].text = moveValue.ToString();
			}
		}

		if(index == "9" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_9");
			if(open == "Y")
			{
				// Hp is multiplied by 1.5 and truncated, so the text stays a whole number for the
				// int.Parse calls on Hp below. For example, 101 becomes 151.5, then 151.
				float hpValue = float.Parse(mStatusLabel[2].text);
				hpValue *= 1.5f;
				hpValue = (int)hpValue;
				mStatusLabel[2].text = hpValue.ToString();
			}
		}

		if(index == "10"  || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_10");
			if(open == "Y")
			{
				// Runs after the 1.5 factor. With Avatar_9 and Avatar_10 both applied, 101 → 151 →
				// 302.
				int hpValue = int.Parse(mStatusLabel[2].text);
				hpValue *= 2;
				mStatusLabel[2].text = hpValue.ToString();
			}
		}

		if(index == "11"  || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_11");
			if(open == "Y")
			{
				// Att +30.
				int hValue = int.Parse(mStatusLabel[0].text);
				hValue += 30;
				mStatusLabel[0].text = hValue.ToString();
			}
		}

		if(index == "12"  || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_12");
			if(open == "Y")
			{
				// Def +30.
				int value = int.Parse(mStatusLabel[1].text);
				value += 30;
				mStatusLabel[1].text = value.ToString();
			}
		}

		if(index == "13"  || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_13");
			if(open == "Y")
			{
				// Cri +4, as float.
				float criValue = float.Parse(mStatusLabel[3].text);
				criValue += 4f;
				mStatusLabel[3].text = criValue.ToString();
			}
		}

		if(index == "14" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_14");
			if(open == "Y")
			{
				// Cri +10, as float.
				float criValue = float.Parse(mStatusLabel[3].text);
				criValue += 10f;
				mStatusLabel[3].text = criValue.ToString();
			}
		}

		if(index == "16" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_16");
			if(open == "Y")
			{
				// Att +100.
				int hValue = int.Parse(mStatusLabel[0].text);
				hValue += 100;
				mStatusLabel[0].text = hValue.ToString();
			}
		}

		if(index == "18" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_18");
			if(open == "Y")
			{
				// Move speed +2, as float.
				float moveValue = float.Parse(mStatusLabel[5].text);
				moveValue += 2f;
				mStatusLabel[5].text = moveValue.ToString();
			}
		}

		if(index == "19" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_19");
			if(open == "Y")
			{
				// Def +50.
				int value = int.Parse(mStatusLabel[1].text);
				value += 50;
				mStatusLabel[1].text = value.ToString();
			}
		}

		if(index == "20" || avatarBaseSetting == "Y")
		{
			string open = csPlayerSecure.GetInstance().GetString("Avatar_20");
			if(open == "Y")
			{
				// Hp is tripled after the 1.5 and 2 factors above, so the order of these blocks
				// sets the final value.
				int hpValue = int.Parse(mStatusLabel[2].text);
				hpValue *= 3;
				mStatusLabel[2].text = hpValue.ToString();
			}
		}
	}

	/// <summary>
	/// If a child popup is active, it receives "ButtonActionClose". With _false left false, the
	/// method returns after the first active popup, so this popup stays open. With true, every
	/// active child is told to close and the house popup closes too. Closing plays a sound,
	/// refreshes charge, removes the main controller's under cover and destroys this object.
	/// </summary>
	public void ButtonActionClose(bool _false = false)
	{
		for(int i=0;i<mPopupList.Count;i++)
		{
			if(mPopupList[i].gameObject.activeSelf)
			{
				mPopupList[i].Listener("ButtonActionClose");
				if(!_false)
				{
					return;
				}
			}
		}
		
		csBGMManager.PlayEffect("sound_0_06_inventory_off");

		GameObject mainController = GameObject.Find("MainGameController");
		if(mainController != null)
		{
			csMainGameController mainGameController = mainController.GetComponent<csMainGameController>();
			mainGameController.RefreshCharge();
			mainGameController.UnderCoverOff();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Activating the object runs OnEnable when it was inactive, which refreshes charge, icons and
	/// stats.
	/// </summary>
	public void ShowHeroHousePopup(HouseType _type)
	{
		mCurrentType = _type;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Maps class letters C, B, A, S to rank sprite names; any other value gives an empty name.
	/// </summary>
	private string ConverterClass(string _class)
	{
		if(_class == "C")
			return "rank_c";
		else if(_class == "B")
			return "rank_b";
		else if(_class == "A")
			return "rank_a";
		else if(_class == "S")
			return "rank_s";

		return string.Empty;
	}

	/// <summary>
	/// The base receives the tag and info but not _transform. "LeftItemButtonAction" requires _info
	/// to hold "RESULT", naming the clicked slot type. "ShowPopup" rebuilds the hero preview.
	/// </summary>
	public override void Listener (string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		base.Listener (_tag, _info);

		if(_tag == "LeftItemButtonAction")
		{
			string resultType = _info["RESULT"];
			if(resultType == "Weapon")
			{
				// Switches to the matching tab before the detail popup opens. The tab switch is
				// skipped while the pet class-up popup is showing, but the popup below still
				// opens.
				SettingTab(HouseType.HouseType_Weapon);

				string index = csPlayerSecure.GetInstance().GetString("CurrentWeapon");
				index = index.Replace("Current_", string.Empty);

				// Unlike RefreshItemSpirte, an empty stored index gets no default here, so nothing
				// opens.
				if(index != string.Empty)
				{
					int currentIndex = int.Parse(index);
					List<Dictionary<string, string>> itemInfoList = new List<Dictionary<string, string> >(); 
					itemInfoList = csGameInfoController.GetInstance().GetItemTypeList("Weapon");
					
					// The Current* and Select* values both come from the equipped item itself.
					Dictionary<string, string> infomation = new Dictionary<string, string>();
					infomation.Add("ItemName", itemInfoList[currentIndex]["Name"]);
					infomation.Add("ItemSprite", itemInfoList[currentIndex]["ImageName"]);
					infomation.Add("ClassSprite", itemInfoList[currentIndex]["Class"]);
					

					if(index != string.Empty)
					{
						infomation.Add("CurrentAtt", itemInfoList[currentIndex]["Att"]);
						infomation.Add("CurrentDef", itemInfoList[currentIndex]["Def"]);
						infomation.Add("CurrentCri", itemInfoList[currentIndex]["Cri"]);
						infomation.Add("CurrentHp", itemInfoList[currentIndex]["Hp"]);
						infomation.Add("CurrentMp", itemInfoList[currentIndex]["Mp"]);
					}

					infomation.Add("SelectAtt", itemInfoList[currentIndex]["Att"]);
					infomation.Add("SelectDef", itemInfoList[currentIndex]["Def"]);
					infomation.Add("SelectCri", itemInfoList[currentIndex]["Cri"]);
					infomation.Add("SelectHp", itemInfoList[currentIndex]["Hp"]);
					infomation.Add("SelectMp", itemInfoList[currentIndex]["Mp"]);

					// "Index" is the slot number: 0 for weapon and armor and 1 for helmet, the
					// same slots that RefreshStatusLabel reads.
					infomation.Add("Index", "0");
					// For weapons, SelectKey is the item's "Key" field, whereas the armor and
					// helmet branch passes the numeric index string.
					infomation.Add("SelectKey", itemInfoList[currentIndex]["Key"]);
					infomation.Add("StrengthenPrice", itemInfoList[currentIndex]["StrengthenPrice"]);
					infomation.Add("StrengthenCount", itemInfoList[currentIndex]["StrengthenCount"]);
					infomation.Add("UpgradestoneCount", itemInfoList[currentIndex]["UpgradestoneCount"]);
					infomation.Add("UpgradestoneCountPlus", itemInfoList[currentIndex]["UpgradestoneCountPlus"]);
					infomation.Add("StrongType", itemInfoList[currentIndex]["StrongType"]);
					infomation.Add("StrongValue", itemInfoList[currentIndex]["StrongValue"]);

					// Type is fixed to "Weapon" here; the armor branch takes the item's own "Type"
					// field.
					infomation.Add("Type", "Weapon");
					mItemPopupController.ShowSelectItemPopup(infomation, mWeaponController, true);
				}
			}
			else if(resultType == "Armor" || resultType == "Helmet")
			{
				SettingTab(HouseType.HouseType_Armor);

				// Reads "CurrentArmor" or "CurrentHelmet", depending on which slot was clicked.
				string index = csPlayerSecure.GetInstance().GetString("Current" + resultType);
				index = index.Replace("Current_", string.Empty);
			
				if(index != string.Empty)
				{
					int currentIndex = int.Parse(index);
					List<Dictionary<string, string>> itemInfoList = new List<Dictionary<string, string> >(); 
					itemInfoList = csGameInfoController.GetInstance().GetItemTypeList(resultType);
					
					Dictionary<string, string> infomation = new Dictionary<string, string>();
					infomation.Add("ItemName", itemInfoList[currentIndex]["Name"]);
					infomation.Add("ItemSprite", itemInfoList[currentIndex]["ImageName"]);
					infomation.Add("ClassSprite", itemInfoList[currentIndex]["Class"]);
					
					
					if(index != string.Empty)
					{
						infomation.Add("CurrentAtt", itemInfoList[currentIndex]["Att"]);
						infomation.Add("CurrentDef", itemInfoList[currentIndex]["Def"]);
						infomation.Add("CurrentCri", itemInfoList[currentIndex]["Cri"]);
						infomation.Add("CurrentHp", itemInfoList[currentIndex]["Hp"]);
						infomation.Add("CurrentMp", itemInfoList[currentIndex]["Mp"]);
					}
					
					infomation.Add("SelectAtt", itemInfoList[currentIndex]["Att"]);
					infomation.Add("SelectDef", itemInfoList[currentIndex]["Def"]);
					infomation.Add("SelectCri", itemInfoList[currentIndex]["Cri"]);
					infomation.Add("SelectHp", itemInfoList[currentIndex]["Hp"]);
					infomation.Add("SelectMp", itemInfoList[currentIndex]["Mp"]);
					
					if(resultType == "Armor")
					{
						infomation.Add("Index", "0");
					}
					else
					{
						infomation.Add("Index", "1");
					}

					// SelectKey here is the stripped stored index, for example "2", not the item's
					// Key field.
					infomation.Add("SelectKey", index);
					infomation.Add("StrengthenPrice", itemInfoList[currentIndex]["StrengthenPrice"]);
					infomation.Add("StrengthenCount", itemInfoList[currentIndex]["StrengthenCount"]);
					infomation.Add("UpgradestoneCount", itemInfoList[currentIndex]["UpgradestoneCount"]);
					infomation.Add("UpgradestoneCountPlus", itemInfoList[currentIndex]["UpgradestoneCountPlus"]);
					infomation.Add("StrongType", itemInfoList[currentIndex]["StrongType"]);
					infomation.Add("StrongValue", itemInfoList[currentIndex]["StrongValue"]);
					infomation.Add("Type", itemInfoList[currentIndex]["Type"]);

				
					mItemPopupController.ShowSelectItemPopup(infomation, mArmorController, true);
				}
			}
			else if(resultType == "Pet")
			{
				// Builds the smaller info set that the pet level-up popup takes, with "Index"
				// fixed to "0".
				SettingTab(HouseType.HouseType_Pet);
				List<Dictionary<string, string>> itemInfoList = new List<Dictionary<string, string> >(); 
				itemInfoList = csGameInfoController.GetInstance().GetItemTypeList("Pet");

				string index = csPlayerSecure.GetInstance().GetString("CurrentPet");
				index = index.Replace("Current_", string.Empty);

				if(index != string.Empty)
				{
					int currentIndex = int.Parse(index);
					Dictionary<string, string> info = new Dictionary<string, string>();

					info.Add("ImageName", itemInfoList[currentIndex]["ImageName"]);
					info.Add("Name", itemInfoList[currentIndex]["Name"]);
					info.Add("Class",  itemInfoList[currentIndex]["Class"]);

					info.Add("Index", "0");
					info.Add("Dec",  itemInfoList[currentIndex]["Dec"]);
					info.Add("ValueDec",  itemInfoList[currentIndex]["ValueDec"]);
					info.Add("StrengthenPrice", itemInfoList[currentIndex]["StrengthenPrice"]);
					info.Add("Level",  itemInfoList[currentIndex]["Level"]);
					info.Add("Key",  itemInfoList[currentIndex]["Key"]);

					mPetPopupController.ShowLevelupPopup(info, true);
				}
			}
		}
		else if(_tag == "ShowPopup")
		{
			RefreshHero();
		}
	}


	/// <summary>
	/// Maps each enum value to its TabActionType_N method; any other value does nothing.
	/// </summary>
	public void SettingTab(HouseType _type)
	{
		if(_type == HouseType.HouseType_Weapon)
		{
			TabActionType_1();
		}
		else if(_type == HouseType.HouseType_Armor)
		{
			TabActionType_2();
		}
		else if(_type == HouseType.HouseType_Pet)
		{
			TabActionType_3();
		}
		else if(_type == HouseType.HouseType_Horse)
		{
			TabActionType_4();
		}
	}

	/// <summary>
	/// Tells all four base controllers about the tab change after every switch, so all four must be
	/// assigned.
	/// </summary>
	private void RefreshPopup()
	{
		mArmorController.BaseTapChange();
		mWeaponController.BaseTapChange();
		mPetController.BaseTapChange();
		mHorseController.BaseTapChange();
	}

	/// <summary>
	/// None of the four tab actions does anything while the pet class-up popup is active. Otherwise
	/// this one plays the click sound, shows tab 1's base and cover only, and refreshes the base
	/// controllers.
	/// </summary>
	public void TabActionType_1()
	{
		if(!mPetController.mUpgradePopup.mPetClassUpPopup.gameObject.activeSelf)
		{
			csBGMManager.PlayEffect("sound_0_09_ui_click");
			mCurrentType = HouseType.HouseType_Weapon;

			mTabBase1.SetActive(true);
			mTabBase2.SetActive(false);
			mTabBase3.SetActive(false);
			mTabBase4.SetActive(false);

			mTabSpriteCover1.SetActive(true);
			mTabSpriteCover2.SetActive(false);
			mTabSpriteCover3.SetActive(false);
			mTabSpriteCover4.SetActive(false);
			RefreshPopup();
		}
	}

	/// <summary>
	/// Same pattern as TabActionType_1, for the armor tab (2).
	/// </summary>
	public void TabActionType_2()
	{
		if(!mPetController.mUpgradePopup.mPetClassUpPopup.gameObject.activeSelf)
		{
			csBGMManager.PlayEffect("sound_0_09_ui_click");
			mCurrentType = HouseType.HouseType_Armor;

			mTabBase1.SetActive(false);
			mTabBase2.SetActive(true);
			mTabBase3.SetActive(false);
			mTabBase4.SetActive(false);

			mTabSpriteCover1.SetActive(false);
			mTabSpriteCover2.SetActive(true);
			mTabSpriteCover3.SetActive(false);
			mTabSpriteCover4.SetActive(false);
			RefreshPopup();
		}
	}

	/// <summary>
	/// Same pattern as TabActionType_1, for the pet tab (3).
	/// </summary>
	public void TabActionType_3()
	{
		if(!mPetController.mUpgradePopup.mPetClassUpPopup.gameObject.activeSelf)
		{
			csBGMManager.PlayEffect("sound_0_09_ui_click");
			mCurrentType = HouseType.HouseType_Pet;

			mTabBase1.SetActive(false);
			mTabBase2.SetActive(false);
			mTabBase3.SetActive(true);
			mTabBase4.SetActive(false);

			mTabSpriteCover1.SetActive(false);
			mTabSpriteCover2.SetActive(false);
			mTabSpriteCover3.SetActive(true);
			mTabSpriteCover4.SetActive(false);
			RefreshPopup();
		}
	}

	/// <summary>
	/// The horse tab (4) also moves the tutorial on: if its state is "ShowHeroHouse", the state
	/// becomes "OepnTapHorse" and the main controller's tutorial arrow moves to (105, 54).
	/// </summary>
	public void TabActionType_4()
	{
		if(!mPetController.mUpgradePopup.mPetClassUpPopup.gameObject.activeSelf)
		{
			csBGMManager.PlayEffect("sound_0_09_ui_click");
			mCurrentType = HouseType.HouseType_Horse;

			mTabBase1.SetActive(false);
			mTabBase2.SetActive(false);
			mTabBase3.SetActive(false);
			mTabBase4.SetActive(true);

			mTabSpriteCover1.SetActive(false);
			mTabSpriteCover2.SetActive(false);
			mTabSpriteCover3.SetActive(false);
			mTabSpriteCover4.SetActive(true);
			RefreshPopup();

			string state = csPlayerSecure.GetInstance().GetString("TutorialState");
			if(state == "ShowHeroHouse")
			{
				csPlayerSecure.GetInstance().SetString("TutorialState", "OepnTapHorse");
				
				GameObject mainController = GameObject.Find("MainGameController");
				if(mainController != null)
				{
					csMainGameController mainGameController = mainController.GetComponent<csMainGameController>();
					mainGameController.mTutorialArrowObj.transform.localPosition = new Vector3(105f, 54f, 0f);

				}
			}
		}

	}

	/// <summary>
	/// The order matches tabs 1 to 4 used by SettingTab.
	/// </summary>
	public enum HouseType
	{
	    HouseType_Weapon,
		HouseType_Armor,
		HouseType_Pet,
		HouseType_Horse,
	}
}
