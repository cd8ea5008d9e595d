/*
 * Shows a single item's details in a popup. ShowBlackSmithPopup activates the object and fills its
 * sprites and labels from the given dictionary, and ButtonActionAccept plays a confirm sound and
 * hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class csBlackSmithPopupController : csEventReceiver
{
    public UISprite mItemSprite = null;
    public UISprite mClassSprite = null;
    public UISprite mInfoSprite = null;
    public UILabel mItemNameLabel = null;
    public UILabel mInfoLabel = null;
    public UILabel mItemLevelLabel = null;

    /// <summary>
    /// Holds a reference to the last dictionary shown, not a copy.
    /// </summary>
    private Dictionary<string, string> mInfo = new Dictionary<string, string>();

    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        if (_tag == "ShowEnd")
        {

        }
    }

    public void ShowBlackSmithPopup(Dictionary<string, string> _info)
    {
        mInfo = _info;

        gameObject.SetActive(true);

        // The dictionary must hold Type, ImageName, Class, Name, InfoSprite, Dec and
        // StrengthenCount.
        string l_type = _info["Type"];

        // The rotation is reset for non-weapons because the same sprite object is reused across
        // calls.
        if (l_type == "Weapon")
        {
            mItemSprite.gameObject.transform.rotation = Quaternion.Euler(0, 0, -150);
        }
        else
        {
            mItemSprite.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        // A type other than Armor, Helmet or Weapon keeps whatever scale the previous item left.
        if (l_type == "Armor")
        {
            mItemSprite.gameObject.transform.localScale = new Vector3(2f, 2f, 2f);
        }
        else if (l_type == "Helmet")
        {
            mItemSprite.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else if(l_type == "Weapon")
        {
            mItemSprite.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        
        mItemSprite.spriteName = _info["ImageName"];
        mClassSprite.spriteName = ConverterClass(_info["Class"]);
        mItemNameLabel.text = _info["Name"];
        // An InfoSprite value of "x" selects the sprite "equip_x".
        mInfoSprite.spriteName = "equip_" + _info["InfoSprite"];
        mInfoLabel.text = "+ " + _info["Dec"];

        // A count of "0" hides the level label; otherwise it shows as "+n".
        if (_info["StrengthenCount"] != "0")
        {
            //  _info["StrengthenCount"] 을 이용하여 표시
            mItemLevelLabel.gameObject.SetActive(true);
            mItemLevelLabel.text = "+" + _info["StrengthenCount"];
        }
        else
        {
            mItemLevelLabel.gameObject.SetActive(false);
        }
    }

    public void ButtonActionAccept()
    {
        csBGMManager.PlayEffect("sound_0_08_ui_ok");

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps class letters C, B, A and S to rank sprite names; any other value gives an empty name.
    /// </summary>
    private string ConverterClass(string _class)
    {
        if (_class == "C")
            return "rank_c";
        else if (_class == "B")
            return "rank_b";
        else if (_class == "A")
            return "rank_a";
        else if (_class == "S")
            return "rank_s";
        else
            return string.Empty;
    }
}
