/*
 * Fills each avatar slot of an NGUI wrap-content list from the avatar table and the player's saved
 * strings. The slot's avatar number comes from its position, and its texts are read in the
 * player's language. The saved "Avatar_<n>" flag and the "CurrentAvatar" value then pick one of
 * three states, Equip, UnEquip or NoBuy, which is kept in mState along with matching labels and a
 * button sprite.
 */
using UnityEngine;
using Parse;
using System;
using System.Collections.Generic;

public class csAvatarWrapContent : UIWrapContent
{
    protected override void UpdateItem(Transform item, int index)
    {
        // The avatar number is the slot's x position in item widths, made positive and one-based.
        // For example, x = -240 with itemSize 120 gives -2, then 2, then 3, so the slot reads
        // "Avatar_3".
        int l_key = Mathf.RoundToInt(item.localPosition.x / itemSize);
        l_key = Mathf.Abs(l_key);
        l_key = l_key + 1;

        csAvatarInfo l_avatarInfo = item.GetComponent<csAvatarInfo>();
        Dictionary<string, string> l_dicInfo = new Dictionary<string, string>();

        l_dicInfo = csPlayerInfoManager.GetInstance().GetAvatarInfo("Avatar_" + l_key.ToString());

        string language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
        // Avatar text keys use "us" for English, so "en" becomes "us" before building keys such as
        // "Name_us".
        if (language == "en")
            language = "us";

        l_avatarInfo.mItemname.text = l_dicInfo["Name_" + language];
        l_avatarInfo.mItemSprite.spriteName = l_dicInfo["SpriteName"];

        l_avatarInfo.mOpenLevel = int.Parse(l_dicInfo["OpenLevel"]);
        // An OpenLevel of exactly "1" shows a fixed string. Any other level shows "LV." followed
        // by the level and a second string.
        if (l_dicInfo["OpenLevel"] != "1")
            l_avatarInfo.mItemOpen.text = "LV."+ l_dicInfo["OpenLevel"] + LO.GetInstance().mStringList[49];
        else
            l_avatarInfo.mItemOpen.text = LO.GetInstance().mStringList[51];

        l_avatarInfo.mItemDec.text = l_dicInfo["Dec_" + language];

        string l_open = csPlayerSecure.GetInstance().GetString("Avatar_" + l_key.ToString());
        // Only "Y" counts as owned. The saved CurrentAvatar looks like "Current_3" and loses its
        // prefix before being compared with the slot number.
        if (l_open == "Y")
        {
            string l_currentKey = csPlayerSecure.GetInstance().GetString("CurrentAvatar");
            l_currentKey = l_currentKey.Replace("Current_", string.Empty);

            if (l_currentKey == l_key.ToString())
            {
                l_avatarInfo.mNoBuyLabel.gameObject.SetActive(false);
                l_avatarInfo.mState = "Equip";
                l_avatarInfo.mButton.normalSprite = "trophy_gray_button";

                l_avatarInfo.mBuyLabel.gameObject.SetActive(true);

                l_avatarInfo.mBuyLabel.text = LO.GetInstance().mStringList[19];
            }
            else
            {
                l_avatarInfo.mNoBuyLabel.gameObject.SetActive(false);
                l_avatarInfo.mState = "UnEquip";
                l_avatarInfo.mButton.normalSprite = "equip_cancel";
                l_avatarInfo.mBuyLabel.gameObject.SetActive(true);

                l_avatarInfo.mBuyLabel.text = LO.GetInstance().mStringList[52];
            }
        }
        else
        {
            l_avatarInfo.mNoBuyLabel.gameObject.SetActive(true);
            l_avatarInfo.mBuyLabel.gameObject.SetActive(false);
            l_avatarInfo.mButton.normalSprite = "equip_sell";
            l_avatarInfo.mState = "NoBuy";

            l_avatarInfo.mPriceLabel.text = l_dicInfo["Price"];
            l_avatarInfo.mPriceSprite.spriteName = l_dicInfo["PriceType"];
        }

        //  아이콘을 누르면 출력될 아이콘 소스네임 설정
        string l_sprName = l_dicInfo["SpriteName"];
        l_sprName = l_sprName.Replace("avatar_", string.Empty);
        l_avatarInfo.mIndex = l_sprName;
    }
}
