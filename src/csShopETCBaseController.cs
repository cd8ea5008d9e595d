/*
 * Runs a shop screen's summons: free pet and horse summons that are gated by a 600-second
 * countdown, gem-priced pet, horse, weapon, helmet and armor summons, and one fixed tutorial armor
 * summon. Its state lives in csPlayerSecure string keys, with "Count_" or "Time_" prefixes
 * stripped before parsing, and changes are also passed to csGameInfoController.SetPlayerSecureData
 * as parallel key and value lists. OnEnable reads the summon counts, and
 * RefreshPetCount/RefreshHorseCount rebuild the elapsed countdown from a saved server timestamp.
 * RefreshPetPrice/RefreshHorsePrice then re-invoke themselves once a second. Listener handles
 * button results by opening a confirmation popup that carries this object and a tag. Listener
 * handles that same tag on a later call, which deducts gems and creates the item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csShopETCBaseController : csEventReceiver
{
	public csMainGameController mMainGameController;
	public UILabel mPetCount;
	public UILabel mHorseCount;
	public UILabel mPetPrice;
	public UILabel mHorsePrice;

	/// <summary>
	/// True while a free pet summon may be taken. The refresh methods set it, and the FreePet
	/// branch clears it before granting the pet.
	/// </summary>
	private bool mPetState;
	private bool mHorseState;
	
	/// <summary>
	/// Seconds elapsed in the current 600-second free-summon countdown. The remaining time shown is
	/// 600 minus this value.
	/// </summary>
	private int mPetTime;
	private int mHorseTime;
	
	/// <summary>
	/// Reads "&lt;type&gt;_Count", strips "Count_" and treats an empty value as 0. It returns true
	/// at 50 or more (for example, 50 gives true and 49 gives false), and callers then show message
	/// 0 instead of the purchase popup. int.Parse throws if anything other than digits remains.
	/// </summary>
	bool CheckItemCount(string _type)
	{
		string count = csPlayerSecure.GetInstance().GetString(_type+"_Count");
		count = count.Replace("Count_", string.Empty);
		if(count == string.Empty)
			count = "0";
		
		int count_temp = int.Parse(count);
		
		if(count_temp > 49)
		{
			return true;
		}
		
		return false;
	}

	void OnEnable()
	{
		// Pending ticks are cancelled before the counts are refreshed, because RefreshPetCount can
		// start a new one-second chain. Without this, a stale chain and a new one would both add a
		// second per tick.
		if(IsInvoking("RefreshPetPrice"))
		{
			CancelInvoke("RefreshPetPrice");
		}

		if(IsInvoking("RefreshHorsePrice"))
		{
			CancelInvoke("RefreshHorsePrice");
		}

		RefreshPetCount();
		RefreshHorseCount();
	}

	void OnDisable()
	{
		// Stops the countdown while hidden. The next OnEnable recovers the time that passed from
		// the timestamp saved on each tick.
		if(IsInvoking("RefreshPetPrice"))
		{
			CancelInvoke("RefreshPetPrice");
		}

		if(IsInvoking("RefreshHorsePrice"))
		{
			CancelInvoke("RefreshHorsePrice");
		}

	}

	/// <summary>
	/// Count "5" is the cap: the screen shows (5/5) and string 79, and the free summon is blocked.
	/// Count "0" offers the free summon without touching the timer or the count label. Any other
	/// count shows (n/5) and resumes the countdown. The comparisons are on the stripped strings,
	/// not on parsed numbers.
	/// </summary>
	void RefreshPetCount()
	{
		string count = csPlayerSecure.GetInstance().GetString("PetSummonCount");
		count = count.Replace("Count_", string.Empty);
		if(count == string.Empty)
			count = "0";

		if(count != "5")
		{
			if(count == "0")
			{
				mPetPrice.text = LO.GetInstance().mStringList[78];
				mPetState = true;
			}
			else
			{
				mPetCount.text = "(" + count + "/5)";

				string timecount = csPlayerSecure.GetInstance().GetString("PetFreeSummon_IngTime");
				timecount = timecount.Replace("Time_", string.Empty);
				// A missing elapsed value defaults to 600, which RefreshPetPrice treats as a
				// finished countdown.
				if(timecount == string.Empty)
					timecount = "600";

				mPetTime = int.Parse(timecount);

				int now_time = csTimerCheckedUtill.GetInstance().GetServerTime();
				
				string temp_time = csPlayerSecure.GetInstance().GetString("PetFreeSummon_Time");
				temp_time = temp_time.Replace("Time_", string.Empty);
				// With no saved timestamp, save_time equals now, so the gap below is 0 and nothing
				// is added.
				int save_time = now_time;
				if(temp_time != string.Empty)
				{
					save_time = int.Parse(temp_time);
				}
				
				// Adds the time that passed while no tick ran. Example: elapsed 100, saved
				// timestamp 1000, now 1300 gives a gap of 300, so mPetTime becomes 400 and 200 s
				// remain. Gaps of 0 or 1, and negative gaps, add nothing.
				int time_gap = now_time - save_time;
				if(time_gap >= 2)
					mPetTime = mPetTime + time_gap;
				
				// Shows the remaining time, or re-offers the free summon if the countdown is done,
				// and starts the tick chain when needed.
				RefreshPetPrice();
			}
		}
		else
		{
			mPetCount.text = "(5/5)";

			mPetPrice.text = LO.GetInstance().mStringList[79];
			mPetState = false;
		}
	}
	
	void RefreshHorseCount()
	{
		string count = csPlayerSecure.GetInstance().GetString("HorseSummonCount");
		count = count.Replace("Count_", string.Empty);
		if(count == string.Empty)
			count = "0";
		
		if(count != "5")
		{
			if(count == "0")
			{
				mHorsePrice.text = LO.GetInstance().mStringList[78];
				mHorseState = true;
			}
			else
			{
				mHorseCount.text = "(" + count + "/5)";
				
				string timecount = csPlayerSecure.GetInstance().GetString("HorseFreeSummon_IngTime");
				timecount = timecount.Replace("Time_", string.Empty);
				if(timecount == string.Empty)
					timecount = "600";
				
				mHorseTime = int.Parse(timecount);

				int now_time = csTimerCheckedUtill.GetInstance().GetServerTime();

				string temp_time = csPlayerSecure.GetInstance().GetString("HorseFreeSummon_Time");
				temp_time = temp_time.Replace("Time_", string.Empty);
				int save_time = now_time;
				if(temp_time != string.Empty)
				{
					save_time = int.Parse(temp_time);
				}
				
				int time_gap = now_time - save_time;
				if(time_gap >= 2)
					mHorseTime = mHorseTime + time_gap;
				
				RefreshHorsePrice();
			}
		}
		else
		{
			mHorseCount.text = "(5/5)";
			
			mHorsePrice.text = LO.GetInstance().mStringList[79];
			mHorseState = false;
		}
	}

	/// <summary>
	/// "PetFreeSummon" is "Y" only while a countdown is running. The check happens before the
	/// increment, so at 599 the value becomes 600, "00 : 00" is shown and one more tick is
	/// scheduled. That next tick takes the finished branch.
	/// </summary>
	void RefreshPetPrice()
	{
		string free_type = csPlayerSecure.GetInstance().GetString("PetFreeSummon");
		
		if(free_type == "Y")
		{
			//TimeCheck
			if(mPetTime < 600)
			{
				int now_time = csTimerCheckedUtill.GetInstance().GetServerTime();
				mPetTime += 1;
				
				List<string> _key_list = new List<string>();
				List<string> _value_list = new List<string>();
				
				// The current server time and the elapsed count are saved on every tick, so a
				// later RefreshPetCount can add the seconds that passed while the screen was
				// closed.
				csPlayerSecure.GetInstance().SetString("PetFreeSummon_Time", "Time_" + now_time.ToString());
				_key_list.Add("PetFreeSummon_Time");
				_value_list.Add("Time_" + now_time.ToString());
				
				csPlayerSecure.GetInstance().SetString("PetFreeSummon_IngTime", "Time_" + mPetTime.ToString());
				_key_list.Add("PetFreeSummon_IngTime");
				_value_list.Add("Time_" + mPetTime.ToString());
				
				csGameInfoController.GetInstance().SetPlayerSecureData(_key_list, _value_list);
				
				// Example: mPetTime 475 leaves 125 s, which gives min 2 and sec 5, shown as "02 :
				// 05" through the D2 padding.
				int temp_check_time = 600 - mPetTime;
				
				int min = temp_check_time / 60;
				int sec = temp_check_time % 60;

				string min_text =  string.Format("{0:D2}", min);
				string sec_text =  string.Format("{0:D2}", sec);
				
				mPetPrice.text = min_text + " : " + sec_text;
				
				mPetState = false;
				
				// Re-schedules itself. The chain ends only when the count reaches 600 or when
				// OnEnable/OnDisable cancels it.
				Invoke("RefreshPetPrice", 1.0f);
			}
			else
			{
				// The countdown is finished: the flag goes to "N" and the elapsed value is pinned
				// at 600, so later refreshes land here or in the not-running branch.
				List<string> _key_list = new List<string>();
				List<string> _value_list = new List<string>();
				
				csPlayerSecure.GetInstance().SetString("PetFreeSummon", "N");
				_key_list.Add("PetFreeSummon");
				_value_list.Add("N");
				
				csPlayerSecure.GetInstance().SetString("PetFreeSummon_IngTime", "Time_" + 600);
				_key_list.Add("PetFreeSummon_IngTime");
				_value_list.Add("Time_600");

				mPetPrice.text = LO.GetInstance().mStringList[78];
				mPetState = true;
			}
		}
		else
		{
			// No countdown is running, so the free summon is offered.
			mPetPrice.text = LO.GetInstance().mStringList[78];
			mPetState = true;
		}
	}
	
	/// <summary>
	/// Mirrors RefreshPetPrice using the Horse keys and fields, including the same 600-second
	/// limit, once-per-second self-invoke and finished branch.
	/// </summary>
	void RefreshHorsePrice()
	{
		string free_type = csPlayerSecure.GetInstance().GetString("HorseFreeSummon");
		
		if(free_type == "Y")
		{
			//TimeCheck
			if(mHorseTime < 600)
			{
				int now_time = csTimerCheckedUtill.GetInstance().GetServerTime();
				mHorseTime += 1;
				
				List<string> _key_list = new List<string>();
				List<string> _value_list = new List<string>();
				
				csPlayerSecure.GetInstance().SetString("HorseFreeSummon_Time", "Time_" + now_time.ToString());
				_key_list.Add("HorseFreeSummon_Time");
				_value_list.Add("Time_" + now_time.ToString());
				
				csPlayerSecure.GetInstance().SetString("HorseFreeSummon_IngTime", "Time_" + mHorseTime.ToString());
				_key_list.Add("HorseFreeSummon_IngTime");
				_value_list.Add("Time_" + mHorseTime.ToString());
				
				csGameInfoController.GetInstance().SetPlayerSecureData(_key_list, _value_list);
				
				int temp_check_time = 600 - mHorseTime;
				
				int min = temp_check_time / 60;
				int sec = temp_check_time % 60;
				
				string min_text =  string.Format("{0:D2}", min);
				string sec_text =  string.Format("{0:D2}", sec);
				
				mHorsePrice.text = min_text + " : " + sec_text;
				
				mHorseState = false;
				
				Invoke("RefreshHorsePrice", 1.0f);
			}
			else
			{
				List<string> _key_list = new List<string>();
				List<string> _value_list = new List<string>();
				
				csPlayerSecure.GetInstance().SetString("HorseFreeSummon", "N");
				_key_list.Add("HorseFreeSummon");
				_value_list.Add("N");
				
				csPlayerSecure.GetInstance().SetString("HorseFreeSummon_IngTime", "Time_" + 600);
				_key_list.Add("HorseFreeSummon_IngTime");
				_value_list.Add("Time_600");
				
				mHorsePrice.text = LO.GetInstance().mStringList[78];
				mHorseState = true;
			}
		}
		else
		{
			mHorsePrice.text = LO.GetInstance().mStringList[78];
			mHorseState = true;
		}
	}

	/// <summary>
	/// Dispatches on _tag. "ButtonActionListener" carries the pressed button in _info["RESULT"].
	/// The other tags come back from popups that were given this object, or from this method
	/// calling itself.
	/// </summary>
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		base.Listener(_tag, _info, null);

		if( _tag == "ButtonActionListener")
		{
			// The click sound plays for every button result, before any check can reject the
			// action.
			csBGMManager.PlayEffect("sound_0_08_ui_ok");
			string _result = _info["RESULT"];
			if(_result == "Horse_1")
			{
				// The 100-gem balance is only checked here, to decide whether to open the popup.
				// The actual deduction happens in the "Horse_1_Buy" branch after confirmation.
				int cash_gem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));		
				if(cash_gem >= 100)
				{
					if(CheckItemCount("Horse"))
						mMainGameController.ShowMessage(LO.GetInstance().mStringList[0], null, "Null");
					else
						mMainGameController.mCashStorePopup.ShowCashPopup("Pet", "summons_scroll_6", LO.GetInstance().mStringList[1], "100", "Gem", this, "Horse_1_Buy");
				}
				else
				{
					// Calls this method again so that the shared "NotEnoughGem" branch shows the
					// alert offering the gem shop.
					Listener("NotEnoughGem");
					return ;
				}
				
			}
			else if(_result == "Pet_1")
			{
				int cash_gem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));		
				if(cash_gem >= 100)
				{
					if(CheckItemCount("Pet"))
						mMainGameController.ShowMessage(LO.GetInstance().mStringList[0], null, "Null");
					else
						mMainGameController.mCashStorePopup.ShowCashPopup("Pet", "summons_scroll_1", LO.GetInstance().mStringList[2], "100", "Gem", this, "Pet_1_Buy");				
				}
				else
				{
					Listener("NotEnoughGem");
					return ;
				}

			}
			else if(_result == "FreePet")
			{
				// The flag is cleared at once so that a second press cannot grant another pet
				// before the refresh below runs.
				if(mPetState)
				{
					List<string> _key_list = new List<string>();
					List<string> _value_list = new List<string>();
					
					mPetState = false;
					
					string count = csPlayerSecure.GetInstance().GetString("PetSummonCount");
					count = count.Replace("Count_", string.Empty);
					if(count == string.Empty)
						count = "0";
					
					int count_temp = int.Parse(count);
					count_temp++;

					// Resets the countdown: the timestamp is emptied, elapsed goes to 0, the flag
					// goes to "Y" and the summon count is increased. These keys are collected and
					// sent together with the quest count further down.
					csPlayerSecure.GetInstance().SetString("PetFreeSummon_Time", "Time_");
					_key_list.Add("PetFreeSummon_Time");
					_value_list.Add("Time_");
					
					csPlayerSecure.GetInstance().SetString("PetFreeSummon_IngTime", "Time_0");
					_key_list.Add("PetFreeSummon_IngTime");
					_value_list.Add("Time_0");
					
					csPlayerSecure.GetInstance().SetString("PetFreeSummon", "Y");
					_key_list.Add("PetFreeSummon");
					_value_list.Add("Y");
					
					csPlayerSecure.GetInstance().SetString("PetSummonCount", count_temp.ToString());
					_key_list.Add("PetSummonCount");
					_value_list.Add(count_temp.ToString());
					
					csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");

					mMainGameController.mCashStorePopup.PopupClose();
					
					// Runs after the new count is stored. Going from 1 to 2, for example, the
					// empty timestamp makes the gap 0, mPetTime is 0, "10 : 00" shows and the tick
					// chain starts. Going from 4 to 5 shows (5/5) and starts no countdown.
					RefreshPetCount();
					
					string item_class = string.Empty;
					// Range(0, 100) on integers yields 0–99. Values 0–94 give class C (95 in 100)
					// and 95–99 give class B (5 in 100).
					int rand = UnityEngine.Random.Range(0, 100);
					if(rand <= 94)
					{
						item_class = "C";
					}
					else
					{
						item_class = "B";
					}
					
					string item_class_int = string.Empty;
					
					if(item_class == "C")
						item_class_int = "1";
					else if(item_class == "B")
						item_class_int = "2";
					
					// Range(1, 10) yields 1–9, and 9 is remapped to 7. Only pets 1–8 can appear,
					// with 7 at twice the odds of each other type (2 in 9).
					int item_type = UnityEngine.Random.Range(1, 10);
					if(item_type == 9)
					{
						item_type = 7;
					}

					// A language code of "en" becomes "us" when building the localized keys such
					// as "Name_us" and "Dec_us".
					string _language_type = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
					if(_language_type == "en")
					{
						_language_type = "us";
					}
					
					// The returned dictionary must hold every key read below, because the indexer
					// throws KeyNotFoundException on a missing one.
					Dictionary<string, string> _iteminfo = csPlayerInfoManager.GetInstance().GetPetInfo("Pet_" + item_type.ToString());
					
					Dictionary<string, string> _itemValue = new Dictionary<string, string>();
					
					_itemValue.Add("Name", _iteminfo["Name_" + _language_type]);
					_itemValue.Add("Type", _iteminfo["Type"]);
					_itemValue.Add("Class", item_class);
					_itemValue.Add("Level", "1");
					_itemValue.Add("ImageName", _iteminfo["ImageName"] + item_class_int);
					
					_itemValue.Add("Dec", _iteminfo["Dec_" + _language_type]);
					_itemValue.Add("ValueDec", _iteminfo["ValueDec"]);
					
					_itemValue.Add("StrengthenPrice", _iteminfo["StrengthenPrice"]);
					_itemValue.Add("Price", _iteminfo["Price_" + item_class]);
					
					_itemValue.Add("Key", "Pet_" + item_type.ToString());
					
					csBGMManager.PlayEffect("sound_0_3_pop");
					mMainGameController.mCashStorePopup.ShowSummonPopup(LO.GetInstance().mStringList[9], _iteminfo["Name_" + _language_type], _iteminfo["ImageName"] + item_class_int, item_class);
					
					//Journey
					string journey_count = csPlayerSecure.GetInstance().GetString("Quest_Count_14");
					// The quest counter is stored as "Count_n", and a missing value counts as
					// zero. Example: "Count_3" becomes "Count_4".
					if(journey_count == string.Empty)
						journey_count = "Count_0";
					
					journey_count = journey_count.Replace("Count_", string.Empty);
					int journey_temp_count = int.Parse(journey_count);
					journey_temp_count++;
					
					journey_count = "Count_" + journey_temp_count;
					
					csPlayerSecure.GetInstance().SetString("Quest_Count_14", journey_count);
					_key_list.Add("Quest_Count_14");
					_value_list.Add(journey_count);
					
					// Sends the timer, flag, summon count and quest keys in a single call, and
					// only then refreshes quest 14.
					csGameInfoController.GetInstance().SetPlayerSecureData(_key_list, _value_list);
					mMainGameController.mQuestController.RefreshQuestListState("14");
					
					csGameInfoController.GetInstance().AddItemInfo("Pet", _itemValue, true);
				}
				else
				{
					Listener("NotTime");
					return ;
				}
				
			}
			else if(_result == "FreeHorse")
			{
				// Mirrors FreePet for horses. The differences are that the horse class is not
				// mapped to an image suffix and that the currency display is refreshed.
				if(mHorseState)
				{
					List<string> _key_list = new List<string>();
					List<string> _value_list = new List<string>();

					mHorseState = false;

					csPlayerSecure.GetInstance().SetString("HorseFreeSummon_Time", "Time_");
					_key_list.Add("HorseFreeSummon_Time");
					_value_list.Add("Time_");
					
					csPlayerSecure.GetInstance().SetString("HorseFreeSummon_IngTime", "Time_0");
					_key_list.Add("HorseFreeSummon_IngTime");
					_value_list.Add("Time_0");
					
					csPlayerSecure.GetInstance().SetString("HorseFreeSummon", "Y");
					_key_list.Add("HorseFreeSummon");
					_value_list.Add("Y");

					string count = csPlayerSecure.GetInstance().GetString("HorseSummonCount");
					count = count.Replace("Count_", string.Empty);
					if(count == string.Empty)
						count = "0";
					
					int count_temp = int.Parse(count);
					count_temp++;

					csPlayerSecure.GetInstance().SetString("HorseSummonCount", count_temp.ToString());
					_key_list.Add("HorseSummonCount");
					_value_list.Add(count_temp.ToString());

					RefreshHorseCount();

					csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
					
					mMainGameController.mCashStorePopup.PopupClose();
					
					int rand = UnityEngine.Random.Range(0, 100);
					string item_class = string.Empty;
					if(rand <= 94)
					{
						item_class = "C";
					}
					else
					{
						item_class = "B";
					}
					
					// Range(1, 9) yields 1–8 with equal odds.
					int item_type = UnityEngine.Random.Range(1, 9);
					string item_type_str = item_type.ToString();

					string _language_type = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
					if(_language_type == "en")
					{
						_language_type = "us";
					}

					// Horse entries are keyed by type and class, for example "Horse_3_C". The
					// stored Key keeps only "Horse_3".
					Dictionary<string, string> _iteminfo = csPlayerInfoManager.GetInstance().GetHorseInfo("Horse_" + item_type_str + "_" + item_class);
					
					Dictionary<string, string> _itemValue = new Dictionary<string, string>();

					_itemValue.Add("Name", _iteminfo["Name_" + _language_type]);
					_itemValue.Add("Level", "1");
					_itemValue.Add("Class", item_class);
					_itemValue.Add("ImageName", _iteminfo["ImageName"]);

					_itemValue.Add("Cri", _iteminfo["Cri"]);
					_itemValue.Add("Mp", _iteminfo["Mp"]);
					_itemValue.Add("Speed", _iteminfo["Speed"]);
					_itemValue.Add("KnockBack", _iteminfo["KnockBack"]);
					_itemValue.Add("GoldPocket", _iteminfo["GoldPocket"]);
					_itemValue.Add("Push", _iteminfo["Push"]);
					_itemValue.Add("Price", _iteminfo["Price"]);
					_itemValue.Add("Key", "Horse_" + item_type.ToString());
					
					_itemValue.Add("StrengthenPrice", _iteminfo["StrengthenPrice"]);
					
					RefreshCharge();

					csBGMManager.PlayEffect("sound_0_3_pop");
					mMainGameController.mCashStorePopup.ShowSummonPopup(LO.GetInstance().mStringList[8], _iteminfo["Name_" + _language_type], _iteminfo["ImageName"], item_class);
					//Journey
					string journey_count = csPlayerSecure.GetInstance().GetString("Quest_Count_15");
					if(journey_count == string.Empty)
						journey_count = "Count_0";
					
					journey_count = journey_count.Replace("Count_", string.Empty);
					int journey_temp_count = int.Parse(journey_count);
					journey_temp_count++;
					
					journey_count = "Count_" + journey_temp_count;
					
					csPlayerSecure.GetInstance().SetString("Quest_Count_15", journey_count);
					_key_list.Add("Quest_Count_15");
					_value_list.Add(journey_count);
					
					csGameInfoController.GetInstance().SetPlayerSecureData(_key_list, _value_list);
					mMainGameController.mQuestController.RefreshQuestListState("15");
					
					csGameInfoController.GetInstance().AddItemInfo("Horse", _itemValue, true);
				}
				else
				{
					Listener("NotTime");
					return ;
				}
				
			}
			else if(_result == "WeaponSummon")
			{
				int cash_gem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));		
				if(cash_gem >= 100)
				{
					// The callback tag is "WeaopnSummon", matching the branch below with that
					// exact spelling. The two strings must stay identical.
					if(CheckItemCount("Weapon"))
						mMainGameController.ShowMessage(LO.GetInstance().mStringList[0], null, "Null");
					else
						mMainGameController.mCashStorePopup.ShowCashPopup("Pet", "summons_scroll_2", LO.GetInstance().mStringList[3], "100", "Gem", this, "WeaopnSummon");
				}
				else
				{
					Listener("NotEnoughGem");
					return ;
				}
			}
			else if(_result == "HelmSummon")
			{
				int cash_gem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));		
				if(cash_gem >= 100)
				{
					if(CheckItemCount("Armor"))
						mMainGameController.ShowMessage(LO.GetInstance().mStringList[0], null, "Null");
					else
						mMainGameController.mCashStorePopup.ShowCashPopup("Pet", "summons_scroll_3", LO.GetInstance().mStringList[4], "100", "Gem", this, "HelmSummon");
				}
				else
				{
					Listener("NotEnoughGem");
					return ;
				}
			}
			else if(_result == "ArmorSummon")
			{
				string _tutorialState = csPlayerSecure.GetInstance().GetString("TutorialState");
				
				// During the tutorial step "ShowShopSummon", the state advances to
				// "UseArmorSummon", the arrow and "Tutorial_14" are shown, and the popup opens
				// with string 78 as its price. No gem balance is checked on this path.
				if(_tutorialState == "ShowShopSummon") 
				{
					csPlayerSecure.GetInstance().SetString("TutorialState", "UseArmorSummon");
					mMainGameController.mTutorialArrowObj.SetActive(true);
					mMainGameController.mTutorialArrowObj.transform.localPosition = new Vector3(9, -131, 0);
					mMainGameController.FindHeirachyTransform(mMainGameController.mUiRoot, false, "Tutorial_14");

					mMainGameController.mCashStorePopup.ShowCashPopup("Pet", "summons_scroll_4", LO.GetInstance().mStringList[5], LO.GetInstance().mStringList[78], "Gem", this, "ArmorSummon");			
				}
				else
				{
					int cash_gem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));		
					if(cash_gem >= 100)
					{
						if(CheckItemCount("Armor"))
							mMainGameController.ShowMessage(LO.GetInstance().mStringList[0], null, "Null");
						else
							mMainGameController.mCashStorePopup.ShowCashPopup("Pet", "summons_scroll_4", LO.GetInstance().mStringList[5], "100", "Gem", this, "ArmorSummon");					
					}
					else
					{
						Listener("NotEnoughGem");
						return ;
					}
				}
			}
		}
		else if(_tag == "WeaopnSummon")
		{
			// The gem balance was only checked when the popup opened, so SubItemCount runs here
			// without a second check.
			mMainGameController.mCashStorePopup.PopupClose();
			
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "100");

			// Range(0, 1) on integers can only return 0, so this always makes a weapon. The helm
			// and armor calls below likewise pin type 1 and type 2.
			ItemSummon(0, 1);

			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");

			RefreshCharge();
		}
		else if(_tag == "HelmSummon")
		{
			mMainGameController.mCashStorePopup.PopupClose();
			
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "100");

			ItemSummon(1, 2);

			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");

			RefreshCharge();
		}	
		else if(_tag == "ArmorSummon")
		{
			string _tutorialState = csPlayerSecure.GetInstance().GetString("TutorialState");
			
			mMainGameController.mCashStorePopup.PopupClose();

			// The tutorial purchase advances the state to "BuyArmorSummon" and grants a fixed
			// armor without deducting gems. Any later armor purchase costs 100 gems.
			if(_tutorialState == "UseArmorSummon")
			{
				csPlayerSecure.GetInstance().SetString("TutorialState", "BuyArmorSummon");			
				
				TutorialItemSummon();
			}
			else
			{
				csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "100");
				ItemSummon(2, 3);
			}

			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
			RefreshCharge();
		}
		else if(_tag == "NotEnoughGem")
		{
			mMainGameController.ShowMessageAlert(LO.GetInstance().mStringList[6], this, "GoGemShop");	
		}
		else if(_tag == "NotEnoughGold")
		{
			mMainGameController.ShowMessageAlert(LO.GetInstance().mStringList[7], this, "GoGoldShop");	
		}
		else if(_tag == "NotNetwork")
		{
			mMainGameController.ShowMessage(LO.GetInstance().mStringList[76]);	
		}
		else if(_tag == "NotTime") 
		{
			mMainGameController.ShowMessage(LO.GetInstance().mStringList[77]);	
		}
		else if(_tag == "GoGemShop")
		{
			// The alert reports "Y" when the player accepts, and only then is the gem store popup
			// opened.
			string _result = _info["RESULT"];
			if(_result == "Y")
			{		
				mMainGameController.ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem);	
			}
		}
		else if(_tag == "GoGoldShop")
		{
			string _result = _info["RESULT"];
			if(_result == "Y")
			{		
				mMainGameController.ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gold);	
			}
		}
		else if(_tag == "Horse_1_Buy")
		{
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
			
			mMainGameController.mCashStorePopup.PopupClose();
			
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "100");

			// The class comes from an underscore-separated container such as "C_C_B_A". One token
			// is drawn at random and removed, so classes are dealt out without replacement until
			// the container is refilled.
			string _randomtype = csPlayerInfoManager.GetInstance().GetHorseRandom();
			char[] seprator = {'_'};
			string[] tokens = _randomtype.Split(seprator);
			
			int _randitem = UnityEngine.Random.Range(0, tokens.Length);
			
			string _itemclass = tokens[_randitem];
			Debug.Log("Horse_Class === " + _itemclass);
			// An empty token, such as one produced by a doubled or trailing separator, falls back
			// to class B.
			if(_itemclass == string.Empty)
			{
				Debug.Log("Horse_ItemType === " + _randitem);
				Debug.Log("Horse_RandomType === " + _randomtype);
				_itemclass = "B";
			}
			
			string _changerandom_value = string.Empty;
			
			// Rebuilds the container without the drawn token. Drawing index 1 of "C_C_B_A" gives
			// "C_B_A". When the last index is drawn, no separator is added after the
			// second-to-last token, so index 3 gives "C_C_B".
			for(int i = 0; i< tokens.Length; i++)
			{
				if(i != _randitem)
				{
					_changerandom_value = _changerandom_value + tokens[i];
					
					if(_randitem == tokens.Length-1)
					{
						if(i < tokens.Length -2)
							_changerandom_value = _changerandom_value + "_";  
					}
					else
					{
						if(i != tokens.Length -1)
							_changerandom_value = _changerandom_value + "_";
					}
				}
			}
			
			// Once the last token is used, for example "S" leaves an empty string,
			// ResetHorseRandom is called instead of saving an empty container.
			if(_changerandom_value == string.Empty || _changerandom_value == "_")
			{
				csPlayerInfoManager.GetInstance().ResetHorseRandom();
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("HorseClassRandomContainer", _changerandom_value);
				csPlayerInfoManager.GetInstance().SetHorseRandom(_changerandom_value);
			}
			
			string _itemrand = string.Empty;
			
			// Class S horses are picked from models 1–12 (Range(1, 13)), and every other class
			// from models 1–8.
			if(_itemclass == "S")
			{
				int randomitem = UnityEngine.Random.Range(1, 13);
				_itemrand = randomitem.ToString();
			}
			else
			{
				int randomitem = UnityEngine.Random.Range(1, 9);
				_itemrand = randomitem.ToString();
			}
			
			
			string _language_type = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if(_language_type == "en")
			{
				_language_type = "us";
			}
			
			Dictionary<string, string> _iteminfo = csPlayerInfoManager.GetInstance().GetHorseInfo("Horse_" + _itemrand + "_" + _itemclass);
			
			Dictionary<string, string> _itemValue = new Dictionary<string, string>();
			
			_itemValue.Add("Name", _iteminfo["Name_" + _language_type]);
			_itemValue.Add("Level", "1");
			_itemValue.Add("Class", _itemclass);
			_itemValue.Add("ImageName", _iteminfo["ImageName"]);
			
			_itemValue.Add("Cri", _iteminfo["Cri"]);
			_itemValue.Add("Mp", _iteminfo["Mp"]);
			_itemValue.Add("Speed", _iteminfo["Speed"]);
			_itemValue.Add("KnockBack", _iteminfo["KnockBack"]);
			_itemValue.Add("GoldPocket", _iteminfo["GoldPocket"]);
			_itemValue.Add("Push", _iteminfo["Push"]);
			_itemValue.Add("Price", _iteminfo["Price"]);
			_itemValue.Add("Key", "Horse_" + _itemrand);
			
			_itemValue.Add("StrengthenPrice", _iteminfo["StrengthenPrice"]);
			
			RefreshCharge();
			
			csBGMManager.PlayEffect("sound_0_3_pop");
			mMainGameController.mCashStorePopup.ShowSummonPopup(LO.GetInstance().mStringList[8], _iteminfo["Name_" + _language_type], _iteminfo["ImageName"], _itemclass);
			
			List<string> _key_list = new List<string>();
			List<string> _value_list = new List<string>();
			
			//Journey
			string journey_count = csPlayerSecure.GetInstance().GetString("Quest_Count_15");
			if(journey_count == string.Empty)
				journey_count = "Count_0";
			
			journey_count = journey_count.Replace("Count_", string.Empty);
			int journey_temp_count = int.Parse(journey_count);
			journey_temp_count++;
			
			journey_count = "Count_" + journey_temp_count;
			
			csPlayerSecure.GetInstance().SetString("Quest_Count_15", journey_count);
			_key_list.Add("Quest_Count_15");
			_value_list.Add(journey_count);
			
			csGameInfoController.GetInstance().SetPlayerSecureData(_key_list, _value_list);
			mMainGameController.mQuestController.RefreshQuestListState("15");
			
			csGameInfoController.GetInstance().AddItemInfo("Horse", _itemValue, true);
			
		}
		else if(_tag == "Pet_1_Buy")
		{
			// Mirrors "Horse_1_Buy" for pets, drawing from the pet container with the same
			// remove-and-rebuild step and reset.
			csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
			
			mMainGameController.mCashStorePopup.PopupClose();
			
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "100");
			
			string _randomtype = csPlayerInfoManager.GetInstance().GetPetRandom();
			char[] seprator = {'_'};
			string[] tokens = _randomtype.Split(seprator);
			
			int _randitem = UnityEngine.Random.Range(0, tokens.Length);
			
			string _itemclass = tokens[_randitem];
			Debug.Log("Pet_Class === " + _itemclass);
			if(_itemclass == string.Empty)
			{
				Debug.Log("Pet_ItemType === " + _randitem);
				Debug.Log("Pet_RandomType === " + _randomtype);
				_itemclass = "B";
			}
			
			string _changerandom_value = string.Empty;
			
			for(int i = 0; i< tokens.Length; i++)
			{
				if(i != _randitem)
				{
					_changerandom_value = _changerandom_value + tokens[i];
					
					if(_randitem == tokens.Length-1)
					{
						if(i < tokens.Length -2)
							_changerandom_value = _changerandom_value + "_";  
					}
					else
					{
						if(i != tokens.Length -1)
							_changerandom_value = _changerandom_value + "_";
					}
				}
			}
			
			if(_changerandom_value == string.Empty || _changerandom_value == "_")
			{
				csPlayerInfoManager.GetInstance().ResetPetRandom();
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("PetClassRandomContainer", _changerandom_value);
				csPlayerInfoManager.GetInstance().SetPetRandom(_changerandom_value);
			}
			
			string item_class_int = string.Empty;
			
			// Maps class C, B, A or S to image suffix 1–4. Any other class leaves the suffix
			// empty.
			if(_itemclass == "C")
				item_class_int = "1";
			else if(_itemclass == "B")
				item_class_int = "2";
			else if(_itemclass == "A")
				item_class_int = "3";
			else if(_itemclass == "S")
				item_class_int = "4";
			
			int item_type = UnityEngine.Random.Range(1, 10);
			if(item_type == 9)
			{
				item_type = 7;
			}
			
			string _language_type = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			if(_language_type == "en")
			{
				_language_type = "us";
			}
			
			Dictionary<string, string> _iteminfo = csPlayerInfoManager.GetInstance().GetPetInfo("Pet_" + item_type.ToString());
			
			Dictionary<string, string> _itemValue = new Dictionary<string, string>();
			
			_itemValue.Add("Name", _iteminfo["Name_" + _language_type]);
			_itemValue.Add("Type", _iteminfo["Type"]);
			_itemValue.Add("Class", _itemclass);
			_itemValue.Add("Level", "1");
			_itemValue.Add("ImageName", _iteminfo["ImageName"] + item_class_int);
			
			_itemValue.Add("Dec", _iteminfo["Dec_" + _language_type]);
			_itemValue.Add("ValueDec", _iteminfo["ValueDec"]);
			
			_itemValue.Add("StrengthenPrice", _iteminfo["StrengthenPrice"]);
			// The price comes from a per-class key, for example "Price_A".
			_itemValue.Add("Price", _iteminfo["Price_" + _itemclass]);
			
			_itemValue.Add("Key", "Pet_" + item_type.ToString());
			RefreshCharge();
			csBGMManager.PlayEffect("sound_0_3_pop");
			mMainGameController.mCashStorePopup.ShowSummonPopup(LO.GetInstance().mStringList[9], _iteminfo["Name_" + _language_type], _iteminfo["ImageName"] + item_class_int, _itemclass);
			
			List<string> _key_list = new List<string>();
			List<string> _value_list = new List<string>();
			
			//Journey
			string journey_count = csPlayerSecure.GetInstance().GetString("Quest_Count_14");
			if(journey_count == string.Empty)
				journey_count = "Count_0";
			
			journey_count = journey_count.Replace("Count_", string.Empty);
			int journey_temp_count = int.Parse(journey_count);
			journey_temp_count++;
			
			journey_count = "Count_" + journey_temp_count;
			
			csPlayerSecure.GetInstance().SetString("Quest_Count_14", journey_count);
			_key_list.Add("Quest_Count_14");
			_value_list.Add(journey_count);
			
			csGameInfoController.GetInstance().SetPlayerSecureData(_key_list, _value_list);
			mMainGameController.mQuestController.RefreshQuestListState("14");
			
			csGameInfoController.GetInstance().AddItemInfo("Pet", _itemValue, true);
		}
	}
	
	/// <summary>
	/// Parses both bounds as floats and returns UnityEngine.Random.Range's float result, which may
	/// include either bound. Callers that cast to int truncate, so "10" and "20" yield 10–20, with
	/// 20 only on an exact hit.
	/// </summary>
	float RandomValueChange(string _min, string _max)
	{
		float min = float.Parse(_min);
		float max = float.Parse(_max);
		
		float random = UnityEngine.Random.Range(min, max);
		return random;
	}
	
	/// <summary>
	/// Delegates the currency display refresh to the main controller.
	/// </summary>
	void RefreshCharge()
	{
		mMainGameController.RefreshCharge();
	}
	
	/// <summary>
	/// Grants the one fixed tutorial armor: image "armor_4", class B, Hp 125 and all other stats 0.
	/// Price, names and upgrade counts are read from the XML entry "armor_4_B". It does not draw
	/// from or change any class container. It passes false to AddItemInfo where the purchase paths
	/// pass true, then shows "Tutorial_15".
	/// </summary>
	void TutorialItemSummon()
	{
		Dictionary<string, string> _iteminfo = new Dictionary<string, string>();
		Dictionary<string, string> _itemValue = new Dictionary<string, string>();
		
		string item_image_name = string.Empty;
		string item_type = string.Empty;
		string item_rand_type = string.Empty;
		
		item_rand_type = "B";
		item_type = "Armor";
		item_image_name = "armor_4";
		
		string _language_type = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(_language_type == "en")
		{
			_language_type = "us";
		}
		
		_iteminfo = csGameInfoController.GetInstance().GetItemXmlInfo(item_type, item_image_name + "_" + item_rand_type);
		
		_itemValue.Add("Att", "0");
		_itemValue.Add("Def", "0");
		_itemValue.Add("Cri", "0");
		_itemValue.Add("Hp", "125");
		_itemValue.Add("Mp", "0");
		
		_itemValue.Add("Type", item_type);
		_itemValue.Add("ImageName", item_image_name);
		
		_itemValue.Add("Class", _iteminfo["Class"]);
		
		_itemValue.Add("Price", _iteminfo["Price"]);
		
		_itemValue.Add("StrongCount", "0");
		_itemValue.Add("StrongType", "N");
		_itemValue.Add("StrongValue", "0");
		_itemValue.Add("StrengthenCount", "0");
		_itemValue.Add("StrengthenPrice", _iteminfo["StrengthenPrice"]);
		
		_itemValue.Add("UpgradestoneCount", _iteminfo["UpgradestoneCount"]);
		_itemValue.Add("UpgradestoneCountPlus", _iteminfo["UpgradestoneCountPlus"]);
		_itemValue.Add("Name", _iteminfo["Name_" + _language_type]);
		
		_itemValue.Add("Key", item_image_name + "_" + item_rand_type);
		
		csGameInfoController.GetInstance().AddItemInfo(item_type, _itemValue, false);
		
		csBGMManager.PlayEffect("sound_0_3_pop");
		mMainGameController.mCashStorePopup.ShowItemSummonPopup(LO.GetInstance().mStringList[10], _itemValue["Name"], _itemValue["ImageName"], item_rand_type);
		mMainGameController.FindHeirachyTransform(mMainGameController.mUiRoot, false, "Tutorial_15");
	}

	/// <summary>
	/// The item category is Range(_minType, _maxType), whose upper bound is excluded. Each caller
	/// passes a range holding one value. The defaults 0–3 would pick among weapon, helmet and
	/// armor.
	/// </summary>
	void ItemSummon(int _minType = 0, int _maxType = 3)
	{
		Dictionary<string, string> _iteminfo = new Dictionary<string, string>();
		Dictionary<string, string> _itemValue = new Dictionary<string, string>();
		
		string item_image_name = string.Empty;
		string item_type = string.Empty;
		
		// Range(1, 47) yields sub-type 1–46, which is appended to the image name, for example
		// "helm_12".
		int item_sub_type = UnityEngine.Random.Range(1, 47);
		int item_type_int = UnityEngine.Random.Range(_minType, _maxType);

		// Every equipment category shares the weapon class container, and it uses the same draw,
		// remove, rebuild and reset steps as the pet and horse purchases.
		string _randomtype = csPlayerInfoManager.GetInstance().GetWeaponRandom();
		char[] seprator = {'_'};
		string[] tokens = _randomtype.Split(seprator);
		
		int _randitem = UnityEngine.Random.Range(0, tokens.Length);
		
		string _itemclass = tokens[_randitem];
		Debug.Log("Item Class == " + _itemclass);
		// A class token must be exactly one character. Empty or longer tokens fall back to B, but
		// the drawn token is still removed below.
		if(_itemclass == string.Empty || _itemclass.Length > 1)
		{
			Debug.Log("ItemClass == NULL");
			Debug.Log("ItemType == " + _randitem);
			Debug.Log("ItemTypeLength == " + tokens.Length);
			_itemclass = "B";
		}
		
		string _changerandom_value = string.Empty;
		
		for(int i = 0; i< tokens.Length; i++)
		{
			if(i != _randitem)
			{
				_changerandom_value = _changerandom_value + tokens[i];
				
				if(_randitem == tokens.Length-1)
				{
					if(i < tokens.Length -2)
						_changerandom_value = _changerandom_value + "_";  
				}
				else
				{
					if(i != tokens.Length -1)
						_changerandom_value = _changerandom_value + "_";
				}
			}
		}
		
		Debug.Log("Item == " + _changerandom_value);
		
		if(_changerandom_value == string.Empty || _changerandom_value == "_")
		{
			csPlayerInfoManager.GetInstance().ResetWeaponRandom();
		}
		else
		{
			csPlayerSecure.GetInstance().SetString("WeaponClassRandomContainer", _changerandom_value);
			csPlayerInfoManager.GetInstance().SetWeaponRandom(_changerandom_value);
		}
		
		if(item_type_int == 0)
		{
			item_type = "Weapon";
			item_image_name = "weapon_" + item_sub_type.ToString();
		}
		else if(item_type_int == 1)
		{
			item_type = "Helmet";
			item_image_name = "helm_" + item_sub_type.ToString();
		}
		else if(item_type_int == 2)
		{
			item_type = "Armor";
			item_image_name = "armor_" + item_sub_type.ToString();
		}

		Debug.Log("WeaponSummon ======" + item_type + item_image_name + _itemclass);
		
		// Looks up the XML entry by image name and class, for example "armor_7_A".
		_iteminfo = csGameInfoController.GetInstance().GetItemXmlInfo(item_type, item_image_name + "_" + _itemclass);
		
		// Each stat is stored as "min_max" and split on '_'. At least two parts are required, or
		// indexing [1] throws.
		string[] _att = _iteminfo["Att"].Split(seprator);
		string[] _def = _iteminfo["Def"].Split(seprator);
		string[] _cri = _iteminfo["Cri"].Split(seprator);
		string[] _hp = _iteminfo["Hp"].Split(seprator);
		string[] _mp = _iteminfo["Mp"].Split(seprator);
		
		// Att, Def, Hp and Mp are truncated to int, while Cri keeps its fraction for the
		// formatting below.
		int _attValue = (int)RandomValueChange(_att[0], _att[1]);
		int _defValue = (int)RandomValueChange(_def[0], _def[1]);
		float _criValue = RandomValueChange(_cri[0], _cri[1]);
		int _hpValue = (int)RandomValueChange(_hp[0], _hp[1]);
		int _mpValue = (int)RandomValueChange(_mp[0], _mp[1]);
		
		string _criStrValue = string.Empty;
		
		// Cri is stored with one decimal only when its tenths digit is non-zero. Example: 2.5
		// gives 25 % 10 = 5, stored as "2.5". When the tenths digit works out to zero, the whole
		// value is stored.
		if(_criValue != 0)
		{
			float _ten = _criValue * 10;
			_ten %= 10;
			if(_ten <= 0)
			{
				_criStrValue = _criValue.ToString();
			}
			else
			{
				_criStrValue = _criValue.ToString("N1");
			}
		}
		else
		{
			_criStrValue = "0";
		}
		
		string _language_type = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(_language_type == "en")
		{
			_language_type = "us";
		}
				
		_itemValue.Add("Att", _attValue.ToString());
		_itemValue.Add("Def", _defValue.ToString());
		_itemValue.Add("Cri", _criStrValue);
		_itemValue.Add("Hp", _hpValue.ToString());
		_itemValue.Add("Mp", _mpValue.ToString());
		
		_itemValue.Add("Type", item_type);
		_itemValue.Add("ImageName", item_image_name);
		
		_itemValue.Add("Class", _iteminfo["Class"]);
		
		_itemValue.Add("Price", _iteminfo["Price"]);
		
		_itemValue.Add("StrongCount", "0");
		_itemValue.Add("StrongType", "N");
		_itemValue.Add("StrongValue", "0");
		_itemValue.Add("StrengthenCount", "0");
		_itemValue.Add("StrengthenPrice", _iteminfo["StrengthenPrice"]);
		
		_itemValue.Add("UpgradestoneCount", _iteminfo["UpgradestoneCount"]);
		_itemValue.Add("UpgradestoneCountPlus", _iteminfo["UpgradestoneCountPlus"]);
		_itemValue.Add("Name", _iteminfo["Name_" + _language_type]);
		
		// The Key combines image name and class, for example "weapon_5_B", which is the same form
		// used for the XML lookup.
		_itemValue.Add("Key", item_image_name + "_" + _itemclass);
				
		csGameInfoController.GetInstance().AddItemInfo(item_type, _itemValue, true);
		
		csBGMManager.PlayEffect("sound_0_3_pop");
		mMainGameController.mCashStorePopup.ShowItemSummonPopup(LO.GetInstance().mStringList[10], _itemValue["Name"], _itemValue["ImageName"], _itemclass);
	}
}
