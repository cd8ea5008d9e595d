/*
 * Holds one inventory button's display parts and item data, and forwards taps to a listener.
 */
using UnityEngine;
using System.Collections.Generic;
public class csWeaponItemInfo : MonoBehaviour {

	public UISprite mItemImage;
	public UILabel mNameLabel;
	public UISprite mClassSprite;
	public UILabel mStrongCount;	
			
	public bool mSellState = false;	
	public GameObject mCheckObj;
	public csEventReceiver mListener;
	
	public string mTag = string.Empty;

	public string mIndex = "0";
	public string mType = string.Empty;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Sends mTag with INDEX and, when set, Type, plus this transform; taps do nothing without a
	/// listener.
	/// </summary>
	public void ButtonAction()
	{
		if(mListener != null)
		{
			csBGMManager.PlayEffect("sound_0_09_ui_click");			
			Dictionary<string, string> info = new Dictionary<string, string>();				
			info.Add("INDEX",mIndex);
			
			if(mType != string.Empty)
				info.Add("Type",mType);
			
			mListener.Listener(mTag,info,this.transform);
		}
	}
}
