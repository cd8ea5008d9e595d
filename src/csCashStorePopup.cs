/*
 * Hosts the store's confirmation popup and a set of child purchase popups. The Show* forwarders
 * open the child popups, while ShowCashPopup opens the confirmation view itself: it stores a
 * listener, a tag and a type, hides every optional section, and then shows only the sections for
 * that type. Accept, close and the "PetBuyAccept" event each hand the stored tag (or "Close") back
 * to the stored listener and clear it, so ShowCashPopup must run before any of them. OnPopupState
 * dismisses at most one open popup per call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using P31RestKit;
using Parse;

public class csCashStorePopup : csEventReceiver {
    /// <summary>
    /// Set by ShowCashPopup and consumed, together with mTag, by the first accept, close or
    /// PetBuyAccept; it is null again afterwards.
    /// </summary>
    public csEventReceiver mListener = null;
    public csSummonPopup mSummonPopup;
    public csGrowItemPopup mGrowItemPopup;
    public csBlackSmithPopupController mBlacksmithPopup;
    public csItemSummonPopup mItemSummonPopup;
    public csPackagPopup mPackagPopup;

    public GameObject mCashStorePopup;//캐시샾 기본 팝업
    public GameObject mCashSummonPopup;//캐시샾에 펫 구입팝업

    public GameObject mButtonClose;

    public GameObject mCashGoldInfoObj;//캐시샾에서 골드관련 정보 오브젝트
    public GameObject mCashPetInfoObj;//캐시샾에서 펫관련 정보 오브젝트
    public GameObject mBuffInfoObj;

    public GameObject mAvatarInfoObj;
    public GameObject mSkillInfoObj;
    public GameObject mFastInfoObj;

    public UISprite mAvatartSprite;
    public UILabel mAvatarName;

    public UISprite mBuffSprite;
    public UILabel mBuffNameLabel;
    public GameObject mUpObj;
    public UISprite mPerSprite;

    public UILabel mGoldInfoLabel;
    public UISprite mGoldInfoSprite;

    public UILabel mPetInfoLabel;
    public UISprite mPetInfoSprite;

    public UILabel mPriceLabel;//골드샾 구입금액
    public UISprite mPriceSprite;

    public UILabel mSummonPriceLabel;//펫소환구입상점 구입금액
    public UILabel mSummonNameLabel;//펫소환에 펫이름표기

    /// <summary>
    /// Accept and close act only while this is false, and the code here only ever assigns false.
    /// </summary>
    private bool mEffectState = false;

    public string mTag = string.Empty;
    string mType = string.Empty;

    /// <summary>
    /// Checks the popups in a fixed order (summon, grow item, blacksmith, item summon, package,
    /// confirmation, pet summon), dismisses only the first active one and returns true. It returns
    /// false when none is open. Child popups are dismissed through their accept action, except the
    /// grow item popup, which is closed.
    /// </summary>
    public bool OnPopupState()
    {
        if(mSummonPopup.gameObject.activeSelf)
        {
            mSummonPopup.ButtonActionAccept();
            return true;
        }
        else if(mGrowItemPopup.gameObject.activeSelf)
        {
            mGrowItemPopup.ButtonActionClose();
            return true;
        }
        else if(mBlacksmithPopup.gameObject.activeSelf)
        {
            mBlacksmithPopup.ButtonActionAccept();
            return true;
        }
        else if(mItemSummonPopup.gameObject.activeSelf)
        {
            mItemSummonPopup.ButtonActionAccept();
            return true;
        }
        else if(mPackagPopup.gameObject.activeSelf)
        {
            mPackagPopup.ButtonActionAccept();
            return true;
        }
        else if(mCashStorePopup.activeSelf)
        {
            ButtonActionClose();
            return true;
        }
        else if(mCashSummonPopup.activeSelf)
        {
            SummonButtonActionClose();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ShowSummonPopup(string _title,string _name,string _item,string _class = "")
    {
        mSummonPopup.ShowSummonPopup(_title,_name,_item,_class);
    }

    public void ShowGrowItemPopup(string _sprite,string _name,string _price,string _type)
    {
        mGrowItemPopup.ShowGrowItemPopup(_sprite,_name,_price,_type);
    }

    public void ShowBlackSmithPopup(Dictionary<string,string> _info)
    {
        mBlacksmithPopup.ShowBlackSmithPopup(_info);
    }

    public void ShowItemSummonPopup(string _title,string _name,string _item,string _class)
    {
        mItemSummonPopup.ShowSummonPopup(_title,_name,_item,_class);
    }

    public void ShowPackagePopup(List<Dictionary<string,string>> _info)
    {
        mPackagPopup.ShowPackagPopup(_info);
    }

    public void ShowCashPopup(string _type, string _sprite, string _name, string _price,string _priceType,csEventReceiver _listener, string _tag, string _perSprite = "")
    {
        mCashStorePopup.SetActive(true);

        mListener = _listener;
        mTag = _tag;
        mType = _type;

        // Every optional section is hidden first so that nothing from an earlier call stays
        // visible. An unrecognised _type leaves the popup open with none of these sections shown,
        // while the listener and tag are still stored.
        mCashSummonPopup.SetActive(false);
        mAvatarInfoObj.SetActive(false);
        mButtonClose.SetActive(false);

        mCashGoldInfoObj.SetActive(false);
        mCashPetInfoObj.SetActive(false);
        mPriceSprite.gameObject.SetActive(false);
        mBuffInfoObj.SetActive(false);
        mSkillInfoObj.SetActive(false);
        mFastInfoObj.SetActive(false);



        if(_type == "Gold")
        {
            mButtonClose.SetActive(true);
            mCashGoldInfoObj.SetActive(true);
            mPriceSprite.gameObject.SetActive(true);
            mPriceLabel.text = _price;
            // Only the exact value "Gem" picks the gem icon; any other _priceType falls back to
            // the coin sprite. The Avatar, Skill and Fast branches instead use _priceType directly
            // as the sprite name.
            if(_priceType == "Gem")
            {
                mPriceSprite.spriteName = "icon_dia";
            }
            else
            {
                mPriceSprite.spriteName = "shop_cash_button_coin";
            }
            mGoldInfoLabel.text = _name;
            mGoldInfoSprite.spriteName = _sprite;
        }
        else if(_type == "Pet")
        {
            // The pet purchase uses the separate summon view, so the main popup just opened is
            // hidden again, and no close button is enabled here.
            mEffectState = false;

            mCashStorePopup.SetActive(false);
            mCashSummonPopup.SetActive(true);
            mSummonPriceLabel.text = _price;

            string _lang = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
            // For kr and jp the name is placed before the localized text. For other languages
            // every underscore in that text is replaced by the name wrapped in the same markup, so
            // a text "x_y" with name N becomes "[52482DFF]x[-]N[52482DFF]y".
            if(_lang == "kr" || _lang == "jp")
            {
                mSummonNameLabel.text = _name+"[52482DFF]"+LO.GetInstance().mStringList[208];
            }
            else
            {
                string _temp = "[52482DFF]"+LO.GetInstance().mStringList[208];
                _temp = _temp.Replace("_","[-]"+_name+"[52482DFF]");
                mSummonNameLabel.text = _temp;
            }
            
        }
        else if(_type == "Buff")
        {
            mButtonClose.SetActive(true);
            mPriceSprite.gameObject.SetActive(true);
            mBuffInfoObj.SetActive(true);
            mBuffSprite.spriteName = _sprite;
            mPriceLabel.text = _price;
            mBuffNameLabel.text = _name;
            // The up marker is hidden only for the SkillPointBuy tag. Buffs always use the gem
            // price icon, whatever _priceType is.
            if(_tag == "SkillPointBuy")
            {
                mUpObj.SetActive(false);
            }
            else
            {
                mUpObj.SetActive(true);
            }
            mPerSprite.spriteName = _perSprite;
            mPriceSprite.spriteName = "icon_dia";
        }
        else if(_type == "Avatar")
        {
            mAvatarInfoObj.SetActive(true);
            mButtonClose.SetActive(true);
            mPriceSprite.gameObject.SetActive(true);
            mPriceSprite.spriteName = _priceType;
            mPriceLabel.text = _price;
            mAvatartSprite.spriteName = _sprite;
            mAvatarName.text = _name;
        }
        else if(_type == "Skill")
        {
            mButtonClose.SetActive(true);
            mPriceSprite.gameObject.SetActive(true);
            mSkillInfoObj.SetActive(true);
            mPriceSprite.spriteName = _priceType;
            mPriceLabel.text = _price;
        }
        else if(_type == "Fast")
        {
            mButtonClose.SetActive(true);
            mPriceSprite.gameObject.SetActive(true);
            mFastInfoObj.SetActive(true);
            mPriceSprite.spriteName = _priceType;
            mPriceLabel.text = _price;
        }

    }

    public override void Listener(string _tag = "",Dictionary<string,string> _info = null,Transform _transform = null)
    {
        if(_tag == "PetBuyAccept")
        {
            // The receiver and tag are copied and the fields cleared before the callback, so the
            // request is consumed once. A listener stored by a ShowCashPopup call during the
            // callback is not wiped afterwards. The receiver gets the stored tag, not
            // PetBuyAccept, and no sound is played.
            csEventReceiver _receiver = mListener;
            string _pendingTag = mTag;
            mListener = null;
            mTag = string.Empty;
            _receiver.Listener(_pendingTag);
            mCashSummonPopup.SetActive(false);

            mEffectState = false;
        }
    }

    public void ButtonActionClose()
    {
        if(!mEffectState)
        {
            csBGMManager.PlayEffect("sound_0_06_inventory_off");

            csEventReceiver _receiver = mListener;
            mListener = null;
            mTag = string.Empty;

            // Unlike accept, the stored tag is discarded and the listener gets "Close"; mType is
            // cleared only here and in PopupClose.
            _receiver.Listener("Close",null,null);
            mCashStorePopup.SetActive(false);

            mType = string.Empty;
            mEffectState = false;
        }
    }

    /// <summary>
    /// Hides only the pet summon view. The listener, tag and type stay stored, so a later accept or
    /// close still reaches the same listener.
    /// </summary>
    public void SummonButtonActionClose()
    {
        csBGMManager.PlayEffect("sound_0_06_inventory_off");
        mCashSummonPopup.SetActive(false);
    }

    public void ButtonActionAccept()
    {
        if(!mEffectState)
        {
            csBGMManager.PlayEffect("sound_0_08_ui_ok");

            // For pets the summon view is closed first, which plays the close sound in addition to
            // the accept sound above.
            if(mType == "Pet")
            {
                this.SummonButtonActionClose();

                csEventReceiver _receiver = mListener;
                string _pendingTag = mTag;
                mListener = null;
                mTag = string.Empty;
                _receiver.Listener(_pendingTag);
                mCashStorePopup.SetActive(false);
            }
            else
            {
                Debug.Log("CashStorePopup Listener ====="+mListener);

                csEventReceiver _receiver = mListener;
                string _pendingTag = mTag;
                mListener = null;
                mTag = string.Empty;
                _receiver.Listener(_pendingTag);

                mCashStorePopup.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the popup and clears the type without calling or clearing the stored listener and tag.
    /// </summary>
    public void PopupClose()
    {
        mCashStorePopup.SetActive(false);
        mType = string.Empty;
    }
}
