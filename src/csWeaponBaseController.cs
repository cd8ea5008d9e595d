/*
 * Shows the player's inventory for one item type (mTapType) and lets the player inspect items or
 * pick several to sell. StartSetting reads the list from csGameInfoController and picks a layout:
 * under 9 items it spawns one button per item into a grid, and from 9 up it hands the list to
 * mWrapContent, whose recycled cells sit in mWrapListObj. Each button reports back through
 * Listener with a tag: "ButtonActionSelect" opens the detail popup and "ButtonActionSell" toggles
 * an item in the sale batch. ButtonActionSell switches the tags on its first press and completes
 * the sale on its second, then rebuilds everything through StartSetting.
 */
using UnityEngine;
using System.Collections.Generic;

public class csWeaponBaseController : csEventReceiver 
{
	public UIScrollView mScroolView;
	public UIGrid mListGrid;
	public csWeaponPopupController mWeaponPopupController;
	public csHeroHousePopupController mHeroHouseController;
	public csSellPopup mSellPopupController;

	public GameObject mCancelButtonObj;
	public UILabel mPriceLabel;

	/// <summary>
	/// Row objects of the wrap layout; StartSetting lays them out 118 units apart when the list has
	/// shrunk.
	/// </summary>
	public List<GameObject> mWrapObj = new List<GameObject>();
	public csWeaponWrapContent mWrapContent;

	/// <summary>
	/// Total upgrade stones the current sale batch will give; each item's share is held in
	/// mGetStoneList.
	/// </summary>
	private int mStoneCount = 0;

	/// <summary>
	/// True between the first and second press of ButtonActionSell.
	/// </summary>
	private bool mSellState = false;
	private int mSellPrice = 0;

	public string mCurrentSelectType = "Select";
	/// <summary>
	/// Item type shown here; it also forms the player key "Current" + type that holds the equipped
	/// index.
	/// </summary>
	public string mTapType = string.Empty;

	/// <summary>
	/// Recycled cells of the wrap layout, used when the list has 9 or more items.
	/// </summary>
	public List<csWeaponItemInfo> mWrapListObj = new List<csWeaponItemInfo>();
	/// <summary>
	/// Buttons spawned for the grid layout (fewer than 9 items); destroyed and rebuilt by
	/// StartSetting.
	/// </summary>
	private List<GameObject> mListObj = new List<GameObject>();
	/// <summary>
	/// One dictionary per item with keys such as Type, Name, ImageName, Class, Key and
	/// StrengthenCount; list position is the item's index.
	/// </summary>
	private List<Dictionary<string, string>> mWeaponList = new List<Dictionary<string, string>>();

	/// <summary>
	/// Equipped index as a string after the "Current_" prefix is stripped, e.g. "Current_3" becomes
	/// "3".
	/// </summary>
	private string mCurrentWeapon = string.Empty;

	/// <summary>
	/// mSell_Index, mSell_Class and mGetStoneList are parallel: position k in each belongs to the
	/// same selected item, so a removal must use one position for all three.
	/// </summary>
	private List<int> mSell_Index = new List<int>();
	private List<string> mSell_Class = new List<string>();
	private List<string> mMagicKey = new List<string>();

	private List<int> mGetStoneList = new List<int>();

	public UILabel mCountLabel;

	private string mSellType = string.Empty;

	private bool mWrapState = false;
	/// <summary>
	/// Item count from the previous StartSetting, used to spot a list that got shorter.
	/// </summary>
	private int mAgoCount = 0;

	/// <summary>
	/// Check marks spawned on grid buttons; Listener removes them by an item's position in
	/// mSell_Index, so their order must follow that list.
	/// </summary>
	private List<GameObject> mCheckObj = new List<GameObject>();

