/*
 * Shows gold and item count in a popup; ButtonActionAccept, also reached through a
 * ButtonActionClose tag in Listener, hides it and resets both labels to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSellPopup : csEventReceiver {
	public UILabel mGoldLabel = null;
	public UILabel mItemCountLabel = null;

	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		if(_tag == "ButtonActionClose") {
			ButtonActionAccept();
		}
	}

	public void ShowSellPopup(string _gold, string _count) {
		mGoldLabel.text = _gold;
		mItemCountLabel.text = _count;
		this.gameObject.SetActive(true);
	}

	public void ButtonActionAccept() {
		this.gameObject.SetActive(false);
		mGoldLabel.text = "0";
		mItemCountLabel.text = "0";
	}


}
