using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolling grid with four items per row, taken from a list of item dictionaries.
/// </summary>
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

	public void GetList(List<Dictionary<string, string>> _temp)
	{
		mWeaponList = _temp;
	}

	public void SellMode(bool _mode)
	{
		mSelectMode = _mode;
	}

	protected override void UpdateItem(Transform item, int index)
	{
		// Row number comes from the row's height. For example, y = -2 × itemSize gives row 2 and
		// items 8 to 11.
		int num = Mathf.RoundToInt(item.localPosition.y / itemSize);
		num = Mathf.Abs(num);
		int num2 = num;
		if (num != 0)
		{
			num2 *= 4;
		}
		csWeaponItemListInfo component = item.gameObject.GetComponent<csWeaponItemListInfo>();
		for (int i = 0; i < 4; i++)
		{
			int num3 = num2 + i;
			// Slots past the end of the list are hidden, so the last row can be partial.
			if (mWeaponList.Count <= num3)
			{
				component.mItemInfoList[i].gameObject.SetActive(false);
				continue;
			}
			component.mItemInfoList[i].gameObject.SetActive(true);
			csWeaponItemInfo csWeaponItemInfo2 = component.mItemInfoList[i];
			if (mType == "Weapon")
			{
				csWeaponItemInfo2.mItemImage.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, -150f);
			}
			else
			{
				csWeaponItemInfo2.mItemImage.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}
			// The slot whose index matches the stored current index is highlighted. An empty value
			// gives -1, which matches no slot.
			string text = csPlayerSecure.GetInstance().GetString("Current" + mWeaponList[num3]["Type"]);
			text = text.Replace("Current_", string.Empty);
			int num4 = -1;
			if (text != string.Empty)
			{
				num4 = int.Parse(text);
			}
			csWeaponItemInfo2.GetComponent<UIButton>().normalSprite = ((num4 != num3) ? "equip_slot" : "equip_slot_select");
			if (mWeaponList[num3]["Type"] == "Armor")
			{
				csWeaponItemInfo2.mItemImage.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			}
			else if (mWeaponList[num3]["Type"] != "Armor")
			{
				csWeaponItemInfo2.mItemImage.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			if (mBaseController != null)
			{
				// The check mark shows only in sell state, and only for indices the base
				// controller reports.
				if (csWeaponItemInfo2.mSellState)
				{
					if (mBaseController.CheckObj(num3))
					{
						csWeaponItemInfo2.mCheckObj.SetActive(true);
					}
					else
					{
						csWeaponItemInfo2.mCheckObj.SetActive(false);
					}
				}
				else
				{
					csWeaponItemInfo2.mCheckObj.SetActive(false);
				}
			}
			csWeaponItemInfo2.mItemImage.spriteName = mWeaponList[num3]["ImageName"];
			csWeaponItemInfo2.mNameLabel.text = mWeaponList[num3]["Name"];
			csWeaponItemInfo2.mClassSprite.spriteName = ConverterClass(mWeaponList[num3]["Class"]);
			csWeaponItemInfo2.mListener = mListener;
			csWeaponItemInfo2.mIndex = num3.ToString();
			if (mWeaponList[num3]["StrengthenCount"] != "0")
			{
				csWeaponItemInfo2.mStrongCount.gameObject.SetActive(true);
				csWeaponItemInfo2.mStrongCount.text = "+" + mWeaponList[num3]["StrengthenCount"];
			}
			else
			{
				csWeaponItemInfo2.mStrongCount.gameObject.SetActive(false);
			}
			// The tag decides which Listener action a press sends.
			csWeaponItemInfo2.mTag = ((!mSelectMode) ? "ButtonActionSell" : "ButtonActionSelect");
			csWeaponItemInfo2.mType = mWeaponList[num3]["Type"];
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
