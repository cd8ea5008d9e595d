/*
 * Drives the blacksmith screen, where a chosen item is strengthened by using up one sub-item and
 * some gold. SetItem and SetSubItem each fill one slot and can be called in either order;
 * whichever runs second calls AfterLabelSetting, which shows the value range and the price.
 * ButtonActionUpgrade works only when both slots are set. It rolls the new value, charges gold,
 * writes the item back to csGameInfoController, consumes the sub-item and starts the effect
 * object. The "BlacksmithEffectEnd" event in Listener then opens the result popup, using fields
 * that the upgrade left filled.
 */
using System;
using System.Collections.Generic;
using Parse;
using UnityEngine;

public class csBlackSmithController : csEventReceiver
{
	public enum BlackSmithType
	{ 
		BlackSmithType_Weapon,
		BlackSmithType_Armor,
		BlackSmithType_SubItem
	}

	public GameObject mInfoBaseObject;
	public GameObject mCurrentInfoBaseObject;
	public UISprite mItemSprite;
	public UISprite mItemClassSprite;
	public UILabel mItemLevelLabel;
	public UISprite mSubItemSprite;
	public UISprite mSubItemClassSprite;
	public GameObject mSubPopupObj;
	public List<UILabel> mCurrentLabel = new List<UILabel>();
	public List<UISprite> mInfoSprite = new List<UISprite>();
	public UILabel mPriceLabel;
	public GameObject mBlacksmithEffectObj;
	public csBlackSmithSubItemController mSubItemController;
	public csMainGameController mMainController;
	public GameObject mTabBase1;
	public GameObject mTabBase2;
	public GameObject mTabBase3;
	public GameObject mTabSpriteCover1;
	public GameObject mTabSpriteCover2;
	public GameObject mTabSpriteCover3;

	public GameObject mCheckObj;
	private string mCurrentItemKey = string.Empty;
	private string mSelectItemKey = string.Empty;
	private string mSelectType = string.Empty;
	
	private string mItemName = string.Empty;
	private string mClass = string.Empty;
	private string mStrengthenCount = string.Empty;
	
	private string mSubItemKey = string.Empty;
	
	
	
	private string mAfterDecInfo = string.Empty;
	private string mInfoSpriteKey = string.Empty;
	
	
	private string mStrongType = string.Empty;
	private string mStrongValue = string.Empty;
	private int mStrongCount = 0;
	private int mPrice = 0;
	
	private bool mSetting = false;
	
	private bool mItemSet = false;
	private bool mSubItemSet = false;
	
	
	/// <summary>
	/// Updated by the TabActionType methods, so it follows the last tab selected.
	/// </summary>
	private BlackSmithType mCurrentType = BlackSmithType.BlackSmithType_Weapon;

	void OnEnable()
	{
		// Looked up by scene object name only when the inspector reference is empty.
		if(mMainController == null)
		{
			mMainController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();
		}
		
		mSubItemController.mCheckObj.SetActive(false);		
		mSetting = false;
		
		string newState = csPlayerSecure.GetInstance().GetString("BlacksmithNew");
		// Opening the blacksmith clears the stored "Y" marker, so the main controller's new-badge
		// is turned off once.
		if(newState == "Y")
		{
			csPlayerSecure.GetInstance().SetString("BlacksmithNew","N");
			mMainController.OffBlacksmithNew();			
		}
		
		ResetInfo();
		RefreshCharge();
	}

