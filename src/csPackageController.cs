/*
 * Grants the rewards of four one-time purchase packages and builds the list the reward popup
 * shows. A button event clears that list and starts an in-app purchase. A later Package_N event
 * adds currency, buffs or summoned gear to player data, appends one popup entry per reward after a
 * Count header, shows the popup when no info dictionary was passed, and marks the package bought.
 * The summon helpers all append to mPopupInfo, so their call order sets the slot order. On enable,
 * bought packages get their sold-out marker shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPackageController : csEventReceiver
{
	public csMainGameController mMainController;
	
	/// <summary>
	/// Sold-out markers in package order: index i-1 belongs to Package_i, so four entries are
	/// needed.
	/// </summary>
	public List<GameObject> mSoldOutList = new List<GameObject>();
	/// <summary>
	/// Popup entries built up across one grant: index 0 holds the Count header, and the rest are
	/// slot dictionaries with Type, Name and sprite keys.
	/// </summary>
	private List<Dictionary<string, string>> mPopupInfo = new List<Dictionary<string, string>>();
	private bool mBuyState;
	void OnEnable()
	{
		RefreshPackage();
	}
	private void RefreshPackage(bool _save = false)
	{
		// Reads the stored flag for Package_1 to Package_4; only a "Y" changes anything, and this
		// method only switches markers on, never off.
		for(int i = 1; i < 5; i++)
		{
			string _state = csPlayerSecure.GetInstance().GetString("Package_" + i.ToString());
			if(_state == "Y")
			{
				mSoldOutList[i-1].SetActive(true);
			}
		}
	}
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        base.Listener(_tag, _info, null);
		if(_tag == "ButtonActionListener")
		{
			csBGMManager.PlayEffect("sound_0_08_ui_ok");
			// Clearing happens only on this tag, not in the Package_N branches, so a grant's list
			// starts with its Count header only when this branch ran first.
			this.mPopupInfo.Clear();
			// A RESULT other than Pack_1 to Pack_4 plays the sound but starts no purchase.
			string _value = _info["RESULT"];
			if(_value == "Pack_1")
			{
				csSolrofenInAppManager.GetInstance().PurchaseItem( "package_1" );
                mBuyState = true;
			}
			else if(_value == "Pack_2")
			{
				csSolrofenInAppManager.GetInstance().PurchaseItem( "package_2" );
                mBuyState = true;
			}
			else if(_value == "Pack_3")
			{
				csSolrofenInAppManager.GetInstance().PurchaseItem( "package_3" );
                mBuyState = true;
			}
			else if(_value == "Pack_4")
			{
				csSolrofenInAppManager.GetInstance().PurchaseItem( "package_4" );
                mBuyState = true;
			}
		}
		else if(_tag == "Package_1")
		{
			//총7개 ★ 위치상 앱스토어에서 가져온 정보를 뿌려주는 데이터가 아니기 때문에
			//최대로 들어가는 갯수만큼 딕션어리를 만들어서 팝업에 보내주는 데이터를 마련한다.
			Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
			// Seven tells the popup to fill every slot: gem, PetItemCount and skill point entries,
			// three gear pieces and one horse follow, seven after the header.
			_rewardInfo.Add("Count", "7");
			mPopupInfo.Add(_rewardInfo);
			
			//젬x100 ★
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "100");
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "icon_dia");
			_rewardInfo.Add("Name", "100" + LO.GetInstance().mStringList[40]);
			mPopupInfo.Add(_rewardInfo);
			
			//소환주x100 ★
			csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount", "100");
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "icon_leaf");
			_rewardInfo.Add("Name", "100" + LO.GetInstance().mStringList[40]);
			mPopupInfo.Add(_rewardInfo);
			
			//초식포인트x5 ★
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentSkillPoint", "5");
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Skill");
			_rewardInfo.Add("Name", "5" + LO.GetInstance().mStringList[40]);
			mPopupInfo.Add(_rewardInfo);
			
			//B랭크 ★
			//파츠
			int _index = Random.Range(13, 27);
			ItemSummon(0, "B", _index);
			ItemSummon(1, "B", _index);
			ItemSummon(2, "B", _index);
			
			//말
			HorseSummon("B");
			
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
			// The popup appears only when no info dictionary came with the event; rewards and the
			// bought flag are applied either way.
			if(_info == null)
			{
				mMainController.mCashStorePopup.ShowPackagePopup(mPopupInfo);
			}
			mMainController.RefreshCharge();
			// The flag is stored locally and through csGameInfoController; RefreshPackage then
			// reads the local copy to show the sold-out marker.
			csPlayerSecure.GetInstance().SetString("Package_1", "Y");
			csGameInfoController.GetInstance().SetPlayerSecureData("Package_1", "Y");
			
			RefreshPackage(true);
		}
		else if(_tag == "Package_2")
		{
			// Parallel lists, so the four buff flags and the package flag go to
			// csGameInfoController in one call; index k of _key pairs with index k of _now.
			List<string> _key = new List<string>();
			List<string> _now = new List<string>();
			
			//총4개 ★
			Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
			// Four Cash entries follow, each carrying an UpPer sprite name.
			_rewardInfo.Add("Count", "4");
			mPopupInfo.Add(_rewardInfo);
			csPlayerSecure.GetInstance().SetString("GoldBuffState", "Y");
			csPlayerSecure.GetInstance().SetString("ExpBuffState", "Y");
			csPlayerSecure.GetInstance().SetString("ManaBuffState", "Y");
			csPlayerSecure.GetInstance().SetString("AtkBuffState", "Y");
			_key.Add("GoldBuffState"); _now.Add("Y");
			_key.Add("ExpBuffState"); _now.Add("Y");
			_key.Add("ManaBuffState"); _now.Add("Y");
			_key.Add("AtkBuffState"); _now.Add("Y");
			
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "buff_coin");
			_rewardInfo.Add("UpPer", "buff_arrow_text_1");
			_rewardInfo.Add("Name", LO.GetInstance().mStringList[32]);
			mPopupInfo.Add(_rewardInfo);
			
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "buff_exp");
			_rewardInfo.Add("UpPer", "buff_arrow_text_1");
			_rewardInfo.Add("Name", LO.GetInstance().mStringList[33]);
			mPopupInfo.Add(_rewardInfo);
			
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "buff_mana");
			_rewardInfo.Add("UpPer", "buff_arrow_text_2");
			_rewardInfo.Add("Name", LO.GetInstance().mStringList[34]);
			mPopupInfo.Add(_rewardInfo);
			
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "buff_atk");
			_rewardInfo.Add("UpPer", "buff_arrow_text_2");
			_rewardInfo.Add("Name", LO.GetInstance().mStringList[35]);
			mPopupInfo.Add(_rewardInfo);
			
			//팝업 띄우기.
			if(_info == null)
			{
				mMainController.mCashStorePopup.ShowPackagePopup(mPopupInfo);
			}
			mMainController.BuffState();
			csPlayerSecure.GetInstance().SetString("Package_2", "Y");
			_key.Add("Package_2"); _now.Add("Y");
			csGameInfoController.GetInstance().SetPlayerSecureData(_key, _now);
			
			RefreshPackage(true);
		}
		else if(_tag == "Package_3")
		{
			//총4개 ★
			Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
			// Four entries follow: gems, then one A horse, one A pet and one magic stone, in the
			// order the calls below append them.
			_rewardInfo.Add("Count", "4");
			mPopupInfo.Add(_rewardInfo);
			
			//젬300 ★
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "300");
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "icon_dia");
			_rewardInfo.Add("Name", "300" + LO.GetInstance().mStringList[40]);
			mPopupInfo.Add(_rewardInfo);
			
			HorseSummon("A");
			PetSummon("A");
			MagicStone();
			
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
			//팝업 띄우기
			if(_info == null)
			{
				mMainController.mCashStorePopup.ShowPackagePopup(mPopupInfo);
			}
			mMainController.RefreshCharge();
			csPlayerSecure.GetInstance().SetString("Package_3", "Y");
			csGameInfoController.GetInstance().SetPlayerSecureData("Package_3", "Y");
			
			RefreshPackage(true);
		}
		else if(_tag == "Package_4")
		{
			//총4개 ★
			Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Count", "4");
			mPopupInfo.Add(_rewardInfo);
			
			//젬900 ★
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "900");
			_rewardInfo = new Dictionary<string, string>();
			_rewardInfo.Add("Type", "Cash");
			_rewardInfo.Add("CashItemSprite", "icon_dia");
			_rewardInfo.Add("Name", "900" + LO.GetInstance().mStringList[40]);
			mPopupInfo.Add(_rewardInfo);
			
			//S급 장비셋
			//파츠
			int _index = Random.Range(13, 27);
			ItemSummon(0, "S", _index);
			ItemSummon(1, "S", _index);
			ItemSummon(2, "S", _index);
			
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
			//팝업 띄우기
			if(_info == null)
			{
				mMainController.mCashStorePopup.ShowPackagePopup(mPopupInfo);
			}
			mMainController.RefreshCharge();
			csPlayerSecure.GetInstance().SetString("Package_4", "Y");
			csGameInfoController.GetInstance().SetPlayerSecureData("Package_4", "Y");
			
			RefreshPackage(true);
		}
	}
	
	/// <summary>
	/// Adds three S grade magic stones of one random kind (0 to 4) to the Sub list, merging with
	/// any count already stored at that key's position, and appends its popup entry.
	/// </summary>
	private void MagicStone()
	{
		int _random = 0;
		_random = Random.Range(0, 5);
		string _class = "S";
			
		string _language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");		
		// An en language setting is read as us, so the lookups below use the Name_us and Dec_us
		// columns.
		if(_language == "en")
		{
			_language = "us";
		}		
		Dictionary<string, string> _info = csGameInfoController.GetInstance().GetItemXmlInfo("Sub", "MagicStone_" + _random.ToString() + "_" + _class);
		string _key = "MagicStone_" + _random.ToString() + "_" + _class;
		
		Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
		_rewardInfo.Add("ImageName", _info["ImageName"]);
		_rewardInfo.Add("Name", _info["Name_" + _language]);
		_rewardInfo.Add("Class", _info["Class"]);
		_rewardInfo.Add("Count", "3");
		_rewardInfo.Add("StrongType", _info["StrongType"]);
		_rewardInfo.Add("StrongValue", _info["StrongValue"]);
		_rewardInfo.Add("Dec", _info["Dec_" + _language]);
		_rewardInfo.Add("Key", _key);
		
		//1. 값을 초기화해주고
		int _position = csGameInfoController.GetInstance().GetListIndex("Sub", _key);
		int _count = int.Parse(csGameInfoController.GetInstance().GetItemCount("Sub"));
		
		string _already = "0";
		// A position equal to the item count is taken as no existing entry, so the count starts
		// from 0 and SetItemInfo writes at that index.
		if(_position != _count)
		{
			_already = csGameInfoController.GetInstance().GetItemInfo("Sub", _position, "Count");
		}
		
		//2. 추가되는 값을 더해주고
		int _sum = int.Parse(_already);
		string _newValue = _rewardInfo["Count"];
		_sum += int.Parse(_newValue);
		_rewardInfo["Count"] = _sum.ToString();
		
		//3. 위치에 해당하는 데이터를 차례로 넣어준다.
		csGameInfoController.GetInstance().SetItemInfo("Sub", _position, _rewardInfo);
		
		//송년 이펙트를 위해 추가 ★
		Dictionary<string, string> _popupInfo = new Dictionary<string, string>();
		_popupInfo.Add("Type", "Item");
		_popupInfo.Add("ItemSprite", _info["ImageName"]);
		_popupInfo.Add("ItemClass", _info["Class"]);
		_popupInfo.Add("Name", _info["Name_" + _language]);
		mPopupInfo.Add(_popupInfo);
	}
	
	/// <summary>
	/// Adds one level 1 pet of a random kind and the given grade to the Pet list; the grade also
	/// picks the image suffix and the Price_ column.
	/// </summary>
	private void PetSummon(string _class)
	{
		int _index = Random.Range(1, 10);
		// Range(1, 10) yields 1 to 9 and 9 is folded into 7, so kinds 1 to 8 occur and kind 7
		// comes up twice as often, 2 in 9.
		if(_index == 9)
		{
			_index = 7;
		}
		// A grade other than C, B, A or S leaves the suffix empty, and Price_ is still looked up
		// with that grade as given.
		string _rating = string.Empty;
		if(_class == "C") {_rating = "1";}
		else if(_class == "B") {_rating = "2";}
		else if(_class == "A") {_rating = "3";}
		else if(_class == "S") {_rating = "4";}
		
		string _language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(_language == "en")
		{
			_language = "us";
		}
		
		Dictionary<string, string> _info = csPlayerInfoManager.GetInstance().GetPetInfo("Pet_" + _index.ToString());
		
		Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
		_rewardInfo.Add("Name", _info["Name_" + _language]);
		_rewardInfo.Add("Type", _info["Type"]);
		_rewardInfo.Add("Class", _class);
		_rewardInfo.Add("Level", "1");
		// The image name is the base name plus the grade digit, so grade A appends 3.
		_rewardInfo.Add("ImageName", _info["ImageName"] + _rating);
		_rewardInfo.Add("Dec", _info["Dec_" + _language]);
		_rewardInfo.Add("ValueDec", _info["ValueDec"]);
		_rewardInfo.Add("StrengthenPrice", _info["StrengthenPrice"]);
		_rewardInfo.Add("Price", _info["Price_" + _class]);
		_rewardInfo.Add("Key", "Pet_" + _index.ToString());
		
		csGameInfoController.GetInstance().AddItemInfo("Pet", _rewardInfo);
		
		//송년 이펙트를 위해 추가 ★
		Dictionary<string, string> _popupInfo = new Dictionary<string, string>();
		_popupInfo.Add("Type", "Item");
		_popupInfo.Add("ItemSprite", _info["ImageName"] + _rating);
		_popupInfo.Add("ItemClass", _class);
		_popupInfo.Add("Name", _info["Name_" + _language]);
		mPopupInfo.Add(_popupInfo);
	}
	
	/// <summary>
	/// Adds one level 1 horse of the given grade, picked at random from five kinds numbered 2 to 6,
	/// to the Horse list and appends its popup entry.
	/// </summary>
	private void HorseSummon(string _class)
	{
		int _index = Random.Range(0, 5);
		
		string _name1 = string.Empty;
		// _index 0 to 4 maps to horse numbers 2 to 6; for example 3 gives the lookup key Horse_5_A
		// at grade A.
		if(_index == 0) {_name1 = "2";}
		else if(_index == 1) {_name1 = "3";}
		else if(_index == 2) {_name1 = "4";}
		else if(_index == 3) {_name1 = "5";}
		else if(_index == 4) {_name1 = "6";}

		string _language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(_language == "en")
		{
			_language = "us";
		}
		
		Dictionary<string, string> _info = csPlayerInfoManager.GetInstance().GetHorseInfo("Horse_" + _name1 + "_" + _class);
		
		Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
		_rewardInfo.Add("Name", _info["Name_" + _language]);
		_rewardInfo.Add("Level", "1");
		_rewardInfo.Add("Class", _class);
		_rewardInfo.Add("ImageName", _info["ImageName"]);
		_rewardInfo.Add("Cri", _info["Cri"]);
		_rewardInfo.Add("Mp", _info["Mp"]);
		_rewardInfo.Add("Speed", _info["Speed"]);
		_rewardInfo.Add("KnockBack", _info["KnockBack"]);
		_rewardInfo.Add("Push", _info["Push"]);
		_rewardInfo.Add("Price", _info["Price"]);
		// The saved Key carries only the horse number, not the grade, while the lookup above used
		// both.
		_rewardInfo.Add("Key", "Horse_" + _name1);
		_rewardInfo.Add("GoldPocket", _info["GoldPocket"]);
		_rewardInfo.Add("StrengthenPrice", _info["StrengthenPrice"]);
		
		csGameInfoController.GetInstance().AddItemInfo("Horse", _rewardInfo);
		
		//송년 이펙트를 위해 추가 ★
		Dictionary<string, string> _popupInfo = new Dictionary<string, string>();
		_popupInfo.Add("Type", "Item");
		_popupInfo.Add("ItemSprite", _info["ImageName"]);
		_popupInfo.Add("ItemClass", _class);
		_popupInfo.Add("Name", _info["Name_" + _language]);
		mPopupInfo.Add(_popupInfo);
	}
	
	/// <summary>
	/// Adds one gear piece of type 0 weapon, 1 helmet or 2 armor to the matching item list, with
	/// stats rolled between the min and max in its XML entry, and appends its popup entry.
	/// </summary>
	private void ItemSummon(int _type, string _class,int _index)
	{
		Dictionary<string, string> _info = new Dictionary<string, string>();
		Dictionary<string, string> _rewardInfo = new Dictionary<string, string>();
		//갑→ armor_┏갑■■_A		   //머→ helm_┏머■_B		 //무→ weapon_┏무■_C
		string _key = string.Empty;
		string _itemType = string.Empty;
		if(_type == 0){_itemType = "Weapon"; _key = "weapon_" + _index.ToString();}
		else if(_type == 1){_itemType = "Helmet"; _key = "helm_" + _index.ToString();}
		else if(_type == 2){_itemType = "Armor"; _key = "armor_" + _index.ToString();}
		
		_info = csGameInfoController.GetInstance().GetItemXmlInfo(_itemType, _key + "_" + _class);		
		
		// Each stat is stored as min_max; a value without an underscore would make index 1 throw.
		string[] _att = _info["Att"].Split('_');
		string[] _def = _info["Def"].Split('_');
		string[] _cri = _info["Cri"].Split('_');
		string[] _hp = _info["Hp"].Split('_');
		string[] _mp = _info["Mp"].Split('_');
		
		// Att, Def, Hp and Mp are truncated toward zero by the int cast, so a roll of 57.9 becomes
		// 57.
		int _newAtt = (int)RandomValueChange(_att[0], _att[1]);
		int _newDef = (int)RandomValueChange(_def[0], _def[1]);
		float _criValue = RandomValueChange(_cri[0], _cri[1]);
		int _newHp = (int)RandomValueChange(_hp[0], _hp[1]);
		int _newMp = (int)RandomValueChange(_mp[0], _mp[1]);
		
		string _newCri = string.Empty;
		// Crit keeps at most one decimal: 2 times 10 mod 10 is 0, so 2 prints as 2, while 2.37
		// gives 3.7 and prints with N1 as 2.4.
		if(_criValue != 0)
		{
			float _checkNumber = _criValue * 10f;
			_checkNumber = _checkNumber % 10f;
			if(_checkNumber == 0)
			{
				_newCri = _criValue.ToString();
			}
			else
			{
				_newCri = _criValue.ToString("N1");
			}
		}
		else
		{
			_newCri = "0";
		}
		
		string _language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(_language == "en")
		{
			_language = "us";
		}
		_rewardInfo.Add("Att", _newAtt.ToString());
		_rewardInfo.Add("Def", _newDef.ToString());
		_rewardInfo.Add("Cri", _newCri);
		_rewardInfo.Add("Hp", _newHp.ToString());
		_rewardInfo.Add("Mp", _newMp.ToString());
		_rewardInfo.Add("Type", _itemType);
		// ImageName is the key without grade, such as helm_15, while Key adds the grade, such as
		// helm_15_B.
		_rewardInfo.Add("ImageName", _key);
		_rewardInfo.Add("Class", _info["Class"]);
		_rewardInfo.Add("Price", _info["Price"]);
		_rewardInfo.Add("StrongCount", "0");
		_rewardInfo.Add("StrongType", "N");
		_rewardInfo.Add("StrongValue", "0");
		_rewardInfo.Add("StrengthenCount", "0");
		_rewardInfo.Add("StrengthenPrice", _info["StrengthenPrice"]);
		_rewardInfo.Add("UpgradestoneCount", _info["UpgradestoneCount"]);
		_rewardInfo.Add("UpgradestoneCountPlus", _info["UpgradestoneCountPlus"]);
		_rewardInfo.Add("Name", _info["Name_" + _language]);
		_rewardInfo.Add("Key", _key + "_" + _class);
		
		csGameInfoController.GetInstance().AddItemInfo(_itemType, _rewardInfo);
		
		//송년 이펙트를 위해 추가 ★
		Dictionary<string, string> _popupInfo = new Dictionary<string, string>();
		_popupInfo.Add("Type", "Item");
		_popupInfo.Add("ItemSprite", _key);
		_popupInfo.Add("ItemClass", _info["Class"]);
		_popupInfo.Add("Name", _info["Name_" + _language]);
		mPopupInfo.Add(_popupInfo);
	}
	
	/// <summary>
	/// Parses both bounds as floats and rolls between them; the float form of Random.Range can
	/// return either bound, so min 10 and max 20 yields any value from 10 to 20.
	/// </summary>
	private float RandomValueChange(string _min, string _max)
	{
		float _floatMin = float.Parse(_min);
		float _floatMax = float.Parse(_max);
		float _value = Random.Range(_floatMin, _floatMax);
		return _value;
	}
}
