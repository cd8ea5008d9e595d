/*
 * Shows one reward in a popup slot: the Type entry picks which of three child objects is visible
 * and which sprites are set from the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPackageInfo : MonoBehaviour 
{
	public UILabel mItemNameLabel;
	public UISprite mItemSprite;
	public UISprite mItemClass;
	public UISprite mCashItemSprite;
	public GameObject mCashUpObj;
	public UISprite mCashUpSprite;
	public List<GameObject> mTypeObj = new List<GameObject>();
	
	public void SettingInfo(Dictionary<string, string> _info)
	{
		// Name is set for every type; a Type other than Item, Cash or Skill leaves the three child
		// objects as they were.
		string _type = _info["Type"];
		mItemNameLabel.text = _info["Name"];
		if(_type == "Item")
		{
			mTypeObj[0].SetActive(true);
			mTypeObj[1].SetActive(false);
			mTypeObj[2].SetActive(false);
			mItemSprite.spriteName = _info["ItemSprite"];
			mItemClass.spriteName = ConverterClass(_info["ItemClass"]);
		}
		else if(_type == "Cash")
		{
			mTypeObj[0].SetActive(false);
			mTypeObj[1].SetActive(true);
			mTypeObj[2].SetActive(false);
			// The arrow is hidden first so a slot shown again does not keep one from an earlier
			// Cash entry that had UpPer.
			mCashUpObj.SetActive(false);
			mCashItemSprite.spriteName = _info["CashItemSprite"];
			if(_info.ContainsKey("UpPer"))
			{
				mCashUpObj.SetActive(true);
				mCashUpSprite.spriteName = _info["UpPer"];
			}
		}
		else if(_type == "Skill")
		{
			mTypeObj[0].SetActive(false);
			mTypeObj[1].SetActive(false);
			mTypeObj[2].SetActive(true);
		}
	}
	private string ConverterClass(string _class)
	{
		if(_class == "C") {return "rank_c";}
		else if(_class == "B") {return "rank_b";}
		else if(_class == "A") {return "rank_a";}
		else if(_class == "S") {return "rank_s";}
		// Any grade other than C, B, A or S yields an empty sprite name.
		return string.Empty;
	}
}