	public override void Listener(string _tag = "",Dictionary<string,string> _info = null,Transform _transform = null)
	{
		// Raised when the upgrade effect finishes. It reads fields that ButtonActionUpgrade kept
		// after ResetInfo ran: ResetInfo only hides mItemSprite, so its spriteName still names the
		// upgraded item.
		if(_tag == "BlacksmithEffectEnd")
		{
			csBGMManager.PlayEffect("sound_0_3_pop");
			mBlacksmithEffectObj.SetActive(false);
			
			Dictionary<string,string> _getInfo = new Dictionary<string, string>();
			_getInfo.Add("Type",mSelectType);
			_getInfo.Add("ImageName",mItemSprite.spriteName);
			_getInfo.Add("Class",mClass);
			_getInfo.Add("Name",mItemName);
			_getInfo.Add("InfoSprite",mInfoSpriteKey);
			_getInfo.Add("Dec",mAfterDecInfo);
			_getInfo.Add("StrengthenCount",mStrengthenCount);
			
			

			mMainController.mCashStorePopup.ShowBlackSmithPopup(_getInfo);
		}
	}
	public void SetCheck(Transform _transform)
	{
		// Moves the shared check marker under the tapped transform and places it on that
		// transform's world position.
		mCheckObj.SetActive(true);
		mCheckObj.transform.parent = _transform;
		mCheckObj.transform.position = _transform.position;
		Vector3 _getV = mCheckObj.transform.localPosition;
		mCheckObj.transform.localPosition = _getV;
	}
	
