/*
 * Popup for upgrading a sub-item to the next class. A ButtonActionSelect call to Listener stores
 * the item index and button, shows the current and next class side by side, and works out the
 * copies and gold the upgrade needs. ButtonActionUpgrade then spends both, adds one item of the
 * next class, and either refreshes the popup for the same item or closes it. mIndex, mUpgradeCount
 * and mNextKey are set in Listener, so an upgrade must follow a select.
 */
using UnityEngine;
using System.Collections.Generic;

public class csBlackSmithSubItemPopup : csEventReceiver
{
    public csBlackSmithController mController = null;
    public csBlackSmithSubItemController mSubController = null;
    public GameObject mCheckObj = null;
    public UIButton mUpgradeButton = null;
    public GameObject mSuccessLabel = null;
    public UISprite mSetClassSprite = null;
    public UISprite mSetItemSprite = null;
    public UILabel mSetItemCountLabel = null;
    public UILabel mSetItemNameLabel = null;
    public UISprite mNextClassSprite = null;
    public UISprite mNextItemSprite = null;
    public UILabel mNextItemCount = null;
    public UILabel mSetDecLabel;
    public UILabel mNextDecLabel = null;
    public UILabel mPriceLabel = null;

    /// <summary>
    /// Position of the selected item in the "Sub" list.
    /// </summary>
    private int mIndex = 0;
    /// <summary>
    /// Copies needed to upgrade: 10 for C, 20 for B and 40 for A.
    /// </summary>
    private int mUpgradeCount = 0;

    private string mClass = string.Empty;
    private string mNextClass = string.Empty;
    /// <summary>
    /// Key of the next-class item, built from the selected item's key.
    /// </summary>
    private string mNextKey = string.Empty;

    /// <summary>
    /// Button of the selected item, used to place the check marker.
    /// </summary>
    private Transform mSelectTransform = null;

    

    public void ShowSubItemPopup(Dictionary<string, string> _info, Transform _transform)
    {
        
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

    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        if(_tag == "ButtonActionSelect")
        {
            gameObject.SetActive(true);
            mSelectTransform = _transform;
            mIndex = int.Parse(_info["INDEX"]);

            Dictionary<string, string> l_setDic = csGameInfoController.GetInstance().GetItemInfo("Sub", mIndex);
            mClass = l_setDic["Class"];

            mSetClassSprite.spriteName = ConverterClass(mClass);
            mSetItemSprite.spriteName = l_setDic["ImageName"];
            mSetItemNameLabel.text = l_setDic["Name"];
            mNextItemSprite.spriteName = l_setDic["ImageName"];

            // The table entry, looked up by the saved Key, supplies StrongType, StrongValue and
            // StrengthenPrice.
            Dictionary<string, string> l_dic = csGameInfoController.GetInstance().GetItemXmlInfo("Sub", l_setDic["Key"]);

            // StrongValue must contain at least one '_', so "5_10" shows as "5-10".
            string[] l_values = l_dic["StrongValue"].Split('_');
            
            mSetDecLabel.text = l_dic["StrongType"] + "\n" + l_values[0] + "-" + l_values[1];

            string l_count = l_setDic["Count"];
            mSetItemCountLabel.text = l_count;

            if (mClass != "S")
            {
                mUpgradeButton.enabled = true;

                // A class other than C, B or A leaves mNextClass and mUpgradeCount as the previous
                // selection set them.
                if(mClass  == "C")
                {
                    mNextClass = "B";
                    mUpgradeCount = 10;
                }
                else if(mClass == "B")
                {
                    mNextClass = "A";
                    mUpgradeCount = 20;
                }
                else if(mClass == "A")
                {
                    mNextClass = "S";
                    mUpgradeCount = 40;
                }

                // Keeps the first two '_' parts and swaps the class, so "a_b_C" becomes "a_b_B".
                // The key must have at least two parts.
                string[] l_keys = l_setDic["Key"].Split('_');
                mNextKey = l_keys[0] + "_" + l_keys[1] + "_" + mNextClass;

                int l_next = csGameInfoController.GetInstance().GetListIndex("Sub", mNextKey);
                int l_itemCount = int.Parse(csGameInfoController.GetInstance().GetItemCount("Sub"));

                // When the returned index equals the item count, the next-class item is treated as
                // absent and its count shows as "0".
                if ( l_next != l_itemCount)
                {
                    Dictionary<string, string> l_nextDic = csGameInfoController.GetInstance().GetItemInfo("Sub", l_next);
                    mNextItemCount.text = l_nextDic["Count"];
                }
                else
                {
                    mNextItemCount.text = "0";
                }

                //  강화 횟수 설정
                mSetItemCountLabel.text += "/" + mUpgradeCount.ToString();

                //  강화재료가 부족한지 확인
                int l_currentCount = int.Parse(l_count);
                // Too few copies disables the button and colors the count red with an NGUI color
                // tag, so "7/10" becomes "[ff0000]7/10".
                if (l_currentCount < mUpgradeCount)
                {
                    mPriceLabel.text = LO.GetInstance().mStringList[71];
                    mUpgradeButton.enabled = false;
                    mSetItemCountLabel.text = "[ff0000]" + mSetItemCountLabel.text;
                }
                else
                {
                    //  골드가 부족한지 확인
                    int l_price = int.Parse(l_dic["StrengthenPrice"]);
                    int l_currentGold = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
                    if (l_currentGold >= l_price)
                    {
                        //  강화 버튼 활성화
                        mPriceLabel.text = l_dic["StrengthenPrice"];
						mUpgradeButton.enabled = true;
                    }
                    else
                    {
                        mPriceLabel.text = LO.GetInstance().mStringList[72];
                        mUpgradeButton.enabled = false;
                    }
                }
                
                mNextClassSprite.spriteName = ConverterClass(mNextClass);
                
                // l_dic is reused for the next-class entry to fill the right-hand description.
                l_dic = csGameInfoController.GetInstance().GetItemXmlInfo("Sub", mNextKey);

                string[] l_nextValues = l_dic["StrongValue"].Split('_');
                mNextDecLabel.text = l_dic["StrongType"] + "\n" + l_nextValues[0] + "-" + l_nextValues[1];
            }
            else
            {
                // S is the top class, so both sides show the same item and the price reads "Max".
                mNextItemCount.text = l_setDic["Count"];
                mUpgradeButton.enabled = false;

                mPriceLabel.text = "Max";
                mNextDecLabel.text = mSetDecLabel.text;
                mNextClassSprite.spriteName = mSetClassSprite.spriteName;
            }

            mSelectTransform = _transform;
        }
        else if(_tag == "MessageOff")
        {
            mSuccessLabel.SetActive(false);
        }
    }

