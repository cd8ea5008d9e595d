/*
 * Lists the player's horses and switches the list between a level-up mode and a multi-select sell
 * mode. StartSetting rebuilds the view from the horse item list. Under 9 horses each horse gets
 * its own button under a grid; from 9 up a wrap container recycles slots, and most methods branch
 * on that same threshold. Each button calls Listener with its tag and index. In sell mode,
 * selections build up in mSell_Index, mGetStoneList, mSellPrice and mStoneCount, and a second
 * press of ButtonActionSell commits them, after which StartSetting runs again so the buttons match
 * the shortened list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class csHorseBaseController : csEventReceiver
{
	public csHorseUpgradePopup mUpgradePopup;
    public UIScrollView mScroolView;
    public UIGrid mListGrid;
    public csHeroHousePopupController mHeroHouseController;
    public GameObject mCancelButtonObj;
	public UILabel mPriceLabel;
	public csSellPopup mSellPopup;
	
	/// <summary>
	/// True between the first and second press of ButtonActionSell; the second press sells whatever
	/// is selected.
	/// </summary>
	private bool mSellState = false;
	private int mSellPrice = 0;
	private int mStoneCount = 0;
    /// <summary>
    /// Buttons built for the plain grid layout (under 9 horses); destroyed and emptied on every
    /// rebuild.
    /// </summary>
    private List<GameObject> mListObj = new List<GameObject>();
    private List<Dictionary<string,string>> mHorseList = new List<Dictionary<string,string>>();
    private string mCurrentHorse = string.Empty;

    public csHorseWrapContent mWrapContent;
    public List<GameObject> mWrapObj = new List<GameObject>();
    public List<csHorseButtonInfo> mWrapListObj = new List<csHorseButtonInfo>();
    public UILabel mCountLabel;

    /// <summary>
    /// Horse list indices chosen for sale, in selection order; kept parallel with mGetStoneList so
    /// one position addresses both.
    /// </summary>
    private List<int> mSell_Index = new List<int>();
	/// <summary>
	/// Stone reward rolled for each selected horse, at the same position as its index in
	/// mSell_Index, so deselecting can subtract the exact amount that was added.
	/// </summary>
	private List<int> mGetStoneList = new List<int>();

    /// <summary>
    /// True when the wrap container is in use (9 or more horses); decides how selection marks are
    /// shown and which slot a click maps to.
    /// </summary>
    private bool mWrapState = false;

    /// <summary>
    /// Horse count at the previous StartSetting; a drop below it resets the wrap scroll position.
    /// </summary>
    private int mAgoCount = 0;
	
	/// <summary>
	/// Check mark objects created by SetCheck in grid mode, kept in the order they were added.
	/// </summary>
	private List<GameObject> mCheckObj = new List<GameObject>();

    private void OnEnable()
    {
        StartSetting();
    }

    public void StartSetting()
    {
        // Pending sell selections are dropped because the indices they held may not match the
        // reloaded list.
        mSell_Index.Clear();
        for (int i = 0; i < mListObj.Count; i++)
        {
            GameObject.Destroy(mListObj[i]);
        }
        mListObj.Clear();

        if (mListObj.Count == 0)
        {
            mCurrentHorse = csPlayerSecure.GetInstance().GetString("CurrentHorse");
            // The stored value carries a "Current_" prefix; an empty result falls back to "0", so
            // the first horse is highlighted.
            mCurrentHorse = mCurrentHorse.Replace("Current_", string.Empty);
            
            if (mCurrentHorse == string.Empty)
            {
                mCurrentHorse = "0";
            }

            mHorseList = csGameInfoController.GetInstance().GetItemTypeList("Horse");


            // Shows the horse count against 50, e.g. 12 horses gives "(12/50)".
            mCountLabel.text = "(" + mHorseList.Count.ToString() + "/50)";

            // Below 9 horses each one gets a real button; from 9 up the wrap container recycles a
            // fixed set of slots.
            if (mHorseList.Count < 9)
            {
                mWrapState = false;
                int current = -1;
                if (mCurrentHorse != string.Empty)
                    current = int.Parse(mCurrentHorse);
                mWrapContent.gameObject.SetActive(false);
                for (int i = 0; i < mHorseList.Count; i++)
                {
                    GameObject horse = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("HorseButton", string.Empty);
                    horse.transform.parent = mListGrid.transform;
                    horse.transform.localScale = new Vector3(1, 1, 1);
                    horse.transform.localPosition = Vector3.zero;
                    csHorseButtonInfo scrit = horse.GetComponent<csHorseButtonInfo>();

                    // The button at the current horse's index gets the selected slot sprite, all
                    // others the plain one.
                    if (i == current)
                    {
                        scrit.GetComponent<UIButton>().normalSprite = "equip_slot_select";
                    }
                    else
                    {
                        scrit.GetComponent<UIButton>().normalSprite = "equip_slot";
                    }

                    scrit.mItemImage.spriteName = mHorseList[i]["ImageName"];
                    scrit.mNameLabel.text = mHorseList[i]["Name"];
                    scrit.mLevellabel.text = mHorseList[i]["Level"];
                    scrit.mClassSprite.spriteName = ConverterClass(mHorseList[i]["Class"]);

                    scrit.mIndex = i.ToString();
                    scrit.mListener = this;
                    scrit.mTag = "LevelUp";
                    scrit.mIndex = i.ToString();

                    mListObj.Add(horse);
                }

                // Dragging is only switched on once there are at least 7 buttons.
                if (mListObj.Count >= 7)
                {
                    mScroolView.enabled = true;
                }

                mListGrid.enabled = true;
            }
            else
            {
                mWrapState = true;

                // minIndex is minus the last row number with four horses per row: 20 horses gives
                // 20/4 = 5, minus 1 for the zero remainder = -4; 21 horses gives 5 with remainder
                // 1, so -5.
                int minIndex = mHorseList.Count / 4;
                float remainder = mHorseList.Count % 4;
                if (remainder == 0)
                {
                    minIndex--;
                }
                minIndex *= -1;
                mWrapContent.minIndex = minIndex;
                mWrapContent.SettingInfo(mHorseList, mHorseList.Count, this);
                // The scroll view is still disabled on the first setup, so the slot refresh only
                // runs on later rebuilds.
                if (mScroolView.enabled)
                {
                    RefreshWrapList();
                }

                mScroolView.enabled = true;

                // When the list shrank, for example after a sale, the panel is scrolled back to
                // the top and the wrap slots are restacked 118 units apart before ResetWrapList
                // refills them by slot position.
                if (mAgoCount > mHorseList.Count)
                {
                    mScroolView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 2f);
                    mScroolView.gameObject.transform.localPosition = new Vector3(0f, -16f, 0f);
                    for (int i = 0; i < mWrapObj.Count; i++)
                    {
                        mWrapObj[i].transform.localPosition = new Vector3(0f, i * -118, 0f);
                        mWrapObj[i].SetActive(true);
                    }

                    ResetWrapList();
                }
            }

            // Remembered so the next call can tell whether horses were removed.
            mAgoCount = mHorseList.Count;

        }

      
    }

    /// <summary>
    /// Redraws one grid button after its horse changed; with 9 or more horses it falls back to a
    /// full StartSetting.
    /// </summary>
    public void RefreshList(int _index)
    {
        if (mHorseList.Count < 9)
        {
            mHorseList = csGameInfoController.GetInstance().GetItemTypeList("Horse");

            // _index must be a valid position in both mListObj and the reloaded horse list.
            int cur = int.Parse(mCurrentHorse);

            GameObject obj = mListObj[_index];

            csHorseButtonInfo scrit = obj.GetComponent<csHorseButtonInfo>();

            if (_index == cur)
            {
                scrit.GetComponent<UIButton>().normalSprite = "equip_slot_select";
            }
            else
            {
                scrit.GetComponent<UIButton>().normalSprite = "equip_slot";
            }

            scrit.mItemImage.spriteName = mHorseList[_index]["ImageName"];
            scrit.mNameLabel.text = mHorseList[_index]["Name"];
            scrit.mLevellabel.text = mHorseList[_index]["Level"];
            scrit.mClassSprite.spriteName = ConverterClass(mHorseList[_index]["Class"]);

            scrit.mIndex = _index.ToString();
            scrit.mListener = this;
            scrit.mTag = "LevelUp";
            scrit.mIndex = _index.ToString();
        }
        else
        {
            StartSetting();
        }
    }

    /// <summary>
    /// Reloads the list and refreshes each wrap slot from the index it already holds: an empty
    /// index or one past the end of the list hides the slot, otherwise its images and labels are
    /// refilled and it is tagged for level-up. Only the slot holding index 0 gets the selected
    /// sprite.
    /// </summary>
    private void RefreshWrapList()
    {
        mHorseList = csGameInfoController.GetInstance().GetItemTypeList("Horse");
        mWrapContent.GetList(mHorseList);

        for (int k = 0; k < mWrapListObj.Count; k++)
        {
            csHorseButtonInfo scrit = mWrapListObj[k].GetComponent<csHorseButtonInfo>(); 
            if (scrit.mIndex == string.Empty)
            {
                mWrapListObj[k].gameObject.SetActive(false);
            }
            else
            {
                int current_index = int.Parse(scrit.mIndex);
                if (mHorseList.Count <= current_index)
                {
                    mWrapListObj[k].gameObject.SetActive(false);
                }
                else
                {
                    mWrapListObj[k].gameObject.SetActive(true);
                    if (current_index == 0)
                    {
                        scrit.GetComponent<UIButton>().normalSprite = "equip_slot_select";
                    }
                    else
                    {
                        scrit.GetComponent<UIButton>().normalSprite = "equip_slot";
                    }
                    scrit.mItemImage.spriteName = mHorseList[current_index]["ImageName"];
                    scrit.mNameLabel.text = mHorseList[current_index]["Name"];
                    scrit.mClassSprite.spriteName = ConverterClass(mHorseList[current_index]["Class"]);
                    scrit.mLevellabel.text = mHorseList[current_index]["Level"];
                    scrit.mListener = this;
                    scrit.mIndex = current_index.ToString();
                    scrit.mTag = "LevelUp";
                }
            }
        }
    }

    /// <summary>
    /// Same refill as RefreshWrapList, but slot k is given list entry k, so after a shrink the
    /// slots show the first entries from the top; slots whose stored index is empty stay hidden.
    /// </summary>
    private void ResetWrapList()
    {
        mHorseList = csGameInfoController.GetInstance().GetItemTypeList("Horse");
        mWrapContent.GetList(mHorseList);

        for (int k = 0; k < mWrapListObj.Count; k++)
        {
            csHorseButtonInfo scrit = mWrapListObj[k].GetComponent<csHorseButtonInfo>(); 
            if (scrit.mIndex == string.Empty)
            {
                mWrapListObj[k].gameObject.SetActive(false);
            }
            else
            {
                int current_index = k;
                if (mHorseList.Count <= current_index)
                {
                    mWrapListObj[k].gameObject.SetActive(false);
                }
                else
                {
                    mWrapListObj[k].gameObject.SetActive(true);
                    if (current_index == 0)
                    {
                        scrit.GetComponent<UIButton>().normalSprite = "equip_slot_select";
                    }
                    else
                    {
                        scrit.GetComponent<UIButton>().normalSprite = "equip_slot";
                    }
                    scrit.mItemImage.spriteName = mHorseList[current_index]["ImageName"];
                    scrit.mNameLabel.text = mHorseList[current_index]["Name"];
                    scrit.mClassSprite.spriteName = ConverterClass(mHorseList[current_index]["Class"]);
                    scrit.mLevellabel.text = mHorseList[current_index]["Level"];
                    scrit.mListener = this;
                    scrit.mIndex = current_index.ToString();
                    scrit.mTag = "LevelUp";
                }
            }
        }
    }


    /// <summary>
    /// Updates only the level label after an upgrade. In wrap mode the slot is the list index
    /// modulo 16: index 37 gives 37/16 = 2, 37 - 32 = 5, so slot 5; indices up to 15 map to
    /// themselves.
    /// </summary>
    public void RefreshLevelup(int _index)
    {
        mHorseList = csGameInfoController.GetInstance().GetItemTypeList("Horse");
        mWrapContent.GetList(mHorseList);

        if (mHorseList.Count < 9)
        {
            csHorseButtonInfo scrit = mListObj[_index].GetComponent<csHorseButtonInfo>();
            scrit.mLevellabel.text = mHorseList[_index]["Level"];
        }
        else
        {
            int current_index = _index;
            if (current_index > 15)
            {
                int count = current_index / 16;
                current_index = current_index - (count * 16);
            }
            csHorseButtonInfo scrit = mWrapListObj[current_index].GetComponent<csHorseButtonInfo>();
            scrit.mLevellabel.text = mHorseList[_index]["Level"];
        }
    }

    /// <summary>
    /// Maps a class letter C, B, A or S to its rank sprite name; any other value gives an empty
    /// sprite name.
    /// </summary>
    private string ConverterClass(string _class)
    {
        if (_class == "C")
        {
            return "rank_c";
        }
        else if (_class == "B")
        {
            return "rank_b";
        }
        else if (_class == "A")
        {
            return "rank_a";
        }
        else if (_class == "S")
        {
            return "rank_s";
        }
        else
            return string.Empty;
    }

    /// <summary>
    /// Leaves sell mode and cancels the upgrade popup's action without playing the cancel sound.
    /// </summary>
    public void BaseTapChange()
    {
        ButtonActionCancel(false);
		mUpgradePopup.ButtonActionCancel(false);
    }

    /// <summary>
    /// First press enters sell mode: every button is retagged so its click selects instead of
    /// opening the level-up popup, and the running totals start at zero. The second press commits
    /// the selection.
    /// </summary>
    public void ButtonActionSell()
    {
        csBGMManager.PlayEffect("sound_0_08_ui_ok");
        if (mSellState == false)
        {
            mSellState = true;
            if (mHorseList.Count < 9)
            {
                for (int i = 0; i < mListObj.Count; i++)
                {
                    csHorseButtonInfo scrit = mListObj[i].GetComponent<csHorseButtonInfo>();
                    scrit.mTag = "ButtonActionSell"; 
                }
            }
            else
            {
                mWrapContent.SellMode(false);
                for (int j = 0; j < mWrapListObj.Count; j++)
                {
                    mWrapListObj[j].mTag = "ButtonActionSell"; 
                }
            }

            mCancelButtonObj.SetActive(true);

            mPriceLabel.text = "0";

            mSellPrice = 0;
            mStoneCount = 0;
            mGetStoneList.Clear();
            mSell_Index.Clear();
        }
        else
        {
            mSellState = false;

            // The quest counter is stored as "Count_N"; a missing value counts as zero, and the
            // number of horses chosen is added, e.g. "Count_3" with 2 selected becomes "Count_5".
            // It is written both to the secure store and through SetPlayerSecureData.
            string QuestCount = csPlayerSecure.GetInstance().GetString("Quest_Count_11");
            if (QuestCount == string.Empty)
                QuestCount = "Count_0";

            QuestCount = QuestCount.Replace("Count_", string.Empty);

            int value = int.Parse(QuestCount);
            value += mSell_Index.Count;

            csPlayerSecure.GetInstance().SetString("Quest_Count_11", "Count_" + value.ToString());
            csGameInfoController.GetInstance().SetPlayerSecureData("Quest_Count_11", "Count_" + value.ToString());

            GameObject go = GameObject.Find("MainGameController");
            if (go != null)
            {
                csMainGameController main = go.GetComponent<csMainGameController>();
                main.mQuestController.RefreshQuestListState("11");
            }

            if (mSell_Index.Count != 0)
            {
                // Every selected entry is fetched by index before any SellItem call, so each
                // lookup uses the indices recorded against the unchanged list.
                List<Dictionary<string, string>> item = new List<Dictionary<string, string>>();

                for (int i = 0; i < mSell_Index.Count; i++)
                {
                    int item_index = mSell_Index[i]; ;
                    item.Add(csGameInfoController.GetInstance().GetRealItemInfo("Horse", item_index));
                }

                for (int i = 0; i < mWrapListObj.Count; i++)
                {
                    mWrapListObj[i].mCheckObj.SetActive(false);
                    mWrapListObj[i].mSellState = false;
                }

                for (int i = 0; i < mSell_Index.Count; i++)
                {
                    Dictionary<string, string> info = item[i];
                    csGameInfoController.GetInstance().SellItem("Horse", info);
                }

                // Gold and stones are credited as one lump from the totals built up in Listener,
                // then shown in the sell popup.
                csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold", mSellPrice.ToString(), false);
                csCashItemInfoManager.GetInstance().AddItemCount("PetItemCount", mStoneCount.ToString(), false);

                csBGMManager.PlayEffect("sound_0_5_gold");
                mSellPopup.ShowSellPopup(mSellPrice.ToString(), mStoneCount.ToString());

                mHeroHouseController.RefreshCharge();

                // The grid buttons are destroyed and the scroll reset to the top so StartSetting
                // can rebuild from the shortened list.
                for (int i = 0; i < mListObj.Count; i++)
                {
                    GameObject.Destroy(mListObj[i]);
                }

                mListObj.Clear();

                mScroolView.SetDragAmount(0f, 0f, false);
            }

            // Runs even when nothing was selected, so sell mode always ends and the view is
            // rebuilt.
            ButtonActionCancel(true);
            StartSetting();
        }
    }

    public void RefreshCharge()
    {
        mHeroHouseController.RefreshCharge();
    }

    /// <summary>
    /// Restores every button to the level-up tag, clears per-slot sell flags and removes all check
    /// marks; the selection list and totals are reset elsewhere, by StartSetting and by entering
    /// sell mode.
    /// </summary>
    public void ButtonActionCancel(bool _sound = true)
    {
		// The sound plays only when _sound is true; false (a tab change) stays silent.
		if(_sound == true)
		{
			csBGMManager.PlayEffect("sound_0_06_inventory_off");
		}
		
        mSellState = false;

        if (mHorseList.Count < 9)
        {
            for (int i = 0; i < mListObj.Count; i++)
            {
                csHorseButtonInfo scrit = mListObj[i].GetComponent<csHorseButtonInfo>();
                scrit.mTag = "LevelUp";
            }
        }
        else
        {
            mWrapContent.SellMode(true);
            for (int i = 0; i < mWrapListObj.Count; i++)
            {
                mWrapListObj[i].mTag = "LevelUp";
                mWrapListObj[i].mSellState = false;
            }
        }

        RemoveCheck();

        mCancelButtonObj.SetActive(false);
    }

    /// <summary>
    /// Retags only the grid buttons; wrap slots are left as they are.
    /// </summary>
    public void ButtonActionLevelUp()
    {
		csBGMManager.PlayEffect("sound_0_09_ui_click");
        for (int i = 0; i < mListObj.Count; i++)
        {
            csHorseButtonInfo scrit = mListObj[i].GetComponent<csHorseButtonInfo>();
            scrit.mTag = "LevelUp";
        }
    }

    public void LevelUpClose()
    {
    }

    /// <summary>
    /// Handles clicks forwarded by the horse buttons: "ButtonActionSell" toggles a horse in or out
    /// of the sale, "LevelUp" opens the upgrade popup for it.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        base.Listener(_tag, _info, null);
        if (_tag == "ButtonActionSell")
        {
            string indexStr = _info["INDEX"];
            
            mCurrentHorse = csPlayerSecure.GetInstance().GetString("CurrentHorse");
            mCurrentHorse = mCurrentHorse.Replace("Current_", string.Empty);

            // Index "0", the first horse in the list, is ignored and can never be added to a sale.
            if (indexStr != "0")
            { 
                int index = int.Parse(indexStr);

                mHorseList = csGameInfoController.GetInstance().GetItemTypeList("Horse");
                string name = mHorseList[index]["Key"];
                string rank = mHorseList[index]["Class"];

                // Sale price and stone range are looked up by the horse key and class joined with
                // "_".
                string price = csPlayerInfoManager.GetInstance().GetHorseInfo(name + "_" + rank, "Price");
                
                // Already selected: deselect it, subtracting its price and the exact stone roll
                // stored at the same position.
                if(mSell_Index.Contains(index))
                {
                    if (_transform != null)
                    {
                        // In grid mode the check mark list is in step with mSell_Index, so the
                        // same position removes the matching mark.
                        int tempIndex = mSell_Index.IndexOf(index);

                        if (mWrapState == false)
                        {
                            RemoveCheck(tempIndex);
                        }
                    }

                    int remove_index = mSell_Index.IndexOf(index);

                    mSell_Index.RemoveAt(remove_index);
                    mSellPrice -= int.Parse(price);

                    // The roll is read before its removal; mSell_Index and mGetStoneList must stay
                    // the same length.
                    mStoneCount -= mGetStoneList[remove_index];
                    mGetStoneList.RemoveAt(remove_index);

                    if (mWrapState == true)
                    {
                        // The wrap slot is the list index modulo 16, as in RefreshLevelup.
                        int current_index = index;
                        if (current_index > 15)
                        {
                            int count = current_index / 16;
                            current_index = current_index - (count * 16);
                        }
                        mWrapListObj[current_index].mSellState = false;
                        mWrapListObj[current_index].mCheckObj.SetActive(false);
                    }
                }
                else
                {
                    // The stone value has the form "min_max"; the upper bound is raised by one
                    // because Random.Range on ints excludes it, so "2_4" rolls 2, 3 or 4.
                    string stone = csPlayerInfoManager.GetInstance().GetHorseInfo(name + "_" + rank, "Upgradestone");
                    string[] stoneRange = stone.Split('_');

                    int rand = UnityEngine.Random.Range(int.Parse(stoneRange[0]), int.Parse(stoneRange[1]) + 1);

                    mGetStoneList.Add(rand);

                    GameObject go = null;
                    // A mark is only shown when the click came with a transform; wrap mode reuses
                    // the slot's own check object, grid mode creates a new one.
                    if (_transform != null)
                    {
                        if (mWrapState == true)
                        {
                            int current_index = index;
                            if (current_index > 15)
                            {
                                int count = current_index / 16;
                                current_index = current_index - (count * 16);
                            }
                            mWrapListObj[current_index].mCheckObj.SetActive(true);
                        }
                        else
                        {
                            go = SetCheck(_transform);
                        }
                    }

                    mSell_Index.Add(index);
                    mSellPrice += int.Parse(price);

                    mStoneCount += rand;

                    if (mWrapState == true)
                    {
                        int current_index = index;
                        if (current_index > 15)
                        {
                            int count = current_index / 16;
                            current_index = current_index - (count * 16);
                        }
                        mWrapListObj[current_index].mSellState = true;
                    }
                }

                // The label shows the running total of selected prices.
                mPriceLabel.text = mSellPrice.ToString();
            }
        }
        else if (_tag == "LevelUp")
        {
            string indexStr = _info["INDEX"];

            // Copies a fixed set of fields from the item info; each key must exist or the
            // dictionary lookup throws.
            Dictionary<string, string> info = csGameInfoController.GetInstance().GetItemInfo("Horse",int.Parse(indexStr));

            Dictionary<string, string> item = new Dictionary<string, string>();
            item.Add("ImageName", info["ImageName"]);
            item.Add("Name", info["Name"]);
            item.Add("Index", indexStr);
            item.Add("Class", info["Class"]);
            item.Add("Cri", info["Cri"]);
            item.Add("Mp", info["Mp"]);
            item.Add("Speed", info["Speed"]);
            item.Add("GoldPocket", info["GoldPocket"]);
            item.Add("Level", info["Level"]);
            item.Add("Key", info["Key"]);
            item.Add("StrengthenPrice", info["StrengthenPrice"]);

            mUpgradePopup.ShowLevelupPopup(item, true);
        }
    }

    /// <summary>
    /// Creates a check mark as a child of the clicked button at the button's world position, and
    /// records it so RemoveCheck can destroy it later.
    /// </summary>
    public GameObject SetCheck(Transform _transform)
    {
        GameObject check = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Check", string.Empty);
        check.transform.parent = _transform;
        check.transform.localScale = new Vector3(1, 1, 1);
        check.transform.position = _transform.position;
        Vector3 localPos = check.transform.localPosition;
        check.transform.localPosition = localPos;

        mCheckObj.Add(check);
        return check;
    }

    /// <summary>
    /// True when the horse at this list index is currently selected for sale.
    /// </summary>
    public bool CheckObj(int _index)
    {
        if (mSell_Index.Contains(_index))
        {
            return true;
        }
        return false;
    }
	
	/// <summary>
	/// Destroys the check mark at a position in mCheckObj; the position must exist.
	/// </summary>
	public void RemoveCheck(int _index)
	{
		GameObject obj = mCheckObj[_index];
		mCheckObj.RemoveAt(_index);
		GameObject.Destroy(obj);
	}

    /// <summary>
    /// Grid mode destroys the created marks, while wrap mode only hides each slot's built-in mark;
    /// either way the tracking list is emptied.
    /// </summary>
    public void RemoveCheck()
    {
        if (mHorseList.Count < 9)
        {
            for (int i = 0; i < mCheckObj.Count; i++)
            {
                if (mCheckObj[i] != null)
                {
                    GameObject.Destroy(mCheckObj[i]);
                }
            }
        }
        else
        {
            for(int i = 0; i < mWrapListObj.Count; i++)
            {
                mWrapListObj[i].mCheckObj.SetActive(false);
            }
        }
        mCheckObj.Clear();
    }
}
