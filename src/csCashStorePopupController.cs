/*
 * Runs a five-tab shop popup. SettingTab maps a popup type to one tab method, and each tab method
 * shows its own base and cover and hides the other four. Opening the Pet tab moves the tutorial
 * from "ShowShop" to "ShowShopSummon" and places the arrow. Closing resets to the Gem tab and
 * hides the popup. If the tutorial state is "CloseShop", closing sets it to "Success" both locally
 * and through csGameInfoController, then sends "Tutorial_14" to the tutorial listener.
 */
using UnityEngine;

public class csCashStorePopupController : MonoBehaviour 
{
	/// <summary>
	/// The numeric values skip 2, but tabs are chosen by comparing enum members, so the gap does
	/// not change which tab opens.
	/// </summary>
	public enum CashPopupType
	{
		CashPopupType_Gem = 0,
		CashPopupType_Gold = 1,
		CashPopupType_Pet = 3,
		CashPopupType_Grow = 4,
		CashPopupType_Pack = 5
	}
	public GameObject mTabBase1;
	public GameObject mTabBase2;
	public GameObject mTabBase3;
	public GameObject mTabBase4;
	public GameObject mTabBase5;
	
	public GameObject mTabSpriteCover1;
	public GameObject mTabSpriteCover2;
	public GameObject mTabSpriteCover3;
	public GameObject mTabSpriteCover4;
	public GameObject mTabSpriteCover5;
	
	public csCashStorePopup mCashStorePopup;
	public csCashShopSecondLayerController mMessageControllerLayer;
	public GameObject mBaseObjectFirst;
	public csMainGameController mMainController;
	public CashPopupType mCurrentType = CashPopupType.CashPopupType_Gem;
	// Use this for initialization
	void Start () 
	{
		// Opens on whichever type is preset in mCurrentType, Gem by default.
		this.SettingTab(mCurrentType);	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	void OnEnable()
	{
		// Refreshes the currency display each time the popup is shown.
		this.RefreshCharge();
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
	public void ButtonActionClose()
	{
		// Closing is blocked while the inner store popup is open. An open message layer is
		// dismissed as a "No" answer instead of closing the shop.
		if(mCashStorePopup.OnPopupState())
		{
			return;
		}
		
		if(mMessageControllerLayer.gameObject.activeSelf)
		{
			mMessageControllerLayer.ButtonActionNo();
			return;
		}	
		
		// Resets to Gem before hiding, so the next opening starts there unless ShowStorePopup
		// picks another tab.
		this.SettingTab(CashPopupType.CashPopupType_Gem);
		csBGMManager.PlayEffect("sound_0_06_inventory_off");
		this.gameObject.SetActive(false);
		mMainController.RefreshCharge();
		mMainController.UnderCoverOff();
		
		string _state = csPlayerSecure.GetInstance().GetString("TutorialState");
		// Reaching "CloseShop" means the shop tutorial step is done. The state is saved to both
		// stores, then the next tutorial step is triggered.
		if(_state == "CloseShop")
		{
			csPlayerSecure.GetInstance().SetString("TutorialState", "Success");
			csGameInfoController.GetInstance().SetPlayerSecureData("TutorialState","Success");
			mMainController.mTutorialListener.Listener("Tutorial_14");
		}
	}	
	public void ShowStorePopup(CashPopupType _type,csEventReceiver _listener)
	{
		// The type is stored before activation so that an OnEnable refresh and the tab selection
		// agree.
		mCurrentType = _type;
		this.gameObject.SetActive(true);
		this.SettingTab(mCurrentType);
	}
	public void ShowMessageAlert(string _message,
		csEventReceiver _listener = null, string _tag = "")
	{
		// Passes the listener and tag on to the message layer, which reports the player's choice
		// back to them.
		mMessageControllerLayer.ShowMessageSelectAlert(_message,_listener,_tag);
	}
	
	public void SettingTab(CashPopupType _type)
	{
		if(_type == CashPopupType.CashPopupType_Gem)
		{
			this.TabActionType_1();
		}
		else if(_type == CashPopupType.CashPopupType_Gold)
		{
			this.TabActionType_2();
		}
		else if(_type == CashPopupType.CashPopupType_Pet)
		{
			this.TabActionType_3();
			// Only the "ShowShop" state moves forward here. Reopening the Pet tab in any later
			// state leaves the tutorial alone.
			string _state = csPlayerSecure.GetInstance().GetString("TutorialState");
			if(_state == "ShowShop")
			{
				csPlayerSecure.GetInstance().SetString("TutorialState", "ShowShopSummon");
				mMainController.mTutorialArrowObj.SetActive(true);
				// Places the tutorial arrow over the Pet tab's summon control; the exact
				// coordinates depend on the layout.
				mMainController.mTutorialArrowObj.transform.localPosition = new Vector3(310f,-85f,0f);
				
				mMainController.FindHeirachyTransform(mMainController.mUiRoot,false,"Tutorial_13");
			}		
		}
		else if(_type == CashPopupType.CashPopupType_Grow)
		{
			this.TabActionType_4();
		}
		else if(_type == CashPopupType.CashPopupType_Pack)
		{
			this.TabActionType_5();
		}
	}
	public void TabActionType_1()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = CashPopupType.CashPopupType_Gem;
		mTabBase1.SetActive(true);
		mTabBase2.SetActive(false);
		mTabBase3.SetActive(false);
		mTabBase4.SetActive(false);
		mTabBase5.SetActive(false);
		
		
		mTabSpriteCover1.SetActive(true);
		mTabSpriteCover2.SetActive(false);
		mTabSpriteCover3.SetActive(false);
		mTabSpriteCover4.SetActive(false);
		mTabSpriteCover5.SetActive(false);
	}
	public void TabActionType_2()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = CashPopupType.CashPopupType_Gold;
		mTabBase1.SetActive(false);
		mTabBase2.SetActive(true);
		mTabBase3.SetActive(false);
		mTabBase4.SetActive(false);
		mTabBase5.SetActive(false);
		
		mTabSpriteCover1.SetActive(false);
		mTabSpriteCover2.SetActive(true);
		mTabSpriteCover3.SetActive(false);
		mTabSpriteCover4.SetActive(false);
		mTabSpriteCover5.SetActive(false);
	}
	public void TabActionType_3()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = CashPopupType.CashPopupType_Pet;
		mTabBase1.SetActive(false);
		mTabBase2.SetActive(false);
		mTabBase3.SetActive(true);
		mTabBase4.SetActive(false);
		mTabBase5.SetActive(false);
		
