/*
 * Lists one tab's blacksmith sub-items as SubItemButton objects under a grid, destroying and
 * rebuilding the whole list each time it is enabled. Button clicks go to mPopup. This class's own
 * Listener, when called with ButtonActionSelect, moves the check marker and sends the item's stats
 * to csBlackSmithController.SetSubItem. RefreshCount updates one existing button from freshly
 * loaded data.
 */
using UnityEngine;
using System.Collections.Generic;

public class csBlackSmithSubItemController : csEventReceiver
{
    public csEventReceiver mPopup = null;
    public UIPanel mScroolViewPanel = null;
    public UIGrid mListGrid = null;
    public GameObject mDecLabel = null;
    public GameObject mCheckObj = null;
    public csBlackSmithController mController = null;

    public string mCurrentSelectType = "Select";

    public string mTapType = string.Empty;
    
    /// <summary>
    /// Buttons in list order. csBlackSmithSubItemPopup reads mListObj[index] after an upgrade, so
    /// index i must stay aligned with mItemList.
    /// </summary>
    public List<GameObject> mListObj = new List<GameObject>();
    
    private List<Dictionary<string, string>> mItemList = new List<Dictionary<string, string>>();

    private void OnEnable()
    {
        StartSetting(true);
    }

    public void StartSetting(bool _position = true)
    {
        // Unity's Destroy takes effect at the end of the frame, so old buttons may still sit under
        // the grid during this call. The Clear below makes the following count check true.
        for (int i = 0; i < mListObj.Count; i++ )
        {
             Destroy(mListObj[i]);
        }
        mListObj.Clear();
        

        if (mListObj.Count == 0)
        {
            mItemList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);

            // An empty list shows mDecLabel instead of buttons.
            if (mItemList.Count != 0)
            {
                mDecLabel.gameObject.SetActive(false);
                for (int i = 0; i < mItemList.Count; i++)
                {
                    GameObject l_buttonObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("SubItemButton");

                    l_buttonObj.transform.parent = mListGrid.transform;
                    l_buttonObj.transform.localScale = new Vector3(1f, 1f, 1f);

                    csSubItemInfo l_equipInfo = l_buttonObj.GetComponent<csSubItemInfo>();

                    l_equipInfo.mItemImage.spriteName = mItemList[i]["ImageName"];
                    l_equipInfo.mNameLabel.text = mItemList[i]["Name"];
                    l_equipInfo.mClassSprite.spriteName = ConverterClass(mItemList[i]["Class"]);
                    l_equipInfo.mCountLabel.text = mItemList[i]["Count"];
                    // Clicks go to the popup rather than to this controller. mIndex is the item's
                    // position in mItemList.
                    l_equipInfo.mListener = mPopup;
                    l_equipInfo.mTag = "ButtonActionSelect";
                    l_equipInfo.mIndex = i;

                    mListObj.Add(l_buttonObj);
                }
			}
            else
            {
                mDecLabel.gameObject.SetActive(true);
            }

            // True resets the scroll panel to a fixed start, with local y 1 and clip offset y -1.
            // The popup passes false after an upgrade that leaves copies, so the list stays where
            // it was.
            if (_position == true)
            {
                mScroolViewPanel.gameObject.transform.localPosition = new Vector3(0f, 1f, 0f);
                mScroolViewPanel.clipOffset = new Vector2(0f, -1f);
            }
            mListGrid.enabled = true;
        }
    }

    /// <summary>
    /// Refreshes only one slot, and only when that button exists. The reloaded list must still have
    /// an entry at _index.
    /// </summary>
    public void RefreshCount(int _index )
    {
        if (mListObj.Count > _index)
        {
            mItemList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);
            csSubItemInfo l_equipInfo = mListObj[_index].GetComponent<csSubItemInfo>();
            l_equipInfo.mItemImage.spriteName = mItemList[_index]["ImageName"];
            l_equipInfo.mNameLabel.text = mItemList[_index]["Name"];
            l_equipInfo.mClassSprite.spriteName = ConverterClass(mItemList[_index]["Class"]);
            l_equipInfo.mCountLabel.text = mItemList[_index]["Count"];
            l_equipInfo.mListener = mPopup;
            l_equipInfo.mTag = "ButtonActionSelect";
            l_equipInfo.mIndex = _index;
        }
    }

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

    /// <summary>
    /// Moves the check marker onto the given button's world position.
    /// </summary>
    private void SetCheck(Transform _transform)
    {
        mCheckObj.SetActive(true);

        mCheckObj.transform.position = _transform.position;
        Vector3 l_pos = mCheckObj.transform.position;
        mCheckObj.transform.position = l_pos;
    }

    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        base.Listener(_tag, _info);

        if(_tag == "ButtonActionSelect")
        {
            if (_transform != null)
            {
                SetCheck(_transform);
            }

            // INDEX is looked up in mItemList as last loaded by StartSetting, RefreshCount or
            // RefreshSubItem.
            int l_index = int.Parse(_info["INDEX"]);

            Dictionary<string, string> l_dic = new Dictionary<string, string>();

            l_dic.Add("ItemName", mItemList[l_index]["Name"]);
            l_dic.Add("ItemSprite", mItemList[l_index]["ImageName"]);
            l_dic.Add("ClassSprite", mItemList[l_index]["Class"]);
            l_dic.Add("StrongType", mItemList[l_index]["StrongType"]);
            l_dic.Add("StrongValue", mItemList[l_index]["StrongValue"]);
            l_dic.Add("SelectKey", l_index.ToString());

            mController.SetSubItem(l_dic);
        }
    }

    /// <summary>
    /// Reloads mItemList without touching any button, so a later Listener call reads current
    /// values.
    /// </summary>
    public void RefreshSubItem()
    {
        mItemList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);
        for (int i = 0; i < mItemList.Count; i++)
        {
            string l_count = mItemList[i]["Count"];
        }
    }
}
