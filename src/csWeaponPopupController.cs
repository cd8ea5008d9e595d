/*
 * Shows a popup for one weapon, armor or helmet with its class, strengthen level, next upgrade
 * cost and stat rows compared against the equipped values, and handles the strengthen and equip
 * buttons. ShowSelectItemPopup fills the popup from an info dictionary and keeps a copy in
 * mTempInfo. ButtonActionStrong spends gold and PetItemCount items, raises the stored item's
 * stats, writes the new values into mTempInfo and calls ShowSelectItemPopup again to redraw.
 * ButtonActionEquip rewrites the hero totals and moves the item to the equipped slot.
 * ShowSelectItemPopup must run before either button, because both read the mType, mIndex,
 * mTempInfo and mValueIndex it sets; replies to shop alerts come back through Listener.
 */
using System.Collections.Generic;
using UnityEngine;

public class csWeaponPopupController : csEventReceiver
{
	public csHeroHousePopupController mHouseController;

	public csWeaponBaseController mBaseController;

	public UIButton mStrongButton;

	public UILabel mNameLabel;

	public UISprite mItemSprite;

	public UISprite mClassSprite;

	public UILabel mStrongPriceLabel;

	public UILabel mStrongCountLabel;

	public GameObject mInfoBaseObj;

	public GameObject mUpEffectObj;

	public UIButton mSelectButton;

	public UILabel mSelectButtonLabel;

	public UILabel mUpgradeCountLabel;

	public List<UILabel> mSelectLabelList = new List<UILabel>();

	public List<UISprite> mAddSpriteList = new List<UISprite>();

	public List<UISprite> mValueNameList = new List<UISprite>();

	public string mEquipState = string.Empty;

	/// <summary>
	/// Stat codes 0 to 4 (Att, Def, Cri, Hp, Mp), one per nonzero stat, in the order the stat rows
	/// are filled. ButtonActionEquip adds the selected value of each code from mTempInfo.
	/// </summary>
	private List<int> mValueIndex = new List<int>();

	private string mSelectKey = string.Empty;

	private string mIndex = string.Empty;

	private string mType = string.Empty;

	/// <summary>
	/// Private copy of the info last shown; ButtonActionStrong edits it and feeds it back into
	/// ShowSelectItemPopup, ButtonActionEquip reads Select values from it, and ButtonActionClose
	/// clears it.
	/// </summary>
	private Dictionary<string, string> mTempInfo = new Dictionary<string, string>();

	/// <summary>
	/// Rounded upgrade item cost computed by ShowSelectItemPopup; ButtonActionStrong both checks
	/// and subtracts this same value, so the charge matches the number shown.
	/// </summary>
	private int mLevelUpItemCount;

	/// <summary>
	/// Cooldown in seconds between strengthen presses, counted down in Update.
	/// </summary>
	private float mLevelUpTime = 0.5f;

	private float mLevelUpTimeTemp;

	private bool mLevelUpButtonState = true;

	/// <summary>
	/// Re-arms the strengthen button once mLevelUpTime seconds have built up after a press. Unity
	/// only calls Update while this object is active, so closing the popup pauses the countdown
	/// rather than resetting it.
	/// </summary>
	private void Update()
	{
		if (!mLevelUpButtonState)
		{
			mLevelUpTimeTemp += Time.deltaTime;
			if (mLevelUpTimeTemp >= mLevelUpTime)
			{
				mLevelUpButtonState = true;
				mLevelUpTimeTemp = 0f;
			}
		}
	}

