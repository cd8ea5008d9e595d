/*
 * Shows a summon result popup with a title, a name, an item sprite and an optional rank badge. The
 * accept button can close it only after a ShowEffectEnd event has arrived.
 */
using System.Collections.Generic;
using UnityEngine;

public class csSummonPopup : csEventReceiver {

	public UILabel mTitleLabel;
	public UILabel mItemName;
	public UISprite mItemSprite;
    public UISprite mClassSprite;

    /// <summary>
    /// Set by ShowEffectEnd and cleared on accept, so each showing needs a new ShowEffectEnd before
    /// it can be closed.
    /// </summary>
    bool mAcceptState;

    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null) {
        if (_tag == "ShowEffectEnd") {
            mAcceptState = true;
        }
    }

    public void ButtonActionAccept()
    {
        if (mAcceptState) {
            csBGMManager.PlayEffect("sound_0_08_ui_ok");

            gameObject.SetActive(false);

            mAcceptState = false;
        }
    }

	public void ShowSummonPopup(string _title ,string _name ,string _item, string _class = "") {
		gameObject.SetActive(true);

        mTitleLabel.text = _title;
        mItemName.text = _name;
        mItemSprite.spriteName = _item;

        // An empty class hides the badge. An unknown class keeps the badge visible with an empty
        // sprite name.
        if (_class != string.Empty) {
            mClassSprite.gameObject.SetActive(true);
            mClassSprite.spriteName = ConverterClass(_class);
        } else {
            mClassSprite.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Maps class C, B, A or S to its rank sprite name and returns an empty string for anything
    /// else.
    /// </summary>
    string ConverterClass(string _class) {
        if (_class == "C") {
            return "rank_c";
        }

        if (_class == "B") {
            return "rank_b";
        }

        if (_class == "A") {
            return "rank_a";
        }

        if (_class == "S") {
            return "rank_s";
        }

        return string.Empty;
    }
}