    public void ButtonActionUpgrade()
    {
        //  성공 표시
        if (mSuccessLabel.activeSelf == false)
        {
            mSuccessLabel.SetActive(true);
        }
       
        //  강화한다
        int l_check = csGameInfoController.GetInstance().SubItemCount("Sub", mIndex, mUpgradeCount.ToString());

        // Subtracts the text of mPriceLabel as gold; it holds a number only in the branch of
        // Listener that enabled the button.
        csCashItemInfoManager.GetInstance().SubItemCount("CurrentGold", mPriceLabel.text);

        

        string l_language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
        if (l_language == "en")
            l_language = "us";
        Dictionary<string, string> l_dic = csGameInfoController.GetInstance().GetItemXmlInfo("Sub", mNextKey);
        string l_key = mNextKey;

        // Builds the next-class item with its name and description in the player's language; Count
        // is overwritten below.
        Dictionary<string, string> l_setDic = new Dictionary<string, string>();
        l_setDic.Add("ImageName", l_dic["ImageName"]);
        l_setDic.Add("Name", l_dic["Name_" + l_language]);
        l_setDic.Add("Class", l_dic["Class"]);
        l_setDic.Add("Count", "1");
        l_setDic.Add("StrongType", l_dic["StrongType"]);
        l_setDic.Add("StrongValue", l_dic["StrongValue"]);
        l_setDic.Add("Dec", l_dic["Dec_" + l_language]);
        l_setDic.Add("Key", l_key);

        int l_next = csGameInfoController.GetInstance().GetListIndex("Sub", l_key);
        int l_itemCount = int.Parse(csGameInfoController.GetInstance().GetItemCount("Sub"));

        string l_count = "0";
        // Starts from the held count of the next-class item, or 0 when none is held, and adds one,
        // so 2 becomes 3. SetItemInfo receives l_next, which equals the item count when none is
        // held yet.
        if (l_next != l_itemCount)
        {
            l_count = csGameInfoController.GetInstance().GetItemInfo("Sub", l_next, "Count");
        }

        int l_intCount = int.Parse(l_count);

        l_intCount = l_intCount + 1;

        l_setDic["Count"] = l_intCount.ToString();

        csGameInfoController.GetInstance().SetItemInfo("Sub", l_next, l_setDic);

        if (l_check > 0)
        {
            //  다시 재설정을 하고
            Dictionary<string, string> l_dicInfo = new Dictionary<string, string>();
            l_dicInfo.Add("INDEX", mIndex.ToString());
            // Runs Listener before StartSetting, so the transform it stores belongs to the old
            // button. The next lines replace it with the rebuilt button at mIndex, which must
            // still exist.
            Listener("ButtonActionSelect", l_dicInfo, mSelectTransform);

            //  subitem 갱신을 시키고
            mSubController.StartSetting(false);
            mSelectTransform = mSubController.mListObj[mIndex].transform;
        }
        else
        {
            //  갱신시키고 다시 출력을 해준다
            mSubController.StartSetting(true);
            gameObject.SetActive(false);
        }

        // RefreshCharge runs only when a MainGameController object is found in the scene.
        GameObject l_mainController = GameObject.Find("MainGameController");
        if(l_mainController != null)
        {
            l_mainController.GetComponent<csMainGameController>().RefreshCharge();
        }
    }

    /// <summary>
    /// Hides the popup, moves the check marker onto the selected button, and sends the saved item's
    /// stats to the controller. mSelectTransform must already be set by Listener.
    /// </summary>
    public void SetSubItem()
    {
        gameObject.SetActive(false);
        SetCheck(mSelectTransform);

        Dictionary<string, string> l_info = csGameInfoController.GetInstance().GetItemInfo("Sub", mIndex);

        Dictionary<string, string> l_dic = new Dictionary<string, string>();

        l_dic.Add("ItemName", l_info["Name"]);
        l_dic.Add("ItemSprite", l_info["ImageName"]);
        l_dic.Add("ClassSprite", l_info["Class"]);
        l_dic.Add("StrongType", l_info["StrongType"]);
        l_dic.Add("StrongValue", l_info["StrongValue"]);
        l_dic.Add("SelectKey", mIndex.ToString());

        mController.SetSubItem(l_dic);
    }

    public void ButtonactionClose()
    {
        gameObject.SetActive(false);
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
}
