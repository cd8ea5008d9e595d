/*
 * Shows the player's pet inventory as a grid of buttons and drives level-up, class-up and
 * multi-select selling through them. StartSetting rebuilds the list from the game info store.
 * Under 9 pets it instantiates one button per pet under a UIGrid; from 9 up it hands the list to
 * the wrap content, which recycles the buttons in mWrapListObj. Each button calls Listener with
 * its mode tag and list index, and the mode methods retag every button so the same click opens the
 * level-up popup, picks a class-up sub pet or toggles a sale. A sale collects indices, price and
 * rolled stone counts until ButtonActionSell is pressed again to commit it.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPetBaseController : csEventReceiver
{	
	/// <summary>
	/// Buttons created for the under-9 layout; StartSetting destroys and refills them each time.
	/// </summary>
	List<GameObject> mListObj = new List<GameObject>();
	
	/// <summary>
	/// Pet entries in list order; every button's mIndex is an index into this list, which is
	/// refetched before most uses.
	/// </summary>
	List<Dictionary<string,string>> mPetList = new List<Dictionary<string, string>>();
	
	public csPetUpgradePopup mUpgradePopup;
	
	public UIScrollView mScroolView;
	
	public UIGrid mListGrid;
	
	public csPetSelectPopupController mPopupController;
		
	public csPetClassPopupController mClassUpPopup;
	
	public csHeroHousePopupController mHeroHouseController;	
	
	public GameObject mCancelButtonObj;
	
	public UILabel mPriceLabel;
	
	/// <summary>
	/// Index of the equipped pet as a string, taken from the stored "Current_" value; empty when
	/// nothing is stored.
	/// </summary>
	string mCurrentPet = string.Empty;
	
	/// <summary>
	/// Pet indices picked for sale, in the order they were picked; mGetStoneList holds one entry
	/// per position here, and the under-9 check marks are removed by the same position.
	/// </summary>
	List<int> mSell_Index = new List<int>();
	
	/// <summary>
	/// True while sell mode is on; ButtonActionSell uses it to tell the starting press from the
	/// committing press.
	/// </summary>
	bool mSellState = false;
	
	/// <summary>
	/// Gold total for the current selection, raised and lowered by each pet's class price as it is
	/// toggled.
	/// </summary>
	int mSellPrice = 0;
	
	public GameObject mClassUpCheckObj;
	
	public csSellPopup mSellPopup;
	
	public csPetWrapContent mWrapContent;
	
	/// <summary>
	/// Check marks made by SetCheck for the under-9 layout, in the order they were added.
	/// </summary>
	List<GameObject> mCheckObj = new List<GameObject>();
	
	/// <summary>
	/// Stone count rolled for each picked pet, so deselecting subtracts exactly what was added.
	/// </summary>
	List<int> mGetStoneList = new List<int>();
	
	int mStoneCount = 0;
	
	/// <summary>
	/// Wrap rows that are restacked from the top when the list shrinks.
	/// </summary>
	public List<GameObject> mWrapObj = new List<GameObject>();
	
	
	/// <summary>
	/// Recycled wrap buttons; the index arithmetic elsewhere maps a pet index to slot index mod 16,
	/// so this list is expected to hold 16.
	/// </summary>
	public List<csPetButtonInfo> mWrapListObj = new List<csPetButtonInfo>(); 
	
	/// <summary>
	/// True when the last StartSetting used the wrap layout; Listener uses it to pick how check
	/// marks are shown.
	/// </summary>
	bool mWrapState = false;
	
	public UILabel mCountLabel;
	
	public GameObject mZeroCountLabel;
	
	/// <summary>
	/// Pet count at the previous StartSetting, used to detect that the list shrank.
	/// </summary>
	int mAgoCount = 0;
	
	
	/// <summary>
	/// The list is rebuilt every time this object is enabled.
	/// </summary>
	void OnEnable( )
	{
		StartSetting();
	}
	
	
	/// <summary>
	/// Rebuilds the whole list from stored pet data and picks the layout by count; ButtonActionSell
	/// and RefreshList with _reset also call it.
	/// </summary>
	public void StartSetting()
	{
		// Selections refer to list indices, so they are dropped, with their check marks, price and stone rolls, before the
		// list is rebuilt.
		mSell_Index.Clear();
		mGetStoneList.Clear();
		mCheckObj.Clear();
		mSellPrice = 0;
		mStoneCount = 0;
		
		for(int i=0; i<mListObj.Count; ++i)
			GameObject.Destroy(mListObj[i]);
		
				
		mListObj.Clear();
		if(mListObj.Count == 0)
		{
			// The stored value has a "Current_" prefix; for example "Current_3" becomes "3", which
			// marks button 3 as equipped.
			mCurrentPet = csPlayerSecure.GetInstance().GetString("CurrentPet");
			mCurrentPet = mCurrentPet.Replace("Current_", string.Empty);
			
			mPetList = csGameInfoController.GetInstance().GetItemTypeList("Pet");

			// The count is shown against a fixed cap of 50.
			mCountLabel.text = "(" + mPetList.Count.ToString() + "/50)";
			if(mPetList.Count == 0)
				mZeroCountLabel.SetActive(true);
			else
				mZeroCountLabel.SetActive(false);
			
			// Starts at -1 so no button is highlighted when no pet is equipped.
			int currentPetIndex = -1;
			if(mCurrentPet != string.Empty)
				currentPetIndex = int.Parse(mCurrentPet);		
			
			// The threshold of 9 decides the layout here, and every other method checks the same
			// count to decide which set of buttons to touch.
			if(mPetList.Count < 9)
			{
				mWrapState = false;
				mWrapContent.gameObject.SetActive(false);
				
				for(int i=0; i<mPetList.Count; ++i)
				{
					// The reparented button gets scale 1 and a zero position before the grid lays
					// it out.
					var petbutton = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("PetButton");					
					petbutton.transform.parent = mListGrid.transform;
					petbutton.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					petbutton.transform.localPosition = Vector3.zero;
					
					csPetButtonInfo petinfo = petbutton.GetComponent<csPetButtonInfo>();
					
					if(i == currentPetIndex)
						petinfo.GetComponent<UIButton>().normalSprite = "equip_slot_select";
					else
						petinfo.GetComponent<UIButton>().normalSprite = "equip_slot";
					
					petinfo.mItemImage.spriteName = mPetList[i]["ImageName"];
					petinfo.mNameLabel.text = mPetList[i]["Name"];
						
					petinfo.mClassSprite.spriteName = ConverterClass(mPetList[i]["Class"]);
					
					petinfo.mListener = this;
					// New buttons always start in level-up mode, whatever mode was active before.
					petinfo.mTag = "LevelUp";
					petinfo.mIndex = i.ToString();
					petinfo.mLevelLabel.text = mPetList[i]["Level"];

					mListObj.Add(petbutton);
				}
				
				// Scrolling is turned on from 7 buttons up; below that it is left as it was.
				if(mListObj.Count >= 7) mScroolView.enabled = true;
				
				mListGrid.enabled = true;
			}
			else
			{
				mWrapState = true;
				
				// Sets minIndex to minus the number of rows of 4, less one. For example 10 pets
				// give 10/4 = 2 with remainder 2, so -2 for three rows; 12 pets give 3 with
				// remainder 0, reduced to 2, so also -2.
				int minSize = mPetList.Count/4;
				float tempvalue = mPetList.Count%4;
				if(tempvalue == 0)
					minSize = minSize - 1;
				
				minSize = minSize * (-1);				
				
				mWrapContent.minIndex = minSize;
				mWrapContent.SettingInfo(mPetList,mPetList.Count,this);
				
				
				mScroolView.enabled = true;
				
				// When pets were removed since the last build, the panel snaps back to the top,
				// the rows are restacked 118 units apart and ResetWrapList reassigns the buttons
				// by slot.
				if(mAgoCount > mPetList.Count)
				{
					
					mScroolView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f,2.0f);
					mScroolView.gameObject.transform.localPosition = new Vector3(0.0f,-16.0f,0.0f);
					
					
					for(int i=0; i<mWrapObj.Count; ++i)
					{
						mWrapObj[i].transform.localPosition = new Vector3(0.0f,i*-118,0.0f);
						mWrapObj[i].SetActive(true);
					}
					
					ResetWrapList();
				}				
			}
			// Stored for the shrink check on the next build.
			mAgoCount = mPetList.Count;
		}
	}
	
	////////////////// 9개 미만 리스트 일 경우 새로고침 ///////////////////
	public void RefreshList(int _index = 0,bool _reset = false)
	{	
		mPetList = csGameInfoController.GetInstance().GetItemTypeList("Pet");
		if(mPetList.Count < 9)
		{
			if(_reset) {
				StartSetting();
				return;
			}				
				
			mCurrentPet = csPlayerSecure.GetInstance().GetString( "CurrentPet" );
			mCurrentPet = mCurrentPet.Replace("Current_", string.Empty);
			
			mPetList = csGameInfoController.GetInstance().GetItemTypeList("Pet");
			
			mCountLabel.text = "(" + mPetList.Count.ToString() + "/50)";
			// Stays 0 when no pet is equipped, but the highlight below is applied only when
			// mCurrentPet is not empty.
			int currentPetIndex = 0;
			if(mCurrentPet != string.Empty)
				currentPetIndex = int.Parse(mCurrentPet);		
			
			GameObject petbutton = mListObj[_index];
			csPetButtonInfo petinfo = petbutton.GetComponent<csPetButtonInfo>();
			
			if(mCurrentPet != string.Empty)
			{
				if(_index == currentPetIndex)
					petinfo.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				else
					petinfo.GetComponent<UIButton>().normalSprite = "equip_slot";			
			}
			else
				petinfo.GetComponent<UIButton>().normalSprite = "equip_slot";
			
			petinfo.mItemImage.spriteName = mPetList[_index]["ImageName"];
			petinfo.mNameLabel.text = mPetList[_index]["Name"];
			petinfo.mClassSprite.spriteName = ConverterClass(mPetList[_index]["Class"]);
			petinfo.mListener = this;
			petinfo.mTag = "LevelUp";
			petinfo.mIndex = _index.ToString();
			petinfo.mLevelLabel.text = mPetList[_index]["Level"];

			// Button 0 is redrawn from entry 0 as well whenever more than one button exists.
			if(mListObj.Count > 1)
			{
				petbutton = mListObj[0];
				petinfo = petbutton.GetComponent<csPetButtonInfo>();
				
				if(mCurrentPet != string.Empty)
					petinfo.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				else
					petinfo.GetComponent<UIButton>().normalSprite = "equip_slot";			
					
				petinfo.mItemImage.spriteName = mPetList[0]["ImageName"];
				petinfo.mNameLabel.text = mPetList[0]["Name"];
				petinfo.mClassSprite.spriteName = ConverterClass(mPetList[0]["Class"]);
				petinfo.mListener = this;
				petinfo.mTag = "LevelUp";
				petinfo.mIndex = "0";
				petinfo.mLevelLabel.text = mPetList[0]["Level"];
			}
		}
		else
		{
			RefreshWrapList();
		}
	}
	
	/////////////// 9개 이상 리스트 일 경우 새로고침 ////////////////////
	void RefreshWrapList()
	{
		mPetList = csGameInfoController.GetInstance().GetItemTypeList("Pet");
		
		mCountLabel.text = "(" + mPetList.Count.ToString() + "/50)";
		
		mWrapContent.GetList(mPetList);
				
		for(int i=0; i<mWrapListObj.Count; ++i)
		{
			csPetButtonInfo tempInfo = mWrapListObj[i].GetComponent<csPetButtonInfo>();
			
			if(tempInfo.mIndex == string.Empty)
			{
				mWrapListObj[i].gameObject.SetActive(false);
				continue;
			}
			
			int tempIndex = int.Parse(tempInfo.mIndex);
			
			if(mPetList.Count <= tempIndex)
			{
				mWrapListObj[i].gameObject.SetActive(false);
				continue;
			}
			else
			{
				if(mWrapListObj[i].gameObject.activeSelf == true)
				{
					mWrapListObj[i].gameObject.SetActive(true);
							
					string currentPet = csPlayerSecure.GetInstance().GetString("CurrentPet");
					currentPet = currentPet.Replace("Current_",string.Empty);					
					// Compared as strings: a stored "Current_12" becomes "12" and matches the
					// button showing index 12.
					if(currentPet == tempIndex.ToString())
						tempInfo.GetComponent<UIButton>().normalSprite = "equip_slot_select";
					else
						tempInfo.GetComponent<UIButton>().normalSprite = "equip_slot";
					
					tempInfo.mItemImage.spriteName = mPetList[tempIndex]["ImageName"];
					tempInfo.mNameLabel.text = mPetList[tempIndex]["Name"];		
					tempInfo.mClassSprite.spriteName = ConverterClass(mPetList[tempIndex]["Class"]);
					tempInfo.mLevelLabel.text = mPetList[tempIndex]["Level"];
					
					tempInfo.mListener = this;
					tempInfo.mIndex = tempIndex.ToString();
					tempInfo.mTag = "LevelUp";
				}			
			}
		}
	}
	
	/// <summary>
	/// Like RefreshWrapList, but slot i always shows pet i, and every slot with a pet is activated;
	/// StartSetting calls it after moving the rows back to the top.
	/// </summary>
	void ResetWrapList()
	{
		mPetList = csGameInfoController.GetInstance().GetItemTypeList("Pet");		
		mCountLabel.text = "(" + mPetList.Count.ToString() + "/50)";		
		mWrapContent.GetList(mPetList);
		
		for(int i=0; i<mWrapListObj.Count; ++i)
		{
			csPetButtonInfo tempInfo = mWrapListObj[i].GetComponent<csPetButtonInfo>();
			
			if(tempInfo.mIndex == string.Empty)
			{
				mWrapListObj[i].gameObject.SetActive(false);
				continue;
			}
			
			// The index comes from the slot position, not from the button's previous mIndex.
			int tempIndex = i;
			
			if(mPetList.Count <= tempIndex)
			{
				mWrapListObj[i].gameObject.SetActive(false);
				continue;
			}
			else
			{
				mWrapListObj[i].gameObject.SetActive(true);
						
				string currentPet = csPlayerSecure.GetInstance().GetString("CurrentPet");
				currentPet = currentPet.Replace("Current_",string.Empty);					
				if(currentPet == tempIndex.ToString())
					tempInfo.GetComponent<UIButton>().normalSprite = "equip_slot_select";
				else
					tempInfo.GetComponent<UIButton>().normalSprite = "equip_slot";
					
				tempInfo.mItemImage.spriteName = mPetList[tempIndex]["ImageName"];
				tempInfo.mNameLabel.text = mPetList[tempIndex]["Name"];		
				tempInfo.mClassSprite.spriteName = ConverterClass(mPetList[tempIndex]["Class"]);
				tempInfo.mLevelLabel.text = mPetList[tempIndex]["Level"];
				
				tempInfo.mListener = this;
				tempInfo.mIndex = tempIndex.ToString();
				tempInfo.mTag = "LevelUp";
			}
		}
	}
	
	////////////// 레벨업 정보 갱신 ////////////////
	public void RefreshLevelup(int _index)
	{
		mPetList = csGameInfoController.GetInstance().GetItemTypeList("Pet");
		
		mCountLabel.text = "(" + mPetList.Count.ToString() + "/50)";		
		mWrapContent.GetList(mPetList);
		
		if(mPetList.Count < 9)
		{
			csPetButtonInfo tempinfo = mListObj[_index].GetComponent<csPetButtonInfo>();
			
			tempinfo.mLevelLabel.text = mPetList[_index]["Level"];
			tempinfo.mClassSprite.spriteName = ConverterClass(mPetList[_index]["Class"]);
		}
		else
		{
			int tempindex = _index;
			
			// Maps a pet index to one of the 16 recycled buttons. For example index 37: 37/16 = 2,
			// so 37 - 32 = 5 and mWrapListObj[5] is used; indices up to 15 are unchanged.
			if(tempindex > 15)
			{
				int value = tempindex/16;
				tempindex = tempindex -(value * 16);
			}
			
			csPetButtonInfo tempinfo = mWrapListObj[tempindex].GetComponent<csPetButtonInfo>();
			tempinfo.mLevelLabel.text = mPetList[_index]["Level"];
			tempinfo.mClassSprite.spriteName = ConverterClass(mPetList[_index]["Class"]);
		}
	}
	
	////////////// 텝 변경시 처리 ////////////////
	public void BaseTapChange()
	{
		ButtonActionCancel(false);
		mUpgradePopup.ButtonActionCancel(false);
	}
	
	////////////// 랭크별 표시 ////////////////
	string ConverterClass(string _class)
	{
		if(_class == "C")
			return "rank_c";
		else if(_class == "B")
			return "rank_b";
		else if(_class == "A")
			return "rank_a";
		else if(_class == "S")
			return "rank_s";
		else
			return string.Empty;
	}
	
	////////////// 판매 버튼 ///////////////
	public void ButtonActionSell()
	{		
		csBGMManager.PlayEffect("sound_0_08_ui_ok");
		
		if(mSellState == false)
		{
			mSellState = true;
			
			// Retags every button so the next click toggles a sale instead of opening the level-up
			// popup.
			if(mPetList.Count < 9)
			{
				for(int i=0; i<mListObj.Count; ++i)
				{
					csPetButtonInfo petinfo = mListObj[i].GetComponent<csPetButtonInfo>();
					petinfo.mTag = "ButtonActionSell";
				}
			}
			else
			{
				mWrapContent.SellMode(false);
				for(int i=0; i<mWrapListObj.Count; ++i)
                {
					mWrapListObj[i].mTag = "ButtonActionSell";
				}
			}
			
			mCancelButtonObj.SetActive(true);
			
			mPriceLabel.text = "0";
			mSellPrice = 0;
			mStoneCount = 0;
			mGetStoneList.Clear();
			mSell_Index.Clear();
		}
		else
		{
			mSellState = false;
			mWrapContent.SellMode(true);
			
			///////////////// 판매 퀘스트 셋팅 /////////////////
			string quest11Count = csPlayerSecure.GetInstance().GetString("Quest_Count_11");
			if(quest11Count == string.Empty)
				quest11Count = "Count_0";
			
			quest11Count = quest11Count.Replace("Count_",string.Empty);
			int quest11tempint = int.Parse(quest11Count);
			quest11tempint += mSell_Index.Count;
			csPlayerSecure.GetInstance().SetString("Quest_Count_11","Count_" + quest11tempint.ToString());
			csGameInfoController.GetInstance().SetPlayerSecureData("Quest_Count_11","Count_" + quest11tempint.ToString());
			
			GameObject mainholder = GameObject.Find("MainGameController");
			if(mainholder != null)
			{
				csMainGameController controller = mainholder.GetComponent<csMainGameController>();
				controller.mQuestController.RefreshQuestListState("11");
			}
			
			if(mSell_Index.Count > 0)
			{
				// Every picked entry is looked up by index before any SellItem call, so each index
				// is read against the list as it was when the selection was made.
				List<Dictionary<string,string>> tempList = new List<Dictionary<string, string>>();
				for(int i=0; i<mSell_Index.Count; ++i)
				{
					tempList.Add(csGameInfoController.GetInstance().GetRealItemInfo("Pet",mSell_Index[i]));
				}
				
				for(int i=0; i<mWrapListObj.Count; ++i)
				{
					mWrapListObj[i].mCheckObj.SetActive(false);
					mWrapListObj[i].mSellState = false;
				}
				
				for(int i=0; i<mSell_Index.Count; ++i)
				{
					Dictionary<string,string> tempInfo = tempList[i];					
					csGameInfoController.GetInstance().SellItem("Pet",tempInfo);
				}					
				// Gold and stones are credited once, as the totals collected during selection.
				csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold",mSellPrice.ToString(),false);
				////////////////// 기술 조각 추가 ///////////////////
				csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount",mStoneCount.ToString(),false);
				
				csBGMManager.PlayEffect("sound_0_5_gold");
				mSellPopup.ShowSellPopup(mSellPrice.ToString(),mStoneCount.ToString());
				mHeroHouseController.RefreshCharge();

				for(int i=0; i<mListObj.Count; ++i)
					GameObject.Destroy(mListObj[i]);
				
				mListObj.Clear();
			}
			
			// Buttons go back to level-up mode and check marks are removed before StartSetting
			// rebuilds the list.
			ButtonActionCancel(true);
			StartSetting();
		}
	}
	
	////////////// 충전 정보 갱신 ///////////////
	public void RefreshCharge()
	{
		mHeroHouseController.RefreshCharge();
	}
	
	////////////// 판매 취소 ///////////////
	public void ButtonActionCancel(bool _sound = true)
	{
		if(_sound)
			csBGMManager.PlayEffect("sound_0_06_inventory_off");
		
		mSellState = false;
		if(mPetList.Count < 9)
		{
			for(int i=0; i<mListObj.Count; ++i)
			{
				csPetButtonInfo petinfo = mListObj[i].GetComponent<csPetButtonInfo>();
				petinfo.mTag = "LevelUp";
			}
		}
		else
		{
			mWrapContent.SellMode(true);
			for(int i=0; i<mWrapListObj.Count; ++i)
			{
				mWrapListObj[i].mTag = "LevelUp";
				mWrapListObj[i].mSellState = false;
			}
		}
		
		RemoveCheck();
		
		mCancelButtonObj.SetActive(false);
	}
	
	/////////// 업그레이드 버튼 //////////////
	public void ButtonActionLevelUp()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");		

		if(mPetList.Count < 9)
		{
			for(int i=0; i<mListObj.Count; ++i)
			{
				csPetButtonInfo petinfo = mListObj[i].GetComponent<csPetButtonInfo>();
				petinfo.mTag = "LevelUp";
			}
		}
		else
		{
			for(int i=0; i<mWrapListObj.Count; ++i)
			{
				mWrapListObj[i].mTag = "LevelUp";
			}
		}
	}
	
	/////////// 클래스 업 버튼 //////////////
	public void ButtonActionClassUp()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");		
		
		if(mPetList.Count < 9)
		{
			for(int i=0; i<mListObj.Count; ++i)
			{
				csPetButtonInfo petinfo = mListObj[i].GetComponent<csPetButtonInfo>();
				petinfo.mTag = "ClassUp";
			}
		}
		else
		{
			for(int i=0; i<mWrapListObj.Count; ++i)
			{
				mWrapListObj[i].mTag = "ClassUp";
			}
			mWrapContent.mClassUpState = true;
		}
	}		
	
	/////////////// 클래스 업 강화도 버튼 /////////////
	public void LevelUpClose()
	{
		if(mClassUpCheckObj.activeSelf == true)
			mClassUpCheckObj.SetActive(false);
		
		if(mPetList.Count < 9)
		{
			for(int i=0; i<mListObj.Count; ++i)
			{
				csPetButtonInfo petinfo = mListObj[i].GetComponent<csPetButtonInfo>();
				petinfo.mTag = "LevelUp";
			}
		}
		else
		{
			for(int i=0; i<mWrapListObj.Count; ++i)
			{
				mWrapListObj[i].mTag = "LevelUp";
			}
			mWrapContent.mClassUpState = false;
		}
	}
	
	/////////////// 리스너 ////////////////
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		base.Listener(_tag,_info);
		
		if(_tag == "ButtonActionSell")		// 판매 목록 추가
		{			
			string index = _info["INDEX"];
			
			mCurrentPet = csPlayerSecure.GetInstance().GetString("CurrentPet");
			mCurrentPet = mCurrentPet.Replace("Current_",string.Empty);
			
			// The equipped pet can't be picked for sale; clicks on it are ignored.
			if(index == mCurrentPet)
				return;
			
			int temp = int.Parse(index);
			
			mPetList = csGameInfoController.GetInstance().GetItemTypeList("Pet");
			
			string tempKey = mPetList[temp]["Key"];
			string tempClass = mPetList[temp]["Class"];
			// The price is read per pet key and class, for example "Price_A", and must parse as an
			// integer.
			string price = csPlayerInfoManager.GetInstance().GetPetInfo(tempKey,"Price_" + tempClass);
			
			// A second click on a picked pet deselects it.
			if(mSell_Index.Contains(temp) == true)
			{
				if(_transform != null)
				{
					int objIndex = mSell_Index.IndexOf(temp);
					if(mWrapState == false)
					{
						RemoveCheck(objIndex);
					}
				}
				
				// This position is shared by mSell_Index and mGetStoneList, so both are removed at
				// the same index.
				int tempIndex = mSell_Index.IndexOf(temp);
				mSell_Index.RemoveAt(tempIndex);
				
				mSellPrice -= int.Parse(price);
				
				if(mWrapState)
				{
					int setIndex = temp;
					if(setIndex > 15)
					{
						int value = setIndex/16;
						setIndex = setIndex -(value * 16);
					}									
					mWrapListObj[setIndex].mSellState = false;					
					mWrapListObj[setIndex].mCheckObj.SetActive(false);
				}
				
				mStoneCount -= mGetStoneList[tempIndex];
				mGetStoneList.RemoveAt(tempIndex);							
			}
			else
			{
				string stoneinfo = csPlayerInfoManager.GetInstance().GetPetInfo(tempKey,"Upgradestone_" + tempClass); 
				
				// Stone info has the form "min_max". Random.Range excludes its upper bound for
				// integers, so the +1 makes max possible: "2_5" rolls 2 to 5.
				string[] stoneValue = stoneinfo.Split('_');
				
				int recentStoneCount = Random.Range(int.Parse(stoneValue[0]),int.Parse(stoneValue[1]) + 1);
				mGetStoneList.Add(recentStoneCount);
				
				GameObject checkObj = null;			
				if(_transform != null)
				{
					// In the wrap layout the button's own check object is shown; otherwise a new
					// check mark is made as a child of the clicked button.
					if(mWrapState)
					{
						int setIndex = temp;
						if(setIndex > 15)
						{
							int value = setIndex/16;
							setIndex = setIndex -(value * 16);
						}
						mWrapListObj[setIndex].mCheckObj.SetActive(true);						
					}
					else
					{
						checkObj = SetCheck(_transform);
					}
				}			
				
				mSell_Index.Add(temp);
				
				mSellPrice += int.Parse(price);
				
				if(mWrapState)
				{
					int setIndex = temp;
					if(setIndex > 15)
					{
						int value = setIndex/16;
						setIndex = setIndex -(value * 16);
					}					
					mWrapListObj[setIndex].mSellState = true;					
				}
				
				mStoneCount += recentStoneCount;
			}
			
			mPriceLabel.text = mSellPrice.ToString();
		}
		else if(_tag == "LevelUp")				// 레벨업 버튼 추가
		{
			string index = _info["INDEX"];
			
			// The level-up popup gets a copy of chosen fields from the entry at this index, plus
			// the index itself.
			Dictionary<string,string> real = csGameInfoController.GetInstance().GetItemInfo("Pet",int.Parse(index));
			
			Dictionary<string,string> tempInfo = new Dictionary<string, string>();
			tempInfo.Add("ImageName",real["ImageName"]);
			tempInfo.Add("Name",real["Name"]);
			tempInfo.Add("Class",real["Class"]);
			tempInfo.Add("Index",index);
			tempInfo.Add("Dec",real["Dec"]);
			tempInfo.Add("ValueDec",real["ValueDec"]);
			tempInfo.Add("StrengthenPrice",real["StrengthenPrice"]);
			tempInfo.Add("Level",real["Level"]);
			tempInfo.Add("Key",real["Key"]);
			
			mUpgradePopup.ShowLevelupPopup(tempInfo);
			
		}
		else if(_tag == "ClassUp")				// 클래스업 버튼 추가
		{
			// Reads mPetList as last fetched, without refetching.
			string index = _info["INDEX"];
			int setindex = int.Parse(index);
			
			Dictionary<string,string> tempInfo = new Dictionary<string, string>();
			tempInfo.Add("Name",mPetList[setindex]["Name"]);
			tempInfo.Add("Level",mPetList[setindex]["Level"]);
			tempInfo.Add("ValueDec",mPetList[setindex]["ValueDec"]);
			tempInfo.Add("ImageName",mPetList[setindex]["ImageName"]);
			tempInfo.Add("Class",mPetList[setindex]["Class"]);
			tempInfo.Add("Key",mPetList[setindex]["Key"]);
			tempInfo.Add("Index",index);
			
			bool state = mClassUpPopup.SetSubPet(tempInfo);
			
			// The marker moves onto the chosen button only when SetSubPet accepts the pet.
			if(state == true)
			{
				mClassUpCheckObj.SetActive(true);
				if(mPetList.Count < 9)
					mClassUpCheckObj.transform.position = mListObj[setindex].transform.position;
				else
				{
					if(setindex >= 16)
					{
						int value = setindex/16;
						setindex = setindex -(value * 16);
					}
					mClassUpCheckObj.transform.position = mWrapListObj[setindex].transform.position;
				}
			}
		}
	}
	
	///////////////// 선택 체크 풀더 만들기 ///////////////
	public GameObject SetCheck(Transform _transform)
	{
		GameObject gameObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Check");
		
		gameObj.transform.parent = _transform.transform;
		gameObj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		gameObj.transform.position = _transform.transform.position;
		
		Vector3 gameObjPosition = gameObj.transform.localPosition;
		gameObj.transform.localPosition = gameObjPosition;
		
		mCheckObj.Add(gameObj);
		
		return gameObj;
	}
	/////////////// 체크자 존재하는지 확인 ///////////////
	public bool CheckObj(int _index)
	{
		if(mSell_Index.Contains(_index) == true)
			return true;
		
		return false;
	}
	
	/////////////// 체크자 선택 제거 ///////////////
	public void RemoveCheck(int _index)
	{
		GameObject removeObj = mCheckObj[_index];
		mCheckObj.RemoveAt(_index);
		GameObject.Destroy(removeObj);
	}
	
	/////////////// 체크자 모두 제거 ///////////////
	public void RemoveCheck()
	{			
		if(mPetList.Count < 9) {
			for(int i=0; i<mCheckObj.Count; ++i) {
				// A check mark whose button was already destroyed compares equal to null in Unity
				// and is skipped.
				if(mCheckObj[i] != null)
					GameObject.Destroy(mCheckObj[i]);
			}
		}
		else {
			for(int i=0; i<mWrapListObj.Count; ++i) {
				mWrapListObj[i].mCheckObj.SetActive(false);
			}
		}
	
		mCheckObj.Clear();
	}
}