	/// <summary>
	/// Routes callbacks by tag. GoGoldShop and GoItemShop are the tags ButtonActionStrong passes to
	/// ShowMessageAlert; on RESULT "Y" the popup closes and the gold or grow store opens. UpEnd
	/// hides the upgrade effect, and any other tag is ignored.
	/// </summary>
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		if (_tag == "ButtonActionClose")
		{
			ButtonActionClose();
			return;
		}
		if (_tag == "GoGoldShop")
		{
			// The shop tags need _info with a RESULT key; the dictionary indexer throws
			// KeyNotFoundException if it is missing.
			string result = _info["RESULT"];
			if (result == "Y")
			{
				ButtonActionClose();
				GameObject mainController = GameObject.Find("MainGameController");
				if (mainController != null)
				{
					mainController.GetComponent<csMainGameController>().ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gold, null);
				}
			}
			return;
		}
		if (_tag == "GoItemShop")
		{
			string result = _info["RESULT"];
			if (result == "Y")
			{
				ButtonActionClose();
				GameObject mainController = GameObject.Find("MainGameController");
				if (mainController != null)
				{
					mainController.GetComponent<csMainGameController>().ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Grow, null);
				}
			}
			return;
		}
		if (_tag == "UpEnd")
		{
			mUpEffectObj.SetActive(false);
		}
	}

	/// <summary>
	/// Expects _info to hold every key read below (Type, SelectKey, Index, ItemName, ClassSprite,
	/// ItemSprite, the strengthen and stone values, the Current and Select stats, StrongType,
	/// StrongValue). _first is false only on the redraw after a strengthen, which leaves the
	/// running upgrade effect visible.
	/// </summary>
	public void ShowSelectItemPopup(Dictionary<string, string> _info, csWeaponBaseController _Base = null, bool _first = true)
	{
		// Hides every stat row first, since only the rows filled below are switched back on;
		// otherwise rows left over from a previous item would stay visible. mAddSpriteList may be
		// shorter than the label list, hence the bound check.
		for (int i = 0; i < mSelectLabelList.Count; i++)
		{
			mSelectLabelList[i].gameObject.SetActive(false);
			if (i < mAddSpriteList.Count)
			{
				mAddSpriteList[i].gameObject.SetActive(false);
			}
		}
		if (_first)
		{
			mUpEffectObj.SetActive(false);
		}
		// Resets the panel's base position on every call, because the row count shifts it upward
		// later; without the reset, repeated redraws would keep adding to the offset.
		mInfoBaseObj.transform.localPosition = new Vector3(-13f, -60f, 0f);
		mTempInfo = new Dictionary<string, string>(_info);
		// Cleared on each call so a redraw does not append stat codes twice, which would double
		// the stats ButtonActionEquip adds.
		mValueIndex.Clear();
		mBaseController = _Base;
		base.gameObject.SetActive(true);
		mType = _info["Type"];
		mSelectKey = _info["SelectKey"];
		mIndex = _info["Index"];
		mNameLabel.text = _info["ItemName"];
		// Same sprite handling as the item list: weapons are rotated -150 degrees and armor is
		// scaled 1.5 times.
		if (mType == "Weapon")
		{
			mItemSprite.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, -150f);
		}
		else
		{
			mItemSprite.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}
		if (mType == "Armor")
		{
			mItemSprite.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else
		{
			mItemSprite.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		mClassSprite.spriteName = ConverterClass(_info["ClassSprite"]);
		mItemSprite.spriteName = _info["ItemSprite"];
		mStrongPriceLabel.text = _info["StrengthenPrice"];
		string strengthenCount = _info["StrengthenCount"];
		if (strengthenCount != "0")
		{
			mStrongCountLabel.gameObject.SetActive(true);
			mStrongCountLabel.text = "+" + strengthenCount;
		}
		else
		{
			mStrongCountLabel.gameObject.SetActive(false);
		}
		// Strengthen cap per class: C 30, B 40, A 50, S 60. An unknown class leaves maxCount
		// empty, so the MAX branch can never match. The check is a string comparison against
		// StrengthenCount.
		string maxCount = string.Empty;
		switch (_info["ClassSprite"])
		{
		case "C":
			maxCount = "30";
			break;
		case "B":
			maxCount = "40";
			break;
		case "A":
			maxCount = "50";
			break;
		case "S":
			maxCount = "60";
			break;
		}
		// At the cap the cost label and price show MAX, the strengthen button is disabled and
		// mLevelUpItemCount keeps its earlier value.
		if (strengthenCount == maxCount)
		{
			mUpgradeCountLabel.text = "[EBC33CFF]MAX[-]";
			mStrongPriceLabel.text = "MAX";
			mStrongButton.enabled = false;
		}
		else
		{
			// Next cost is UpgradestoneCount times UpgradestoneCountPlus, rounded half up by hand.
			// Example: 3.0 × 1.5 = 4.5 has fraction 0.5, giving 5; 2.0 × 1.2 = 2.4 gives 2.
			float stoneCount = float.Parse(_info["UpgradestoneCount"]);
			float stoneCountPlus = float.Parse(_info["UpgradestoneCountPlus"]);
			int nextStrengthenCount = int.Parse(strengthenCount);
			nextStrengthenCount++;
			float stoneCost = stoneCount * stoneCountPlus;
			int wholeStoneCost = (int)stoneCost;
			stoneCost -= wholeStoneCost;
			if (stoneCost >= 0.5f)
			{
				stoneCount = (int)(stoneCount * stoneCountPlus);
				stoneCount += 1f;
			}
			else
			{
				stoneCount = (int)(stoneCount * stoneCountPlus);
			}
			// The count is wrapped in an NGUI color tag and followed by localized string 18.
			mUpgradeCountLabel.text = "[EBC33CFF]" + stoneCount + "[-] " + LO.GetInstance().mStringList[18];
			mLevelUpItemCount = (int)stoneCount;
			mItemSprite.gameObject.SetActive(true);
			mStrongButton.enabled = true;
		}
		string currentAtt = _info["CurrentAtt"];
		string currentDef = _info["CurrentDef"];
		string currentCri = _info["CurrentCri"];
		string currentHp = _info["CurrentHp"];
		string currentMp = _info["CurrentMp"];
		string selectAtt = _info["SelectAtt"];
		string selectDef = _info["SelectDef"];
		string selectCri = _info["SelectCri"];
		string selectHp = _info["SelectHp"];
		string selectMp = _info["SelectMp"];
		string strongType = _info["StrongType"];
		string strongValue = _info["StrongValue"];
		// rowCount is the next free row. Each nonzero Select stat records its code in mValueIndex
		// but only gets a row when it is not the StrongType. Example: Att 10, Def 0, Hp 50 with
		// StrongType "Hp" gives mValueIndex [0, 3], an Att row at 0 and the strong row at 1.
		int rowCount = 0;
		// A stat is skipped only when its text is exactly "0".
		if (selectAtt != "0")
		{
			mValueIndex.Add(0);
			if (strongType != "Att")
			{
				mSelectLabelList[rowCount].gameObject.SetActive(true);
				mAddSpriteList[rowCount].gameObject.SetActive(true);
				mValueNameList[rowCount].spriteName = "equip_Att";
				mSelectLabelList[rowCount].text = selectAtt;
				mAddSpriteList[rowCount].spriteName = CompareString(currentAtt, selectAtt);
				rowCount++;
			}
		}
		if (selectDef != "0")
		{
			mValueIndex.Add(1);
			if (strongType != "Def")
			{
				mSelectLabelList[rowCount].gameObject.SetActive(true);
				mAddSpriteList[rowCount].gameObject.SetActive(true);
				mValueNameList[rowCount].spriteName = "equip_Def";
				mSelectLabelList[rowCount].text = selectDef;
				mAddSpriteList[rowCount].spriteName = CompareString(currentDef, selectDef);
				rowCount++;
			}
		}
		if (selectCri != "0")
		{
			mValueIndex.Add(2);
			if (strongType != "Cri")
			{
				mSelectLabelList[rowCount].gameObject.SetActive(true);
				mAddSpriteList[rowCount].gameObject.SetActive(true);
				mValueNameList[rowCount].spriteName = "equip_Cri";
				mSelectLabelList[rowCount].text = selectCri;
				// Crit is fractional, so it uses the float comparison.
				mAddSpriteList[rowCount].spriteName = CompareString(currentCri, selectCri, _float: true);
				rowCount++;
			}
		}
		if (selectHp != "0")
		{
			mValueIndex.Add(3);
			if (strongType != "Hp")
			{
				mSelectLabelList[rowCount].gameObject.SetActive(true);
				mAddSpriteList[rowCount].gameObject.SetActive(true);
				mValueNameList[rowCount].spriteName = "equip_Hp";
				mSelectLabelList[rowCount].text = selectHp;
				mAddSpriteList[rowCount].spriteName = CompareString(currentHp, selectHp);
				rowCount++;
			}
		}
		if (selectMp != "0")
		{
			mValueIndex.Add(4);
			if (strongType != "Mp")
			{
				mSelectLabelList[rowCount].gameObject.SetActive(true);
				mAddSpriteList[rowCount].gameObject.SetActive(true);
				mValueNameList[rowCount].spriteName = "equip_Mp";
				mSelectLabelList[rowCount].text = selectMp;
				mAddSpriteList[rowCount].spriteName = CompareString(currentMp, selectMp);
				rowCount++;
			}
		}
		// An empty or "N" StrongType means no strong row. Otherwise one row goes after the normal
		// rows, showing StrongValue with the "equip_strong_" sprite and no arrow. Any type other
		// than the five stats leaves its text empty. mSelectLabelList and mValueNameList must have
		// at least as many entries as the rows filled, or indexing throws.
		if (strongType != string.Empty && strongType != "N")
		{
			string strongText = string.Empty;
			if (strongType == "Att")
			{
				strongText = strongValue;
			}
			else if (strongType == "Def")
			{
				strongText = strongValue;
			}
			else if (strongType == "Cri")
			{
				strongText = strongValue;
			}
			else if (strongType == "Hp")
			{
				strongText = strongValue;
			}
			else if (strongType == "Mp")
			{
				strongText = strongValue;
			}
			mSelectLabelList[rowCount].gameObject.SetActive(true);
			mValueNameList[rowCount].spriteName = "equip_strong_" + strongType;
			mSelectLabelList[rowCount].text = strongText;
			if (rowCount < mAddSpriteList.Count)
			{
				mAddSpriteList[rowCount].gameObject.SetActive(false);
			}
			rowCount++;
		}
		// Moves the panel up 16 units for each row after the first. Example: 3 rows take y from
		// -60 to -28.
		Vector3 localPosition = mInfoBaseObj.transform.localPosition;
		for (int i = 1; i < rowCount; i++)
		{
			localPosition.y += 16f;
		}
		mInfoBaseObj.transform.localPosition = localPosition;
		// Reads the stored equipped index for this type, kept as "Current_N". When it matches
		// mIndex the select button shows the gray sprite and string 19; otherwise it shows the
		// cancel sprite and string 20. ButtonActionEquip may store "Current_" with no number,
		// which never matches.
		string currentIndex = csPlayerSecure.GetInstance().GetString("Current" + mType);
		currentIndex = currentIndex.Replace("Current_", string.Empty);
		if (currentIndex == mIndex)
		{
			mSelectButton.normalSprite = "trophy_gray_button";
			mSelectButtonLabel.text = LO.GetInstance().mStringList[19];
		}
		else
		{
			mSelectButton.normalSprite = "equip_cancel";
			mSelectButtonLabel.text = LO.GetInstance().mStringList[20];
		}
	}

	/// <summary>
	/// Maps class letters to rank sprite names; any other value gives an empty sprite name.
	/// </summary>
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

	/// <summary>
	/// Picks the arrow sprite from the equipped value to the candidate value: down if the candidate
	/// is lower, up if higher, equal otherwise. Both strings must be integers, or int.Parse throws
	/// FormatException.
	/// </summary>
	private string CompareString(string _current, string _select)
	{
		int currentValue = int.Parse(_current);
		int selectValue = int.Parse(_select);
		if (currentValue > selectValue)
		{
			return "item_info_status_down_arrow";
		}
		if (currentValue < selectValue)
		{
			return "item_info_status_up_arrow";
		}
		return "item_info_status_equal_arrow";
	}

	/// <summary>
	/// Same comparison parsed as floats, so fractional crit values such as 5.5 against 5 still show
	/// an arrow.
	/// </summary>
	private string CompareString(string _current, string _select, bool _float)
	{
		float currentValue = float.Parse(_current);
		float selectValue = float.Parse(_select);
		if (currentValue > selectValue)
		{
			return "item_info_status_down_arrow";
		}
		if (currentValue < selectValue)
		{
			return "item_info_status_up_arrow";
		}
		return "item_info_status_equal_arrow";
	}

	/// <summary>
	/// Calls StartSetting on mBaseController, so a base controller must have been passed to
	/// ShowSelectItemPopup. Clearing mTempInfo means the equip and strengthen actions need a fresh
	/// ShowSelectItemPopup after closing.
	/// </summary>
	public void ButtonActionClose()
	{
		mBaseController.StartSetting();
		base.gameObject.SetActive(false);
		mTempInfo.Clear();
	}

	/// <summary>
	/// Checks run in this order: cooldown, owned PetItemCount against mLevelUpItemCount (else
	/// GoItemShop alert), price against CurrentGold (else GoGoldShop alert), then the stored
	/// strengthen count against the class cap (else message 48). The cooldown flag is cleared
	/// before any check, so failed presses also start the lockout.
	/// </summary>
	public void ButtonActionStrong()
	{
		if (!mLevelUpButtonState)
		{
			return;
		}
		mLevelUpButtonState = false;
		string itemCount = csCashItemInfoManager.GetInstance().GetItemCount("PetItemCount");
		int ownedStones = int.Parse(itemCount);
		if (ownedStones >= mLevelUpItemCount)
		{
			// The price is parsed back from the label text, so this path expects the label to hold
			// the number set from StrengthenPrice.
			int price = int.Parse(mStrongPriceLabel.text);
			int gold = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
			if (price <= gold)
			{
				csBGMManager.PlayEffect("sound_0_13_ping");
				// Reloads the stored item by type and index, and its definition by Key, instead of
				// trusting the popup data. The definition supplies the per-level Add values.
				Dictionary<string, string> itemInfo = csGameInfoController.GetInstance().GetItemInfo(mType, int.Parse(mIndex));
				Dictionary<string, string> itemXmlInfo = csGameInfoController.GetInstance().GetItemXmlInfo(mType, itemInfo["Key"]);
				int strengthenCount = int.Parse(itemInfo["StrengthenCount"]);
				int maxCount = 0;
				switch (itemInfo["Class"])
				{
				case "C":
					maxCount = 30;
					break;
				case "B":
					maxCount = 40;
					break;
				case "A":
					maxCount = 50;
					break;
				case "S":
					maxCount = 60;
					break;
				}
				if (strengthenCount < maxCount)
				{
					mUpEffectObj.SetActive(true);
					// Gold and items are subtracted before the item data is changed.
					// WeaponUpgradeCount then records the upgrade for the quest and achievement
					// counters.
					csCashItemInfoManager.GetInstance().SubItemCount("CurrentGold", price.ToString());
					csCashItemInfoManager.GetInstance().SubItemCount("PetItemCount", mLevelUpItemCount.ToString());
					WeaponUpgradeCount();
					strengthenCount++;
					itemInfo["StrengthenCount"] = strengthenCount.ToString();
					int strengthenPrice = int.Parse(itemInfo["StrengthenPrice"]);
					// Price grows by 15% and is truncated. Example: 1000 becomes 1150, 150 becomes
					// 172.
					strengthenPrice = (int)(strengthenPrice * 1.15f);
					itemInfo["StrengthenPrice"] = strengthenPrice.ToString();
					// The stored stone count compounds unrounded with one decimal, and only the
					// display cost is rounded. Example: 3.0 × 1.5 stores "4.5", so the next cost
					// shown is 4.5 × 1.5 = 6.75, rounded to 7. mTempInfo gets the same value so
					// the redraw shows that next cost.
					float nextStoneCount = float.Parse(itemInfo["UpgradestoneCount"]);
					float stoneCountPlus = float.Parse(itemInfo["UpgradestoneCountPlus"]);
					nextStoneCount *= stoneCountPlus;
					itemInfo["UpgradestoneCount"] = nextStoneCount.ToString("N1");
					mTempInfo["UpgradestoneCount"] = nextStoneCount.ToString("N1");
					int att = int.Parse(itemInfo["Att"]);
					int def = int.Parse(itemInfo["Def"]);
					float cri = float.Parse(itemInfo["Cri"]);
					int hp = int.Parse(itemInfo["Hp"]);
					int mp = int.Parse(itemInfo["Mp"]);
					int addAtt = int.Parse(itemXmlInfo["AddAtt"]);
					int addDef = int.Parse(itemXmlInfo["AddDef"]);
					// AddCri is parsed as an integer, so the definition must give whole-number
					// crit increments.
					float addCri = int.Parse(itemXmlInfo["AddCri"]);
					int addHp = int.Parse(itemXmlInfo["AddHp"]);
					int addMp = int.Parse(itemXmlInfo["AddMp"]);
					att += addAtt;
					def += addDef;
					cri += addCri;
					hp += addHp;
					mp += addMp;
					string criText = string.Empty;
					// Crit is written without decimals when its tenths digit is zero, otherwise
					// with one decimal. Example: 12.0 becomes "12", 12.5 becomes "12.5".
					float criFraction = cri * 10f;
					criFraction %= 10f;
					criText = ((criFraction == 0f) ? cri.ToString() : cri.ToString("N1"));
					itemInfo["Att"] = att.ToString();
					itemInfo["Def"] = def.ToString();
					itemInfo["Cri"] = criText;
					itemInfo["Hp"] = hp.ToString();
					itemInfo["Mp"] = mp.ToString();
					csGameInfoController.GetInstance().SetItemInfo(mType, int.Parse(mIndex), itemInfo);
					int heroAtt = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllAtt"));
					int heroDef = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllDef"));
					float heroCri = float.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllCri"));
					int heroHp = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllHp"));
					int heroMp = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllMp"));
					// A slotIndex of "0" selects the branch that also raises the hero totals; for
					// Helmet, index 1 is mapped to "0" so it takes that branch too.
					string slotIndex = mIndex;
					if (mType == "Helmet" && mIndex == "1")
					{
						slotIndex = "0";
					}
					// For that slot the same increments go straight onto the hero totals, and the
					// house view is refreshed.
					if (slotIndex == "0")
					{
						heroAtt += addAtt;
						heroDef += addDef;
						heroCri += addCri;
						heroHp += addHp;
						heroMp += addMp;
						string heroCriText = string.Empty;
						float heroCriFraction = heroCri * 10f;
						heroCriFraction %= 10f;
						heroCriText = ((heroCriFraction == 0f) ? heroCri.ToString() : heroCri.ToString("N1"));
						List<string> keyList = new List<string>();
						List<string> valueList = new List<string>();
						keyList.Add("AllAtt");
						valueList.Add(heroAtt.ToString());
						keyList.Add("AllDef");
						valueList.Add(heroDef.ToString());
						keyList.Add("AllCri");
						valueList.Add(heroCriText);
						keyList.Add("AllHp");
						valueList.Add(heroHp.ToString());
						keyList.Add("AllMp");
						valueList.Add(heroMp.ToString());
						csPlayerInfoManager.GetInstance().SetHeroInfo(keyList, valueList);
						mHouseController.RefreshItemSpirte();
						mHouseController.RefreshStatusLabel();
					}
					// The Select values are refreshed for the redraw. Current values are refreshed
					// only for the slot-"0" item, so its arrows stay equal.
					mTempInfo["SelectAtt"] = itemInfo["Att"];
					mTempInfo["SelectDef"] = itemInfo["Def"];
					mTempInfo["SelectCri"] = itemInfo["Cri"];
					mTempInfo["SelectHp"] = itemInfo["Hp"];
					mTempInfo["SelectMp"] = itemInfo["Mp"];
					if (slotIndex == "0")
					{
						mTempInfo["CurrentAtt"] = itemInfo["Att"];
						mTempInfo["CurrentDef"] = itemInfo["Def"];
						mTempInfo["CurrentCri"] = itemInfo["Cri"];
						mTempInfo["CurrentHp"] = itemInfo["Hp"];
						mTempInfo["CurrentMp"] = itemInfo["Mp"];
					}
					mTempInfo["StrengthenCount"] = strengthenCount.ToString();
					mTempInfo["StrengthenPrice"] = strengthenPrice.ToString();
					// Redraws with _first false so the upgrade effect stays on until UpEnd arrives
					// through Listener.
					ShowSelectItemPopup(mTempInfo, mBaseController, _first: false);
					mBaseController.RefreshStrengthen(int.Parse(mIndex));
					GameObject mainController = GameObject.Find("MainGameController");
					if (mainController != null)
					{
						mainController.GetComponent<csMainGameController>().RefreshCharge();
					}
				}
				else
				{
					GameObject mainController = GameObject.Find("MainGameController");
					if (mainController != null)
					{
						mainController.GetComponent<csMainGameController>().ShowMessage(LO.GetInstance().mStringList[48], null, string.Empty);
					}
				}
			}
			else
			{
				GameObject mainController = GameObject.Find("MainGameController");
				if (mainController != null)
				{
					// This controller is the alert's receiver and GoGoldShop its tag, so the
					// player's answer comes back to Listener.
					mainController.GetComponent<csMainGameController>().ShowMessageAlert(LO.GetInstance().mStringList[21], this, "GoGoldShop");
				}
			}
		}
		else
		{
			GameObject mainController = GameObject.Find("MainGameController");
			if (mainController != null)
			{
				mainController.GetComponent<csMainGameController>().ShowMessageAlert(LO.GetInstance().mStringList[22], this, "GoItemShop");
			}
		}
	}

	/// <summary>
	/// Reads the "Count_N" text under WeaponUpgradeCount, treating an empty value as "Count_0",
	/// adds one and writes the result to both WeaponUpgradeCount and Quest_Count_10. It refreshes
	/// quest 10 and passes both keys to SetPlayerSecureData with _save false. Example: "Count_59"
	/// becomes "Count_60" in both keys, and the achievement is reported at 100 only on that exact
	/// count.
	/// </summary>
	private void WeaponUpgradeCount()
	{
		List<string> keyList = new List<string>();
		List<string> valueList = new List<string>();
		string countText = csPlayerSecure.GetInstance().GetString("WeaponUpgradeCount");
		if (countText == string.Empty)
		{
			countText = "Count_0";
		}
		countText = countText.Replace("Count_", string.Empty);
		int count = int.Parse(countText);
		count++;
		csPlayerSecure.GetInstance().SetString("Quest_Count_10", "Count_" + count.ToString());
		keyList.Add("Quest_Count_10");
		valueList.Add("Count_" + count);
		GameObject mainController = GameObject.Find("MainGameController");
		if (mainController != null)
		{
			mainController.GetComponent<csMainGameController>().mQuestController.RefreshQuestListState("10");
		}
		csPlayerSecure.GetInstance().SetString("WeaponUpgradeCount", "Count_" + count.ToString());
		keyList.Add("WeaponUpgradeCount");
		valueList.Add("Count_" + count);
		if (count == 60)
		{
			csGoogleplayGameServiceManager.GoogleAchievement(100f, "ACHIEVEMENT_ID_PLACEHOLDER");
		}
		csGameInfoController.GetInstance().SetPlayerSecureData(keyList, valueList, _save: false);
	}

	/// <summary>
	/// Swaps this item into the equipped slot. It takes the old slot's stats off the hero totals
	/// and adds this item's selected stats. It then moves the item to the front with
	/// ChangeIndexFirst.
	/// </summary>
	public void ButtonActionEquip()
	{
		int heroAtt = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllAtt"));
		int heroDef = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllDef"));
		float heroCri = float.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllCri"));
		int heroHp = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllHp"));
		int heroMp = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("AllMp"));
		// The equipped slot is index 1 for helmets and 0 for every other type; the stats taken off
		// the hero come from that stored item.
		string equippedSlot = "0";
		if (mType == "Helmet")
		{
			equippedSlot = "1";
		}
		Dictionary<string, string> itemInfo = csGameInfoController.GetInstance().GetItemInfo(mType, int.Parse(equippedSlot));
		// When this item already sits in the equipped slot, the stat swap and Current update are
		// skipped, but the views still refresh and the popup still closes.
		if (mIndex != equippedSlot)
		{
			csBGMManager.PlayEffect("sound_0_6_metal_put_down");
			if (itemInfo["Att"] != "0")
			{
				heroAtt -= int.Parse(itemInfo["Att"]);
			}
			if (itemInfo["Def"] != "0")
			{
				heroDef -= int.Parse(itemInfo["Def"]);
			}
			if (itemInfo["Cri"] != "0")
			{
				heroCri -= float.Parse(itemInfo["Cri"]);
			}
			if (itemInfo["Hp"] != "0")
			{
				heroHp -= int.Parse(itemInfo["Hp"]);
			}
			if (itemInfo["Mp"] != "0")
			{
				heroMp -= int.Parse(itemInfo["Mp"]);
			}
			// Values are taken by stat code from mTempInfo, because a stat matching StrongType is
			// recorded in mValueIndex without a row of its own.
			for (int i = 0; i < mValueIndex.Count; i++)
			{
				if (mValueIndex[i] == 0)
				{
					heroAtt += int.Parse(mTempInfo["SelectAtt"]);
				}
				else if (mValueIndex[i] == 1)
				{
					heroDef += int.Parse(mTempInfo["SelectDef"]);
				}
				else if (mValueIndex[i] == 2)
				{
					heroCri += float.Parse(mTempInfo["SelectCri"]);
				}
				else if (mValueIndex[i] == 3)
				{
					heroHp += int.Parse(mTempInfo["SelectHp"]);
				}
				else if (mValueIndex[i] == 4)
				{
					heroMp += int.Parse(mTempInfo["SelectMp"]);
				}
			}
			// Same crit text rule as in ButtonActionStrong: no decimals when the tenths digit is
			// zero.
			string criText = string.Empty;
			float criFraction = heroCri * 10f;
			criFraction %= 10f;
			criText = ((criFraction == 0f) ? heroCri.ToString() : heroCri.ToString("N1"));
			List<string> keyList = new List<string>();
			List<string> valueList = new List<string>();
			keyList.Add("AllAtt");
			valueList.Add(heroAtt.ToString());
			keyList.Add("AllDef");
			valueList.Add(heroDef.ToString());
			keyList.Add("AllCri");
			valueList.Add(criText);
			keyList.Add("AllHp");
			valueList.Add(heroHp.ToString());
			keyList.Add("AllMp");
			valueList.Add(heroMp.ToString());
			csPlayerInfoManager.GetInstance().SetHeroInfo(keyList, valueList);
			csGameInfoController.GetInstance().ChangeIndexFirst(mType, int.Parse(mIndex));
			List<string> questKeyList = new List<string>();
			List<string> questValueList = new List<string>();
			// Quest counters keep the highest hero totals reached: keys 3, 4 and 5 follow Att, Def
			// and Hp for weapons, and armor and helmets also track Mp under key 6. A counter only
			// rises. Example: "Count_120" with Att 150 becomes "Count_150" and refreshes quest 3;
			// with Att 100 it is left unchanged.
			if (mType == "Weapon")
			{
				for (int j = 3; j < 6; j++)
				{
					int statValue = 0;
					switch (j)
					{
					case 3:
						statValue = heroAtt;
						break;
					case 4:
						statValue = heroDef;
						break;
					case 5:
						statValue = heroHp;
						break;
					}
					string questCountText = csPlayerSecure.GetInstance().GetString("Quest_Count_" + j);
					if (questCountText == string.Empty)
					{
						questCountText = "Count_0";
					}
					questCountText = questCountText.Replace("Count_", string.Empty);
					int questCount = int.Parse(questCountText);
					if (questCount < statValue)
					{
						questCount = statValue;
						csPlayerSecure.GetInstance().SetString("Quest_Count_" + j, "Count_" + questCount.ToString());
						questKeyList.Add("Quest_Count_" + j);
						questValueList.Add("Count_" + questCount);
						GameObject mainController = GameObject.Find("MainGameController");
						if (mainController != null)
						{
							csMainGameController mainGameController = mainController.GetComponent<csMainGameController>();
							mainGameController.mQuestController.RefreshQuestListState(j.ToString());
						}
					}
				}
			}
			else if (mType == "Armor" || mType == "Helmet")
			{
				for (int k = 3; k < 7; k++)
				{
					int statValue = 0;
					switch (k)
					{
					case 3:
						statValue = heroAtt;
						break;
					case 4:
						statValue = heroDef;
						break;
					case 5:
						statValue = heroHp;
						break;
					case 6:
						statValue = heroMp;
						break;
					}
					string questCountText = csPlayerSecure.GetInstance().GetString("Quest_Count_" + k);
					if (questCountText == string.Empty)
					{
						questCountText = "Count_0";
					}
					questCountText = questCountText.Replace("Count_", string.Empty);
					int questCount = int.Parse(questCountText);
					if (questCount < statValue)
					{
						questCount = statValue;
						csPlayerSecure.GetInstance().SetString("Quest_Count_" + k, "Count_" + questCount.ToString());
						questKeyList.Add("Quest_Count_" + k);
						questValueList.Add("Count_" + questCount);
						GameObject mainController = GameObject.Find("MainGameController");
						if (mainController != null)
						{
							csMainGameController mainGameController = mainController.GetComponent<csMainGameController>();
							mainGameController.mQuestController.RefreshQuestListState(k.ToString());
						}
					}
				}
			}
			// Saves only when at least one counter rose.
			if (questKeyList.Count > 0)
			{
				csGameInfoController.GetInstance().SetPlayerSecureData(questKeyList, questValueList, _save: false);
			}
			// When this item was not the stored current one, Current is set to the equipped slot
			// index (1 for helmets, 0 otherwise). When it was, Current is set to "Current_" with
			// no number, which the item list reads as no selected slot.
			string currentIndex = csPlayerSecure.GetInstance().GetString("Current" + mType);
			currentIndex = currentIndex.Replace("Current_", string.Empty);
			if (mIndex != currentIndex)
			{
				if (mType != "Helmet")
				{
					csPlayerSecure.GetInstance().SetString("Current" + mType, "Current_0");
				}
				else
				{
					csPlayerSecure.GetInstance().SetString("Current" + mType, "Current_1");
				}
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("Current" + mType, "Current_");
			}
		}
		// These refreshes and the close run for both outcomes of the slot check above.
		mHouseController.RefreshItemSpirte();
		mHouseController.RefreshStatusLabel();
		mHouseController.RefreshHero();
		if (mBaseController != null)
		{
			mBaseController.ChangeFirstIndex(mType, int.Parse(mIndex));
		}
		ButtonActionClose();
	}
}
