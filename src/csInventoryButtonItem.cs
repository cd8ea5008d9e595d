/*
 * Inventory list button that sends its stored index string to a listener when clicked, under the
 * tag "InventoyButtonClick" with the key "INDEX".
 */
using UnityEngine;
using System.Collections.Generic;

public class csInventoryButtonItem : MonoBehaviour {

	public GameObject mBackgroundCover;

	public UILabel mItemNameLabel;
	public UISprite mItemIcon;

	public csEventReceiver mControllerListener;

	public PlayerItemInfo mItemInfo;
	public UILabel mCountLabel;
	public string mCurrentIndex = "0";
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	/// <summary>
	/// Does nothing when no listener is assigned. mCurrentIndex is sent as stored, so its default
	/// is "0".
	/// </summary>
	public void ButtonAction()
	{
		if(mControllerListener != null)
		{
			Dictionary<string, string> info = new Dictionary<string, string>();
			info.Add("INDEX" , mCurrentIndex);

			mControllerListener.Listener("InventoyButtonClick", info);
		}
	}
	
	public void ItemIsSelected(bool _isSelected)
	{
		
	}
}
