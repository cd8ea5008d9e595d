/*
 * One avatar entry in the avatar popup. A press acts on mState, which the popup controller sets to
 * Equip (worn), UnEquip (owned but not worn) or NoBuy (not owned). Equipping or unequipping
 * rewrites the CurrentAvatar key and asks the popup to redraw the old and new entries. Buying goes
 * through a confirmation in the cash store popup, whose answer comes back to Listener under the
 * tag "AvatarBuy". Shortages and level locks also go through Listener by tag, and the
 * store-opening branches act only when the alert result is Y.
 */
using UnityEngine;
using System.Collections.Generic;

public class csAvatarInfo : csEventReceiver
{
    public csAvatarPopupController mBaseController;
    public UISprite mItemSprite;
    public UILabel mItemname;
    public UILabel mItemOpen;
    public UILabel mItemDec;
    public UIButton mButton;

    public UISprite mPriceSprite;
    public UILabel mPriceLabel;

    public GameObject mNoBuyLabel;
    public UILabel mBuyLabel;

    public string mState = string.Empty;
    /// <summary>
    /// Avatar id used in the "Avatar_&lt;id&gt;" and "CurrentAvatar" keys.
    /// </summary>
    public string mIndex = string.Empty;
    /// <summary>
    /// Position of this entry in the popup's list, passed to RefreshInfo as the entry to redraw.
    /// </summary>
    public string mListIndex = string.Empty;

    /// <summary>
    /// Hero level needed before this avatar can be bought.
    /// </summary>
    public int mOpenLevel;

    public void ButtonActionEquip()
    {
        // Pressing the worn avatar takes it off. CurrentAvatar becomes the bare prefix, and the
        // popup redraws this entry as UnEquip, with no entry to draw as newly worn.
        if (mState == "Equip")
        {
            csBGMManager.PlayEffect("sound_0_6_metal_put_down");
            string anCurrent = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
            anCurrent = anCurrent.Replace("Current_", string.Empty);
            
            csPlayerSecure.GetInstance().SetString("CurrentAvatar", "Current_");

            csGameInfoController.GetInstance().SetPlayerSecureData("CurrentAvatar", "Current_");

            mBaseController.RefreshInfo(anCurrent, string.Empty);
        }
        else if (mState == "UnEquip")
        {
            csBGMManager.PlayEffect("sound_0_6_metal_put_down");
            string anCurrent = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
            anCurrent = anCurrent.Replace("Current_", string.Empty);
            
            csPlayerSecure.GetInstance().SetString("CurrentAvatar", "Current_" + mIndex);
            csGameInfoController.GetInstance().SetPlayerSecureData("CurrentAvatar", "Current_" + mIndex);

            mBaseController.RefreshInfo(anCurrent, mListIndex);
        }
        else if (mState == "NoBuy")
        {
            csBGMManager.PlayEffect("sound_0_08_ui_ok");

            int CurrentLevel = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("Level"));

            if(CurrentLevel >= mOpenLevel)
            {
                // The price sprite name picks the currency: "icon_dia" means gems, and any other
                // name means gold.
                if (mPriceSprite.spriteName == "icon_dia")
                {
                    int CurrentGem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
                    int itemPrice = int.Parse(mPriceLabel.text);

                    if (CurrentGem >= itemPrice)
                    {
                        csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();

                        // No money is taken here. The purchase completes in Listener when the
                        // store popup answers with "AvatarBuy".
                        tempMGController.mCashStorePopup.ShowCashPopup("Avatar", mItemSprite.spriteName, mItemname.text, itemPrice.ToString(), mPriceSprite.spriteName, this, "AvatarBuy");
                    }
                    else
                    {
                        Listener("NotEnoughGem", null, null);
                    }
                }
                else
                {
                    int CurrentGold = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
                    int itemPrice = int.Parse(mPriceLabel.text);

                    if (CurrentGold >= itemPrice)
                    {
                        csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();

                        tempMGController.mCashStorePopup.ShowCashPopup("Avatar", mItemSprite.spriteName, mItemname.text, itemPrice.ToString(), mPriceSprite.spriteName, this, "AvatarBuy");
                    }
                    else
                    {
                        Listener("NotEnoughGold", null, null);
                    }
                }
            }
            else
            {
                Listener("NotLevel", null, null);
            }
        }
    }        

    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        if (_tag == "AvatarBuy")
        {
            Debug.Log("AvatarBuy Listener (In)");

            // The price in the label is taken in the currency chosen by the same sprite check as
            // in ButtonActionEquip.
            if (mPriceSprite.spriteName == "icon_dia")
            {
                csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", mPriceLabel.text);
            }
            else
            {
                csCashItemInfoManager.GetInstance().SubItemCount("CurrentGold", mPriceLabel.text);
            }

            List<string> KeyList = new List<string>();
            List<string> ValueList = new List<string>();

            // The worn avatar is read before CurrentAvatar is overwritten, so RefreshInfo can
            // reset that entry.
            string anCurrent = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
            anCurrent = anCurrent.Replace("Current_", string.Empty);

            // Buying also equips: ownership and the current avatar are saved together in one
            // batch.
            csPlayerSecure.GetInstance().SetString("Avatar_" + mIndex, "Y");
            KeyList.Add("Avatar_" + mIndex);
            ValueList.Add("Y");

            csPlayerSecure.GetInstance().SetString("CurrentAvatar", "Current_" + mIndex);
            KeyList.Add("CurrentAvatar");
            ValueList.Add("Current_" + mIndex);

            csGameInfoController.GetInstance().SetPlayerSecureData(KeyList, ValueList, false);

            Debug.Log("CurrentAvatar ======" + anCurrent);
            Debug.Log("BuyAvatar ======" + mListIndex);

            mBaseController.RefreshInfo(anCurrent, mListIndex);
                                    
            csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();                       
            
            tempMGController.RefreshCharge();
        }
        else if(_tag == "NotEnoughGem")
        {
            csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();

            tempMGController.ShowMessageAlert(LO.GetInstance().mStringList[28], this, "GoGemShop");
        }
        else if (_tag == "NotEnoughGold")
        {
            csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();

            tempMGController.ShowMessageAlert(LO.GetInstance().mStringList[29], this, "GoGoldShop");
        }
        else if(_tag == "NotLevel")
        {           
            csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();

            tempMGController.ShowMessage(LO.GetInstance().mStringList[50]);
        }
        else if(_tag == "GoGemShop")
        {
            csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();

            // A result of "Y" closes the avatar popup and opens the gem store; any other result
            // does nothing.
            string Value = _info["RESULT"];

            if (Value == "Y")
            {                
                mBaseController.ButtonActionClose();

                tempMGController.ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem);
            }
        }
        else if(_tag == "GoGoldShop")
        {
            csMainGameController tempMGController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();

            string Value = _info["RESULT"];

            if (Value == "Y")
            {
                mBaseController.ButtonActionClose();

                tempMGController.ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gold);
            }
        }
    }
}
