/*
 * Runs a four-step premium package offer, storing the current step under "PremiumPackageCount" as
 * "Count_N"; an empty value after stripping the prefix counts as step 1. ShowPremiumPackage fills
 * the choice popup for the current step: title, reward text, gem amounts and a before/after price
 * chosen by language. ButtonActionBuy sends the matching "premium_N" product id to the in-app
 * manager. Premium_1 to Premium_4 each grant one step's rewards, switch to the reward popup and
 * then call RefreshCount, which advances the stored step in both stores and refreshes the main
 * game controller.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class csPremiumController : MonoBehaviour {
	public GameObject mChoicePopup;
	public GameObject mShowItemPopup;
	public UILabel mTitleCountLabel;
	public UILabel mTitleNameLabel;
	public UISprite mAvatarItemObj;
	public GameObject mItemObj;
	public UILabel mItemNameLabel;
	public UILabel mBeforePriceLabel;
	public UILabel mAfterPriceLabel;
	public UISprite mAvatarSprite;
	public UISprite mItemSprite;
	public UILabel mItemName;
	public UILabel mGemCount;
	/// <summary>
	/// Shown together with mSecondGem only when an avatar reward is already owned and is paid out
	/// as extra gems instead.
	/// </summary>
	public GameObject mCaution;
	public GameObject mSecondGem;
	/// <summary>
	/// Index 0 receives the step's total gem figure and index 1 a second gem line, so the inspector
	/// must fill at least two entries.
	/// </summary>
	public List<UILabel> mGemCountList = new List<UILabel>();
	/// <summary>
	/// RefreshCountLabel writes indices 0 to 3, so this list needs at least four labels.
	/// </summary>
	public List<UILabel> mCountLabelList = new List<UILabel>();
	
	/// <summary>
	/// Activates the choice popup and hides the reward widgets. Stored steps other than "1" to "4"
	/// match no branch, so the popup opens with whatever text it last held.
	/// </summary>
	public void ShowPremiumPackage()
	{
		gameObject.SetActive( true );
		
		mChoicePopup.SetActive( true );
		
		mShowItemPopup.SetActive( false );
		
		mCaution.SetActive( false );
		mSecondGem.SetActive( false );
		
		mAvatarSprite.gameObject.SetActive(false);
		mItemSprite.gameObject.SetActive( false );
		
		string _sCount = csPlayerSecure.GetInstance().GetString("PremiumPackageCount");
		// Stripping the prefix turns a stored "Count_3" into "3", which the branches below compare
		// as a string.
		_sCount = _sCount.Replace("Count_", string.Empty);
		if ( _sCount == string.Empty )
		{
			_sCount = "1";
		}
		
		if ( _sCount == "1" )
		{
			// Localized string 53 is the ordinal suffix. Only when it is exactly "time" is it
			// replaced by an English ordinal, so step 1 shows "1st"; any other language keeps its
			// own suffix.
			string _sSuffix = LO.GetInstance().mStringList[53];
			if ( _sSuffix == "time" )
			{
				_sSuffix = "st";	
			}
			
			mTitleCountLabel.text = "1" + _sSuffix;
			mTitleNameLabel.text = LO.GetInstance().mStringList[54];
			
			mAvatarItemObj.gameObject.SetActive( true );
			mAvatarItemObj.spriteName = "avatar_3";
			mItemObj.SetActive( false );
			
			mItemNameLabel.text = LO.GetInstance().mStringList[59];
			
			// Total gems for step 1, matching the 600 gems Premium_1 grants in its first-time
			// branch.
			mGemCountList[0].text = "300";
			
			mGemCountList[1].text = "300" + LO.GetInstance().mStringList[40] + " " + LO.GetInstance().mStringList[60];
			
			// Refreshes the four step markers so the current step is highlighted.
			RefreshCountLabel( _sCount );
			
			string _sBeforePrice = string.Empty;
			string _sAfterPrice = string.Empty;
			string _sLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			// "kr" gets whole-number amounts and every other language gets two-decimal amounts.
			// Both are followed by localized string 200.
			if ( _sLanguage == "kr" )
			{
				_sBeforePrice = "15000 ";
				_sAfterPrice = "5000 ";
			}
			else
			{
				_sBeforePrice = "15.00 ";
				_sAfterPrice = "5.00 ";
			}
			
			mBeforePriceLabel.text =  _sBeforePrice + LO.GetInstance().mStringList[200];
			mAfterPriceLabel.text = _sAfterPrice + LO.GetInstance().mStringList[200];
			
		}
		else if ( _sCount == "2" )
		{
			string _sSuffix = LO.GetInstance().mStringList[53];
			if ( _sSuffix == "time" )
			{
				_sSuffix = "nd";	
			}			
			
			mTitleCountLabel.text = "2" + _sSuffix;
			mTitleNameLabel.text = LO.GetInstance().mStringList[54];
			
			// Steps 2 and 4 show the generic item object instead of an avatar sprite, because
			// their reward is a random pet or horse.
			mAvatarItemObj.gameObject.SetActive( false );
			mItemObj.SetActive( true );
		
			mItemNameLabel.text = LO.GetInstance().mStringList[55] + " " + LO.GetInstance().mStringList[56];
			
			mGemCountList[0].text = "600";
			
			mGemCountList[1].text = "300" + LO.GetInstance().mStringList[40] + " " + LO.GetInstance().mStringList[60];
			
			RefreshCountLabel( _sCount );
			
			string _sBeforePrice = string.Empty;
			string _sAfterPrice = string.Empty;
			string _sLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if ( _sLanguage == "kr" )
			{
				_sBeforePrice = "38000 ";
				_sAfterPrice = "18000 ";
			}
			else
			{
				_sBeforePrice = "38.00 ";
				_sAfterPrice = "18.00 ";
			}
			
			mBeforePriceLabel.text =  _sBeforePrice + LO.GetInstance().mStringList[200];
			mAfterPriceLabel.text = _sAfterPrice + LO.GetInstance().mStringList[200];
		}
		else if ( _sCount == "3" )
		{
			string _sSuffix = LO.GetInstance().mStringList[53];
			if ( _sSuffix == "time" )
			{
				_sSuffix = "rd";	
			}				
			
			mTitleCountLabel.text = "3" + _sSuffix;
			mTitleNameLabel.text = LO.GetInstance().mStringList[54];
			
			mAvatarItemObj.gameObject.SetActive( true );
			mAvatarItemObj.spriteName = "avatar_1";
			mItemObj.SetActive( false );
			
			mItemNameLabel.text = LO.GetInstance().mStringList[58];
			
			mGemCountList[0].text = "1700";
			
			mGemCountList[1].text = "600" + LO.GetInstance().mStringList[40] + " " + LO.GetInstance().mStringList[60];
			
			RefreshCountLabel( _sCount );
			
			string _sBeforePrice = string.Empty;
			string _sAfterPrice = string.Empty;
			string _sLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if ( _sLanguage == "kr" )
			{
				_sBeforePrice = "62000 ";
				_sAfterPrice = "35000 ";
			}
			else
			{
				_sBeforePrice = "62.00 ";
				_sAfterPrice = "35.00 ";
			}
			
			mBeforePriceLabel.text =  _sBeforePrice + LO.GetInstance().mStringList[200];
			mAfterPriceLabel.text = _sAfterPrice + LO.GetInstance().mStringList[200];			
		}
		else if ( _sCount == "4" )
		{
			string _sSuffix = LO.GetInstance().mStringList[53];
			if ( _sSuffix == "time" )
			{
				_sSuffix = "th";	
			}			
			
			mTitleCountLabel.text = "4" + _sSuffix;
			mTitleNameLabel.text = LO.GetInstance().mStringList[54];
			
			mAvatarItemObj.gameObject.SetActive( false );
			mItemObj.SetActive( true );
			
			mItemNameLabel.text = LO.GetInstance().mStringList[55] + " " + LO.GetInstance().mStringList[57];
			
			mGemCountList[0].text = "2000";
			
			mGemCountList[1].text = "800" + LO.GetInstance().mStringList[40] + " " + LO.GetInstance().mStringList[60];
			
			RefreshCountLabel( _sCount );
			
			string _sBeforePrice = string.Empty;
			string _sAfterPrice = string.Empty;
			string _sLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if ( _sLanguage == "kr" )
			{
				_sBeforePrice = "84000 ";
				_sAfterPrice = "55000 ";
			}
			else
			{
				_sBeforePrice = "84.00 ";
				_sAfterPrice = "55.00 ";
			}
			
			mBeforePriceLabel.text =  _sBeforePrice + LO.GetInstance().mStringList[200];
			mAfterPriceLabel.text = _sAfterPrice + LO.GetInstance().mStringList[200];			
		}		
		
		
	}
	

	
	/// <summary>
	/// Advances the stored step by one, for example "Count_4" becomes "Count_5". int.Parse throws
	/// if the stored text after the prefix is not a number. The _save argument is not read in this
	/// body.
	/// </summary>
	void RefreshCount( bool _save = false )
	{
		string _sCount = csPlayerSecure.GetInstance().GetString("PremiumPackageCount");
		_sCount = _sCount.Replace("Count_", string.Empty);
		if ( _sCount == string.Empty )
		{
			_sCount = "1";
		}
		
		int _nCount = int.Parse( _sCount );
		_nCount++;
		
		// The new step is written both to csPlayerSecure and through csGameInfoController, so both
		// stores hold the same value.
		csPlayerSecure.GetInstance().SetString( "PremiumPackageCount", "Count_" + _nCount );
		
		csGameInfoController.GetInstance().SetPlayerSecureData("PremiumPackageCount", "Count_" + _nCount );


		// GameObject.Find looks the controller up by name. When it is absent, only the stored
		// count changes.
		GameObject _mainGameObj = GameObject.Find("MainGameController");

		if(_mainGameObj!=null)
		{
			_mainGameObj.GetComponent<csMainGameController>().RefreshCharge();

			// Reaching 5 means all four steps have been granted, so the main screen's premium
			// button is hidden. ShowPremiumPackage has no branch for 5.
			if ( _nCount == 5 )
			{
				_mainGameObj.GetComponent<csMainGameController>().mPremiumButton.SetActive(false);
			}
		}
		
	}
	
	/// <summary>
	/// Switches to the reward popup and grants step 1. If avatar_3 is already owned, the player
	/// gets 750 gems, which is the usual 600 plus 150 in place of the avatar, and the caution is
	/// shown. Otherwise the avatar is marked owned in both stores and 600 gems are added.
	/// </summary>
	public void Premium_1()
	{
		gameObject.SetActive( true );
		
		mChoicePopup.SetActive( false );
		
		mShowItemPopup.SetActive( true );
		
		mCaution.SetActive( false );
		mSecondGem.SetActive( false );
		
		mAvatarSprite.gameObject.SetActive(false);
		mItemSprite.gameObject.SetActive( false );
		
		string _sValue = csPlayerSecure.GetInstance().GetString("Avatar_3");
		if ( _sValue == "Y" )
		{
			csCashItemInfoManager.GetInstance().AddItemCount( "CurrentGem", "750", false );
			
			mCaution.SetActive( true );
			mSecondGem.SetActive( true );
			
			// In the owned case the item slot shows the 150 substitute gems, and the gem label
			// shows the base 600.
			mItemName.text = "150" + LO.GetInstance().mStringList[40];
			mGemCount.text = "600" + LO.GetInstance().mStringList[40];
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("Avatar_3", "Y");
			csGameInfoController.GetInstance().SetPlayerSecureData("Avatar_3", "Y");
			
			csCashItemInfoManager.GetInstance().AddItemCount( "CurrentGem", "600", false );
			
			mAvatarSprite.gameObject.SetActive(true);
			mAvatarSprite.spriteName = "avatar_3";
			mItemName.text = LO.GetInstance().mStringList[59];
			mGemCount.text = "600" + LO.GetInstance().mStringList[40];
		}
	
		// Runs after the rewards are granted, so the stored step always moves on after any
		// Premium_N call.
		RefreshCount( true );
		
		
		
	}
	
	/// <summary>
	/// Grants 900 gems plus one random pet of class "S". The pet's image name gets grade "4"
	/// appended.
	/// </summary>
	public void Premium_2()
	{
		gameObject.SetActive( true );
		
		mChoicePopup.SetActive( false );
		
		mShowItemPopup.SetActive( true );
		
		mCaution.SetActive( false );
		mSecondGem.SetActive( false );
		
		mAvatarSprite.gameObject.SetActive(false);
		mItemSprite.gameObject.SetActive( false );
	
		csCashItemInfoManager.GetInstance().AddItemCount( "CurrentGem", "900", false );
		
		
		string _sClass = "S";
		string _sGrade = "4";
		// Random.Range with integers excludes the upper bound, so this picks Pet_2 through Pet_8.
		int _nSelectPetIndex = UnityEngine.Random.Range(2,9);
		
		string _sLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		// Pet and horse data keys localized fields with "us", so an "en" setting is mapped to it
		// before the lookups.
		if ( _sLanguage == "en" )
		{
			_sLanguage = "us";	
		}
		
		// Every key read below, such as "Name_" plus the language or "Price_S", must exist in this
		// dictionary, otherwise the indexer throws and no pet is saved.
		Dictionary<string,string> _Data = csPlayerInfoManager.GetInstance().GetPetInfo( "Pet_" + _nSelectPetIndex.ToString() );
		
		Dictionary<string,string> _SaveData = new Dictionary<string, string>();
		_SaveData.Add("Name", _Data[ "Name_" + _sLanguage ] );
		_SaveData.Add("Type", _Data["Type"]);
		_SaveData.Add("Class", _sClass);
		_SaveData.Add("Level", "1");
		// The saved image is the base name plus the grade. The same composed name is used for the
		// reward sprite further down.
		_SaveData.Add("ImageName",_Data["ImageName"] + _sGrade );
		_SaveData.Add("Dec", _Data[ "Dec_" + _sLanguage ] );
		_SaveData.Add("ValueDec", _Data["ValueDec"]);
		_SaveData.Add("StrengthenPrice", _Data["StrengthenPrice"]);
		_SaveData.Add("Price", _Data["Price_" + _sClass]);
		_SaveData.Add("Key", "Pet_" + _nSelectPetIndex.ToString());
		
		csGameInfoController.GetInstance().AddItemInfo("Pet", _SaveData, false);
		
		
		mItemSprite.gameObject.SetActive(true);
		mItemSprite.spriteName = _Data["ImageName"] + _sGrade;
		mItemName.text = _Data[ "Name_" + _sLanguage ];
		mGemCount.text = "900" + LO.GetInstance().mStringList[40];
		
		RefreshCount( true );
		
		
		
	}
	
	/// <summary>
	/// Same flow as Premium_1 for avatar_1. An owner receives 3100 gems (2300 plus 800 in place of
	/// the avatar), and a new owner gets the avatar and 2300 gems.
	/// </summary>
	public void Premium_3()
	{
		gameObject.SetActive( true );
		
		mChoicePopup.SetActive( false );
		
		mShowItemPopup.SetActive( true );
		
		mCaution.SetActive( false );
		mSecondGem.SetActive( false );
		
		mAvatarSprite.gameObject.SetActive(false);
		mItemSprite.gameObject.SetActive( false );
		
		string _sValue = csPlayerSecure.GetInstance().GetString("Avatar_1");
		if ( _sValue == "Y" )
		{
			csCashItemInfoManager.GetInstance().AddItemCount( "CurrentGem", "3100", false );
			
			mCaution.SetActive( true );
			mSecondGem.SetActive( true );
			
			mItemName.text = "800" + LO.GetInstance().mStringList[40];
			mGemCount.text = "2300" + LO.GetInstance().mStringList[40];
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("Avatar_1", "Y");
			csGameInfoController.GetInstance().SetPlayerSecureData("Avatar_1", "Y");
			
			csCashItemInfoManager.GetInstance().AddItemCount( "CurrentGem", "2300", false );
			
			mAvatarSprite.gameObject.SetActive(true);
			mAvatarSprite.spriteName = "avatar_1";
			mItemName.text = LO.GetInstance().mStringList[61];
			mGemCount.text = "2300" + LO.GetInstance().mStringList[40];
		}
		
		RefreshCount( true );
		
		
		
	}
	
	/// <summary>
	/// Grants 2800 gems plus one random class "S" horse.
	/// </summary>
	public void Premium_4()
	{
		gameObject.SetActive( true );
		
		mChoicePopup.SetActive( false );
		
		mShowItemPopup.SetActive( true );
		
		mCaution.SetActive( false );
		mSecondGem.SetActive( false );
		
		mAvatarSprite.gameObject.SetActive(false);
		mItemSprite.gameObject.SetActive( false );
		
		csCashItemInfoManager.GetInstance().AddItemCount( "CurrentGem", "2800", false );
		
		string _sClass = "S";
		
		// The integer range excludes 9, giving horses 1 through 8.
		int _nSelectHorseIndex = UnityEngine.Random.Range(1,9);
		string _sSelectHorseIndex =  _nSelectHorseIndex.ToString();
		
		string _sLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if ( _sLanguage == "en" )
		{
			_sLanguage = "us";	
		}
		
		// The lookup key includes the class, for example "Horse_5_S", while the saved "Key" below
		// omits it ("Horse_5").
		Dictionary<string,string> _Data = csPlayerInfoManager.GetInstance().GetHorseInfo( "Horse_" + _sSelectHorseIndex + "_" + _sClass );
		
		Dictionary<string,string> _SaveData = new Dictionary<string, string>();
		_SaveData.Add("Name", _Data[ "Name_" + _sLanguage ] );
		_SaveData.Add("Level", "1");
		_SaveData.Add("Class", _sClass);
		_SaveData.Add("ImageName", _Data["ImageName"] );
		_SaveData.Add("Cri", _Data["Cri"]);
		_SaveData.Add("Mp", _Data["Mp"]);
		_SaveData.Add("Speed", _Data["Speed"]);
		_SaveData.Add("KnockBack", _Data["KnockBack"]);
		_SaveData.Add("GoldPocket", _Data["GoldPocket"]);
		_SaveData.Add("Push", _Data["Push"]);
		_SaveData.Add("Price", _Data["Price"]);
		_SaveData.Add("Key", "Horse_" + _nSelectHorseIndex.ToString() );
		_SaveData.Add("StrengthenPrice", _Data["StrengthenPrice"]);
		
		csGameInfoController.GetInstance().AddItemInfo( "Horse", _SaveData, false );  
		
		mItemSprite.gameObject.SetActive(true);
		mItemSprite.spriteName = _Data["ImageName"];
		mItemName.text = _Data[ "Name_" + _sLanguage ];
		mGemCount.text = "2800" + LO.GetInstance().mStringList[40];
		
		RefreshCount( true );
		
		
		
	}	
	
	/// <summary>
	/// Maps the stored step to its product id. Any step outside 1 to 4, including 5 after all
	/// packages, sends no purchase.
	/// </summary>
	public void ButtonActionBuy()
	{
		string _sCount = csPlayerSecure.GetInstance().GetString("PremiumPackageCount");
		_sCount = _sCount.Replace("Count_", string.Empty);
		if ( _sCount == string.Empty )
		{
			_sCount = "1";
		}
		
   		if ( _sCount == "1" )
		{
			csSolrofenInAppManager.GetInstance().PurchaseItem("premium_1");
		}
		else if ( _sCount == "2" )
		{
			csSolrofenInAppManager.GetInstance().PurchaseItem("premium_2");
		}
		else if ( _sCount == "3" )
		{
			csSolrofenInAppManager.GetInstance().PurchaseItem("premium_3");
		}
		else if ( _sCount == "4" )
		{
			csSolrofenInAppManager.GetInstance().PurchaseItem("premium_4");
		}
	}
	
	/// <summary>
	/// Plays the close sound and hides the whole controller object, including whichever popup is
	/// showing.
	/// </summary>
	public void ButtonActionClose()
	{
		csBGMManager.PlayEffect( "sound_0_06_inventory_off" );
		
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Rebuilds the four step labels. The entry at index count−1 gets the NGUI color tag [FFD852FF]
	/// and font size 30, and the rest get size 26. For example, a count of "2" highlights index 1
	/// as "2nd".
	/// </summary>
	void RefreshCountLabel( string _count )
	{
		int _nCount = int.Parse( _count ); 
		
		for ( int i = 0 ; i < 4 ; ++i )
		{
			// The suffix is re-read every pass, because an earlier pass overwrote the local copy
			// with an English ordinal.
			string _sSuffix = LO.GetInstance().mStringList[53];
			if ( _sSuffix.Equals("time") )
			{
				if ( i == 0 )
				{
					_sSuffix = "st";
				}
				else if ( i == 1 )
				{
					_sSuffix = "nd";
				}
				else if ( i == 2 )
				{
					_sSuffix = "rd";
				}
				else if ( i == 3 )
				{
					_sSuffix = "th";
				}
			}
			
			if ( _nCount - 1 != i )
			{
				mCountLabelList[i].text = (i+1).ToString() + _sSuffix;
				mCountLabelList[i].fontSize = 26;
			}
			else
			{
				mCountLabelList[i].text = "[FFD852FF]" + (i+1).ToString() + _sSuffix; 
				mCountLabelList[i].fontSize = 30;
			}
		}
		
	}
	
}
