/*
 * Shows the detail popup for one pet in the list and routes its buttons. Equip and unequip go
 * through the stored CurrentPet value. The main action button opens csPetUpgradePopup below level
 * 5, or csPetClassPopupController at level 5 and above. ShowSelectItemPopup must run first, since
 * it stores the level, index and mLevelUpState that the buttons use.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPetSelectPopupController : csEventReceiver 
{
	// 레벨업 팝업
	public csPetUpgradePopup mUpgradePopup;

	// 클래스업 팝업 
	public csPetClassPopupController mClassUpPopup;

	// 부모 클래스
	public csPetBaseController mBaseController;

	// 히어로 하우스 팝업
	public csHeroHousePopupController mHouseController;

	public UILabel mNameLabel;
	public UISprite mItemSprite;
	public UISprite mClassSprite;
	public UILabel mDecLabel;
	public UILabel mLevelLabel;
	public UILabel mSelectLabel;
	public UILabel mButtonLabel;

	private int mLevel = 0;
	private string mSelectKey = string.Empty;
	/// <summary>
	/// The pet's list position as text, compared with the index stored in CurrentPet.
	/// </summary>
	private string mIndex = string.Empty;
	
	// 레벨업 선택지 
	private bool mLevelUpState = true;
	
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		if( _tag == "ButtonActionClose" )
		{
			ButtonActionClose();
		}
	}

	// 팝업 보여주기
	public void ShowSelectItemPopup( Dictionary<string,string> _info )
	{
		this.gameObject.SetActive( true );

		mLevel = int.Parse(_info["Level"]);
		mLevelLabel.text = _info["Level"];
		mSelectKey = _info["SelectKey"];
		mIndex = _info["Index"];
		mNameLabel.text = _info["ItemName"];
		mDecLabel.text = _info["ItemDec"];
		mDecLabel.text += "\n[" + _info["DEC"] + "%]";

		mItemSprite.spriteName = _info["ItemSprite"];
		mClassSprite.spriteName = ConverterClass( _info["ClassSprite"] );

		// CurrentPet is stored as "Current_" plus a list index; stripping the prefix leaves that
		// index, or empty when no pet is equipped. The button reads unequip for the equipped pet
		// and equip otherwise.
		string current = csPlayerSecure.GetInstance().GetString("CurrentPet");
		current = current.Replace("Current_", string.Empty );
		if( current == mIndex )
		{
			mSelectLabel.text = "해제";
		}
		else
		{
			mSelectLabel.text = "장착";
		}


		// At level 5 or more, classes C to A offer promotion, while S shows MAX and disables the
		// button. Any other class leaves the label and mLevelUpState from the previous showing.
		if( mLevel >= 5 )
		{
			string tempclass = _info["ClassSprite"];
			
			if( tempclass == "C" || tempclass == "B" || tempclass == "A" )
			{
				mButtonLabel.text = "승급";
				mLevelUpState = true;
			}
			else if( tempclass == "S" )
			{
				mButtonLabel.text = "MAX";
				mLevelUpState = false;
			}
		}
		else
		{
			mButtonLabel.text = "레벨 업";
			mLevelUpState = true;
		}
	}
	
	public void ButtonActionClose()
	{
		this.gameObject.SetActive( false );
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
		
		// With no pet equipped, index 0 is stored. When a pet is equipped and this one is index 0,
		// the value is cleared. Otherwise it stays unchanged before ChangeIndexFirst runs.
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
		// The parent is restarted only when it is assigned.
		if( mBaseController != null )
		{
			mBaseController.StartSetting();
		}
		ButtonActionClose();
	}
	
	/// <summary>
	/// Does nothing for an S pet at level 5 or more. Below level 5 it copies the pet's current
	/// record into the keys ShowLevelupPopup reads; otherwise into the keys ShowClassUpPopup reads.
	/// The next popup opens before this one closes and the parent switches mode.
	/// </summary>
	public void ButtonActionLevelUp()
	{
		// 만렙이 아니면 
		if( mLevelUpState == true )
		{
			if( mLevel < 5 )
			{
				// 레벨업 버튼 클릭시 
				csBGMManager.PlayEffect( "sound_0_13_ping" );

				Dictionary<string,string> iteminfo = csGameInfoController.GetInstance().GetItemInfo("Pet", int.Parse(mIndex) );
				Dictionary<string,string> tempinfo = new Dictionary<string, string>();
	
				tempinfo.Add( "ImageName", iteminfo["ImageName"] );
				tempinfo.Add( "Class", iteminfo["Class"] );
				tempinfo.Add( "Index", mIndex );
				tempinfo.Add( "Dec", iteminfo["Dec"] );
				tempinfo.Add( "ValueDec", iteminfo["ValueDec"] );
				tempinfo.Add( "UsedItemCount", iteminfo["UsedItemCount"] );
				tempinfo.Add( "StrengthenPrice", iteminfo["StrengthenPrice"] );
				tempinfo.Add( "Level", iteminfo["Level"] );
				tempinfo.Add( "Key", iteminfo["Key"] );
				tempinfo.Add( "Name", iteminfo["Name"] );
				
				mUpgradePopup.ShowLevelupPopup( tempinfo );

				ButtonActionClose();
				mBaseController.ButtonActionLevelUp();
			}
			else
			{
				Dictionary<string,string> iteminfo = csGameInfoController.GetInstance().GetItemInfo("Pet", int.Parse(mIndex) );
				Dictionary<string,string> tempinfo = new Dictionary<string, string>();

				// 클래스업 버튼 클릭시 
				tempinfo.Add( "ImageName", iteminfo["ImageName"] );
				tempinfo.Add( "Class", iteminfo["Class"] );
				tempinfo.Add( "ValueDec", iteminfo["ValueDec"] );
				tempinfo.Add( "Level", iteminfo["Level"] );
				tempinfo.Add( "Key", iteminfo["Key"] );
				tempinfo.Add( "Name", iteminfo["Name"] );
				tempinfo.Add( "Index", mIndex );

				mClassUpPopup.ShowClassUpPopup( tempinfo );
				ButtonActionClose();
				mBaseController.ButtonActionClassUp();
			}
		}
	}
}
