/*
 * Fills the rows of a scrolling horse grid for NGUI's UIWrapContent. Each row holds four slots,
 * and the row number comes from the row's y position. Each slot gets the level, image, name and
 * class badge of the matching list entry, plus the listener, index and tag it reports when
 * pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class csHorseWrapContent : UIWrapContent
{
	private csHorseBaseController mBaseController;
	List<Dictionary<string, string>> mHorseList = new List<Dictionary<string, string>> ();

	private bool mSelectMode = true;

	private int mCount;
	private csEventReceiver mListener;

	public void SettingInfo(List<Dictionary<string, string>> _list, int _count, csHorseBaseController _listener)
	{
		mBaseController = _listener;
		mHorseList = _list;
		mCount = _count;
		mListener = _listener;

		gameObject.SetActive (true);
	}

	public void SellMode(bool _mode)
	{
		mSelectMode = _mode;
	}

	/// <summary>
	/// Swaps the data list without changing the count passed to SettingInfo.
	/// </summary>
	public void GetList(List<Dictionary<string, string>> _temp)
	{
		mHorseList = _temp;
	}

	override protected void UpdateItem (Transform item, int index)
	{
		// The row is the y position divided by itemSize, taken as absolute. For example, y -240
		// with itemSize 120 gives row 2, which shows entries 8 to 11.
		int tsetindex = Mathf.RoundToInt (item.localPosition.y / itemSize);
		tsetindex = Mathf.Abs (tsetindex);
		if (tsetindex == 0)
		{
			index = tsetindex;
		}
		else
		{
			index = tsetindex * 4;
		}   

		csHorseItemListInfo tItemListInfo = item.gameObject.GetComponent<csHorseItemListInfo> ();

		for (int i = 0; i < 4; i++) 
		{
			int tCalValue = index + i;

			// Slots past the end of the list are hidden, so a short last row shows only its filled
			// slots.
			if (mHorseList.Count <= tCalValue) 
			{
				tItemListInfo.mHorseItemListInfo [i].gameObject.SetActive (false);
			} 
			else 
			{
				tItemListInfo.mHorseItemListInfo [i].gameObject.SetActive (true);
				csHorseButtonInfo tButtonInfo = tItemListInfo.mHorseItemListInfo [i];
				// Entry 0 gets the selected slot frame.
				if (tCalValue == 0)
				{
					tButtonInfo.GetComponent<UIButton> ().normalSprite = "equip_slot_select";
				} 
				else 
				{
					tButtonInfo.GetComponent<UIButton> ().normalSprite = "equip_slot";
				}

				if (mBaseController != null) 
				{
					if (tButtonInfo.mSellState) 
					{
						if (mBaseController.CheckObj (tCalValue)) 
						{
							tButtonInfo.mCheckObj.SetActive (true);
						} 
						else 
						{
							tButtonInfo.mCheckObj.SetActive (false);
						}
					} 
					else 
					{
						tButtonInfo.mCheckObj.SetActive (false);
					}
				}

				tButtonInfo.mLevellabel.text = mHorseList [tCalValue] ["Level"];
				tButtonInfo.mItemImage.spriteName = mHorseList [tCalValue] ["ImageName"];
				tButtonInfo.mNameLabel.text = mHorseList [tCalValue] ["Name"];

				tButtonInfo.mClassSprite.spriteName = ConverterClass(mHorseList [tCalValue] ["Class"]);

				tButtonInfo.mListener = mListener;
				tButtonInfo.mIndex = tCalValue.ToString();

				// mSelectMode, set through SellMode, decides whether a press reports "LevelUp" or
				// "ButtonActionSell".
				if (mSelectMode) 
				{
					tButtonInfo.mTag = "LevelUp";
				}
				else
				{
					tButtonInfo.mTag = "ButtonActionSell";
				}
			}
		}
	}

	private string ConverterClass(string _class)
	{
		if (_class == "C") 
		{
			return "rank_c";
		} else if (_class == "B") 
		{
			return "rank_b";
		}
		else if (_class == "A") 
		{
			return "rank_a";
		}
		else if (_class == "S") 
		{
			return "rank_s";
		}
		return string.Empty;
	}
}