	void OnEnable()
	{
		StartSetting();
	}
	/// <summary>
	/// Rebuilds the view from current data; called on enable, after a sale, and from
	/// ChangeFirstIndex for small lists. Grid buttons from a previous call are destroyed first so
	/// repeated calls don't stack them.
	/// </summary>
	public void StartSetting()
	{
		mSell_Index.Clear();
		for(int i=0; i<mListObj.Count; i++)
		{
			Destroy( mListObj[i] );
		}
		mListObj.Clear();

		mCurrentWeapon = csPlayerSecure.GetInstance().GetString("Current" + mTapType);
		mCurrentWeapon = mCurrentWeapon.Replace("Current_","");

		mWeaponList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);
		mCountLabel.text = "(" + mWeaponList.Count.ToString() +"/50)";
		// With nothing equipped the stored string is empty and slot 0 is highlighted; otherwise
		// the parsed index is.
		int selectIndex = -1;
		if(mCurrentWeapon != string.Empty)
		{
			selectIndex = int.Parse(mCurrentWeapon);
		}else
		{
			selectIndex = 0;
		}

		// On the Armor tab slot 1 is highlighted as well as selectIndex.
		int armor = -1;

		if(mTapType == "Armor")
			armor = 1;

		// Fewer than 9 items: one spawned button per item in the grid, with scrolling turned off.
		if(mWeaponList.Count < 9)
		{
			mWrapState = false;
			mWrapContent.gameObject.SetActive(false);

			for(int i=0; i<mWeaponList.Count; i++)
			{
				GameObject obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("ItemButton", string.Empty);
				obj.transform.parent = mListGrid.transform;
				obj.transform.localScale = new Vector3(1f,1f,1f);

				csWeaponItemInfo item = obj.GetComponent<csWeaponItemInfo>();
				if(selectIndex == i)
				{
					item.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				}else if(armor == i)
				{
					item.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				}else
				{
					item.GetComponent<UIButton>().normalSprite = "equip_slot";
				}

				// Weapon images are tilted -150 degrees and shifted; armor images are drawn 1.5
				// times larger.
				if(mTapType == "Weapon")
				{
					item.mItemImage.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,-150));
					item.mItemImage.gameObject.transform.localPosition = new Vector3(6,0,0);
				}
				else if(mWeaponList[i]["Type"]=="Armor")
				{
					item.mItemImage.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1.5f);								
				}else if(mWeaponList[i]["Type"] != "Armor")
				{
					item.mItemImage.gameObject.transform.localScale = new Vector3(1f,1f,1f);
				}
				item.mItemImage.spriteName = mWeaponList[i]["ImageName"];
				item.mNameLabel.text = mWeaponList[i]["Name"];
				item.mClassSprite.spriteName = ConverterClass(mWeaponList[i]["Class"]);
				
				item.mListener = this;
				
				// New buttons start in select mode; ButtonActionSell retags them.
				item.mTag = "ButtonActionSelect";
				item.mIndex = i.ToString();
				item.mType =  mWeaponList[i]["Type"];
				
				string strengthenCount = mWeaponList[i]["StrengthenCount"];
				// An item with count "0" leaves the + label as the prefab has it.
				if(strengthenCount != "0")
				{
					item.mStrongCount.gameObject.SetActive(true);
					item.mStrongCount.text = "+" + strengthenCount;
				}
				mListObj.Add(obj);
			}
			mScroolView.enabled = false;
			mListGrid.enabled = true;
		}else
		{
			mWrapState = true;
			// minIndex is the negated number of groups of 4 minus one: 12 items gives 3, remainder
			// 0, so 2 and then -2; 13 items gives 3, remainder 1, so -3.
			int minIndex = mWeaponList.Count / 4;
			float remainder = mWeaponList.Count % 4;

			if(remainder == 0)
				minIndex--;

			minIndex = (minIndex * -1);
			
			mWrapContent.minIndex = minIndex;
			mWrapContent.SettingInfo(mWeaponList, mWeaponList.Count, mTapType, this);
			mScroolView.enabled = true;
			
			// When the list got shorter since the last call, e.g. after a sale, the scroll
			// position and rows go back to the top and ResethWrapList rebinds the cells from index
			// 0.
			if(mAgoCount > mWeaponList.Count)
			{
				mScroolView.GetComponent<UIPanel>().clipOffset = new Vector2(0,2);
				mScroolView.gameObject.transform.localPosition = new Vector3(0,-16);
				for(int i=0; i<mWrapObj.Count; i++)
				{
					mWrapObj[i].transform.localPosition = new Vector3(0,(i*-118),0);
					mWrapObj[i].SetActive(true);
				}

				ResethWrapList();
			}
		}
		
		mAgoCount = mWeaponList.Count;
	}

	#region 인벤토리 탭변환	
	/// <summary>
	/// Leaving a tab drops sell mode without playing the close sound.
	/// </summary>
	public void BaseTapChange()
	{
		ButtonActionCancel(false);
	}
	
	/// <summary>
	/// Rebinds each wrap cell to the item its own mIndex names, hiding cells with no index or an
	/// index past the end of the list; the equipped state is read per item type.
	/// </summary>
	void RefreshWrapList()
	{			
		mWeaponList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);
		mWrapContent.GetList(mWeaponList);
		
		for(int i=0; i<mWrapListObj.Count; i++)
		{
			csWeaponItemInfo info = mWrapListObj[i].GetComponent<csWeaponItemInfo>();
			if(info.mIndex == string.Empty)
			{
				mWrapListObj[i].gameObject.SetActive(false);
				continue;
			}
			
			int index = int.Parse(info.mIndex);
			
			if(mWeaponList.Count<=index)
			{
				mWrapListObj[i].gameObject.SetActive(false);
			}else
			{						
				mWrapListObj[i].gameObject.SetActive(true);
				string strType = mWeaponList[index]["Type"];
				if(strType == "Weapon")
				{
					info.mItemImage.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,-150));
				}
				
				string currentWeapon = csPlayerSecure.GetInstance().GetString("Current" + mWeaponList[index]["Type"]);		
				currentWeapon = currentWeapon.Replace("Current_","");
				int idx = -1;
				if(currentWeapon != string.Empty)
				{
					idx = int.Parse(currentWeapon);
				}				
				
				if(idx == index)
				{
					info.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				}else
				{
					info.GetComponent<UIButton>().normalSprite = "equip_slot";
				}
				
				if(mWeaponList[index]["Type"]=="Armor")
				{
					info.mItemImage.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1.5f);								
				}else if(mWeaponList[index]["Type"] != "Armor")
				{
					info.mItemImage.gameObject.transform.localScale = new Vector3(1f,1f,1f);
				}
				
				string strengthenCount = mWeaponList[index]["StrengthenCount"];
				if(strengthenCount != "0")
				{
					info.mStrongCount.gameObject.SetActive(true);
					info.mStrongCount.text = "+" + strengthenCount;
				}else
				{
					info.mStrongCount.gameObject.SetActive(false);
				}
				
				info.mItemImage.spriteName = mWeaponList[index]["ImageName"];
				info.mNameLabel.text = mWeaponList[index]["Name"];
				info.mClassSprite.spriteName = ConverterClass(mWeaponList[index]["Class"]);
				
				info.mListener = this;			
				
				info.mIndex = index.ToString();
				info.mTag = "ButtonActionSelect";
				info.mType =  mWeaponList[index]["Type"];
			}		
		}
	}
	
	/// <summary>
	/// Like RefreshWrapList, but binds cell i to item i whatever the cell showed before, which
	/// matches the rows StartSetting has just moved back to the top.
	/// </summary>
	void ResethWrapList()
	{			
		mWeaponList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);
		mWrapContent.GetList(mWeaponList);

		for(int i=0; i<mWrapListObj.Count; i++)
		{
			csWeaponItemInfo info = mWrapListObj[i].GetComponent<csWeaponItemInfo>();
			if(info.mIndex == string.Empty)
			{
				mWrapListObj[i].gameObject.SetActive(false);
				continue;
			}
			
			int index = i;
			
			if(mWeaponList.Count<=index)
			{
				mWrapListObj[i].gameObject.SetActive(false);
			}else
			{						
				mWrapListObj[i].gameObject.SetActive(true);
				string strType = mWeaponList[index]["Type"];
				if(strType == "Weapon")
				{
					info.mItemImage.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,-150));
				}
				
				string currentWeapon = csPlayerSecure.GetInstance().GetString("Current" + mWeaponList[index]["Type"]);		
				currentWeapon = currentWeapon.Replace("Current_","");
				int idx = -1;
				if(currentWeapon != string.Empty)
				{
					idx = int.Parse(currentWeapon);
				}
				
				if(idx == index)
				{
					info.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				}else
				{
					info.GetComponent<UIButton>().normalSprite = "equip_slot";
				}
				
				if(mWeaponList[index]["Type"]=="Armor")
				{
					info.mItemImage.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1.5f);								
				}else if(mWeaponList[index]["Type"] != "Armor")
				{
					info.mItemImage.gameObject.transform.localScale = new Vector3(1f,1f,1f);
				}
				
				string strengthenCount = mWeaponList[i]["StrengthenCount"];
				if(strengthenCount != "0")
				{
					info.mStrongCount.gameObject.SetActive(true);
					info.mStrongCount.text = "+" + strengthenCount;
				}else
				{
					info.mStrongCount.gameObject.SetActive(false);
				}
				
				info.mItemImage.spriteName = mWeaponList[index]["ImageName"];
				info.mNameLabel.text = mWeaponList[index]["Name"];
				info.mClassSprite.spriteName = ConverterClass(mWeaponList[index]["Class"]);
				
				info.mListener = this;			
				
				info.mIndex = index.ToString();
				info.mTag = "ButtonActionSelect";
				info.mType =  mWeaponList[index]["Type"];
			}		
		}
	}
	#endregion

	
	/// <summary>
	/// Updates the + label of one item after strengthening, without rebuilding the view.
	/// </summary>
	public void RefreshStrengthen(int _index)
	{
		mWeaponList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);
		mWrapContent.GetList(mWeaponList);		
		
		if(mWeaponList.Count < 9)
		{		
			csWeaponItemInfo info = mListObj[_index].GetComponent<csWeaponItemInfo>();			
			string strengthenCount = mWeaponList[_index]["StrengthenCount"];
			if(strengthenCount != "0")
			{
				info.mStrongCount.gameObject.SetActive(true);
				info.mStrongCount.text = "+" + strengthenCount;
			}
		}else
		{
			// Wrap cells are found by index modulo 20: index 45 gives 45 - 2*20 = 5, so item 45 is
			// looked up in mWrapListObj[5].
			int _indexCount = _index;
			if (_indexCount > 19)
			{
				int tempCount = (_indexCount / 20);
				_indexCount -= (tempCount * 20);
			}
			
			csWeaponItemInfo info = mWrapListObj[_indexCount].GetComponent<csWeaponItemInfo>();			
			string strengthenCount = mWeaponList[_index]["StrengthenCount"];
			// Only turns the label on; a count of "0" leaves it as it was.
			if(strengthenCount != "0")
			{
				info.mStrongCount.gameObject.SetActive(true);
				info.mStrongCount.text = "+" + strengthenCount;
			}
		}
	}
	#region Wrap 아이템 타입 컨버터
	/// <summary>
	/// 클래스.
	/// </summary>	
	string ConverterClass(string _class)
	{
		// Maps a rank letter to its sprite name; any other value gives an empty name.
		if (_class == "C")
		{
			return "rank_c";
		}
		else if (_class == "B")
		{
			return "rank_b";
		}
		else if (_class == "A")
		{
			return "rank_a";
		}
		else if (_class == "S")
		{
			return "rank_s";
		}

		return string.Empty;
	}

	/// <summary>
	/// 장착하거나 판매했을시 칸의 맨앞으로 보내기.
	/// </summary>
	public void ChangeFirstIndex(string _type, int _index)
	{		
		// Small lists are simply rebuilt; large ones only rebind the cells showing the front slot
		// or the moved item.
		if(mWeaponList.Count < 9)
		{
			StartSetting();
		}
		else
		{
			int frontIndex = 0;
			// The front slot is index 0, or 1 for helmets.
			if(_type == "Helmet")
				frontIndex = 1;
			
			mWeaponList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);
			
			for(int i=0; i<mWrapListObj.Count; i++)
			{
				csWeaponItemInfo _info = mWrapListObj[i];				
				
				// Cells showing any other index keep their data until they are rebound elsewhere.
				if(_info.mIndex == frontIndex.ToString())
				{
					_info.mItemImage.spriteName = mWeaponList[frontIndex]["ImageName"];
					_info.mNameLabel.text = mWeaponList[frontIndex]["Name"];
					_info.mClassSprite.spriteName = ConverterClass(mWeaponList[frontIndex]["Class"]);
					
					_info.mListener = this;			
					
					_info.mIndex = frontIndex.ToString();
					_info.mTag = "ButtonActionSelect";
					_info.mType = _type;
					
					string strengthenCount = mWeaponList[frontIndex]["StrengthenCount"];
					if(strengthenCount != "0")
					{
						_info.mStrongCount.gameObject.SetActive(true);
						_info.mStrongCount.text = "+" + strengthenCount;
					}else
					{
						_info.mStrongCount.gameObject.SetActive(false);
					}
				}
				else if(_info.mIndex == _index.ToString())
				{
					_info.mItemImage.spriteName = mWeaponList[_index]["ImageName"];
					_info.mNameLabel.text = mWeaponList[_index]["Name"];
					_info.mClassSprite.spriteName = ConverterClass(mWeaponList[_index]["Class"]);
					
					_info.mListener = this;			
					
					_info.mIndex = _index.ToString();
					_info.mTag = "ButtonActionSelect";
					_info.mType = _type;
					
					string strengthenCount = mWeaponList[_index]["StrengthenCount"];
					if(strengthenCount != "0")
					{
						_info.mStrongCount.gameObject.SetActive(true);
						_info.mStrongCount.text = "+" + strengthenCount;
					}else
					{
						_info.mStrongCount.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	#endregion

	#region 판매버튼 활용 함수
	/// <summary>
	/// Toggles sell mode: the first press retags every button so taps go to the sale batch, and the
	/// second sells the batch, if any, and returns to select mode.
	/// </summary>
	public void ButtonActionSell()
	{
		csBGMManager.PlayEffect("sound_0_08_ui_ok");
		if(mSellState == false)
		{
			mSellState = true;
			
			if(mWeaponList.Count < 9)
			{		
				for(int i=0; i<mListObj.Count; i++)
				{
					csWeaponItemInfo info = mListObj[i].GetComponent<csWeaponItemInfo>();				
					info.mTag = "ButtonActionSell";
				}
			}else
			{							
				mWrapContent.SellMode(false);			
				for(int i=0; i<mWrapListObj.Count; i++)
				{
					mWrapListObj[i].mTag = "ButtonActionSell";
				}				
			}
			mCancelButtonObj.SetActive(true);
			
			// A new batch starts empty: price, stones and all three parallel lists are reset.
			mPriceLabel.text = "0";
			mSellPrice = 0;
			mStoneCount = 0;
			mGetStoneList.Clear();
			mSell_Index.Clear();
			mSell_Class.Clear();
		}else
		{
			mSellState = false;
			
			if(mSell_Index.Count > 0)
			{
				// The quest counter is stored as "Count_N"; a missing value counts as 0, and N
				// grows by the number of items sold, e.g. "Count_4" with 3 sold becomes "Count_7".
				string questCount = csPlayerSecure.GetInstance().GetString("Quest_Count_9");		
				if(questCount == string.Empty)
					questCount = "Count_0";	
				questCount = questCount.Replace("Count_","");
				int val = int.Parse(questCount);
				val += mSell_Index.Count;		
				csPlayerSecure.GetInstance().SetString("Quest_Count_9", "Count_" + val.ToString() );
				
				csGameInfoController.GetInstance().SetPlayerSecureData("Quest_Count_9", "Count_" + val.ToString() );
				
				// 일일임무.
				GameObject mainController = GameObject.Find("MainGameController");				
				// The quest list is refreshed only if a MainGameController object exists in the
				// scene.
				if (mainController != null)
				{
					csMainGameController controller = mainController.GetComponent<csMainGameController>();
					controller.mQuestController.RefreshQuestListState("9");
				}
				List<Dictionary<string, string>> weaponList = new List<Dictionary<string, string>>();
				List<string> _typeList = new List<string>();
				
				// All item data and types are looked up by index before the first SellItem call.
				for(int i=0; i<mSell_Index.Count; i++)
				{
					weaponList.Add( csGameInfoController.GetInstance().GetRealItemInfo(this.mTapType, mSell_Index[i]) );
					_typeList.Add( mWeaponList[mSell_Index[i]]["Type"] );
				}
				
				for(int i=0; i<mWrapListObj.Count; i++)
				{
					mWrapListObj[i].mCheckObj.SetActive(false);
					mWrapListObj[i].mSellState = false;
				}
				
				for(int i=0; i<weaponList.Count; i++)
				{
					csGameInfoController.GetInstance().SellItem(_typeList[i], weaponList[i]);
				}
				
				csBGMManager.PlayEffect("sound_0_5_gold");
				
				mSellPopupController.ShowSellPopup(mSellPrice.ToString(),mStoneCount.ToString());
				
				// Gold and stones come from the totals built up in Listener; the stones were
				// already rolled when each item was selected.
				csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold",mSellPrice.ToString(),false);			
				
				csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount",mStoneCount.ToString(),false);			
				
				mHeroHouseController.RefreshCharge();
			}
			
			// Grid buttons are destroyed here and StartSetting rebuilds them from the new list.
			for(int i=0; i<mListObj.Count; i++)
			{
				Destroy( mListObj[i] ); 
			}
			mListObj.Clear();			

			ButtonActionCancel(true);

			StartSetting();
		}
	}

	/// <summary>
	/// Returns to select mode and clears every check mark; the selection lists and totals are reset
	/// when the next sell mode starts.
	/// </summary>
	public void ButtonActionCancel(bool _sound = true)
	{
		if(_sound)
		{
			csBGMManager.PlayEffect("sound_0_06_inventory_off");
		}

		mSellState = false;

		if(mWeaponList.Count < 9)
		{		
			for(int i=0; i<mListObj.Count; i++)
			{
				csWeaponItemInfo info = mListObj[i].GetComponent<csWeaponItemInfo>();				
				info.mTag = "ButtonActionSelect";
			}
		}else
		{
			mWrapContent.SellMode(true);						
			for(int i=0; i<mWrapListObj.Count; i++)
			{
				mWrapListObj[i].mTag = "ButtonActionSelect";
			}						
		}		
		RemoveCheck();		
		mCancelButtonObj.SetActive(false);
	}	
	#endregion

	/// <summary>
	/// Handles taps from item buttons; _info carries "INDEX" and "Type", and _tag picks the action.
	/// </summary>
	public override void Listener (string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		base.Listener (_tag, _info, null);
		
		if(_tag == "ButtonActionSell")
		{
			mSellType = _info["Type"];
			string idx = _info["INDEX"];
			
			mCurrentWeapon = csPlayerSecure.GetInstance().GetString("Current" + mSellType);		
			mCurrentWeapon = mCurrentWeapon.Replace("Current_","");
			
			// The equipped item can't join the batch; its tap is ignored.
			if(idx != mCurrentWeapon)
			{
				int index = int.Parse(idx);
				mWeaponList = csGameInfoController.GetInstance().GetItemTypeList(mSellType);
				string _key = mWeaponList[index]["Key"];
				
				// Price and the stone range come from the item's XML definition, looked up by its
				// Key.
				Dictionary<string, string> _itemInfo = csGameInfoController.GetInstance().GetItemXmlInfo(mSellType, _key);
				
				string _price = _itemInfo["Price"];
				// A second tap on a selected item takes it out of the batch, subtracting its price
				// and the stones rolled for it.
				if(mSell_Index.Contains(index))
				{
					if(_transform != null)
					{
						int ind = mSell_Index.IndexOf(index);
						// Grid check marks are spawned objects removed by position; wrap cells
						// hide their own mark below.
						if(!mWrapState)
							RemoveCheck(ind);
					}
					
					int _ind = mSell_Index.IndexOf(index);
					mSell_Index.RemoveAt(_ind);
					mSell_Class.RemoveAt(_ind);
					mSellPrice -= int.Parse(_price);					
					
					if(mWrapState)
					{
						int _indexCount = index;
						if (_indexCount > 19)
						{
							int tempCount = (_indexCount / 20);
							_indexCount -= (tempCount * 20);
						}
						mWrapListObj[_indexCount].mSellState = false;
						mWrapListObj[_indexCount].mCheckObj.SetActive(false);
					}
					
					mStoneCount -= mGetStoneList[_ind];
					mGetStoneList.RemoveAt(_ind);
				}else
				{
					// Upgradestone is "min_max"; integer Random.Range excludes the upper bound,
					// hence +1, so "2_5" yields 2 to 5. The roll is stored so that deselecting
					// subtracts the same amount.
					string[] _array = _itemInfo["Upgradestone"].Split('_');		
					int _val = Random.Range(int.Parse(_array[0]), int.Parse(_array[1]) + 1);					
					mGetStoneList.Add(_val);					
					
					GameObject checkDg = null;
					if(_transform != null)
					{
						if(mWrapState)
						{
							int _indexCount = index;
							if (_indexCount > 19)
							{
								int tempCount = (_indexCount / 20);
								_indexCount -= (tempCount * 20);
							}
							mWrapListObj[_indexCount].mCheckObj.SetActive(true);
						}else
						{
							// Grid layout: a Check prefab is spawned on the tapped button.
							checkDg = SetCheck(_transform);
						}
					}
					mSell_Index.Add(index);
					mSell_Class.Add(mWeaponList[index]["Class"]);
					
					if(mWrapState)
					{
						int _indexCount = index;
						if (_indexCount > 19)
						{
							int tempCount = (_indexCount / 20);
							_indexCount -= (tempCount * 20);
						}
						mWrapListObj[_indexCount].mSellState = true;
					}
					
					mSellPrice += int.Parse(_price);
					mStoneCount += _val;
				}					
				mPriceLabel.text = mSellPrice.ToString();
			}
		}else if(_tag == "ButtonActionSelect")
		{			
			// Builds the detail popup data for the tapped item.
			mSellType = _info["Type"];
			mCurrentWeapon = csPlayerSecure.GetInstance().GetString("Current" + mSellType);		
			mCurrentWeapon = mCurrentWeapon.Replace("Current_","");
			
			string idx  = _info["INDEX"];			
			int index = int.Parse(idx);
			
			Dictionary<string, string> _info1 = new Dictionary<string, string>();			
			
			mWeaponList =  csGameInfoController.GetInstance().GetItemTypeList(mSellType);
			_info1.Add("ItemName",mWeaponList[index]["Name"]);
			_info1.Add("ItemSprite", mWeaponList[index]["ImageName"]);
			_info1.Add("ClassSprite",mWeaponList[index]["Class"]);		
			_info1.Add("StrengthenCount", mWeaponList[index]["StrengthenCount"]);
			_info1.Add("StrengthenPrice",mWeaponList[index]["StrengthenPrice"]);
			_info1.Add("StrongType", mWeaponList[index]["StrongType"]);
			_info1.Add("StrongValue", mWeaponList[index]["StrongValue"]);
			
			// The equipped item's stats are read from index 0, or 1 for helmets.
			int head = 0;
			
			if(mSellType == "Helmet")
				head = 1;

			// With nothing equipped the current stats are all "0".
			if(mCurrentWeapon != string.Empty)
			{
				_info1.Add("CurrentAtt",mWeaponList[head]["Att"]);
				_info1.Add("CurrentDef",mWeaponList[head]["Def"]);
				_info1.Add("CurrentCri",mWeaponList[head]["Cri"]);
				_info1.Add("CurrentHp",mWeaponList[head]["Hp"]);
				_info1.Add("CurrentMp",mWeaponList[head]["Mp"]);
			}else
			{
				_info1.Add("CurrentAtt","0");
				_info1.Add("CurrentDef","0");
				_info1.Add("CurrentCri","0");
				_info1.Add("CurrentHp","0");
				_info1.Add("CurrentMp","0");
			}
			
			// Tapping the equipped item itself shows its stats in both columns.
			if(mCurrentWeapon != idx)
			{
				_info1.Add("SelectAtt",mWeaponList[index]["Att"]);
				_info1.Add("SelectDef",mWeaponList[index]["Def"]);
				_info1.Add("SelectCri",mWeaponList[index]["Cri"]);
				_info1.Add("SelectHp",mWeaponList[index]["Hp"]);
				_info1.Add("SelectMp",mWeaponList[index]["Mp"]);
			}else
			{
				_info1.Add("SelectAtt",mWeaponList[head]["Att"]);
				_info1.Add("SelectDef",mWeaponList[head]["Def"]);
				_info1.Add("SelectCri",mWeaponList[head]["Cri"]);
				_info1.Add("SelectHp",mWeaponList[head]["Hp"]);
				_info1.Add("SelectMp",mWeaponList[head]["Mp"]);
			}
			
			_info1.Add("Index",idx);
			_info1.Add("SelectKey",mWeaponList[index]["Key"]);
			_info1.Add("Type",mWeaponList[index]["Type"]);
			
			_info1.Add("UpgradestoneCount",mWeaponList[index]["UpgradestoneCount"]);
			_info1.Add("UpgradestoneCountPlus",mWeaponList[index]["UpgradestoneCountPlus"]);
			
			
			mWeaponPopupController.ShowSelectItemPopup(_info1,this,true);
		}
	}
	#region 체크 달기/떼기

	/// <summary>
	/// Spawns a Check prefab as a child of the button at its world position and records it for
	/// RemoveCheck.
	/// </summary>
	public GameObject SetCheck(Transform _transform)
	{
		GameObject obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Check",string.Empty);
		obj.transform.parent = _transform;
		obj.transform.localScale = new Vector3(1,1,1);		
		obj.transform.position = _transform.position;
		
		Vector3 _pos =obj.transform.localPosition;
		obj.transform.localPosition = _pos;
		
		mCheckObj.Add(obj);
		return obj;
	}
	
	/// <summary>
	/// True when the index is in the sale batch.
	/// </summary>
	public bool CheckObj(int _index)
	{
		if(mSell_Index.Contains(_index))
			return true;

		return false;
	}
	
	/// <summary>
	/// Destroys the check mark at position _index in mCheckObj, which Listener takes from the
	/// item's position in mSell_Index.
	/// </summary>
	public void RemoveCheck(int _index)
	{
		GameObject obj = mCheckObj[_index];
		mCheckObj.RemoveAt(_index);
		Destroy(obj);
	}
	
	/// <summary>
	/// 무기 정렬모드로 갈 때 전체 체크 풀기.
	/// </summary>
	public void RemoveCheck()
	{
		// The grid layout destroys spawned marks, skipping ones already gone; the wrap layout only
		// hides each cell's own mark.
		if(mWeaponList.Count < 9)
		{
			for(int i=0; i<mCheckObj.Count; i++)
			{
				if(mCheckObj[i] != null)
					Destroy( mCheckObj[i] );
			}				
		}else
		{
			for(int i=0; i<mWrapListObj.Count; i++)
			{
				mWrapListObj[i].mCheckObj.SetActive(false);
			}
		}
		
		mCheckObj.Clear();	
	}
	#endregion
}
