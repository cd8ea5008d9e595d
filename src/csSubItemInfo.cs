/*
 * Forwards a button press to mListener under mTag, with the item index, the type when one is set,
 * and this transform as the sender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csSubItemInfo : MonoBehaviour {

	public UISprite mItemImage;
    public UILabel mNameLabel;
    public UISprite mClassSprite;
    public UILabel mCountLabel;

	public csEventReceiver mListener;

	public int mIndex;
	public string mTag = string.Empty;
	public string mType = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonAction()
	{
		// With no listener the press is ignored, and no sound plays.
		if(mListener != null)
		{
            csBGMManager.PlayEffect("sound_0_09_ui_click");

			Dictionary<string, string> Info = new Dictionary<string, string>();
			Info.Add("INDEX", mIndex.ToString());
			
			// Type is only added when it is non-empty, so receivers cannot count on that key being
			// present.
			if(mType != string.Empty)
			{
				Info.Add("Type", mType);
			}
			
			mListener.Listener(mTag, Info, transform);
		}
	}
}
