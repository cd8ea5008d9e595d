/*
 * Runs pet promotion: ShowClassUpPopup loads the main pet and its class's chance table, SetSubPet
 * picks a second pet as material, and ButtonActionClassUp rolls against the material's chance.
 * That call sells the material and, on success, rewrites the main pet as level 1 of the next
 * class. Either result opens csPetClassUpPopup, then this popup closes and the pet list is
 * redrawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPetClassPopupController : csEventReceiver 
{
	// 부모 클래스
	public csPetBaseController mBaseController;

	//승급 결과팝업
	public csPetClassUpPopup mClassUpPopup;

	//히어로 하우스 팝업
	public csHeroHousePopupController mHouseController;

	public UISprite mClassSprite;
	public UISprite mItemSprite;
    public UISprite mSubClassSprite;
    public UISprite mSubItemSprite;

	public UISprite mCurrentClassSprite;
	public UISprite mAfterClassSprite;

	public UILabel mProbabillityLabel;
	public UILabel mDecLabel;

	private string mPetKey = string.Empty;
	private string mClass = string.Empty;
	private string mLevel = string.Empty;
	private string mIndex = string.Empty;

	// 승급 아이템
	private string mSubClass = string.Empty;
	private string mSubLevel = string.Empty;
	private string mSubIndex = string.Empty;

	// 확률 정보
	private Dictionary<string,string> mClassUpInfo = new Dictionary<string, string>();

	/// <summary>
	/// Stat text before and after promotion plus its unit suffix; the failure line in
	/// ButtonActionClassUp reuses mFirstDec and mValueDec.
	/// </summary>
	private string mFirstDec = string.Empty;
	private string mSecondDec = string.Empty;
	private string mValueDec = string.Empty;

	/// <summary>
	/// Set by ShowClassUpPopup; until then SetSubPet refuses every material.
	/// </summary>
	private bool mSetMainPet = false;

	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		if( _tag == "ButtonActionClose" )
		{
			ButtonActionClose();
		}
	}
	
	// 팝업 보여주기
	public void ShowClassUpPopup( Dictionary<string,string> _currentinfo )
	{
		this.gameObject.SetActive( true );

		// The dictionary must hold Key, Class, Level, Index, ImageName and ValueDec; a missing key
		// throws.
		mPetKey = _currentinfo["Key"];
		mClass = _currentinfo["Class"];
		mLevel = _currentinfo["Level"];
		mIndex = _currentinfo["Index"];

		// 확률 가져오기 
		mClassUpInfo = csPlayerInfoManager.GetInstance().GetPetClassUpInfo( mClass );

		int level = int.Parse( mLevel );

		Dictionary<string,string>  petinfo = csPlayerInfoManager.GetInstance().GetPetInfo( mPetKey );
	

		// 설명
		mClassSprite.spriteName = ConverterClass( _currentinfo["Class"] );
		mItemSprite.spriteName = _currentinfo["ImageName"];


		mValueDec = _currentinfo["ValueDec"];
		if( mValueDec == "null" )
		{
			mValueDec = string.Empty;
		}
		
		mFirstDec = petinfo[ "Level_" + _currentinfo["Class"] + "_" + level.ToString() ];

		// A successful promotion sets the level to 1, so the target is the next class's level-1
		// value; for class S the key becomes "Level__1".
		mSecondDec = petinfo[ "Level_" + NextConverterClass(_currentinfo["Class"]) + "_1" ];

		float changevalue = float.Parse( mFirstDec );

		// Values up to 0.999 are scaled by 10, e.g. "0.5" becomes "5"; the second value is scaled
		// whenever the first is, whatever its own size.
		if( changevalue <= 0.999f )
		{
			changevalue = changevalue * 10;
			mFirstDec = changevalue.ToString();
		
			changevalue = float.Parse( mSecondDec );
			changevalue = changevalue * 10;
			mSecondDec = changevalue.ToString();
		}

		mDecLabel.text = "(" + mFirstDec + mValueDec
						+ " ▶ [ffd852]" + mSecondDec + mValueDec + "[-])";

		// 현재 클래스 스프라이트
		mCurrentClassSprite.spriteName = ConverterClass( _currentinfo["Class"] );
		// 승급 클래스 스프라이트
		mAfterClassSprite.spriteName = ConverterClass( NextConverterClass(_currentinfo["Class"]) );
		
		mProbabillityLabel.text = "0%";

		mSetMainPet = true;

		RefreshProbabillity();
	}

	/// <summary>
	/// Accepts a material only once a main pet is shown and only if its list index differs from the
	/// main pet's. The chance is read under the material's "{class}_{level}", e.g. "B_3" for a B
	/// pet at level 3.
	/// </summary>
	public bool SetSubPet( Dictionary<string,string> _info )
	{
		if( mSetMainPet == true )
		{
			if( mIndex != _info["Index"] )
			{
				mSubIndex = _info["Index"];
	
				Dictionary<string,string>  petinfo = csPlayerInfoManager.GetInstance().GetPetInfo( _info["Key"] );
				mSubClass = _info["Class"];
				mSubLevel = _info["Level"];
	                        

         	    mSubClassSprite.gameObject.SetActive(true);
                mSubItemSprite.gameObject.SetActive(true);

				mSubClassSprite.spriteName = ConverterClass( mSubClass );
				mSubItemSprite.spriteName = _info["ImageName"];
				
				mProbabillityLabel.text = mClassUpInfo[ mSubClass + "_" + mSubLevel ] + "%";
		
				return true;
			}
			return false;
		}
		return false;
	}

	private void RefreshProbabillity()
	{
		if( mSubClass != string.Empty )
		{
			mProbabillityLabel.text = mClassUpInfo[ mSubClass + "_" + mSubLevel ] + "%";
		}
	}

	/// <summary>
	/// Clears the material and the main pet's index and hides the material sprites; mClass, mPetKey
	/// and mSetMainPet keep their values.
	/// </summary>
	private void ResetSubItem()
	{
		mIndex = string.Empty;
		mSubClass = string.Empty;
		mSubLevel = string.Empty;
		mSubIndex = string.Empty;

		mFirstDec = string.Empty;
		mSecondDec = string.Empty;
		mValueDec = string.Empty;

        mSubClassSprite.gameObject.SetActive(false);
        mSubItemSprite.gameObject.SetActive(false);
	}
	
	// 닫기
	public void ButtonActionClose()
	{
		mBaseController.LevelUpClose();
	
		GameObject maingamecontroller = GameObject.Find( "MainGameController" );
		if( maingamecontroller != null )
		{
			csMainGameController maingamecon = maingamecontroller.GetComponent<csMainGameController>();
			maingamecon.mBattleButtonObj.enabled = true;
		}

		this.gameObject.SetActive( false );
		// The reset runs last and clears mIndex, so ButtonActionClassUp copies it into target
		// before closing.
		ResetSubItem();
	}
	// 승급하기
	public void ButtonActionClassUp()
	{
		if( mSubClass != string.Empty )
		{
			// 승급 확룰 
			int probabillity = int.Parse( mClassUpInfo[ mSubClass + "_" + mSubLevel ] );
		
			// 랜덤 값 받아오기 
			int randcount = Random.Range (1, 101);
	
			int target = int.Parse( mIndex );

			Dictionary<string,string> iteminfo = csGameInfoController.GetInstance().GetItemInfo( "Pet", int.Parse(mIndex) );

			// 승급 재료 아이템 차감 
			csGameInfoController.GetInstance().SellItem( "Pet"
													  , csGameInfoController.GetInstance().GetRealItemInfo("Pet", int.Parse(mSubIndex) ) );

			// A chance of 30 succeeds on rolls 1 to 30.
			if( randcount <= probabillity )
			{
				csBGMManager.PlayEffect( "sound_0_11_contributor_fanfare" );
				// 승급 완료
				iteminfo["Level"] = "1";
				iteminfo["Class"] = NextConverterClass( mClass );
			
				string str = iteminfo["ImageName"];
				// The image name's last character is replaced with the digit for the new class:
				// promoting from C ends it in 2, from B in 3, from A in 4.
				str = str.Remove( str.Length - 1 );
				str += ConverterIndex( mClass );
				iteminfo["ImageName"] = str;

				// The write index drops by one when the main pet sits after the sold material,
				// e.g. main 5 with material 2 writes to 4; with material 7, index 5 is kept.
				int sethero = int.Parse( mIndex );
				if( sethero > int.Parse(mSubIndex) )				
				{
					sethero--;
				}

				csGameInfoController.GetInstance().SetItemInfo( "Pet", sethero, iteminfo );

				// 펫 승급 성공
				mClassUpPopup.ShowClassUpPopup( LO.GetInstance().mStringList[25]
											  , iteminfo["Name"]
											  , mDecLabel.text
											  , iteminfo["ImageName"]
											  , NextConverterClass(mClass)
											  , "1" );
			}
			else
			{
				// On failure both sides of the arrow show the current value, and the result popup
				// shows the unchanged class at level 5.
				string dec = "(" + mFirstDec + mValueDec
							+ " ▶ [ffd852]" + mFirstDec + mValueDec +"[-])";
			
				// 펫 승급 실패 
				csBGMManager.PlayEffect( "sound_0_12_composer_failfare" );
				mClassUpPopup.ShowClassUpPopup( LO.GetInstance().mStringList[26]
											  , iteminfo["Name"]
											  , dec
											  , iteminfo["ImageName"]
											  , mClass
											  , "5" );
			}

			// 승급하기 팝업 닫기 
			ButtonActionClose();

			// 리스트 정보 하나 줄이고 그리기 
			--target;
			// The list is redrawn at the main pet's index minus one, e.g. 4 for a main pet at 5.
			mBaseController.RefreshList( target, true );

			// 펫 정보 갱신 
			mHouseController.RefreshItemSpirte();
		}
	}


	// 스프라이트 이름 변환 
	private string ConverterClass( string _class )
	{
		// Maps C, B, A and S to rank sprite names; any other class gives an empty name.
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

	// 클래스 변환 
	private string NextConverterClass( string _class )
	{
		// Gives the class one step higher; S and unknown classes give an empty string.
		if( _class == "C" )
		{
			return "B";
		}
		else if( _class == "B" )
		{
			return "A";
		}
		else if( _class == "A" )
		{
			return "S";
		}

		return string.Empty;
	}

	// 해당 인덱스 변환
	private string ConverterIndex( string _class )
	{
		// Gives the image digit for the class reached from the given one; for S or unknown classes
		// it is empty, so the image name only loses its last character.
		if( _class == "C" )
		{
			return "2";
		}
		else if( _class == "B" )
		{
			return "3";
		}
		else if( _class == "A" )
		{
			return "4";
		}

		return string.Empty;
	}
}