		mTabSpriteCover1.SetActive(false);
		mTabSpriteCover2.SetActive(false);
		mTabSpriteCover3.SetActive(true);
		mTabSpriteCover4.SetActive(false);
		mTabSpriteCover5.SetActive(false);
	}
	public void TabActionType_4()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = CashPopupType.CashPopupType_Grow;
		mTabBase1.SetActive(false);
		mTabBase2.SetActive(false);
		mTabBase3.SetActive(false);
		mTabBase4.SetActive(true);
		mTabBase5.SetActive(false);
		
		mTabSpriteCover1.SetActive(false);
		mTabSpriteCover2.SetActive(false);
		mTabSpriteCover3.SetActive(false);
		mTabSpriteCover4.SetActive(true);
		mTabSpriteCover5.SetActive(false);
	}
	public void TabActionType_5()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		mCurrentType = CashPopupType.CashPopupType_Pack;
		mTabBase1.SetActive(false);
		mTabBase2.SetActive(false);
		mTabBase3.SetActive(false);
		mTabBase4.SetActive(false);
		mTabBase5.SetActive(true);
		
		mTabSpriteCover1.SetActive(false);
		mTabSpriteCover2.SetActive(false);
		mTabSpriteCover3.SetActive(false);
		mTabSpriteCover4.SetActive(false);
		mTabSpriteCover5.SetActive(true);
	}

	public void StartAnimationDone()
	{
	}

	public void ButtonActionChargeFree_TNK()
	{
		// A fresh unique key is sent to the ad plugin as the user name before its offer list is
		// shown.
		string _key = csStringUtill.GetUniqueKey();
		TnkAd.Plugin.Instance.setUserName(_key);
		TnkAd.Plugin.Instance.showAdList();
	}

	public void ButtonActionChargeFree_ADPOP()
	{
	}
}
