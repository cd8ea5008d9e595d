/*
 * Button data for one horse slot: a click plays a sound and reports mTag and mIndex to the
 * listener.
 */
using System.Collections.Generic;
using UnityEngine;

public class csHorseButtonInfo : MonoBehaviour
{
    public UISprite mItemImage;
    public UILabel mNameLabel;
    public UILabel mLevellabel;
    public UISprite mClassSprite;

    public csEventReceiver mListener;
    public string mTag = string.Empty;
    public string mIndex = "0";

    public bool mSellState = false;
    public GameObject mCheckObj;

    public void ButtonAction()
    {
        if (mListener != null)
        {
			csBGMManager.PlayEffect("sound_0_09_ui_click");
            Dictionary<string, string> info = new Dictionary<string, string>();
            info.Add("INDEX", mIndex);
            // Passing its transform lets the listener place a check mark.
            mListener.Listener(mTag, info, this.transform);
        }
    }

}
