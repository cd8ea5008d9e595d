/*
 * Shows one horse's detail and upgrade popup and carries out upgrading and equipping it.
 * ShowLevelupPopup fills the labels from a string dictionary, picks two to four stat rows from the
 * class letter, and compares each stat with the horse stored at index 0. RefreshInfo then builds
 * the post-upgrade values in mUpInfo. ButtonActionLevelUp spends items and gold, writes those
 * values back, and calls Refresh, which reloads the saved entry and redraws the popup.
 * ShowLevelupPopup must run before either button, because it sets the shared fields mIndex,
 * mClass, mHorseKey, mValueCount and mLevelUpItemCount that the buttons read.
 */
using UnityEngine;
using System.Collections.Generic;

public class csHorseUpgradePopup : csEventReceiver
{
	public csHorseBaseController mBaseController;
	public csHeroHousePopupController mHouseController;

	public UISprite mHorseSprite;
	public GameObject mInfoBaseObject;
	public List<GameObject> mInfoList = new List<GameObject>();
	public UILabel mCurrentLevelLabel;
	public string mNextLevel;
	public UILabel mNameLabel;
	public UISprite mClassSprite;
	public UIButton mEquipButton;
	public UILabel mEquipButtonLabel;
	public List<UILabel> mInfoLabel = new List<UILabel>();

	public UILabel mUpgradeStoneLabel;
	public UILabel mUpgradePriceLabel;
	public UIButton mUpgradeButton;
	public GameObject mUpEffectObj;

	public List<string> mUpInfo = new List<string> ();
	public List<UISprite> mInfoSprite = new List<UISprite> ();
	public List<UISprite> mCompareSprite = new List<UISprite> ();

	/// <summary>
	/// Number of upgrade items the next level costs, checked against the "PetItemCount" balance;
	/// set by ShowLevelupPopup and again after each level up.
	/// </summary>
	private int mLevelUpItemCount;

	private string mHorseKey = string.Empty;
	public string mClass = string.Empty;

	private string mIndex = string.Empty;

	/// <summary>
	/// Number of stat rows shown: 2 for class C, 3 for B, 4 for A or S. Any other class letter
	/// leaves the value from the previous call.
	/// </summary>
	private  int mValueCount;

	/// <summary>
	/// Cooldown in seconds between upgrade presses; mLevelUpButtonState and mLevelUpTimeTemp track
	/// it.
	/// </summary>
	private float mLevelUpTime = 0.5f;

	private bool mLevelUpButtonState = true;
	private float mLevelUpTimeTemp;

