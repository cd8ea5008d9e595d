/*
 * Fills and clears a popup that shows a gold amount and a grid of reward items. ShowBreakPopup
 * activates the popup, spawns one "BreakItem" prefab under mGrid for each non-empty entry of
 * _info, and records every spawned object in mItemList. ButtonActionClose destroys all of them and
 * hides the popup; it can be called directly or reached through Listener with the
 * "ButtonActionClose" tag.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;
using Parse;
using System.Xml.Schema;
using System.Xml.Serialization;
public class csBreakPopupController : csEventReceiver
{
    public UIGrid mGrid;
    public UILabel mGoldLable;

    /// <summary>
    /// Holds every item spawned since the last close. Repeated ShowBreakPopup calls without a close
    /// keep adding to it, and the close destroys the whole set.
    /// </summary>
    List<GameObject> mItemList = new List<GameObject>();
    void OnEnable()
    {

    }

    public override void Listener(string _tag = "",Dictionary<string,string> _info = null,Transform _transform = null)
    {
        if(_tag == "ButtonActionClose")
        {
            ButtonActionClose();
        }
    }

    public void ShowBreakPopup(string _gold,List<Dictionary<string,string>> _info)
    {
        this.gameObject.SetActive(true);

        mGoldLable.text = _gold;

        for(int i=0;i<_info.Count;i++)
        {
            // Empty dictionaries are skipped. A non-empty one must hold the keys ImageName, Class
            // and Count, or the indexer throws KeyNotFoundException.
            if(_info[i].Count != 0)
            {
                GameObject _obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("BreakItem",string.Empty);
                _obj.transform.parent = mGrid.gameObject.transform;
                _obj.transform.position = Vector3.zero;
                _obj.transform.localScale = new Vector3(1,1,1);
                csBreakItemInfo _itemInfo = _obj.GetComponent<csBreakItemInfo>();
                _itemInfo.mItemSprite.spriteName = _info[i]["ImageName"];
                _itemInfo.mClassSprite.spriteName = ConverterClass(_info[i]["Class"]);
                _itemInfo.mCountLabel.text = _info[i]["Count"];
                mItemList.Add(_obj);//list에 넣어서 삭제시킬것
            }
        }
        mGrid.enabled = true;
    }

    public void ButtonActionClose()
    {
        csBGMManager.PlayEffect("sound_0_06_inventory_off");

        for(int i=0;i<mItemList.Count;i++)
        {
            GameObject.Destroy(mItemList[i]);
        }
        mItemList.Clear();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Matches a single letter to a rank sprite name, case-sensitively: "B" gives "rank_b", while
    /// "b" or any other text gives an empty name.
    /// </summary>
    string ConverterClass(string _class)
    {
        if(_class == "C")
        {
            return "rank_c";
        }
        else if(_class == "B")
        {
            return "rank_b";
        }
        else if(_class == "A")
        {
            return "rank_a";
        }
        else if(_class == "S")
        {
            return "rank_s";
        }
        else
        {
            return string.Empty;
        }
    }
}
