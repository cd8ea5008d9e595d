/*
 * Confirms a gem purchase that grants 250 units of PetItemCount. ShowGrowItemPopup stores the
 * parsed price. ButtonActionAccept compares that price with the current gem balance and either
 * charges it, or closes and raises an alert tagged "GoGemShop" with this object as listener.
 * Listener then opens the gem store when that alert's RESULT is "Y".
 */
using UnityEngine;
using System.Collections.Generic;

public class csGrowItemPopup : csEventReceiver {
	public UISprite mItemSprite;
	public UILabel mItemName;
	public UILabel mPriceLabel;
	public UILabel mCountLabel;
	string mType = string.Empty;
	int mPrice;

	public void ShowGrowItemPopup(string _sprite,string _name,string _price,string _type)
	{
		this.gameObject.SetActive(true);
        mCountLabel.text = "250";
		mType = _type;
		// int.Parse throws FormatException on a non-numeric price, before the sprite, name and
		// price labels are filled.
		mPrice = int.Parse(_price);
		mItemSprite.spriteName = _sprite;
		mItemName.text = _name;
		mPriceLabel.text = _price;
	}

	public void ButtonActionClose()
	{
        csBGMManager.PlayEffect("sound_0_06_inventory_off");
		this.gameObject.SetActive(false);
	}

	public void ButtonActionAccept()
	{
        csBGMManager.PlayEffect("sound_0_08_ui_ok");
		int _gemCount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
		csMainGameController _mainGame = GameObject.Find("MainGameController").GetComponent<csMainGameController>();
		// A balance equal to the price is enough: for example, 300 gems and a price of 300 leave 0
		// gems and add 250 items.
		if(_gemCount >= mPrice)
		{
			csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem",mPrice.ToString());
			csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount","250",false);
			this.gameObject.SetActive(false);
			_mainGame.RefreshCharge();
		}
		else
		{
			this.gameObject.SetActive(false);
			_mainGame.ShowMessageAlert("보석이 부족하여\n구매를 할 수 없습니다.\n\n[ff0000]※비밀상점에서 보석을\n충전하세요.[-]",this,"GoGemShop");
		}
	}

    public override void Listener(string _tag = "",Dictionary<string,string> _info = null,Transform _transform = null)
    {
        // Because of the short-circuit &&, _info is read only when the tag matches, so calls with
        // other tags may pass null.
        if(_tag == "GoGemShop" && _info["RESULT"] == "Y")
        {
    		csMainGameController _mainGame = GameObject.Find("MainGameController").GetComponent<csMainGameController>();
            _mainGame.ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem, null);
            _mainGame.RefreshCharge();
        }
    }

}
