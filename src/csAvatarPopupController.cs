/*
 * Holds the list of avatar entries and redraws them after an equip or purchase. Each csAvatarInfo
 * calls RefreshInfo with the worn avatar id it read before its change and the list position of the
 * entry that changed. ButtonActionClose closes the cash store first when it is open, and destroys
 * the popup only when the store is closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class csAvatarPopupController : MonoBehaviour
{
    public List<csAvatarInfo> mAvatarInfoList = new List<csAvatarInfo>();

    public void ButtonActionClose()
    {
        csBGMManager.PlayEffect("sound_0_06_inventory_off");

        GameObject MGObject = GameObject.Find("MainGameController");

        csMainGameController scMG = MGObject.GetComponent<csMainGameController>();

        // While the store popup is open, a close press only closes the store; the avatar popup is
        // destroyed on a later press.
        if (scMG.mCashStorePopup.mCashStorePopup.activeSelf)
        {
            scMG.mCashStorePopup.ButtonActionClose();
        }
        else
        {
            MGObject.GetComponent<csMainGameController>().RefreshCharge();            
            MGObject.GetComponent<csMainGameController>().UnderCoverOff();
            Destroy(this.gameObject);            
        }
    }

    /// <summary>
    /// _curr is an avatar id turned into a list position: subtract 1, and subtract 10 more when the
    /// result is above 9. For example, "3" gives 2 and "12" gives 1. "00" or empty means nothing
    /// was worn, so no entry is reset. _index is already a list position.
    /// </summary>
    public void RefreshInfo(string _curr, string _index)
    {
        if (_curr != "00" && _curr != string.Empty)
        {
            int CurrIndex = int.Parse(_curr);

            CurrIndex -= 1;

            if (CurrIndex > 9)
            {
                CurrIndex -= 10;
            }

            csAvatarInfo CurrInfo = mAvatarInfoList[CurrIndex];

            Debug.Log("RefreshInfo Current Info  ======" + CurrInfo);

            // The previous avatar is still owned but no longer worn, so it is drawn as UnEquip.
            CurrInfo.mButton.normalSprite = "equip_cancel";
            CurrInfo.mNoBuyLabel.gameObject.SetActive(false);

            CurrInfo.mState = "UnEquip";

            CurrInfo.mBuyLabel.gameObject.SetActive(true);
            CurrInfo.mBuyLabel.text = LO.GetInstance().mStringList[52];

        }

        if (_index != string.Empty)
        {
            int BuyIndex = int.Parse(_index);

            csAvatarInfo BuyInfo = mAvatarInfoList[BuyIndex];

            Debug.Log("RefreshInfo Buy Info  ======" + BuyInfo);

            Dictionary<string, string> info = new Dictionary<string, string>();

            string CurrentIndex = BuyInfo.mIndex;

            info = csPlayerInfoManager.GetInstance().GetAvatarInfo("Avatar_" + CurrentIndex.ToString());

            string Language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");

            // English is looked up with the "us" suffix, for example "Name_us".
            if (Language == "en")
            {
                Language = "us";
            }

            BuyInfo.mItemname.text = info["Name_" + Language];
            BuyInfo.mItemSprite.spriteName = info["SpriteName"];

            if (info["OpenLevel"] == "1")
            {
                BuyInfo.mItemOpen.text = LO.GetInstance().mStringList[51];
            }
            else
            {
                BuyInfo.mItemOpen.text = "LV." + info["OpenLevel"] + LO.GetInstance().mStringList[49];
            }

            BuyInfo.mItemDec.text = info["Dec_" + Language];


            string BuyState = csPlayerSecure.GetInstance().GetString("Avatar_" + CurrentIndex.ToString());

            // Owned and worn is drawn as Equip, owned but not worn as UnEquip; anything else shows
            // the price instead.
            if (BuyState == "Y")
            {
                string CurrState = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
                CurrState = CurrState.Replace("Current_", string.Empty);

                if (CurrState == CurrentIndex.ToString())
                {
                    BuyInfo.mButton.normalSprite = "trophy_gray_button";
                    BuyInfo.mNoBuyLabel.gameObject.SetActive(false);
                    BuyInfo.mState = "Equip";

                    BuyInfo.mBuyLabel.gameObject.SetActive(true);
                    BuyInfo.mBuyLabel.text = LO.GetInstance().mStringList[19];
                }
                else
                {
                    BuyInfo.mButton.normalSprite = "equip_cancel";
                    BuyInfo.mNoBuyLabel.gameObject.SetActive(false);
                    BuyInfo.mState = "UnEquip";

                    BuyInfo.mBuyLabel.gameObject.SetActive(true);
                    BuyInfo.mBuyLabel.text = LO.GetInstance().mStringList[52];
                }
            }
            else
            {
                // Not owned: the button shows the price and currency sprite, and mState is left
                // unchanged.
                BuyInfo.mButton.normalSprite = "equip_sell";
                BuyInfo.mPriceLabel.text = info["Price"];
                BuyInfo.mPriceSprite.spriteName = info["PriceType"];
            }
        }
    }
}
