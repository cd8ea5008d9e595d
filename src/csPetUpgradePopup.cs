/*
 * Runs the pet level-up popup. ShowLevelupPopup fills it from a pet record and the pet's stat
 * table. ButtonActionLevelUp checks pieces and gold, spends them, raises the level and price,
 * advances quest and achievement counters, then redraws through Refresh and RefreshInfo. At level
 * 5 the same button hands off to csPetClassPopupController when the class is below S. Update
 * re-enables the button 0.5 seconds after each press, and shop alerts answer back through Listener
 * with the GoGoldShop and GoItemShop tags.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPetUpgradePopup : csEventReceiver 
{
	// 상위 클래스
	public csPetBaseController mBaseController;

	// 히어로 하우스 팝업
	public csHeroHousePopupController mHouseController;
	
	// 펫 클래스 변경 인포 
	public csPetClassPopupController mPetClassUpPopup;
	
	public UISprite mPetSprite;
	public UISprite mClassSprite;
	public UILabel mInfoLabel;
	public UILabel mInfoValueLabel;
	public UILabel mCurrentLevelLabel;
	public UILabel mPetNameLabel;
	public UILabel mUpgradeStoneLabel;
	public UILabel mUpgradePriceLabel;
	public UILabel mEquipLabel;
	public GameObject mUpEffectObj;
	
	private string mPetKey = string.Empty;
	/// <summary>
	/// The pet's list position as text; it selects the record that level-up, equip and refresh read
	/// and write.
	/// </summary>
	private string mIndex = string.Empty;
	
	private string mClass = string.Empty;
	/// <summary>
	/// Pieces needed for the next level, set by ShowLevelupPopup and 0 at level 5.
	/// </summary>
	private int mLevelUpItemCount = 0;
	
	/// <summary>
	/// True at level 5 for classes other than S; only then does the level-up button open promotion.
	/// </summary>
	private bool mClassUp = false;

	// 레벨업 버튼 연타 방지 
	private float mLevelUpTime = 0.5f;
	/// <summary>
	/// Press debounce: ButtonActionLevelUp clears mLevelUpButtonState, and Update counts the
	/// elapsed time up to mLevelUpTime before allowing the next press.
	/// </summary>
	private float mLevelUpTimeTemp = 0.0f;
	private bool mLevelUpButtonState = true;

	private void Update()
	{
		if( mLevelUpButtonState == false )
		{
			// Time is added only while the button is blocked and reset once it reopens, so each
			// block lasts at least 0.5 seconds.
			mLevelUpTimeTemp += Time.deltaTime;
			if( mLevelUpTimeTemp >= mLevelUpTime )
			{
				mLevelUpButtonState = true;
				mLevelUpTimeTemp = 0.0f;
			}
		}
	}
	
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		if( _tag == "ButtonActionClose" )
		{
			ButtonActionCancel();
		}
		else if( _tag == "GoGoldShop" )
		{
			// These tags come from the alerts raised in ButtonActionLevelUp. "Y" closes this popup
			// and opens the cash store with the Gold or Grow type; any other answer does nothing.
			string result = _info["RESULT"];

			if( result == "Y" )
			{
				ButtonActionCancel();
	
				GameObject maingamecontroller = GameObject.Find( "MainGameController" );
				if( maingamecontroller != null )
				{
					maingamecontroller.GetComponent<csMainGameController>().ShowCashStorePopupController( csCashStorePopupController.CashPopupType.CashPopupType_Gold, null );
				}
			}
		}
		else if( _tag == "GoItemShop" )
		{
			string result = _info["RESULT"];
		
			if( result == "Y" )
			{
				ButtonActionCancel();
	
				GameObject maingamecontroller = GameObject.Find( "MainGameController" );
				if( maingamecontroller != null )
				{
					maingamecontroller.GetComponent<csMainGameController>().ShowCashStorePopupController( csCashStorePopupController.CashPopupType.CashPopupType_Grow, null );
				}
			}
		
		}
		else if( _tag == "UpEnd" )
		{
			mUpEffectObj.SetActive( false );
		}
	}


	/// <summary>
	/// Redraws after a level-up, when the record re-read here already carries the new level and
	/// price. Below level 5 it re-shows with _first false so the effect keeps playing; reaching 5
	/// closes the popup.
	/// </summary>
	private void Refresh()
	{
		// 재화 정보 갱신 
		mBaseController.RefreshCharge();
		
		// 레벨업 소모 아이템수 초기화 
		mLevelUpItemCount = 0;
		
		
		// 관련 정보 불러오기
		Dictionary<string,string>  temp = csGameInfoController.GetInstance().GetItemInfo( "Pet", int.Parse(mIndex) );

		Dictionary<string, string> currentinfo = new Dictionary<string, string>();
		
		currentinfo.Add( "ImageName", temp["ImageName"] );
		currentinfo.Add( "Class", temp["Class"] );
		currentinfo.Add( "Index", mIndex );
		currentinfo.Add( "Dec", temp["Dec"] );
		currentinfo.Add( "ValueDec", temp["ValueDec"] );
		currentinfo.Add( "StrengthenPrice", temp["StrengthenPrice"] );
		currentinfo.Add( "Level", temp["Level"] );
		currentinfo.Add( "Key", temp["Key"] );
		currentinfo.Add( "Name", temp["Name"] );
		
		
		if( temp[ "Level" ] != "5" )
		{
			ShowLevelupPopup( currentinfo, false );
		}
		else
		{
			ButtonActionCancel();
		}
	}
	
	/// <summary>
	/// Fills every label from _currentinfo and the pet's stat table. _first hides the effect for a
	/// fresh open, while Refresh passes false. Level 5 shows only the current stat, since there is
	/// no next level.
	/// </summary>
	public void ShowLevelupPopup( Dictionary<string,string> _currentinfo, bool _first = true )
	{
		mLevelUpItemCount = 0;

		if( _first == true )
		{
			mUpEffectObj.SetActive( false );
		}
		
		mPetKey = _currentinfo["Key"];
		
		int level = int.Parse( _currentinfo["Level"] );
		
		mClassUp = false;
		if( level == 5 && _currentinfo["Class"] != "S" )
		{
			mClassUp = true;
		}

		mCurrentLevelLabel.text = level.ToString();
		
		Dictionary<string,string>  petinfo = csPlayerInfoManager.GetInstance().GetPetInfo( mPetKey );
		
		// 펫이름 			
		mPetNameLabel.text = _currentinfo["Name"];
		
		// 펫 썸네일 
		mPetSprite.spriteName = _currentinfo["ImageName"];
		mClass = _currentinfo["Class"];
		
		// 클래스 
		mClassSprite.spriteName = ConverterClass( _currentinfo["Class"] );
		mIndex = _currentinfo["Index"];
		
		// 설명
		string dec = _currentinfo["Dec"];
		// The data stores line breaks as a backslash and n, turned into real newlines here.
		dec = dec.Replace( "\\n", "\n" );
		mInfoLabel.text = dec;
		
		// 비교
		string valuedec = _currentinfo["ValueDec"];
		if( valuedec == "null" )
		{
			valuedec = string.Empty;
		}
		
		string before = petinfo[ "Level_" + mClass + "_" + level.ToString() ];

		before = before.Replace( "\\n", "\n" );
		string nextlevel = string.Empty;
		if( level != 5 )
		{
			nextlevel = ( level +  1 ).ToString();
			string next = petinfo[ "Level_" + mClass + "_" + nextlevel ];
			mInfoValueLabel.text = "(" + before + valuedec + " ▶ " + next + valuedec + ")";
		}
		else
		{
			mInfoValueLabel.text = "(" + before + valuedec + ")";
		}
		
		// 장착상태 
		string current = csPlayerSecure.GetInstance().GetString("CurrentPet");
		current = current.Replace("Current_", string.Empty );
		
		// String 23 is used only when a pet is equipped and this one is index 0; every other case
		// uses string 20.
		if( current == string.Empty )
		{
			mEquipLabel.text = LO.GetInstance().mStringList[20];
		}
		else
		{
			if( mIndex == "0" )
			{
				mEquipLabel.text = LO.GetInstance().mStringList[23];
			}
			else
			{
				mEquipLabel.text = LO.GetInstance().mStringList[20];
			}
		}
		

		// 레벨업 가격
		int tempprice = int.Parse(_currentinfo["StrengthenPrice"]);
			
		// The shown price is the stored StrengthenPrice times 1.2, truncated: 1000 shows 1200, 999
		// shows 1198.
		tempprice = (int)(tempprice * 1.2f );
			
		// 아직 만렙이 아닐 때 
		if( level < 5 )
		{
			// 필요 조각
			mLevelUpItemCount = int.Parse(petinfo[ "Level_" + mClass + "_" + ( level + 1 ).ToString() +"_Count"]);
			mUpgradeStoneLabel.text = "[EBC33CFF]" + mLevelUpItemCount.ToString() + "[-] " + LO.GetInstance().mStringList[18];
			mUpgradePriceLabel.text = tempprice.ToString();
		}
		else
		{
			mUpgradeStoneLabel.text = "[EBC33CFF]MAX[-]";
			if( mClass != "S" )
			{
				mUpgradePriceLabel.text = LO.GetInstance().mStringList[24];
			}
			else
			{
				mUpgradePriceLabel.text = "MAX";
			}
			mLevelUpItemCount = 0;
		}
		
		this.gameObject.SetActive( true );
	}
	
	private string ConverterClass( string _class )
	{
		if( _class == "C" )
		{
			return "rank_c";
		}
		else if( _class == "B" )
		{
			return "rank_b";
		}
		else if( _class == "A" )
		{
			return "rank_a";
		}
		else if( _class == "S" )
		{
			return "rank_s";
		}
		
		return string.Empty;
	}
	
	public void ButtonActionEquip()
	{
		csBGMManager.PlayEffect( "sound_0_6_metal_put_down" );

		string current = csPlayerSecure.GetInstance().GetString("CurrentPet");
		current = current.Replace("Current_", string.Empty );
		if( current == string.Empty )
		{
			// 기존 내용이 없을 때
			csPlayerSecure.GetInstance().SetString( "CurrentPet", "Current_" + "0" );
			csGameInfoController.GetInstance().SetPlayerSecureData( "CurrentPet", "Current_" + "0" );
		}
		else if( mIndex == "0" )
		{
			// 장착 해제 
			csPlayerSecure.GetInstance().SetString( "CurrentPet", "Current_" );
			csGameInfoController.GetInstance().SetPlayerSecureData( "CurrentPet", "Current_" );
		}
		csGameInfoController.GetInstance().ChangeIndexFirst("Pet", int.Parse(mIndex) );
		mHouseController.RefreshItemSpirte();
		mHouseController.RefreshStatusLabel();
		mBaseController.RefreshList( int.Parse( mIndex ), false );
		ButtonActionCancel();
	}
	
	/// <summary>
	/// Overwrites the description and stat comparison from the pet's own table. The text comes from
	/// "Dec_" plus the language code, with "en" mapped to "us", and the unit from its ValueDec. The
	/// current stat uses mClass and the next uses _class; at level 5 both sides show the level-5
	/// value, e.g. "Level_B_5" twice.
	/// </summary>
	private void RefreshInfo( string _class, string _level )
	{
		string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if( language == "en" )
		{
			language = "us"; 
		}
		
		Dictionary<string, string> petdatalist = csPlayerInfoManager.GetInstance().GetPetInfo(mPetKey);

		string dec = petdatalist["Dec_" + language];
		dec = dec.Replace( "\\n", "\n" );
		mInfoLabel.text = dec;
		// 비교
		string valuedec = petdatalist["ValueDec"];
		if( valuedec == "null" )
		{
			valuedec = string.Empty;
		}
		string tempnextlevel = string.Empty;
		string tempcurrent = string.Empty;

		tempcurrent = int.Parse(_level).ToString();

		tempnextlevel = tempcurrent;

		if( tempcurrent != "5" )
		{
			tempnextlevel = ( int.Parse(_level) + 1 ).ToString();
		}
			
		string tempprevvalue = petdatalist[ "Level_" + mClass + "_" + tempcurrent ];

		tempprevvalue = tempprevvalue.Replace( "\\n", "\n" );
			
		string tempnextvalue = petdatalist[ "Level_" + _class + "_" + tempnextlevel ];
		tempnextvalue = tempnextvalue.Replace( "\\n", "\n" );
	
		mInfoValueLabel.text = "(" + tempprevvalue + valuedec + " ▶ " + tempnextvalue + valuedec + ")";
	}
	
	/// <summary>
	/// The button is blocked for the debounce period on every press, including ones that only raise
	/// an alert.
	/// </summary>
	public void ButtonActionLevelUp()
	{
		if( mLevelUpButtonState == true )
		{
			mLevelUpButtonState = false;

			// The level is read back from the label, so the label must hold a plain integer.
			int level = int.Parse(mCurrentLevelLabel.text );
			
			if( level < 5 )
			{	
				// 재료 갯수
				string itemCount = csCashItemInfoManager.GetInstance().GetItemCount("PetItemCount");
				int itemint = int.Parse(itemCount);
				
				if( itemint >= mLevelUpItemCount )
				{
					// 강화 가격
					int price = int.Parse(mUpgradePriceLabel.text);
					
					int gold = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
					
					if( price <= gold )
					{
						mUpEffectObj.SetActive( true );
						PetUpgradeCount();
						csBGMManager.PlayEffect( "sound_0_13_ping" );

						// Pieces and gold are subtracted only after both checks pass, and the
						// price paid is the one shown.
						csCashItemInfoManager.GetInstance().SubItemCount( "PetItemCount", mLevelUpItemCount.ToString() );
						csCashItemInfoManager.GetInstance().SubItemCount( "CurrentGold", price.ToString() );
					
						level = level + 1;
					
						Dictionary<string,string>  iteminfo = csGameInfoController.GetInstance().GetItemInfo("Pet", int.Parse(mIndex) );
						iteminfo["Level"] = level.ToString();
					
						// The stored price grows 1.2 times per level, so a stored 1000 charges
						// 1200 now and shows 1440 for the next level.
						int tempprice = int.Parse(iteminfo["StrengthenPrice"]);
						tempprice = (int)(tempprice * 1.2f );
						iteminfo["StrengthenPrice"] = tempprice.ToString();
					
						csGameInfoController.GetInstance().SetItemInfo( "Pet", int.Parse(mIndex), iteminfo );
						
						// 리스트 정보 갱신 
						mBaseController.RefreshLevelup( int.Parse(mIndex) );
						
						//Quest 13번 진행  
						// 누적값 계산
						string questcount =  csPlayerSecure.GetInstance().GetString("Quest_Count_12");
						// The counter is stored as "Count_" plus a number; a missing value starts
						// from "Count_0", so the first level-up records "Count_1".
						if( questcount == string.Empty )
						{
							questcount = "Count_0";
						}
						questcount = questcount.Replace( "Count_", string.Empty );
						int tempquestcount = int.Parse( questcount );
						tempquestcount++;
						csPlayerSecure.GetInstance().SetString( "Quest_Count_12", "Count_" + tempquestcount.ToString() );
						csGameInfoController.GetInstance().SetPlayerSecureData( "Quest_Count_12", "Count_" + tempquestcount.ToString() );
						
						GameObject maingamecontroller = GameObject.Find( "MainGameController" );
						if( maingamecontroller != null )
						{
							csMainGameController maingamecon = maingamecontroller.GetComponent<csMainGameController>();
							maingamecon.mQuestController.RefreshQuestListState( "12" );
						}
						
						// 스테이터스 창 다시 갱신 
						Refresh();
						// Runs after Refresh, so its text replaces the labels Refresh set; at
						// level 5 Refresh has already closed the popup.
						RefreshInfo( mClass, level.ToString() );
					}
					else
					{
						GameObject maingamecontroller = GameObject.Find( "MainGameController" );
						if( maingamecontroller != null )
						{
							csMainGameController maingamecon = maingamecontroller.GetComponent<csMainGameController>();
		
							maingamecon.ShowMessageAlert( LO.GetInstance().mStringList[21], this, "GoGoldShop" );
						}
					}
				}
				else
				{
					GameObject maingamecontroller = GameObject.Find( "MainGameController" );
					if( maingamecontroller != null )
					{
						csMainGameController maingamecon = maingamecontroller.GetComponent<csMainGameController>();
		
						maingamecon.ShowMessageAlert( LO.GetInstance().mStringList[22], this, "GoItemShop" );
					}
				}
			}
			else
			{	
				// At level 5 only promotion is possible, and only for classes below S; otherwise
				// string 47 is shown.
				if( mClassUp == true )
				{
					// 클래스 승급 넘어가기
					if( mClass != "S" )
					{
						// This popup closes before the promotion popup opens; the battle button
						// disabled below is re-enabled when csPetClassPopupController closes.
						ButtonActionCancel();
						Dictionary<string,string> iteminfo = csGameInfoController.GetInstance().GetItemInfo("Pet", int.Parse(mIndex) );
						Dictionary<string,string> temp = new Dictionary<string, string>();

						temp.Add( "Key", iteminfo["Key"] );
						temp.Add( "Class", iteminfo["Class"] );
						temp.Add( "Level", iteminfo["Level"] );
						temp.Add( "Index", mIndex.ToString() );
						temp.Add( "ImageName", iteminfo["ImageName"] );
						temp.Add( "ValueDec", iteminfo["ValueDec"] );

						mPetClassUpPopup.ShowClassUpPopup(temp);
					
						mBaseController.ButtonActionClassUp();
						
						GameObject maingamecontroller = GameObject.Find( "MainGameController" );
						if( maingamecontroller != null )
						{
							csMainGameController maingamecon = maingamecontroller.GetComponent<csMainGameController>();
							maingamecon.mBattleButtonObj.enabled = false;
						}
					}
				}
				else
				{
					GameObject maingamecontroller = GameObject.Find( "MainGameController" );
					if( maingamecontroller != null )
					{
						csMainGameController maingamecon = maingamecontroller.GetComponent<csMainGameController>();
						maingamecon.ShowMessage( LO.GetInstance().mStringList[47], null, string.Empty );
					}
				}
			}
		}
	}
	
	// 성장 강화 업적 
	private void PetUpgradeCount()
	{
		// Counts level-ups up to 5 under "PetUpgradeCount". The achievement is reported at 100%
		// only on the press that reaches 5, and later presses change nothing.
		string questcount =  csPlayerSecure.GetInstance().GetString("PetUpgradeCount");
		if( questcount == string.Empty )
		{
			questcount = "Count_0";
		}
		
		questcount = questcount.Replace( "Count_", string.Empty );
		int tempquestcount = int.Parse( questcount );

		if( tempquestcount < 5 )
		{
			tempquestcount++;
			csPlayerSecure.GetInstance().SetString("PetUpgradeCount", "Count_" +  tempquestcount.ToString() );
			csGameInfoController.GetInstance().SetPlayerSecureData("PetUpgradeCount", "Count_" + tempquestcount.ToString() );
		
			if( tempquestcount == 5 )
			{
				csGoogleplayGameServiceManager.GoogleAchievement( 100.0f, "YOUR_ACHIEVEMENT_ID" );
			}
		}
	}
	
	public void ButtonActionCancel( bool _sound = true )
	{
		// The close sound plays with the default true; false (a tab change) stays silent.
		if( _sound == true )
		{
			csBGMManager.PlayEffect( "sound_0_06_inventory_off" );
		}

		// Every hide in this class goes through here, so the parent is told before the popup goes
		// away.
		mBaseController.LevelUpClose();
		this.gameObject.SetActive( false );
	}
}
