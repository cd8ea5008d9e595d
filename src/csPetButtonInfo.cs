/*
 * Holds one pet button's display widgets and list index; a click sends mTag, an "INDEX" entry and
 * this transform to mListener.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPetButtonInfo : MonoBehaviour
{
	public string mTag = string.Empty;
	
	public string mIndex = "0";
	
	public UISprite mItemImage;
	
	public UILabel mNameLabel;
	
	public UILabel mLevelLabel;
	
	public UISprite mClassSprite;

    public bool mSellState = false;

	public GameObject mCheckObj;
	
	public csEventReceiver mListener;

	
	public void ButtonAction()
	{
		// An unwired button plays no sound and does nothing.
		if(mListener == null)
			return;
		
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		
		Dictionary<string,string> info = new Dictionary<string, string>();
		info.Add("INDEX", mIndex);		
		
		mListener.Listener(mTag, info, this.transform);
	}
}