	/// <summary>
	/// Re-arms the upgrade button once mLevelUpTime seconds have passed since a press; nothing
	/// counts while the button is already armed.
	/// </summary>
	void Update()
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
	/// Receives the replies to the shop alerts raised by ButtonActionLevelUp, plus the close and
	/// "UpEnd" signals.
	/// </summary>
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		if (_tag == "ButtonActionClose") 
		{
			ButtonActionCancel();
		}
		else if (_tag == "GoGoldShop") 
		{
			// The alert reply must carry a "RESULT" entry, or the indexer throws; only "Y" closes
			// the popup and opens the gold store page.
			string result = _info ["RESULT"];
			if (result == "Y") 
			{
				ButtonActionCancel();
				GameObject tObj = GameObject.Find ("MainGameController");
				if (tObj != null) 
				{
					csMainGameController mainGameController = tObj.GetComponent<csMainGameController> ();
					mainGameController.ShowCashStorePopupController (csCashStorePopupController.CashPopupType.CashPopupType_Gold);
				}
			}
		}
		else if (_tag == "GoItemShop") 
		{
			string result = _info ["RESULT"];
			if (result == "Y") 
			{
				ButtonActionCancel();
				GameObject tObj = GameObject.Find ("MainGameController");
				if (tObj != null) 
				{
					csMainGameController mainGameController = tObj.GetComponent<csMainGameController> ();
					mainGameController.ShowCashStorePopupController (csCashStorePopupController.CashPopupType.CashPopupType_Grow);
				}
			}
		}
		else if (_tag == "UpEnd") 
		{
			mUpEffectObj.SetActive (false);
		}
	}

	/// <summary>
	/// Fills the whole popup for one horse. _first is false only when Refresh calls it after an
	/// upgrade, so the upgrade effect keeps playing.
	/// </summary>
	public void ShowLevelupPopup(Dictionary<string, string> _currentinfo, bool _first = true)
	{
		// Rows 1 to 3 are hidden and the block is moved back to its base position, so each call
		// lays out from the same starting state. This requires at least four entries in mInfoList.
		for(int i = 1; i < 4; i++)
		{
			mInfoList[i].SetActive(false);
		}
		mInfoBaseObject.transform.localPosition = new Vector3 (55f, -88f, 0f);

		if (_first) 
		{
			mUpEffectObj.SetActive (false);
		}

		// The horse at index 0 is the reference for the up, down and equal arrows.
		Dictionary<string, string> miContinueInfo = csGameInfoController.GetInstance ().GetItemInfo ("Horse", 0);
		mHorseKey = _currentinfo ["Key"];
		mNameLabel.text = _currentinfo ["Name"];
		mHorseSprite.spriteName = _currentinfo ["ImageName"];
		mIndex = _currentinfo ["Index"];
		mClass = _currentinfo ["Class"];

		mClassSprite.spriteName = ConverterClass(_currentinfo ["Class"]);

		// A horse already at index 0 cannot be equipped again, so its equip button is switched off
		// and greyed out.
		if (mIndex == "0") 
		{
			mEquipButton.enabled = false;
			mEquipButton.normalSprite = "trophy_gray_button";
			mEquipButtonLabel.text = LO.GetInstance().mStringList[19];
		}
		else
		{
			mEquipButton.enabled = true;
			mEquipButton.normalSprite = "equip_cancel";
			mEquipButtonLabel.text = LO.GetInstance().mStringList[20];
		}

		if (mClass == "C") 
		{
			mValueCount = 2;
		} else if (mClass == "B") 
		{
			mValueCount = 3;
		}
		else if (mClass == "A" || mClass == "S") 
		{
			mValueCount = 4;
		}

		Vector3 tCalVec = mInfoBaseObject.transform.localPosition;

		// Each extra row lifts the block 16 units to keep it centred. Class B (3 rows) adds 32,
		// moving y from -88 to -56; class A or S moves it to -40.
		for(int i=1;i<mValueCount;i++)
		{
			mInfoList[i].SetActive(true);

			if(mValueCount != 0)
			{
				tCalVec.y += 16f;
			}
		}
		mInfoBaseObject.transform.localPosition = tCalVec;

		// Rows are filled bottom-up in a fixed order (Cri, Mp, Speed, GoldPocket), dropping the
		// leading stats for lower classes.
		if (mValueCount == 2) 
		{
			mInfoLabel [0].text = _currentinfo ["Speed"];
			mInfoLabel [1].text = _currentinfo ["GoldPocket"] + "%";

			// mUpInfo, mInfoLabel, mInfoSprite and mCompareSprite are written by index, so each
			// list must already hold mValueCount entries.
			mUpInfo[0] = _currentinfo ["Speed"];
			mUpInfo[1] = _currentinfo ["GoldPocket"] + "%";

			mInfoSprite[0].spriteName = "equip_Spd";
			mInfoSprite[1].spriteName = "equip_Coin";

			// Raw dictionary values go in here without the "%" suffix, because CompareString
			// parses them as floats.
			mCompareSprite[0].spriteName = CompareString(miContinueInfo["Speed"], _currentinfo["Speed"]);
			mCompareSprite[1].spriteName = CompareString(miContinueInfo["GoldPocket"], _currentinfo["GoldPocket"]);
		}
		else if (mValueCount == 3) 
		{
			mInfoLabel [0].text = _currentinfo ["Mp"];
			mInfoLabel [1].text = _currentinfo ["Speed"];
			mInfoLabel [2].text = _currentinfo ["GoldPocket"] + "%";

			mUpInfo[0] = _currentinfo ["Mp"];
			mUpInfo[1] = _currentinfo ["Speed"];
			mUpInfo[2] = _currentinfo ["GoldPocket"] + "%";

			mInfoSprite[0].spriteName = "equip_Mp";
			mInfoSprite[1].spriteName = "equip_Spd";
			mInfoSprite[2].spriteName = "equip_Coin";

			mCompareSprite[0].spriteName = CompareString(miContinueInfo["Mp"], _currentinfo["Mp"]);
			mCompareSprite[1].spriteName = CompareString(miContinueInfo["Speed"], _currentinfo["Speed"]);
			mCompareSprite[2].spriteName = CompareString(miContinueInfo["GoldPocket"], _currentinfo["GoldPocket"]);
		}
		else if (mValueCount == 4) 
		{
			mInfoLabel [0].text = _currentinfo ["Cri"];
			mInfoLabel [1].text = _currentinfo ["Mp"];
			mInfoLabel [2].text = _currentinfo ["Speed"];
			mInfoLabel [3].text = _currentinfo ["GoldPocket"] + "%";

			mUpInfo[0] = _currentinfo ["Cri"];
			mUpInfo[1] = _currentinfo ["Mp"];
			mUpInfo[2] = _currentinfo ["Speed"];
			mUpInfo[3] = _currentinfo ["GoldPocket"] + "%";

			mInfoSprite[0].spriteName = "equip_Cri";
			mInfoSprite[1].spriteName = "equip_Mp";
			mInfoSprite[2].spriteName = "equip_Spd";
			mInfoSprite[3].spriteName = "equip_Coin";

			mCompareSprite[0].spriteName = CompareString(miContinueInfo["Cri"], _currentinfo["Cri"]);
			mCompareSprite[1].spriteName = CompareString(miContinueInfo["Mp"], _currentinfo["Mp"]);
			mCompareSprite[2].spriteName = CompareString(miContinueInfo["Speed"], _currentinfo["Speed"]);
			mCompareSprite[3].spriteName = CompareString(miContinueInfo["GoldPocket"], _currentinfo["GoldPocket"]);
		}

		mCurrentLevelLabel.text = _currentinfo ["Level"];
		mNextLevel = _currentinfo ["Level"];

		int nextLevel = int.Parse (_currentinfo ["Level"]);

		// Level 30 is the cap. Below it the item cost is looked up for the next level; at 30 it is
		// looked up for level 30 itself.
		if (nextLevel != 30) 
		{
			mLevelUpItemCount = int.Parse(csPlayerInfoManager.GetInstance().GetHorseLevelUpCount(mHorseKey, _currentinfo["Class"],  (nextLevel + 1).ToString()));
		}
		else
		{
			mLevelUpItemCount = int.Parse(csPlayerInfoManager.GetInstance().GetHorseLevelUpCount(mHorseKey,  _currentinfo["Class"], nextLevel.ToString()));
		}

		// The shown price is the stored StrengthenPrice times 1.2, truncated to an int. A stored
		// 101 displays 121.
		int resultgoldvalue = int.Parse(_currentinfo["StrengthenPrice"]);
		resultgoldvalue = (int)(resultgoldvalue * 1.2f); 

		// mNextLevel holds the current level string, so this branch switches to the MAX display
		// exactly at level 30.
		if (mNextLevel != "30") 
		{
			mUpgradeButton.enabled = true;
			mUpgradeStoneLabel.text = "[EBC33CFF]" + mLevelUpItemCount.ToString () + "[-] " + LO.GetInstance().mStringList[18];
			mUpgradePriceLabel.text = resultgoldvalue.ToString ();
		}
		else
		{
			mUpgradeButton.enabled = false;
			mUpgradeStoneLabel.text = "[EBC33CFF]MAX[-]";
			mUpgradePriceLabel.text = "Max";
		}

		gameObject.SetActive (true);

		// During the horse tutorial step, the tutorial arrow is attached to this popup.
		string tutorialstate = csPlayerSecure.GetInstance ().GetString ("TutorialState");
		if (tutorialstate == "OepnTapHorse") 
		{
			GameObject tObj = GameObject.Find ("MainGameController");
			if (tObj != null) 
			{
				csMainGameController mainGameController = tObj.GetComponent<csMainGameController> ();
				mainGameController.FindHeirachyTransform (transform, false, "Tutorial_6");
				mainGameController.mTutorialArrowObj.transform.localPosition = new Vector3 (0f, -249f, 0f);
			}
		}
		// RefreshInfo needs the mUpInfo entries and mValueCount set above, so it must stay at the
		// end.
		RefreshInfo ();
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

	/// <summary>
	/// Returns an arrow sprite name for _select relative to _current. For example, current "5" and
	/// select "7" give the up arrow. Both strings must parse as floats.
	/// </summary>
	private string CompareString(string _current, string _select)
	{
		float tCurrent = float.Parse (_current);
		float tSelect = float.Parse (_select);

		if (tCurrent > tSelect) 
		{
			return "item_info_status_down_arrow";
		} 
		else if (tCurrent < tSelect) 
		{
			return "item_info_status_up_arrow";
		}
		return "item_info_status_equal_arrow";
	}

	/// <summary>
	/// Rebuilds the input dictionary from the saved item entry at mIndex, keeping the cached class,
	/// then redraws with _first false.
	/// </summary>
	private void Refresh()
	{
		Dictionary<string, string> tResultInfo = csGameInfoController.GetInstance ().GetItemInfo ("Horse", int.Parse(mIndex));

		Dictionary<string, string> tCurrentinfo = new Dictionary<string, string> ();
		tCurrentinfo.Add ("Name", tResultInfo ["Name"]);
		tCurrentinfo.Add ("ImageName", tResultInfo ["ImageName"]);
		tCurrentinfo.Add ("Index", mIndex);
		tCurrentinfo.Add ("Class", mClass);
		tCurrentinfo.Add ("Cri", tResultInfo ["Cri"]);
		tCurrentinfo.Add ("Mp", tResultInfo ["Mp"]);
		tCurrentinfo.Add ("StrengthenPrice", tResultInfo ["StrengthenPrice"]);
		tCurrentinfo.Add ("Level", tResultInfo ["Level"]);
		tCurrentinfo.Add("Key", tResultInfo["Key"]);
		tCurrentinfo.Add ("Speed", tResultInfo ["Speed"]);
		tCurrentinfo.Add ("GoldPocket", tResultInfo ["GoldPocket"]);

		ShowLevelupPopup (tCurrentinfo, false);
	}

	/// <summary>
	/// Turns mUpInfo into the stat values after one more upgrade. It adds the player's stored horse
	/// values for key "mHorseKey_mClass" to the shown values. Speed is never changed.
	/// </summary>
	private void RefreshInfo()
	{
		Dictionary<string, string> _loadData = csPlayerInfoManager.GetInstance ().GetHorseInfo (mHorseKey + "_" + mClass);
		List<float> mAddValue = new List<float> ();

		// The "%" is stripped, so the rebuilt GoldPocket and Cri strings carry no percent sign.
		for (int i = 0; i < mValueCount; i++) 
		{
			string tResult = mUpInfo [i];
			tResult = tResult.Replace ("%", string.Empty);
			mAddValue.Add (float.Parse (tResult));
		}

		// Mp and GoldPocket from the stored data must be integer strings; Cri may be fractional.
		float tCri = float.Parse (_loadData ["Cri"]);
		int tMp = int.Parse (_loadData ["Mp"]);
		int tGold = int.Parse (_loadData ["GoldPocket"]);

		if (mValueCount == 2) 
		{
			mAddValue [1] += tGold;
			// The value is rounded to one decimal and printed without a decimal part when it is
			// whole. For example, 2.5 + 1 gives 3.5, shown as "3.5", while 2 + 1 gives 3, shown as
			// "3".
			mAddValue [1] = Mathf.Round (mAddValue [1] / (float)0.1) * 0.1f;
			float result1 = mAddValue[1] * 10f;
			result1 %= 10;

			if (result1 == 0f) 
			{
				mUpInfo [1] = mAddValue [1].ToString ();
			} 
			else 
			{
				mUpInfo [1] = mAddValue [1].ToString ("N1");
			}
		}
		else if (mValueCount == 3) 
		{
			mAddValue [0] += tMp;
			mAddValue [2] += tGold;

			// Mp is a whole number, so it needs no rounding.
			mUpInfo [0] = mAddValue [0].ToString ();

			mAddValue [2] = Mathf.Round (mAddValue [2] / (float)0.1) * 0.1f;
			float result1 = mAddValue[2] * 10f;
			result1 %= 10;

			if (result1 == 0f) 
			{
				mUpInfo [2] = mAddValue [2].ToString ();
			} 
			else 
			{
				mUpInfo [2] = mAddValue [2].ToString ("N1");
			}
		}
		else if (mValueCount == 4) 
		{
			mAddValue [0] += tCri;
			mAddValue [1] += tMp;
			mAddValue [3] += tGold;

			mUpInfo [1] = mAddValue [1].ToString ();

			mAddValue [0] = Mathf.Round (mAddValue [0] / (float)0.1) * 0.1f;
			float result1 = mAddValue[0] * 10f;
			result1 %= 10;
			if (result1 == 0f) 
			{
				mUpInfo [0] = mAddValue [0].ToString ();
			} 
			else 
			{
				mUpInfo [0] = mAddValue [0].ToString ("N1");
			}

			mAddValue [3] = Mathf.Round (mAddValue [3] / (float)0.1) * 0.1f;
			float result2 = mAddValue[3] * 10f;
			result2 %= 10;
			if (result2 == 0f) 
			{
				mUpInfo [3] = mAddValue [3].ToString ();
			} 
			else 
			{
				mUpInfo [3] = mAddValue [3].ToString ("N1");
			}
		}
	}

	/// <summary>
	/// Upgrades the shown horse one level if enough items and gold are held, then saves the new
	/// stats and price and redraws. Otherwise it raises an alert whose reply comes back through
	/// Listener.
	/// </summary>
	public void ButtonActionLevelUp()
	{
		if (mLevelUpButtonState)
		{
			// The cooldown starts on every accepted press, whether or not the upgrade succeeds.
			mLevelUpButtonState = false;

			string tutorialstate = csPlayerSecure.GetInstance ().GetString ("TutorialState");
			string petitemvalue = csCashItemInfoManager.GetInstance ().GetItemCount ("PetItemCount");
			int itemInt = int.Parse (petitemvalue);
			if (itemInt >= mLevelUpItemCount)
			{
				// The charge is read back from the price label that ShowLevelupPopup wrote, so
				// that label must hold a plain integer.
				int currentUpgradeGoldValue = int.Parse (mUpgradePriceLabel.text);
				int currentGoldCount = int.Parse (csCashItemInfoManager.GetInstance ().GetItemCount ("CurrentGold"));
				// In the horse tutorial step, the gold check is skipped and no gold is taken, but
				// the items are still spent.
				if (currentUpgradeGoldValue <= currentGoldCount || tutorialstate == "OepnTapHorse") 
				{
					mUpEffectObj.SetActive (true);
					csBGMManager.PlayEffect ("sound_0_13_ping");

					if (tutorialstate != "OepnTapHorse") 
					{
						csCashItemInfoManager.GetInstance ().SubItemCount ("CurrentGold", currentUpgradeGoldValue.ToString ());
					}
					csCashItemInfoManager.GetInstance ().SubItemCount ("PetItemCount", mLevelUpItemCount.ToString ());
					// The new level comes from the label, not from the saved entry.
					int resultlevel = int.Parse (mCurrentLevelLabel.text);
					resultlevel++;

					// This is fetched before it is changed, so its Cri, Mp and GoldPocket are
					// still the old values that get subtracted from the hero totals below.
					Dictionary<string, string> _loadData = csGameInfoController.GetInstance().GetItemInfo ("Horse", int.Parse(mIndex));

					if(resultlevel < 30)
					{
						mLevelUpItemCount = int.Parse (csPlayerInfoManager.GetInstance ().GetHorseLevelUpCount (mHorseKey, mClass, (resultlevel + 1).ToString ()));
					}
					else
					{
						mLevelUpItemCount = int.Parse (csPlayerInfoManager.GetInstance ().GetHorseLevelUpCount (mHorseKey, mClass, resultlevel.ToString ()));
					}
					HorseUpgradeCount();

					// Only the horse at index 0 feeds the hero's totals, so only its upgrade
					// updates AllCri, AllMp and GoldPocket.
					if (mIndex == "0") 
					{
						List<string> tKeyList = new List<string> ();
						List<string> tValueList = new List<string> ();
						float tHeroCri = float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllCri"));
						int tHeroMp = int.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllMp"));
						float tHeroGold = float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("GoldPocket"));

						float tHorseCri = float.Parse (_loadData ["Cri"]);
						int tHorseMp = int.Parse (_loadData ["Mp"]);
						float tHorseGold = float.Parse (_loadData ["GoldPocket"]);

						Dictionary<string, string> tLoadData = csGameInfoController.GetInstance ().GetItemInfo ("Horse", int.Parse(mIndex));

						List<float> mAddValue = new List<float> ();

						for (int i = 0; i < mValueCount; i++) 
						{
							string tResult = mUpInfo [i];
							tResult = tResult.Replace ("%", string.Empty);
							mAddValue.Add (float.Parse (tResult));
						}

						if (mValueCount == 2) 
						{
							// The old horse value is swapped for the new one. For example, hero
							// 10, old 2.5 and new 3.5 give 11, saved as "11".
							tHeroGold = tHeroGold - tHorseGold + mAddValue [1];

							string tResult = string.Empty;

							float result1 = tHeroGold * 10f;
							result1 %= 10;

							if (result1 == 0f) 
							{
								tResult = tHeroGold.ToString ();
							} else {
								tResult = tHeroGold.ToString ("N1");
							}

							tKeyList.Add ("GoldPocket");
							tValueList.Add (tResult);
						}
						else if (mValueCount == 3) 
							{
							// Mp is truncated to int when it is added back.
							tHeroMp = tHeroMp - tHorseMp + (int)mAddValue [0];
							tHeroGold = tHeroGold - tHorseGold + mAddValue [2];

							tKeyList.Add ("AllMp");
							tValueList.Add (tHeroMp.ToString ());

							string tResult = string.Empty;

							float result1 = tHeroGold * 10f;
							result1 %= 10;

							if (result1 == 0f) 
							{
								tResult = tHeroGold.ToString ();
							} 
							else 
							{
								tResult = tHeroGold.ToString ("N1");
							}

							tKeyList.Add ("GoldPocket");
							tValueList.Add (tResult);
						}
						else if (mValueCount == 4) 
						{
							tHeroCri = tHeroCri - tHorseCri + mAddValue [0];
							tHeroMp = tHeroMp - tHorseMp + (int)mAddValue [1];
							tHeroGold = tHeroGold - tHorseGold + mAddValue [3];

							string tResult = string.Empty;

							float result1 = tHeroCri * 10f;
							result1 %= 10;
							if (result1 == 0f) 
							{
								tResult = tHeroCri.ToString ();
							}
							else 
							{
								tResult = tHeroCri.ToString ("N1");
							}
							tKeyList.Add ("AllCri");
							tValueList.Add (tResult);

							tKeyList.Add ("AllMp");
							tValueList.Add (tHeroMp.ToString ());

							string tResult2 = string.Empty;
							float result2 = tHeroGold * 10f;
							result2 %= 10;

							if (result2 == 0f) 
							{
								tResult2 = tHeroGold.ToString ();
							} 
							else 
							{
								tResult2 = tHeroGold.ToString ("N1");
							}

							tKeyList.Add ("GoldPocket");
							tValueList.Add (tResult2);
						}
						if (tKeyList.Count != 0) 
						{
							csPlayerInfoManager.GetInstance ().SetHeroInfo (tKeyList, tValueList);
						}
					}

					// The post-upgrade values from RefreshInfo become the saved stats, with the
					// "%" removed so later float parsing works.
					if (mValueCount == 2) 
					{
						string tResult = mUpInfo [1];
						tResult = tResult.Replace ("%", string.Empty);
						_loadData ["GoldPocket"] = tResult;
					}
					else if (mValueCount == 3) 
					{
						_loadData ["Mp"] = mUpInfo [0];

						string tResult = mUpInfo [2];
						tResult = tResult.Replace ("%", string.Empty);
						_loadData ["GoldPocket"] = tResult;
					}
					else if (mValueCount == 4) 
					{
						_loadData ["Cri"] = mUpInfo [0];
						_loadData ["Mp"] = mUpInfo [1];

						string tResult = mUpInfo [3];
						tResult = tResult.Replace ("%", string.Empty);
						_loadData ["GoldPocket"] = tResult;
					}

					// Each upgrade raises the stored price by 20 percent. Stored 100 becomes 120,
					// and the next popup then shows 144.
					int resultgoldvalue = int.Parse (_loadData ["StrengthenPrice"]);
					resultgoldvalue = (int)(resultgoldvalue * 1.2f);
					_loadData ["StrengthenPrice"] = resultgoldvalue.ToString ();

					_loadData ["Level"] = resultlevel.ToString ();
					// The entry is saved before the other controllers and Refresh run, because
					// they read the saved data back.
					csGameInfoController.GetInstance ().SetItemInfo ("Horse", int.Parse (mIndex), _loadData);
					mBaseController.RefreshCharge ();
					mBaseController.RefreshLevelup (int.Parse (mIndex));
					mHouseController.RefreshStatusLabel ();

					Refresh ();

					List<string> tKeyList3 = new List<string> ();
					List<string> tValueList3 = new List<string> ();
					// The quest progress is stored as "Count_N", with an empty value treated as
					// zero. The new count is written locally and also passed to
					// SetPlayerSecureData.
					string tResult3 = csPlayerSecure.GetInstance ().GetString ("Quest_Count_13");

					if (tResult3 == string.Empty) 
					{
						tResult3 = "Count_0";
					}

					tResult3 = tResult3.Replace ("Count_", string.Empty);
					int count = int.Parse (tResult3);
					count += 1;
					csPlayerSecure.GetInstance ().SetString ("Quest_Count_13", "Count_" + count.ToString ());
					tKeyList3.Add ("Quest_Count_13");
					tValueList3.Add ("Count_" + count.ToString ());

					csGameInfoController.GetInstance ().SetPlayerSecureData (tKeyList3, tValueList3, false);

					GameObject _tobj = GameObject.Find ("MainGameController");
					if (_tobj != null) 
					{
						csMainGameController mainControl = _tobj.GetComponent<csMainGameController> ();
						mainControl.mQuestController.RefreshQuestListState ("13");
					}
				}
				else
				{
					GameObject tObj = GameObject.Find ("MainGameController");
					if (tObj != null) 
					{
						csMainGameController mainGameController = tObj.GetComponent<csMainGameController> ();
						mainGameController.ShowMessageAlert (LO.GetInstance().mStringList[21], this, "GoGoldShop");
					}
				}
			} 
			else 
			{
				//아이템이 없습니다.
				GameObject tObj = GameObject.Find ("MainGameController");
				if (tObj != null) 
				{
					csMainGameController mainGameController = tObj.GetComponent<csMainGameController> ();
					mainGameController.ShowMessageAlert (LO.GetInstance().mStringList[22], this, "GoItemShop");
				}
			}

			// The tutorial advances after any accepted press, including one that ends in an alert.
			if (tutorialstate == "OepnTapHorse") 
			{
				GameObject tObj = GameObject.Find ("MainGameController");
				if (tObj != null) 
				{
					csMainGameController mainGameController = tObj.GetComponent<csMainGameController> ();
					mainGameController.FindHeirachyTransform (mainGameController.mUiRoot, false, "Tutorial_7");
					mainGameController.mTutorialListener.Listener ("Tutorial_11");
				}
			}
		}
	}

	/// <summary>
	/// Increments the lifetime upgrade counter, stored as "Count_N". The achievement is reported
	/// only when the count equals exactly 30, so only the thirtieth upgrade triggers it.
	/// </summary>
	private void HorseUpgradeCount()
	{
		string count = csPlayerSecure.GetInstance().GetString("HorseUpgradeCount");
		if (count == string.Empty) 
		{
			count = "Count_" + "0";
		}

		count = count.Replace ("Count_", string.Empty);
		int tcount = int.Parse (count);
		tcount += 1;
		csPlayerSecure.GetInstance().SetString("HorseUpgradeCount", "Count_" + tcount.ToString());
		csGameInfoController.GetInstance().SetPlayerSecureData("HorseUpgradeCount", "Count_" + tcount.ToString());

		if(tcount == 30)
		{
			csGoogleplayGameServiceManager.GoogleAchievement(100f, "ACHIEVEMENT_ID_PLACEHOLDER");
		}
	}

	/// <summary>
	/// Equips the shown horse. It subtracts the index-0 horse's stats from the hero totals, adds
	/// this horse's shown stats, then moves this horse to index 0 with ChangeIndexFirst. At index 0
	/// it only refreshes and closes.
	/// </summary>
	public void ButtonActionEquip()
	{
		Dictionary<string, string> currentInfo = csGameInfoController.GetInstance ().GetItemInfo ("Horse", int.Parse(mIndex));
		Dictionary<string, string> continueInfo = csGameInfoController.GetInstance ().GetItemInfo ("Horse", 0);

		if (mIndex != "0") 
		{
			csBGMManager.PlayEffect ("sound_0_6_metal_put_down");
			List<string> tKeyList3 = new List<string> ();
			List<string> tValueList3 = new List<string> ();

			float tHeroCri = float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllCri"));
			int tHeroMp = int.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllMp"));
			float tHeroGold = float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("GoldPocket"));

			float tResultCri = float.Parse (continueInfo ["Cri"]);
			int tResultMp = int.Parse (continueInfo ["Mp"]);
			float tResultGold = float.Parse (continueInfo ["GoldPocket"]);

			// A zero Cri on the current horse leaves AllCri unwritten for classes below A. The
			// value is round-tripped through its string form so later additions start from the
			// rounded figure.
			if (tResultCri != 0) 
			{
				tHeroCri = tHeroCri - tResultCri;
				string result1 = string.Empty;

				float result3 = tHeroCri * 10f;
				result3 %= 10;

				if (result3 == 0f) 
				{
					result1 = tHeroCri.ToString ();
				} 
				else 
				{
					result1 = tHeroCri.ToString ("N1");
				}

				tHeroCri = float.Parse (result1);

				tKeyList3.Add ("AllCri");
				tValueList3.Add (result1);
			}

			if (tResultMp != 0) 
			{
				tHeroMp = tHeroMp - tResultMp;
			}

			if (tResultGold != 0) 
			{
				tHeroGold = tHeroGold - tResultGold;
			}

			// The base values from mInfoLabel are added, not the post-upgrade values in mUpInfo.
			List<float> tValueList = new List<float> ();

			for (int i = 0; i < mValueCount; i++) 
			{
				string tResult = mInfoLabel [i].text;
				tResult = tResult.Replace ("%", string.Empty);
				tValueList.Add (float.Parse (tResult));
			}

			if (mValueCount == 2) 
			{
				tHeroGold += tValueList [1];
			}
			else if (mValueCount == 3) 
			{
				tHeroMp += (int)tValueList [0];
				tHeroGold += tValueList [2];
			}
			else if (mValueCount == 4) 
			{
				tHeroCri += tValueList [0];
				tHeroMp += (int)tValueList [1];
				tHeroGold += tValueList [3];

				string tResult2 = string.Empty;

				float result2 = tHeroCri * 10f;
				result2 %= 10;

				if (result2 == 0f) 
				{
					tResult2 = tHeroCri.ToString ();
				} 
				else 
				{
					tResult2 = tHeroCri.ToString ("N1");
				}

				tKeyList3.Add ("AllCri");
				tValueList3.Add (tResult2);
			}

			// GoldPocket and AllMp are always written, even when unchanged.
			string tResult5 = string.Empty;

			float result5 = tHeroGold * 10f;
			result5 %= 10;

			if (result5 == 0f) 
			{
				tResult5 = tHeroGold.ToString ();
			} 
			else 
			{
				tResult5 = tHeroGold.ToString ("N1");
			}

			tKeyList3.Add ("AllMp");
			tValueList3.Add (tHeroMp.ToString ());
			tKeyList3.Add ("GoldPocket");
			tValueList3.Add (tResult5);

			csPlayerInfoManager.GetInstance ().SetHeroInfo (tKeyList3, tValueList3);

			string tResult6 = csPlayerSecure.GetInstance ().GetString ("Quest_Count_6");
			if (tResult6 == string.Empty) 
			{
				tResult6 = "Count_0";
			}

			tResult6 = tResult6.Replace ("Count_", string.Empty);
			int count = int.Parse (tResult6);
			// Quest 6 keeps the highest AllMp reached, so the count only rises.
			if (count < tHeroMp) 
			{
				count = tHeroMp;
				csPlayerSecure.GetInstance ().SetString ("Quest_Count_6", "Count_" + count.ToString ());

				GameObject _tobj = GameObject.Find ("MainGameController");
				if (_tobj != null) 
				{
					csMainGameController mainControl = _tobj.GetComponent<csMainGameController> ();
					mainControl.mQuestController.RefreshQuestListState ("6");
				}
			}
			//말들 장착된 정보 저장. 기존 마 카드 리스트.
			csPlayerSecure.GetInstance ().SetString ("CurrentHorse", "Current_0");

			csGameInfoController.GetInstance ().ChangeIndexFirst ("Horse", int.Parse (mIndex));
		}

		// Whatever happened above, the lists and labels are redrawn and the popup closes.
		if (mBaseController != null) 
		{
			mBaseController.StartSetting ();
		}
		mHouseController.RefreshHero ();
		mHouseController.RefreshStatusLabel();
		ButtonActionCancel();
	}

	/// <summary>
	/// Hides the popup and tells the base controller it closed. _sound false skips the close sound.
	/// </summary>
	public void ButtonActionCancel(bool _sound = true)
	{
		if (_sound) 
		{
			csBGMManager.PlayEffect ("sound_0_06_inventory_off");
		}

		string tutorialstate = csPlayerSecure.GetInstance ().GetString ("TutorialState");
		if (tutorialstate == "OepnTapHorseEnd") 
		{
			GameObject tObj = GameObject.Find ("MainGameController");
			if (tObj != null) 
			{
				csMainGameController mainGameController = tObj.GetComponent<csMainGameController> ();
				mainGameController.FindHeirachyTransform (mainGameController.mUiRoot, false, "Tutorial_10");
				mainGameController.mTutorialArrowObj.transform.localPosition = new Vector3(-232f, -291f, 0f);
			}
		}
		mBaseController.LevelUpClose ();
		gameObject.SetActive (false);
	}
}