	public void RefreshCharge()
	{
		GameObject _gameController = GameObject.Find("MainGameController");
		if(_gameController != null)
		{
			csMainGameController _gameScript = _gameController.GetComponent<csMainGameController> ();
			_gameScript.RefreshCharge();
		}	
	}
	public void ShowBlackSmith()
	{	
		mItemSet = false;
		mSubItemSet = false;
		this.gameObject.SetActive(true);
	}
	/// <summary>
	/// Turns a class letter C, B, A or S into its rank sprite name; any other input gives "".
	/// </summary>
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
		return "";

	}
	
	public void SetItem(Dictionary<string,string> _info)
	{
		// Starts from the default layout positions; the strong-stat branch and the row count below
		// shift them again.
		mInfoBaseObject.transform.localPosition = new Vector3(120f,0f,0f);
		mCurrentInfoBaseObject.transform.localPosition = new Vector3(-63f,-65f,0f);
		
		for(int i=0; i<mCurrentLabel.Count; i++)
		{
			mCurrentLabel[i].gameObject.SetActive(false);
		}
		
		mItemSet = true;
		mSelectType = _info["Type"];
		// The stored value for "Current"+type has its "Current_" prefix stripped, leaving the bare
		// key of the equipped item.
		mCurrentItemKey = csPlayerSecure.GetInstance().GetString("Current"+mSelectType);
		mCurrentItemKey = mCurrentItemKey.Replace("Current_",string.Empty);
		mSelectItemKey = _info["SelectKey"];
		mClass = _info["ClassSprite"];
		mItemName = _info["ItemName"];
		
		///////////////////////////////////
		/// 아이템 기본 정보 셋팅
		///////////////////////////////////
		
		mItemSprite.gameObject.SetActive(true);
		if(mSelectType == "Weapon")
		{
			mItemSprite.gameObject.transform.rotation = Quaternion.Euler(0f,0f,-150f);
			mItemSprite.gameObject.transform.localPosition = new Vector3(0f,-12f,0f);
		}
		else
		{
			mItemSprite.gameObject.transform.rotation = Quaternion.Euler(0f,0f,0f);
			mItemSprite.gameObject.transform.localPosition = Vector3.zero;
		}
		
		if(mSelectType == "Armor")
		{
			mItemSprite.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		}
		else if(mSelectType == "Helmet")
		{
			mItemSprite.gameObject.transform.localScale = new Vector3(1f,1f,1f);
		}
		else if(mSelectType == "Weapon")
		{
			mItemSprite.gameObject.transform.localScale = new Vector3(1f,1f,1f);
		}
		
		mItemSprite.spriteName = _info["ItemSprite"];
		///////////////////////////////////
		/// 클래스 셋팅
		///////////////////////////////////
		mItemClassSprite.gameObject.SetActive(true);
		mItemClassSprite.spriteName = this.ConverterClass(_info["ClassSprite"]);
		
		///////////////////////////////////
		/// 강화 정보 셋팅
		///////////////////////////////////
		mStrongCount = int.Parse(_info["StrongCount"]);
		
		mStrengthenCount = _info["StrengthenCount"];
		// Strengthen count is compared as text, so only the exact string "0" hides the "+N" label.
		if(mStrengthenCount != "0")
		{
			mItemLevelLabel.gameObject.SetActive(true);
			mItemLevelLabel.text = "+"+mStrengthenCount;
		}
		else
		{
			mItemLevelLabel.gameObject.SetActive(false);
		}
		///////////////////////////////////
		/// 기본 아이템 정보 셋팅
		///////////////////////////////////
		string _strongType = _info["StrongType"];
		List<string> _typeList = new List<string>();
		_typeList.Add("Att");
		_typeList.Add("Def");
		_typeList.Add("Cri");
		_typeList.Add("Hp");
		_typeList.Add("Mp");
		int _setCount = 0;
		// Stats are checked in the order Att, Def, Cri, Hp, Mp, and only non-"0" ones take the
		// next free label slot. For example, nonzero Att and Hp fill slots 0 and 1.
		for(int i=0; i<_typeList.Count; i++)
		{
			if(_info["Select"+_typeList[i]] != "0")
			{
				mCurrentLabel[_setCount].gameObject.SetActive(true);
				mInfoSprite[_setCount].spriteName = "equip_"+_typeList[i];
				mCurrentLabel[_setCount].text = _info["Select"+_typeList[i]];
				_setCount++;
			}
		}
		
		// Slot 3 is kept for the strengthened stat; an empty or "N" type leaves it hidden.
		if(_strongType != string.Empty && _strongType != "N")
		{
			mCurrentLabel[3].gameObject.SetActive(true);
			mInfoSprite[3].spriteName = "equip_strong_"+_strongType;
			mCurrentLabel[3].text = _info["StrongValue"];
			mInfoBaseObject.transform.localPosition = Vector3.zero;
		}
			
			
		Vector3 _setPosition = mCurrentInfoBaseObject.gameObject.transform.localPosition;
		// The block moves up 15 units for each shown row past the first. With three rows, y goes
		// from -65 to -35.
		for(int i=1; i<_setCount; i++)
		{
			_setPosition.y += 15f;
		}
		mCurrentInfoBaseObject.gameObject.transform.localPosition = _setPosition;
		this.ChangeClass(_info["ClassSprite"]);
		// AfterLabelSetting runs only if a sub-item is already shown; otherwise SetSubItem runs it
		// later.
		if(mSubItemSprite.gameObject.activeSelf)
		{
			this.AfterLabelSetting();
		}
	}
	
	/// <summary>
	/// Sets the base price per class: C is 100, B is 200, and A and S are both 300. Any other
	/// letter leaves mPrice at its old value.
	/// </summary>
	private void ChangeClass(string _class)
	{
		if(_class == "C")
		{
			mPrice = 100;
		}
		else if(_class == "B")
		{
			mPrice = 200;
		}
		else if(_class == "A")
		{
			mPrice = 300;
		}
		else if(_class == "S")
		{
			mPrice = 300;
		}		
	}
	public void SetSubItem(Dictionary<string,string> _info)
	{
		// Once AfterLabelSetting has run, the old strong type, value and result text are cleared
		// before the new sub-item replaces them.
		if(mSetting == true)
		{
			this.ResetAfterLabel();	
		}
		
		mSubItemSet = true;
		mSubItemSprite.gameObject.SetActive(true);
		mSubItemSprite.spriteName = _info["ItemSprite"];
		mSubItemClassSprite.spriteName = this.ConverterClass(_info["ClassSprite"]);
		mStrongType = _info["StrongType"];
		mStrongValue = _info["StrongValue"];
		
		mSubItemKey = _info["SelectKey"];
		
		// Mirrors the check in SetItem: the after-labels need both slots, so they are built only
		// when the main item is visible.
		if(mItemSprite.gameObject.activeSelf)
		{
			this.AfterLabelSetting();
		}
		
	}
	
	
	private void ResetAfterLabel()
	{
		mStrongType = string.Empty;
		mStrongValue = string.Empty;
		mAfterDecInfo = string.Empty;
		
	}
	private void AfterLabelSetting()
	{
		int _sprIndex = 0;
		if(mStrongType == "Att")
		{
			_sprIndex = 0;
		}
		else if(mStrongType == "Def")
		{
			_sprIndex = 1;
		}
		else if(mStrongType == "Hp")
		{
			_sprIndex = 2;
		}
		else if(mStrongType == "Cri")
		{
			_sprIndex = 3;
		}
		else if(mStrongType == "Mp")
		{
			_sprIndex = 4;
		}
		
		mInfoSpriteKey = mStrongType;
		
		int _getKey = int.Parse(mSelectItemKey);
		Dictionary<string,string> _currentDic = csGameInfoController.GetInstance().GetItemInfo(mSelectType,_getKey);
		string _type = _currentDic["StrongType"];
		mInfoBaseObject.transform.localPosition = Vector3.zero;
		mCurrentLabel[3].gameObject.SetActive(true);
		// mStrongValue must hold two numbers joined by '_'. For example, "10_20" shows as "10 -
		// 20". Cri is parsed as float so that fractions survive; other types are parsed as int.
		string[] _valueArray = mStrongValue.Split('_');
		if(mStrongType == "Cri")
		{
			float _start = float.Parse(_valueArray[0]);
			float _end = float.Parse(_valueArray[1]);
			mCurrentLabel[3].text = _start.ToString()+" - "+_end.ToString();
		}
		else
		{
			int _start = int.Parse(_valueArray[0]);
			int _end = int.Parse(_valueArray[1]);
			mCurrentLabel[3].text = _start.ToString()+" - "+_end.ToString();
		}
			
		mInfoSprite[3].spriteName = "equip_strong_"+mStrongType;
		
		
		
		mSetting = true;
		// Price grows with the number of past upgrades. For a class B item upgraded twice, the
		// price is 200 × (2+1) = 600.
		int _setI = mStrongCount+1;
		int _price = mPrice*_setI;
		mPriceLabel.text = _price.ToString();
	}
	public void ButtonActionUpgrade()
	{
		if(mItemSet == true && mSubItemSet == true)
		{
			csBGMManager.PlayEffect("sound_0_09_ui_click");
			
			string _currentGold = csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold");
			int _nowGold = int.Parse(_currentGold);
			// Gold is read as a string and parsed. The check uses the same formula as the price
			// label shown to the player.
			if(_nowGold >= mPrice*(mStrongCount+1))
			{
				string[] valueArray = mStrongValue.Split('_');
				float _start = float.Parse(valueArray[0]);
				float _end= float.Parse(valueArray[1]);
				// The roll is cut down to one decimal place. A roll of 4.37 becomes 43.7, then 43,
				// then 4.3; for types other than Cri it is cut again to 4.
				float _average = UnityEngine.Random.Range( _start , _end );
				_average *= 10f;
				int _getAvg = (int)_average;
				_average = _getAvg * 0.1f;

				// The count goes up before the charge, so mStrongCount×mPrice equals the price
				// that was checked: 3 × 200 = 600 in the example above.
				mStrongCount +=1;
				
				int _getKey = int.Parse(mSelectItemKey);
				Dictionary<string,string> _currentDic = csGameInfoController.GetInstance().GetItemInfo(mSelectType,_getKey);
				string _price = (mStrongCount*mPrice).ToString();
				csCashItemInfoManager.GetInstance().SubItemCount("CurrentGold",_price);
				
				
				string _type = _currentDic["StrongType"];
				_currentDic["StrongType"] = mStrongType;
				
				if(mStrongType == "Cri")
				{
					_currentDic["StrongValue"] = _average.ToString();
				}
				else if(mStrongType != "Cri")
				{
					_currentDic["StrongValue"] = ((int)_average).ToString();
				}
				_currentDic["StrongCount"] = mStrongCount.ToString();
				_currentDic["StrongType"] = mStrongType;
				
				
				// Stored for the result popup that Listener opens after the effect ends.
				mAfterDecInfo = _currentDic["StrongValue"];
				csGameInfoController.GetInstance().SetItemInfo(mSelectType,_getKey,_currentDic);
				int _itemKey = int.Parse(mSubItemKey);
				// Uses up one of the consumed sub-item from the "Sub" inventory.
				csGameInfoController.GetInstance().SubItemCount("Sub",_itemKey,"1");				
				this.ResetInfo();
				
				
				GameObject _questController = GameObject.Find("MainGameController");
				if(_questController != null)
				{
					csMainGameController _gameScript = _questController.GetComponent<csMainGameController> ();
					// Tells the quest list to recheck its state with the value "10" after an
					// upgrade.
					_gameScript.mQuestController.RefreshQuestListState("10");
				}
					
					
				mBlacksmithEffectObj.SetActive(true);					
				// Both slots must be chosen again before the next upgrade.
				mItemSet = false;
				mSubItemSet = false;
				mSetting = false;
			}
		}
		
		// Runs whether or not the upgrade happened, so the currency display and the check marker
		// are refreshed even when gold is short.
		mMainController.RefreshCharge();
		mCheckObj.SetActive(false);
	}
	
	private void ResetInfo()
	{
		mInfoBaseObject.transform.localPosition = new Vector3(120f,0f,0f);
		mCurrentInfoBaseObject.transform.localPosition = new Vector3(-63f,-65f,0f);
		
		mSubItemController.RefreshSubItem();
		mSubItemController.mCheckObj.SetActive(false);
	
		// Returns to the weapon tab, which also plays the click sound.
		this.SettingTab(BlackSmithType.BlackSmithType_Weapon);
		
		mItemSprite.gameObject.SetActive(false);
		mItemClassSprite.gameObject.SetActive(false);
		mItemLevelLabel.gameObject.SetActive(false);
		
		mSubItemSprite.gameObject.SetActive(false);
		mPriceLabel.text = "0";
		// Hides label slots 0 through 3, including the strong-stat slot, so mCurrentLabel must
		// hold at least four entries.
		for(int i=0; i<4; i++)
		{
			mCurrentLabel[i].gameObject.SetActive(false);
		}

	}
	public void SettingTab(BlackSmithType _type)
	{
		if(_type == BlackSmithType.BlackSmithType_Weapon)
		{
			this.TabActionType_1();
		}
		else if(_type == BlackSmithType.BlackSmithType_Armor)
		{
			this.TabActionType_2();
		}
		else if(_type == BlackSmithType.BlackSmithType_SubItem)
		{
			this.TabActionType_3();
		}
	}
	public void TabActionType_1()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = BlackSmithType.BlackSmithType_Weapon;
		mTabBase1.SetActive(true);
		mTabBase2.SetActive(false);
		mTabBase3.SetActive(false);
		
		mTabSpriteCover1.SetActive(true);
		mTabSpriteCover2.SetActive(false);
		mTabSpriteCover3.SetActive(false);
	}
	public void TabActionType_2()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = BlackSmithType.BlackSmithType_Armor;
		mTabBase1.SetActive(false);
		mTabBase2.SetActive(true);
		mTabBase3.SetActive(false);
		
		mTabSpriteCover1.SetActive(false);
		mTabSpriteCover2.SetActive(true);
		mTabSpriteCover3.SetActive(false);
	}
	public void TabActionType_3()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = BlackSmithType.BlackSmithType_SubItem;
		mTabBase1.SetActive(false);
		mTabBase2.SetActive(false);
		mTabBase3.SetActive(true);
		
		mTabSpriteCover1.SetActive(false);
		mTabSpriteCover2.SetActive(false);
		mTabSpriteCover3.SetActive(true);
	}
	/// <summary>
	/// Each check returns early: while the effect plays nothing closes, and an open sub-popup
	/// closes first. An open cash-store popup blocks closing unless _false is true. Only then is
	/// this object destroyed.
	/// </summary>
	public void ButtonActionClose(bool _false = false)
	{		
		if(mBlacksmithEffectObj.activeSelf)
		{
			return;
		}
		
		if(mSubPopupObj.activeSelf)
		{
			mSubPopupObj.SetActive(false);
			return;
		}	
		
		if(mMainController.mCashStorePopup.OnPopupState() && _false == false)
		{
			return;
		}
		
		
		csBGMManager.PlayEffect("sound_0_06_inventory_off");
		mMainController.RefreshCharge();
		GameObject.Destroy(this.gameObject);
		mMainController.UnderCoverOff();
	}
}
