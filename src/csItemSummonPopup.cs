/*
 * Shows the result of a summon as a popup: a title, an item name, an item sprite and a rank
 * sprite. The popup can only be dismissed after a "ShowEffectEnd" event arrives through Listener.
 * Accepting it during the "BuyArmorSummon" tutorial step saves "CloseShop" as the tutorial state
 * and sends the main controller's tutorial arrow and listener on to the next step.
 */
using UnityEngine;
using System.Collections.Generic;

public class csItemSummonPopup : csEventReceiver 
{
	public UILabel mTitleLabel;
	public UILabel mItemName;
	public UISprite mItemSprite;
	public UISprite mClassSprite;

	public csMainGameController mMainController;
	
	/// <summary>
	/// Set to true by the effect-end event and cleared on accept; while it is false,
	/// ButtonActionAccept does nothing.
	/// </summary>
	private bool mAcceptState;

	public override void Listener (string _tag = "", Dictionary<string,string> _info = null, Transform _transform = null)
	{
		if(_tag == "ShowEffectEnd")
		{
			mAcceptState = true;
		}
	}

	public void ButtonActionAccept()
	{
		if(mAcceptState == true)
		{
			csBGMManager.PlayEffect ("sound_0_08_ui_ok");
			string state = csPlayerSecure.GetInstance().GetString("TutorialState");
			if(state == "BuyArmorSummon")
			{
				csPlayerSecure.GetInstance().SetString("TutorialState", "CloseShop");
				mMainController.FindHeirachyTransform(mMainController.mUiRoot, false, "Tutorial_16");
				mMainController.mTutorialArrowObj.transform.localPosition = new Vector3(560.0f, 218.0f, 0.0f);
				mMainController.mTutorialListener.Listener("Tutorial_15", null, null);
			}

			mAcceptState = false;
			this.gameObject.SetActive(false);
		}
	}

	public void ShowSummonPopup (string _title, string _name, string _item, string _class = "")
	{
		this.gameObject.SetActive (true);
		mTitleLabel.text = _title;
		mItemName.text = _name;
		mItemSprite.spriteName = _item;
		// ConverterClass maps C, B, A and S to rank sprite names; any other value, including the
		// default empty class, gives an empty sprite name.
		mClassSprite.spriteName = ConverterClass (_class);
		
	}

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
		return string.Empty;
	}
}
