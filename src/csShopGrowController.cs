/*
 * Runs a shop panel that sells four buffs, a skill point, pet items and ActiveFast upgrades, paid
 * in gems or gold from csCashItemInfoManager. Gem purchases take two steps: a ButtonActionListener
 * event checks the balance and opens the main controller's confirmation popup, handing it this
 * receiver and a follow-up tag, and the matching branch for that tag later deducts the gems and
 * saves the result. Pet items are paid in gold and applied at once. Buff ownership and the
 * ActiveFast level are saved both in csPlayerSecure and through csGameInfoController. OnEnable
 * re-reads them to set the buttons and the ActiveFast price and time labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class csShopGrowController : csEventReceiver {
    public csMainGameController mMainGameController;
    public UILabel mFastPriceLabel;
    public UILabel mFastTimeLabel;
    
    /// <summary>
    /// Current ActiveFast price in gems, set by RefreshFastPrice. The ActiveFast gem check and the
    /// ActiveFast_Buy deduction both read it, so it has to be refreshed after every level change.
    /// </summary>
    private int mFastPrice;

	/// <summary>
	/// These four lists are indexed in parallel as 0 Exp, 1 Gold, 2 Atk, 3 Mana, so each needs at
	/// least four entries in that order.
	/// </summary>
	public List<UIButton> mButtonList = new List<UIButton>();
    public List<UISprite> mButtonSpriteList = new List<UISprite>();
    public List<GameObject> mPriceObjList = new List<GameObject>();
    public List<GameObject> mHaveLabelList = new List<GameObject>();

    /// <summary>
    /// Greys out and disables the button of each buff whose saved state is "Y", and swaps its price
    /// object for the owned label. It only turns buttons off; nothing here turns a button back on.
    /// </summary>
    void RefreshBuffState() {
        string Exp = csPlayerSecure.GetInstance().GetString("ExpBuffState");
        string Gold = csPlayerSecure.GetInstance().GetString("GoldBuffState");
        string Atk = csPlayerSecure.GetInstance().GetString("AtkBuffState");
        string Mana = csPlayerSecure.GetInstance().GetString("ManaBuffState");

        if (Exp == "Y") {
            mButtonList[0].enabled = false;
            mButtonSpriteList[0].spriteName = "trophy_gray_button";
            mPriceObjList[0].SetActive(false);
            mHaveLabelList[0].SetActive(true);
        }

        if (Gold == "Y") {
            mButtonList[1].enabled = false;
            mButtonSpriteList[1].spriteName = "trophy_gray_button";
            mPriceObjList[1].SetActive(false);
            mHaveLabelList[1].SetActive(true);
        }

        if (Atk == "Y") {
            mButtonList[2].enabled = false;
            mButtonSpriteList[2].spriteName = "trophy_gray_button";
            mPriceObjList[2].SetActive(false);
            mHaveLabelList[2].SetActive(true);
        }

        if (Mana == "Y") {
            mButtonList[3].enabled = false;
            mButtonSpriteList[3].spriteName = "trophy_gray_button";
            mPriceObjList[3].SetActive(false);
            mHaveLabelList[3].SetActive(true);
        }

        // Once all four buffs are owned, Package_2 is set to "Y" both locally and through
        // csGameInfoController. This runs on every refresh, not only after the last purchase.
        if (Mana == "Y" && Atk == "Y" && Gold == "Y" && Exp == "Y") {
            csPlayerSecure.GetInstance().SetString("Package_2", "Y");
            csGameInfoController.GetInstance().SetPlayerSecureData("Package_2", "Y");
        }
    }

    /// <summary>
    /// Derives the ActiveFast price and time label from the saved level, which may be stored as
    /// "Count_N" or as a bare number. An empty value counts as level 1.
    /// </summary>
    void RefreshFastPrice() {
        string Level = csPlayerSecure.GetInstance().GetString("ActiveFastSkillLevel");
        if (Level == string.Empty) {
            Level = "Count_1";
        }

        Level = Level.Replace("Count_", string.Empty);
        int Count = int.Parse(Level);

        // The price is 5 gems per level: level 1 costs 5 and level 4 costs 20.
        mFastPriceLabel.text = (Count * 5).ToString();
        mFastPrice = (Count * 5);

        // The time value is 30 per level above 1, so level 1 gives 0, level 2 gives 30 and level 4
        // gives 90.
        Count -= 1;
        int TimeSec = (Count * 30);
        int Min = Count * 30;

        int Second = 0;

        // Values up to 30 are shown as they are, followed by string entry 31. Larger values are
        // divided by 60 and shown with entry 30, plus 30 and entry 31 when there is a remainder.
        // For example, level 3 gives 60, shown as "(1" + entry 30 + ")", and level 4 gives 90,
        // shown as 1 and 30.
        if (Min > 30) {
            Min = Min / 60;

            Second = TimeSec % 60;

            // TimeSec is always a multiple of 30, so the remainder is already 0 or 30, and this
            // only pins it to 30.
            if (Second != 0) {
                Second = 30;
            }

            if (Second == 0) {
                mFastTimeLabel.text = "(" + Min.ToString() + LO.GetInstance().mStringList[30] + ")";
            } else {
                mFastTimeLabel.text = "(" + Min.ToString() + LO.GetInstance().mStringList[30] + Second.ToString() + LO.GetInstance().mStringList[31] + ")";
            }
        } else {
            mFastTimeLabel.text = "(" + Min.ToString() + LO.GetInstance().mStringList[31] + ")";
        }
    }

    /// <summary>
    /// Refreshing here makes the buttons and ActiveFast labels match the saved state each time the
    /// panel is shown.
    /// </summary>
    void OnEnable() {
        RefreshBuffState();
        RefreshFastPrice();
    }

	/// <summary>
	/// Dispatches by tag. The internal NotEnoughGem and NotEnoughGold calls pass no info
	/// dictionary, and those branches never read it. GoGemShop, GoGoldShop and ButtonActionListener
	/// all need _info with a RESULT key.
	/// </summary>
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null) 
	{
		base.Listener(_tag, _info, null);
		
		if (_tag == "ButtonActionListener") {

			csBGMManager.PlayEffect("sound_0_08_ui_ok");
			
			// RESULT names the item that was pressed. An unmatched value does nothing beyond the
			// click sound.
			string _result = _info["RESULT"];
			
			if (_result == "GoldBuff") {
				// This only checks that at least 400 gems exist. Nothing is deducted until the
				// GoldBuff_Buy branch runs, and the other three buffs work the same way with their
				// own tags.
				int CurrentGemCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));

                if (CurrentGemCount >= 400) {
                    mMainGameController.mCashStorePopup.ShowCashPopup("Buff", "buff_coin", LO.GetInstance().mStringList[32], "400", string.Empty, this, "GoldBuff_Buy", "buff_arrow_text_1");
                } else {
					Listener("NotEnoughGem");
				}
			} 
			else if(_result == "ExpBuff")
			{
                int CurrentGemCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));

                if (CurrentGemCount >= 400) {
                    mMainGameController.mCashStorePopup.ShowCashPopup("Buff", "buff_exp", LO.GetInstance().mStringList[33], "400", string.Empty, this, "ExpBuff_Buy", "buff_arrow_text_1");
                } else {
					Listener("NotEnoughGem");
				}
			}
            else if (_result == "ManaBuff") {
                int CurrentGemCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));

                if (CurrentGemCount >= 400) {
                    mMainGameController.mCashStorePopup.ShowCashPopup("Buff", "buff_mana", LO.GetInstance().mStringList[34], "400", string.Empty, this, "ManaBuff_Buy", "buff_arrow_text_2");
                } else {
                    Listener("NotEnoughGem");
                }
            }
            else if (_result == "AtkBuff") {
                int CurrentGemCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));

                if (CurrentGemCount >= 400) {
                    mMainGameController.mCashStorePopup.ShowCashPopup("Buff", "buff_atk", LO.GetInstance().mStringList[35], "400", string.Empty, this, "AtkBuff_Buy", "buff_arrow_text_2");
                } else {
                    Listener("NotEnoughGem");
                }
            }
			else if(_result == "PetItem_10")
			{
				// Pet items are bought at once with no confirmation popup: 1000 gold buys 10 items
				// here, and 100000 gold buys 1000 in the branch below.
				int CurrentGoldCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
				
				if(CurrentGoldCount >= 1000)
				{
					csCashItemInfoManager.GetInstance().SubItemCount("CurrentGold" ,"1000");
					csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount" ,"10");
					mMainGameController.RefreshCharge();
				}
				else
				{
					Listener("NotEnoughGold");
				}
			}
			else if(_result == "PetItem_1000")
			{
				int CurrentGoldCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
				
				if(CurrentGoldCount >= 100000)
				{
					csCashItemInfoManager.GetInstance().SubItemCount("CurrentGold" ,"100000");
					csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount" ,"1000");
					mMainGameController.RefreshCharge();
				}
				else
				{
					Listener("NotEnoughGold");
				}
			}
            else if (_result == "SkillPoint") {
                int CurrentGemCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));

                if (CurrentGemCount >= 50) {
                    mMainGameController.mCashStorePopup.ShowCashPopup("Skill", "skill_point", LO.GetInstance().mStringList[37], "50", "icon_dia", this, "SkillPointBuy", string.Empty);
                } else {
                    Listener("NotEnoughGem");
                }
            }
            else if(_result == "ActiveFast") {
                int CurrentGemCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));

                // This compares against mFastPrice, which OnEnable has already set through
                // RefreshFastPrice.
                if (CurrentGemCount >= mFastPrice) {
                    mMainGameController.mCashStorePopup.ShowCashPopup("Fast", "interface_25", LO.GetInstance().mStringList[38], mFastPrice.ToString(), "icon_dia", this, "ActiveFast_Buy", string.Empty);
                } else {
                    Listener("NotEnoughGem");
                }
            }
            
		}
		else if(_tag == "NotEnoughGem")
		{
			// The alert is given this receiver and the GoGemShop tag. The GoGemShop branch opens
			// the gem store only when RESULT is "Y".
			mMainGameController.ShowMessageAlert(LO.GetInstance().mStringList[28], this, "GoGemShop");
		}
		else if (_tag == "NotEnoughGold") {
			mMainGameController.ShowMessageAlert(LO.GetInstance().mStringList[29], this, "GoGoldShop");
		}
		else if(_tag == "GoGemShop")
		{
			string _result = _info["RESULT"];
			
			if(_result == "Y")
			{
				mMainGameController.ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem);
			}
		}
		else if (_tag == "GoGoldShop") {
			string _result = _info["RESULT"];
			
			if(_result == "Y")
			{
				mMainGameController.ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gold);
			}
		}
		else if (_tag == "GoldBuff_Buy") {
            csBGMManager.PlayEffect("sound_0_3_pop");

            mMainGameController.ShowMessage(LO.GetInstance().mStringList[32] + "\n" + LO.GetInstance().mStringList[39]);
			
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "400");
			csPlayerSecure.GetInstance().SetString("GoldBuffState", "Y");
			
			csGameInfoController.GetInstance().SetPlayerSecureData("GoldBuffState", "Y");
			mMainGameController.BuffState();
			mMainGameController.RefreshCharge();
            RefreshBuffState();
		}
		else if(_tag == "ExpBuff_Buy")
		{
            csBGMManager.PlayEffect("sound_0_3_pop");

            mMainGameController.ShowMessage(LO.GetInstance().mStringList[33] + "\n" + LO.GetInstance().mStringList[39]);
			
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "400");
			csPlayerSecure.GetInstance().SetString("ExpBuffState", "Y");
			
			csGameInfoController.GetInstance().SetPlayerSecureData("ExpBuffState", "Y");
            mMainGameController.BuffState();
            mMainGameController.RefreshCharge();
            RefreshBuffState();
		}
        else if (_tag == "ManaBuff_Buy") {
            csBGMManager.PlayEffect("sound_0_3_pop");

            mMainGameController.ShowMessage(LO.GetInstance().mStringList[34] + "\n" + LO.GetInstance().mStringList[39]);

            csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "400");
            csPlayerSecure.GetInstance().SetString("ManaBuffState", "Y");

            csGameInfoController.GetInstance().SetPlayerSecureData("ManaBuffState", "Y");
            mMainGameController.BuffState();
            mMainGameController.RefreshCharge();
            RefreshBuffState();
        }
        else if (_tag == "AtkBuff_Buy") {
            csBGMManager.PlayEffect("sound_0_3_pop");

            mMainGameController.ShowMessage(LO.GetInstance().mStringList[35] + "\n" + LO.GetInstance().mStringList[39]);

            csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "400");
            csPlayerSecure.GetInstance().SetString("AtkBuffState", "Y");

            csGameInfoController.GetInstance().SetPlayerSecureData("AtkBuffState", "Y");
            mMainGameController.BuffState();
            mMainGameController.RefreshCharge();
            RefreshBuffState();
        }
        else if(_tag == "SkillPointBuy")
		{
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "50");
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentSkillPoint", "1");
			
			mMainGameController.RefreshCharge();
			mMainGameController.mSkillNewObj.SetActive(true);
		}
        else if (_tag == "ActiveFast_Buy") {
            // The gems are deducted at the current mFastPrice before the level rises, so the price
            // paid is the old level's price.
            csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", mFastPrice.ToString());

            // Strips any Count_ prefix, treats an empty value as 1, then saves the next level as a
            // bare number. For example, "Count_1" or an empty value becomes 2, stored as "2".
            string Level = csPlayerSecure.GetInstance().GetString("ActiveFastSkillLevel");
            Level = Level.Replace("Count_", string.Empty);

            if (Level == string.Empty) {
                Level = "1";
            }

            int Count = int.Parse(Level);

            Count += 1;

            csPlayerSecure.GetInstance().SetString("ActiveFastSkillLevel", Count.ToString());
            csGameInfoController.GetInstance().SetPlayerSecureData("ActiveFastSkillLevel", Count.ToString());
            
            // Reaching level 6 reports the achievement at 100 percent.
            if (Count == 6) {
                csGoogleplayGameServiceManager.GoogleAchievement(100f, "ACHIEVEMENT_ID_PLACEHOLDER");
            }

            // Refreshing afterwards sets mFastPrice to the new level's cost, for example 10 gems
            // at level 2.
            RefreshFastPrice();
            mMainGameController.RefreshCharge();
        }
	}
}
