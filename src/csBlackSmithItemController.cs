/*
 * Builds the blacksmith equipment list for one tab, named by mTapType, and forwards a clicked
 * item's stats to csBlackSmithController. Lists of fewer than 9 items get one ItemButton per entry
 * under the grid. Longer lists are handed to csWeaponWrapContent with a computed minIndex. A click
 * that comes back through Listener with ButtonActionSelect reloads the tab's list and builds the
 * dictionary passed to mController.SetItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class csBlackSmithItemController : csEventReceiver
{
    public UIScrollView mScroolView = null;
    public UIGrid mListGrid = null;
    public csWeaponWrapContent mWrapContent = null;
    public csBlackSmithController mController = null;
    public string mCurrentSelectType = "Select";

    public string mTapType = string.Empty;

    /// <summary>
    /// Buttons built on the short-list path, in list order. Because the long-list path adds nothing
    /// here, that path rebuilds the wrap content on every enable, while the short list is built
    /// once.
    /// </summary>
    private List<GameObject> mListObj = new List<GameObject>();
    
    /// <summary>
    /// Item dictionaries for the tab, where a button's index is its position in this list.
    /// </summary>
    private List<Dictionary<string, string>> mItemList = new List<Dictionary<string, string>>();

    /// <summary>
    /// Saved key of the equipped item of a type, with its "Current_" prefix removed.
    /// </summary>
    private string mCurrentItemKey = string.Empty;

    private void OnEnable()
    {
        StartSetting();
    }

    public void SetCheck(Transform _transform)
    {
        mController.SetCheck(_transform);
    }

    /// <summary>
    /// Called from OnEnable, so it runs on each activation.
    /// </summary>
    private void StartSetting()
    {
        if (mListObj.Count == 0)
        {
            mItemList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);

            // Fewer than 9 items are placed directly as grid children; 9 or more go through the
            // wrap content.
            if (mItemList.Count < 9)
            {
                for (int i = 0; i < mItemList.Count; i++)
                {
                    // The saved key is read per item type, so the type "Weapon" reads
                    // "CurrentWeapon", and "Current_2" becomes "2".
                    string l_type = mItemList[i]["Type"];

                    //  착용중인 아이템 정보(인포 패시브에 설정된 키값)
                    mCurrentItemKey = csPlayerSecure.GetInstance().GetString("Current" + l_type);
                    mCurrentItemKey = mCurrentItemKey.Replace("Current_", string.Empty);

                    GameObject l_buttonObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("ItemButton");
                    l_buttonObj.transform.parent = mListGrid.transform;
                    l_buttonObj.transform.localScale = new Vector3(1f, 1f, 1f);

                    // int.Parse throws FormatException if the saved value is empty or not a
                    // number. A match with the loop index i gives that button the selected slot
                    // sprite.
                    int l_currentKey = int.Parse(mCurrentItemKey);
                    if (l_currentKey == i)
                    {
                        l_buttonObj.GetComponent<UIButton>().normalSprite = "equip_slot_select";
                    }
                    else
                    {
                        l_buttonObj.GetComponent<UIButton>().normalSprite = "equip_slot";
                    }

                    csWeaponItemInfo l_equipInfo = l_buttonObj.GetComponent<csWeaponItemInfo>();

                    // The rotation check uses the tab type, while the scale check uses the item's
                    // own Type.
                    if (mTapType == "Weapon")
                    {
                        l_equipInfo.mItemImage.gameObject.transform.rotation = Quaternion.Euler(0, 0, -150);
                    }
                    else if (mItemList[i]["Type"] == "Armor")
                    {
                        l_equipInfo.mItemImage.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }

                    l_equipInfo.mItemImage.spriteName = mItemList[i]["ImageName"];
                    l_equipInfo.mNameLabel.text = mItemList[i]["Name"];
                    l_equipInfo.mClassSprite.spriteName = ConverterClass(mItemList[i]["Class"]);
                    l_equipInfo.mListener = this;
                    l_equipInfo.mTag = "ButtonActionSelect";
                    l_equipInfo.mIndex = i.ToString();
                    l_equipInfo.mType = mItemList[i]["Type"];
                    string l_upgradeCount = mItemList[i]["StrengthenCount"];

                    // A count of "0" hides the strengthen label; a count of "3" shows "+3".
                    if(l_upgradeCount != "0")
                    {
                        l_equipInfo.mStrongCount.gameObject.SetActive(true);
                        l_equipInfo.mStrongCount.text = "+" + l_upgradeCount;
                    }
                    else
                    {
                        l_equipInfo.mStrongCount.gameObject.SetActive(false);
                    }

                    mListObj.Add(l_buttonObj);
                }

                mListGrid.enabled = true;
            }
            else
            {
                // Sets minIndex to the negative of (rows of 4 minus one). For 12 items, 12/4 = 3
                // with remainder 0, giving 2 and then -2. For 13 items, the remainder is 1, so the
                // result is -3.
                int l_min = mItemList.Count / 4;
                float l_fCount = mItemList.Count % 4;

                if(l_fCount == 0)
                    l_min = l_min - 1;

                l_min = l_min * -1;

                mWrapContent.minIndex = l_min;
                mWrapContent.SettingInfo(mItemList, mItemList.Count, mTapType, this);
                mScroolView.enabled = true;
            }

            // With 10 or more items the scroll view is enabled here too; 9 items have already
            // enabled it in the branch above.
            if(mItemList.Count >= 10)
            {
                mScroolView.enabled = true;
            }
        }
    }

    /// <summary>
    /// Maps class letters C, B, A and S to rank sprite names. Any other value gives an empty name.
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

    /// <summary>
    /// On a selection, reloads the tab's list and sends the clicked item's stats and type to the
    /// controller. _info must hold "Type" and "INDEX", and INDEX must be inside that list.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        // The base listener is passed the tag and info but not the transform.
        base.Listener(_tag, _info);
        
        if (_tag == "ButtonActionSelect")
        {
            if (_transform != null)
            {
                mController.SetCheck(_transform);
            }

            // The button index belongs to the tab's list; the clicked item's own type goes to the controller.
            string l_type = _info["Type"];

            // Reloads the list so the values sent reflect the current data rather than what
            // StartSetting loaded.
            mItemList = csGameInfoController.GetInstance().GetItemTypeList(mTapType);

            //  착용중인 아이템 정보(인포 패시브에 설정된 키값)
            mCurrentItemKey = csPlayerSecure.GetInstance().GetString("Current" + l_type);
            mCurrentItemKey = mCurrentItemKey.Replace("Current_", string.Empty);

            string l_index = _info["INDEX"];
            int l_arrayIndex = int.Parse(l_index);

            // Every key read below must exist in the item's dictionary, or a KeyNotFoundException
            // is thrown. SelectKey carries the list index as text.
            Dictionary<string, string> l_dic = new Dictionary<string, string>();

            l_dic.Add("ItemName", mItemList[l_arrayIndex]["Name"]);
            l_dic.Add("ItemSprite", mItemList[l_arrayIndex]["ImageName"]);
            l_dic.Add("ClassSprite", mItemList[l_arrayIndex]["Class"]);
            l_dic.Add("SelectAtt", mItemList[l_arrayIndex]["Att"]);
            l_dic.Add("SelectDef", mItemList[l_arrayIndex]["Def"]);
            l_dic.Add("SelectCri", mItemList[l_arrayIndex]["Cri"]);
            l_dic.Add("SelectHp", mItemList[l_arrayIndex]["Hp"]);
            l_dic.Add("SelectMp", mItemList[l_arrayIndex]["Mp"]);
            l_dic.Add("StrongCount", mItemList[l_arrayIndex]["StrongCount"]);
            l_dic.Add("StrongType", mItemList[l_arrayIndex]["StrongType"]);
            l_dic.Add("StrongValue", mItemList[l_arrayIndex]["StrongValue"]);
            l_dic.Add("StrengthenCount", mItemList[l_arrayIndex]["StrengthenCount"]);
            l_dic.Add("SelectKey", l_arrayIndex.ToString());
            l_dic.Add("Type", l_type);
			
            mController.SetItem(l_dic);
        }
    }
}
