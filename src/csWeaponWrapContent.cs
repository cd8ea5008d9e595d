/*
 * Fills an NGUI wrap content with rows of four item slots from a list of item dictionaries as rows
 * scroll into view. SettingInfo stores the list, type and the listener that slot clicks report to,
 * then shows the object. UpdateItem turns a row's position into item indices and sets each slot's
 * sprite, name, class, strengthen label, equipped highlight, sell check mark and click tag. Only
 * the overload that takes a csWeaponBaseController sets mBaseController, which sell check marks
 * need.
 */
using System.Collections.Generic;
using UnityEngine;

public class csWeaponWrapContent : UIWrapContent
{
	private csWeaponBaseController mBaseController;

	private List<Dictionary<string, string>> mWeaponList = new List<Dictionary<string, string>>();

	private string mType = string.Empty;

	private int mCount;

	private csEventReceiver mListener;

	private bool mSelectMode = true;

	public void SettingInfo(List<Dictionary<string, string>> _list, int _count, string _type, csWeaponBaseController _base)
	{
		mBaseController = _base;
		mWeaponList = _list;
		mCount = _count;
		mType = _type;
		mListener = _base;
		base.gameObject.SetActive(true);
	}

	public void SettingInfo(List<Dictionary<string, string>> _list, int _count, string _type, csEventReceiver _listener)
	{
		mWeaponList = _list;
		mCount = _count;
		mType = _type;
		mListener = _listener;
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Replaces only the list reference; slots show the new data the next time UpdateItem runs for
	/// them.
	/// </summary>
	public void GetList(List<Dictionary<string, string>> _temp)
	{
		mWeaponList = _temp;
	}

	/// <summary>
	/// False switches slot clicks to the "ButtonActionSell" tag; true, the default, uses
	/// "ButtonActionSelect".
	/// </summary>
	public void SellMode(bool _mode)
	{
		mSelectMode = _mode;
	}

	protected override void UpdateItem(Transform item, int index)
	{
		// Row index comes from the row's y position divided by itemSize, made positive because
		// rows run downward. Example: itemSize 100 and y -200 give row 2, so the slots show items
		// 8 to 11.
		int rowIndex = Mathf.RoundToInt(item.localPosition.y / itemSize);
		rowIndex = Mathf.Abs(rowIndex);
		int firstIndex = rowIndex;
		if (rowIndex != 0)
		{
			firstIndex *= 4;
		}
		csWeaponItemListInfo itemListInfo = item.gameObject.GetComponent<csWeaponItemListInfo>();
		for (int i = 0; i < 4; i++)
		{
			int itemIndex = firstIndex + i;
			// Slots past the end of the list are hidden, so a last row with fewer than four items
			// shows only those.
			if (mWeaponList.Count <= itemIndex)
			{
				itemListInfo.mItemInfoList[i].gameObject.SetActive(false);
				continue;
			}
			itemListInfo.mItemInfoList[i].gameObject.SetActive(true);
			csWeaponItemInfo itemInfo = itemListInfo.mItemInfoList[i];
			if (mType == "Weapon")
			{
				itemInfo.mItemImage.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, -150f);
			}
			else
			{
				itemInfo.mItemImage.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}
			// The equipped index is read per entry from "Current" plus its Type. An empty suffix
			// leaves it at -1, so no slot is highlighted.
			string currentWeapon = csPlayerSecure.GetInstance().GetString("Current" + mWeaponList[itemIndex]["Type"]);
			currentWeapon = currentWeapon.Replace("Current_", string.Empty);
			int currentIndex = -1;
			if (currentWeapon != string.Empty)
			{
				currentIndex = int.Parse(currentWeapon);
			}
			itemInfo.GetComponent<UIButton>().normalSprite = ((currentIndex != itemIndex) ? "equip_slot" : "equip_slot_select");
			if (mWeaponList[itemIndex]["Type"] == "Armor")
			{
				itemInfo.mItemImage.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			}
			else if (mWeaponList[itemIndex]["Type"] != "Armor")
			{
				itemInfo.mItemImage.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			// Check marks depend on both the slot's mSellState and CheckObj for this item index.
			// Without a base controller they are left as they were.
			if (mBaseController != null)
			{
				if (itemInfo.mSellState)
				{
					if (mBaseController.CheckObj(itemIndex))
					{
						itemInfo.mCheckObj.SetActive(true);
					}
					else
					{
						itemInfo.mCheckObj.SetActive(false);
					}
				}
				else
				{
					itemInfo.mCheckObj.SetActive(false);
				}
			}
			itemInfo.mItemImage.spriteName = mWeaponList[itemIndex]["ImageName"];
			itemInfo.mNameLabel.text = mWeaponList[itemIndex]["Name"];
			itemInfo.mClassSprite.spriteName = ConverterClass(mWeaponList[itemIndex]["Class"]);
			// Each slot keeps the listener and its list index, so a click can report which item
			// was pressed.
			itemInfo.mListener = mListener;
			itemInfo.mIndex = itemIndex.ToString();
			if (mWeaponList[itemIndex]["StrengthenCount"] != "0")
			{
				itemInfo.mStrongCount.gameObject.SetActive(true);
				itemInfo.mStrongCount.text = "+" + mWeaponList[itemIndex]["StrengthenCount"];
			}
			else
			{
				itemInfo.mStrongCount.gameObject.SetActive(false);
			}
			itemInfo.mTag = ((!mSelectMode) ? "ButtonActionSell" : "ButtonActionSelect");
			itemInfo.mType = mWeaponList[itemIndex]["Type"];
		}
	}

	private string ConverterClass(string _class)
	{
		if (_class == "C")
		{
			return "rank_c";
		}
		if (_class == "B")
		{
			return "rank_b";
		}
		if (_class == "A")
		{
			return "rank_a";
		}
		if (_class == "S")
		{
			return "rank_s";
		}
		return string.Empty;
	}
}
