/*
 * Runs the end-of-stage results screen. It records the run's gold and item counts toward quest and
 * achievement counters. When a "ShowClearPanel" event later reaches Listener, it shows the dropped
 * items, pays out gold or gems, stores the items in the inventory and animates the experience bar
 * through any level-ups. ShowStaageClear must come first, since it stashes the gold, item count,
 * experience and item list that ShowClearList later uses. From there, control runs through timed
 * Invoke calls and animation callbacks: ExpShare and the recursive LevelUp work out the new level
 * and stats, LevelUpEffect and Listener play one effect per level gained, and LastExpUp saves the
 * level and schedules the return to the main scene. The same Listener also handles the paid
 * gold-doubling dialog, which pauses and then reschedules that return.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml;

/// <summary>
/// Receives tags from animation receivers and message dialogs through the Listener override.
/// </summary>
public class csStageClearController : csEventReceiver
{
    /// <summary>
    /// Dialog used for the gold-doubling prompt; its replies come back to Listener under the
    /// "DoubleGold" or "NoGem" tag.
    /// </summary>
    public csCashShopSecondLayerController mMessageController;

    /// <summary>
    /// Hidden in boss mode, where the payout is gems.
    /// </summary>
    public GameObject mDoubleButton;
    public GameObject mClearPanel;
    public GameObject mShowList;

  

    /// <summary>
    /// Item slots, indexed in step with mItemSlotLabelList; ShowClearList indexes both up to the
    /// item count it is given, so each must hold at least that many entries.
    /// </summary>
    public List<UISprite> mItemSlotList = new List<UISprite>();
    public List<GameObject> mItemSlotLabelList = new List<GameObject>();
    public UILabel mAddGoldLabel;
    public UIProgressBar mExpProgress;
    public UILabel mLvLabel;
    public Transform mLvUpEffectStartObj;
    public UIGrid mItemListGrid;

    public UILabel mGoldTypeLabel;
    public UISprite mGoldTypeSprite;



    private int mAddGold = 0;
    /// <summary>
    /// Stage table from the Stage_Info XML, keyed first by each stage node's first child text, then
    /// by child element name.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> mStageInfoContainer = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// Running number of level-up effects spawned; each effect carries it back so Listener can tell
    /// whether more levels remain. Nothing here resets it.
    /// </summary>
    private int mLvEffectCount;




    /// <summary>
    /// Holds a "Count" entry only after LevelUp has gained at least one level; empty means no level
    /// was gained.
    /// </summary>
    Dictionary<string, string> mLeveUpInfo = new Dictionary<string, string>();
    /// <summary>
    /// Experience gained this stage, after the buff and avatar doublings.
    /// </summary>
    BigInteger mAddExp = 0;
    BigInteger mEffectExp = 0;
    /// <summary>
    /// Bar fill that LastExpUp animates up to.
    /// </summary>
    float mExpvalue = 0f;
    /// <summary>
    /// Fractional gold bonus for normal stages: 0.2 adds a fifth of the base gold.
    /// </summary>
    public float mPlusGold = 0f;
    /// <summary>
    /// Level, as a string, before this stage's experience is applied; set in ShowClearList and
    /// compared in LastExpUp to count the levels gained.
    /// </summary>
    string mAgoLevel = "0";

    List<int> mDieIndex = new List<int>();
    /// <summary>
    /// Set once the final bar animation ends; GoMain does nothing until then.
    /// </summary>
    bool mGoMainState = false;


    /// <summary>
    /// Dropped items keyed "Get_Item_0", "Get_Item_1" and so on, each a map of item fields.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> mGetItemList = new Dictionary<string, Dictionary<string, string>>();
    
    /// <summary>
    /// These three values are stashed by ShowStaageClear and handed to ShowClearList when
    /// "ShowClearPanel" arrives.
    /// </summary>
    int mShowGold = 0;
    int mShowItemCount = 0;
    BigInteger mShowExp = 0;
    bool mBossMode = false;
    bool mTutorial = false;

    /// <summary>
    /// Amount the doubling button works on; it stays -1 until ShowClearList sets it, which keeps
    /// ButtonActionGoldDouble from acting early.
    /// </summary>
    int mDoubleGold = -1;
    /// <summary>
    /// True while doubling is still on offer; cleared after one successful double.
    /// </summary>
    bool mGoldDouble = false;

	/// <summary>
	/// Loads the stage table once when the component starts, so GetStageInfo can be used
	/// afterwards.
	/// </summary>
	void Start ()
    {
        InitStageInfo();
	}


    /// <summary>
    /// Approximates current/max as a float for the progress bar by comparing leading decimal
    /// digits, so huge BigInteger values never need converting. When max has more than three more
    /// digits than current, the ratio is treated as 0. When max has under five digits, the full
    /// numbers are divided exactly. Otherwise, two leading digits of current are divided by the
    /// leading gap+2 digits of max; both truncations drop the same power of ten, so it cancels.
    /// </summary>
    public float GetFloatFromBigintegerBase(BigInteger _maxValue, BigInteger _currentValue)
    {
        float result = 0f;

        string maxstr = _maxValue.ToString();
        string currentstr = _currentValue.ToString();

        int maxCount = maxstr.Length;
        int currentCount = currentstr.Length;
        int currentGap = maxCount - currentCount;
        if (currentGap > 3)
        {
            result = 0;
            return 0;
        }

        if (maxCount < 5)
        {
            result = float.Parse(currentstr) / float.Parse(maxstr);
        }
        else
        {
            // For max 123456 and current 45678, this gives 45 / 123 ≈ 0.366, against a true ratio
            // near 0.370. The gap test above ensures current has at least two digits here.
            result = float.Parse(currentstr.Substring(0, 2)) / float.Parse(maxstr.Substring(0, maxCount - (currentCount - 2)));
        }

        return result;

    }

   


    /// <summary>
    /// Records the results of a finished stage and opens the clear panel; the list itself is filled
    /// later by ShowClearList. _temp must not be null, since its Count feeds the item quest
    /// counter. Counter updates are collected into dblist and valuelist and pushed with a single
    /// SetPlayerSecureData call at the end.
    /// </summary>
    public void ShowStaageClear(int _gold, int _itemcount, bool _boss, BigInteger _exp, Dictionary<string, Dictionary<string, string>> _temp = null)
    {

        mBossMode = _boss;

        mShowGold = _gold;
        mShowItemCount = _itemcount;
        mShowExp = _exp;
        csPlayerSecure.GetInstance().SetString("PlayGameState", "Y");

        mGetItemList = _temp;
        mClearPanel.SetActive(true);


        List<string> dblist = new List<string>();
        List<string> valuelist = new List<string>();
        string state3 = csPlayerSecure.GetInstance().GetString("Achievement_3_State");
        // The lifetime stage gold total is only tracked until the achievement unlocks at 100000,
        // and only for normal runs: a boss run's _gold holds its gems.
        if (state3 != "Y" && !_boss)
        {
            // Counters are stored as "Count_" plus a number, and an unset value is read as zero.
            // Example: a stored "Count_99950" plus 80 gold gives "Count_100030", which crosses the
            // 100000 mark.
            string cleargold = csPlayerSecure.GetInstance().GetString("StageClearGetGold");
            if (cleargold == string.Empty)
            {
                cleargold = "Count_0";
            }
            cleargold = cleargold.Replace("Count_", string.Empty);
            int count = int.Parse(cleargold);
            count += _gold;
            csPlayerSecure.GetInstance().SetString("StageClearGetGold", "Count_" + count.ToString());
            dblist.Add("StageClearGetGold");
            valuelist.Add("Count_" + count.ToString());
            if (count >= 100000)
            {
                csPlayerSecure.GetInstance().SetString("Achievement_3_State", "Y");
                dblist.Add("Achievement_3_State");
                valuelist.Add("Y");
                csGoogleplayGameServiceManager.GoogleAchievement(100, "YOUR_ACHIEVEMENT_ID_STAGE_GOLD");
            }
        }


        // The item quest counter grows by the number of dropped items, in boss runs too.
        string itemquest = csPlayerSecure.GetInstance().GetString("Quest_Count_8");
        if (itemquest == string.Empty)
        {
            itemquest = "Count_0";
        }
        itemquest = itemquest.Replace("Count_", string.Empty);
        int itemquestcount = int.Parse(itemquest);
        itemquestcount += mGetItemList.Count;
        csPlayerSecure.GetInstance().SetString("Quest_Count_8", "Count_" + itemquestcount.ToString());
        dblist.Add("Quest_Count_8");
        valuelist.Add("Count_" + itemquestcount.ToString());
        // The Achievement_2_State check keeps the achievement from being set and reported again on
        // later clears.
        if (itemquestcount >= 100)
        {
            string state2 = csPlayerSecure.GetInstance().GetString("Achievement_2_State");
            if (state2 != "Y")
            {
                csPlayerSecure.GetInstance().SetString("Achievement_2_State", "Y");
                dblist.Add("Achievement_2_State");
                valuelist.Add("Y");
                csGoogleplayGameServiceManager.GoogleAchievement(100, "YOUR_ACHIEVEMENT_ID_STAGE_ITEMS");
            }
        }



        // Sends every counter changed above in one batch.
        csGameInfoController.GetInstance().SetPlayerSecureData(dblist, valuelist, false);

    }

   

    /// <summary>
    /// Fills the results list. It marks the slots, shows the starting level and bar, pays gold or
    /// gems, applies the exp boosts and stores the dropped items, then starts the experience
    /// animation 0.3 seconds later.
    /// </summary>
    private void ShowClearList(int _gold, int _itemcount, BigInteger _exp)
    {

        csBGMManager.PlayEffect("sound_1_2_game_over");
        string tutorstates = csPlayerSecure.GetInstance().GetString("TutorialState");
       

        // Remembered so that Listener can fire the tutorial step once a level-up effect ends.
        if (tutorstates == "YY")
        {
            mTutorial = true;
        }

        mShowList.SetActive(true);

       

        int itemcount = mGetItemList.Count;


        // Slots below the drop count get the filled frame and the rest get the empty one; every
        // label is hidden either way.
        for (int i = 0; i < _itemcount; i++)
        {

            if (i < itemcount)
            {
                mItemSlotLabelList[i].gameObject.SetActive(false);

                mItemSlotList[i].spriteName = "equip_slot";

            }
            else
            {
                mItemSlotLabelList[i].gameObject.SetActive(false);
                mItemSlotList[i].spriteName = "forge_info_slot";
            }
        }


        // The bar starts from the stored exp against the cost of the stored level, before any of
        // this stage's exp is added.
        string lv = csPlayerInfoManager.GetInstance().GetHeroInfo("Level");
        mAgoLevel = lv;

        mLvLabel.text = "Lv." + lv;
        int level = int.Parse(lv);
        string currentexp = csPlayerInfoManager.GetInstance().GetHeroInfo("Exp");

        BigInteger currentbigint = new BigInteger(currentexp, 10);
        BigInteger maxbigint = new BigInteger(csPlayerInfoManager.GetInstance().GetLevelUpPoint(level -1));

        mExpProgress.value = GetFloatFromBigintegerBase(maxbigint, currentbigint);

        string totalexp = _exp.ToString();
        string expgold = _gold.ToString();

        if (!mBossMode)
        {
            string goldbst = csPlayerSecure.GetInstance().GetString("GoldBuffState");


            // Example: 100 gold with mPlusGold 0.2 becomes 100 + 20 = 120.
            if (mPlusGold > 0)
            {
                float getgold = float.Parse(expgold);
                int savegold = int.Parse(expgold);
                getgold *= mPlusGold;
                savegold += (int)getgold;
                expgold = savegold.ToString();
            }

                
                // The buff adds 1.5 times the current amount on top, so 120 becomes 120 + 180 =
                // 300, two and a half times.
                if (goldbst == "Y")
                {
                    float getgold = float.Parse(expgold);
                    float savegold = float.Parse(expgold);
                    getgold *= 1.5f;
                    savegold += (int)getgold;
                    expgold = savegold.ToString();
                }
            

            mGoldTypeLabel.text = LO.GetInstance().mStringList[194];

        }
        else
        {
            mDoubleButton.SetActive(false);
            mGoldTypeLabel.text = LO.GetInstance().mStringList[195];
            mGoldTypeSprite.spriteName = "icon_dia";
        }


        mAddGoldLabel.text = expgold;
        // The shown amount is paid at once; mDoubleGold keeps a copy for a later double.
        mAddGold = int.Parse(expgold);
        mDoubleGold = mAddGold;
        if (!mBossMode)
        {
            csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold", mAddGold.ToString(), false);
        }
        else
        {
            csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", mAddGold.ToString(), false);
        }
            // Doubling is armed in boss mode too, but the button for it is hidden there.
            mGoldDouble = true;

        mAddExp = new BigInteger(totalexp, 10);

        string expbst = csPlayerSecure.GetInstance().GetString("ExpBuffState");

        // The buff and the avatar check each double the gain, so with both it is four times the
        // base.
        if (expbst == "Y")
        {
            mAddExp = mAddExp * 2;
        }

        string current_avata = csPlayerSecure.GetInstance().GetString("CurrentAvatar");

        current_avata = current_avata.Replace("Current_", string.Empty);

        if (current_avata == "8")
        {
            mAddExp = mAddExp * 2;
        }


        if (itemcount >= 1)
        {
            csPlayerSecure.GetInstance().SetString("HeroHouseNew", "Y");
        }


        for (int i = 0; i < itemcount; i++)
        {
            // Entries must exist for every index below the drop count, each with the fields read
            // here.
            string type = mGetItemList["Get_Item_" + i.ToString()]["Type"];
            // Types other than "Sub" are stored as new equipment with zeroed strengthening; "Sub"
            // items stack onto an existing entry.
            if (type != "Sub")
            {

                string imageurl = mGetItemList["Get_Item_" + i.ToString()]["ImageName"];
                string itemclass = mGetItemList["Get_Item_" + i.ToString()]["Class"];
                string itemname = mGetItemList["Get_Item_" + i.ToString()]["Name"];

                // Each dropped item gets a list entry parented to its slot and reset to the slot's
                // origin and unit scale.
                GameObject obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Cleal_Item_List", string.Empty);
                obj.transform.parent = mItemSlotList[i].transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = new Vector3(1f, 1f, 1f);


                obj.GetComponent<csStageClealItemList>().SetItemList(imageurl, itemclass, type, itemname);

                string effecttype = csGameInfoController.GetInstance().GetItemCount(type);


                    Dictionary<string, string> tempdic = new Dictionary<string, string>();
                    tempdic.Add("Name", itemname);
                    tempdic.Add("Class", itemclass);
                    tempdic.Add("Att", mGetItemList["Get_Item_" + i.ToString()]["Att"]);
                    tempdic.Add("Def", mGetItemList["Get_Item_" + i.ToString()]["Def"]);
                    tempdic.Add("Cri", mGetItemList["Get_Item_" + i.ToString()]["Cri"]);
                    tempdic.Add("Hp", mGetItemList["Get_Item_" + i.ToString()]["Hp"]);
                    tempdic.Add("Mp", mGetItemList["Get_Item_" + i.ToString()]["Mp"]);
                    tempdic.Add("ImageName", imageurl);
                    tempdic.Add("StrongCount", "0");

                    tempdic.Add("StrongType", "N");
                    tempdic.Add("StrongValue", "0");
                    tempdic.Add("StrengthenCount", "0");

                    tempdic.Add("StrengthenPrice", mGetItemList["Get_Item_" + i.ToString()]["StrengthenPrice"]);
                    tempdic.Add("UpgradestoneCount", mGetItemList["Get_Item_" + i.ToString()]["UpgradestoneCount"]);
                    tempdic.Add("UpgradestoneCountPlus", mGetItemList["Get_Item_" + i.ToString()]["UpgradestoneCountPlus"]);

                    // The equipment key is the image name plus the class; for example, "sword"
                    // with class "3" gives "sword_3".
                    tempdic.Add("Key", imageurl + "_" + itemclass);
                    tempdic.Add("Type", type);

                csGameInfoController.GetInstance().AddItemInfo(type, tempdic, false);
            }
            else
            {

                string imageurl = mGetItemList["Get_Item_" + i.ToString()]["ImageName"];
                string itemclass = mGetItemList["Get_Item_" + i.ToString()]["Class"];
                string itemname = mGetItemList["Get_Item_" + i.ToString()]["Name"];

                GameObject obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Cleal_Item_List", string.Empty);
                obj.transform.parent = mItemSlotList[i].transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = new Vector3(1f, 1f, 1f);


                obj.GetComponent<csStageClealItemList>().SetItemList(imageurl, itemclass, type, itemname);
                Dictionary<string, string> tempdic = new Dictionary<string, string>();



                // The stacking key joins the item's Key field with its class.
                string key = mGetItemList["Get_Item_" + i.ToString()]["Key"] + "_" + itemclass;

                tempdic.Add("ImageName", mGetItemList["Get_Item_" + i.ToString()]["ImageName"]);
                tempdic.Add("Name", itemname);
                tempdic.Add("Class", itemclass);
                tempdic.Add("Count", "1");
                tempdic.Add("StrongType", mGetItemList["Get_Item_" + i.ToString()]["StrongType"]);
                tempdic.Add("StrongValue", mGetItemList["Get_Item_" + i.ToString()]["StrongValue"]);
                tempdic.Add("Dec", mGetItemList["Get_Item_" + i.ToString()]["Dec"]);
                tempdic.Add("Key", key);


                // An index equal to the Sub item count marks a key not yet in the list. In that
                // case the old count stays 0 and SetItemInfo writes at that position; otherwise
                // the stored count is read. Example: an existing stack of 3 becomes 4.
                int equipindex = csGameInfoController.GetInstance().GetListIndex("Sub", key);


                int equipcount = int.Parse(csGameInfoController.GetInstance().GetItemCount("Sub"));

                string getequipcount = "0";

                if (equipindex != equipcount)
                {
                    getequipcount = csGameInfoController.GetInstance().GetItemInfo("Sub", equipindex, "Count");

                }

                int totalequipcount = int.Parse(getequipcount);

                totalequipcount += int.Parse(tempdic["Count"]);

                tempdic["Count"] = totalequipcount.ToString();

                csGameInfoController.GetInstance().SetItemInfo("Sub", equipindex, tempdic);
                csPlayerSecure.GetInstance().SetString("BlacksmithNew", "Y");
            }


        }

            // Enabled only after every entry has been parented to its slot.
            mItemListGrid.enabled = true;



            // Invoke cannot pass arguments, so StartExpShare reads mAddExp itself.
            Invoke("StartExpShare", 0.3f);
    }

    void StartExpShare()
    {
        ExpShare(mAddExp);
    }

    /// <summary>
    /// Reads the stored level and exp and hands them, with the gain, to LevelUp, which does all the
    /// work.
    /// </summary>
    private void ExpShare(BigInteger _exp)
    {

        BigInteger getexp = _exp;

        string mexpstr = string.Empty;
        string mlvstr = string.Empty;
        mexpstr = csPlayerInfoManager.GetInstance().GetHeroInfo("Exp");
        mlvstr = csPlayerInfoManager.GetInstance().GetHeroInfo("Level");


        int level = int.Parse(mlvstr);

        BigInteger mexp = new BigInteger(mexpstr, 10);

        BigInteger lvexp = csPlayerInfoManager.GetInstance().GetLevelUpPoint(level - 1);
        LevelUp(level, mexp, getexp);

    }

    /// <summary>
    /// Applies gained exp one level at a time by recursion: while the pool covers the current
    /// level's cost, the cost is taken off, the level rises and mLeveUpInfo counts it. Example:
    /// level 5 with cost 100, exp 80 and gain 50 gives 130, so the hero reaches level 6 with 30
    /// left; if level 6 costs more than 30, the next call ends. The final call saves the leftover
    /// exp, while the level itself is saved later by LastExpUp from the label.
    /// </summary>
    void LevelUp(int _level, BigInteger _exp, BigInteger _getexp)
    {
        BigInteger mlvexp = csPlayerInfoManager.GetInstance().GetLevelUpPoint(_level - 1);

        _exp += _getexp;

        if (mlvexp <= _exp)
        {
            if (_level <800)
            {
                _exp -= mlvexp;
                _level++;

                // 800 is the cap, and the leftover exp is dropped on reaching it.
                if (_level == 800)
                {
                    _exp = 0;
                }

                if (mLeveUpInfo.Count == 0)
                {
                    mLeveUpInfo.Add("Count", "1");
                }
                else
                {
                    int count = int.Parse(mLeveUpInfo["Count"]);
                    count++;
                    mLeveUpInfo["Count"] = count.ToString();
                }


                // Passes 0 as the gained exp so it isn't added twice while carrying leftover
                // exp into the next level check. At 800 that check fails on the reset exp, so the
                // pass ends in the else branch, which saves it and starts the animations.
                LevelUp(_level, _exp, 0);
            }
            else
            {
                // At 800 a pool that reaches the cost is reset to 0, as on reaching 800.
                LevelUp(_level, 0, 0);
            }
        }
        else
        {
            if (mLeveUpInfo.Count != 0)
            {
                // The label still shows the old level here, since LevelUpEffect has not yet bumped
                // it; adding the count gives the final level.
                string lvtext = mLvLabel.text;
                lvtext = lvtext.Replace("Lv.", string.Empty);
                int lv = int.Parse(lvtext);

                string lvupcount = mLeveUpInfo["Count"];
                int count = int.Parse(lvupcount);
                lv += count;

                bool mp = false;
                // The parity of the final level decides whether the first level step raises
                // MpRecovery; CharacterStatusUp then alternates.
                if (lv % 2 != 0)
                {
                    mp = true;
                }
                

                
                CharacterStatusUp(mp, count);


                // Starts the first bar fill; later fills are chained from Listener as each effect
                // ends.
                LevelUpEffect();
            }
            else
            {
                int lv = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("Level"));

                BigInteger mexp = new BigInteger(_exp);




                // With no level gained, only the bar needs to move to the new fraction.
                mExpvalue = GetFloatFromBigintegerBase(mlvexp, mexp);

                LastExpUp();
            }

            // Runs on every path that ends the recursion, so the exp is stored before Listener
            // reads it back when the effects finish.
            csPlayerInfoManager.GetInstance().SetHeroInfo("Exp", _exp.ToString());


        }

    }



    /// <summary>
    /// Fills the bar by 0.1 every 0.02 seconds. Once it reaches 1, it bumps the label level,
    /// empties the bar and spawns one effect whose receiver reports back to Listener with the
    /// running effect number.
    /// </summary>
    private void LevelUpEffect()
    {




        if (mExpProgress.value < 1f)
        {
            mExpProgress.value += 0.1f;
            Invoke("LevelUpEffect", 0.02f);
        }
        else
        {

            string data = mLvLabel.text;
            data = data.Replace("Lv.", string.Empty);
            int levelgage = int.Parse(data);
            levelgage++;
            mLvLabel.text = "Lv." + levelgage.ToString();
            mExpProgress.value = 0f;


            string levelup = mLeveUpInfo["Count"];

            GameObject obj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("LevelUpEffect_Base", string.Empty);
            obj.transform.parent = mLvUpEffectStartObj;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponentInChildren<csAnimationReceiver>().mListener = this;
            obj.GetComponentInChildren<csAnimationReceiver>().mTag = "LevelUpEffect";
            mLvEffectCount++;

            Dictionary<string, string> tempdic = new Dictionary<string, string>();
            tempdic.Add("Count", mLvEffectCount.ToString());

            obj.GetComponentInChildren<csAnimationReceiver>().mInfo = tempdic;


            csBGMManager.PlayEffect("sound_0_8_Level_up");
        }
    }

    /// <summary>
    /// Raises base and total stats by _count levels and saves them together. Each level adds 3 Att,
    /// 1 Def, 0.1 Cri, 30 Hp and 15 Mp, and MpRecovery rises on every other level, starting with
    /// the first when _mp is true. Example: three levels add 2 MpRecovery with _mp true and 1 with
    /// _mp false.
    /// </summary>
    private void CharacterStatusUp(bool _mp, int _count)
    {

        List<string> nkeylist = new List<string>();
        List<string> nvalulist = new List<string>();

        string att = csPlayerInfoManager.GetInstance().GetHeroInfo("Att");
        string def = csPlayerInfoManager.GetInstance().GetHeroInfo("Def");
        string cri = csPlayerInfoManager.GetInstance().GetHeroInfo("Cri");
        string hp = csPlayerInfoManager.GetInstance().GetHeroInfo("Hp");
        string mp = csPlayerInfoManager.GetInstance().GetHeroInfo("Mp");

        string mprecovery = csPlayerInfoManager.GetInstance().GetHeroInfo("MpRecovery");


        int iatt = int.Parse(att);
        int idef = int.Parse(def);
        float fcri = float.Parse(cri);
        int ihp = int.Parse(hp);
        int imp = int.Parse(mp);
        int imprecovery = int.Parse(mprecovery);

        
        string slevelup = csPlayerSecure.GetInstance().GetString("LevelUpState");

        // The pre-level stats snapshot is taken only while LevelUpState is unset, so a later
        // level-up does not overwrite it.
        if (slevelup != "Y")
        {
            csPlayerSecure.GetInstance().SetString("LevelUpState", "Y");

            // The snapshot format is level, Att, Def, Cri, Hp and Mp joined by underscores.
            csPlayerSecure.GetInstance().SetString("AgoHeroStatus", mAgoLevel + "_" + iatt.ToString() + "_" + idef.ToString() + "_" + fcri.ToString() + "_" + ihp.ToString() + "_" + imp.ToString());
            csGameInfoController.GetInstance().SetPlayerSecureData("AgoHeroStatus", mAgoLevel + "_" + iatt.ToString() + "_" + idef.ToString() + "_" + fcri.ToString() + "_" + ihp.ToString() + "_" + imp.ToString());
        }

        for (int i = 0; i < _count; i++)
        {
            
            iatt = iatt + 3;
            idef = idef + 1;
            fcri = fcri + 0.1f;
            ihp = ihp + 30;
            imp = imp + 15;

            if (_mp)
            {
                imprecovery++;
            }

            _mp = !_mp;
        }

        string fgettext = string.Empty;

        // Cri is written without decimals only when it is exactly whole, so 2.0 gives "2";
        // otherwise it gets one decimal, as in 2.3.
        float fcricut = fcri * 10;
        fcricut = fcricut % 10;

        if (fcricut == 0)
        {
            fgettext = fcri.ToString();
        }
        else
        {
            fgettext = fcri.ToString("N1");
        }


        nkeylist.Add("Att");
        nvalulist.Add(iatt.ToString());
        nkeylist.Add("Def");
        nvalulist.Add(idef.ToString());
        nkeylist.Add("Cri");
        nvalulist.Add(fgettext);

        nkeylist.Add("Hp");
        nvalulist.Add(ihp.ToString());
        nkeylist.Add("Mp");
        nvalulist.Add(imp.ToString());
        nkeylist.Add("MpRecovery");
        nvalulist.Add(imprecovery.ToString());

        att = csPlayerInfoManager.GetInstance().GetHeroInfo("AllAtt");
        def = csPlayerInfoManager.GetInstance().GetHeroInfo("AllDef");
        cri = csPlayerInfoManager.GetInstance().GetHeroInfo("AllCri");
        hp = csPlayerInfoManager.GetInstance().GetHeroInfo("AllHp");
        mp = csPlayerInfoManager.GetInstance().GetHeroInfo("AllMp");

        iatt = int.Parse(att);
        idef = int.Parse(def);
        fcri = float.Parse(cri);
        ihp = int.Parse(hp);
        imp = int.Parse(mp);

        // The totals get the same per-level increases, but there is no total for MpRecovery.
        for (int i = 0; i < _count; i++)
        {

            iatt = iatt + 3;
            idef = idef + 1;
            fcri = fcri + 0.1f;
            ihp = ihp + 30;
            imp = imp + 15;
        }

        fgettext = string.Empty;

        fcricut = fcri * 10;
        fcricut = fcricut % 10;

        if (fcricut == 0)
        {
            fgettext = fcri.ToString();

        }
        else
        {
            fgettext = fcri.ToString("N1");
        }

        nkeylist.Add("AllAtt");
        nvalulist.Add(iatt.ToString());
        nkeylist.Add("AllDef");
        nvalulist.Add(idef.ToString());
        nkeylist.Add("AllCri");
        nvalulist.Add(fgettext);
        nkeylist.Add("AllHp");
        nvalulist.Add(ihp.ToString());
        nkeylist.Add("AllMp");
        nvalulist.Add(imp.ToString());

        csPlayerInfoManager.GetInstance().SetHeroInfo(nkeylist, nvalulist);

    }

    /// <summary>
    /// Fills the bar up to mExpvalue in 0.1 steps, so it may stop up to 0.1 past it. When done, it
    /// unlocks GoMain. If the label level differs from mAgoLevel, it saves the new level, updates
    /// the level quest counter and leaderboard, and grants one skill point per level gained: going
    /// from 5 to 7 gives 2. The return to the main scene is then scheduled in 15 seconds.
    /// </summary>
    void LastExpUp()
    {

       

        if (mExpProgress.value < mExpvalue)
        {
            mExpProgress.value += 0.1f;
            Invoke("LastExpUp", 0.02f);
        }
        else
        {
            mGoMainState = true;

            Debug.Log("LsetExpUp GoMainState =========" + mGoMainState);

            string data = mLvLabel.text;
            data = data.Replace("Lv.", string.Empty);
            int levelgage = int.Parse(data);

            int agolevel = int.Parse(mAgoLevel);

            if (levelgage != agolevel)
            {
                csPlayerInfoManager.GetInstance().SetHeroInfo("Level", levelgage.ToString());
                csPlayerSecure.GetInstance().SetString("Quest_Count_2", "Count_" + levelgage.ToString());
                csGameInfoController.GetInstance().SetPlayerSecureData("Quest_Count_2", "Count_" + levelgage.ToString());
                csGoogleplayGameServiceManager.SendLeaderBoardScore(levelgage, "YOUR_LEADERBOARD_ID_LEVEL");
                levelgage = levelgage - agolevel;
                if (levelgage >= 1)
                {
                    csCashItemInfoManager.GetInstance().AddItemCount("CurrentSkillPoint", levelgage.ToString(), false);
                   
                }

            }


            Invoke("GoMain", 15f);
        }
    }


    /// <summary>
    /// Dispatches tags from the level-up effects, the clear panel and the doubling dialogs; the
    /// base class sees every tag first.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {

        base.Listener(_tag, _info);


        if (_tag == "LevelUpEffect")
        {


            int effectcount = int.Parse(_info["Count"]);
            string levelupcount = mLeveUpInfo["Count"];
            int count = int.Parse(levelupcount);

            // If more levels were gained than effects shown so far, another fill and effect is
            // played.
            if (effectcount < count)
            {
                LevelUpEffect();
            }
            else
            {

                string data = mLvLabel.text;
                data = data.Replace("Lv.", string.Empty);
                int levelgage = int.Parse(data);

                string currentexp = csPlayerInfoManager.GetInstance().GetHeroInfo("Exp");


                
                BigInteger currentbigint = new BigInteger(currentexp, 10);
                // The bar's final target uses the exp saved by LevelUp against the cost of the
                // level now on the label.
                BigInteger maxbigint = new BigInteger(csPlayerInfoManager.GetInstance().GetLevelUpPoint(levelgage - 1));


                mExpvalue = GetFloatFromBigintegerBase(maxbigint, currentbigint);

                Debug.Log("LevelUpEffect_End_Listener");
                LastExpUp();


            }

            // mTutorial is cleared after the first fire, so the tutorial step is sent at most once
            // per results screen.
            if (mTutorial)
            {
                string tutorstates = csPlayerSecure.GetInstance().GetString("TutorialState");
                if (tutorstates == "YY")
                {
                    mTutorial = false;
                    GetComponent<csBattleGameController>().mTutorialListener.Listener("Tutorial_6");
                }
            }

        }
        else if (_tag == "ShowClearPanel")
        {
            ShowClearList(mShowGold, mShowItemCount, mShowExp);
        }
        else if (_tag == "DoubleGold")
        {
            string result = _info["RESULT"];
            if (result == "Y")
            {

                // The full award was already paid in ShowClearList, so this adds twice that amount
                // on top, for 20 gems: a 300 award adds 600 more, 900 in all.
                csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "20");
                mDoubleGold *= 2;
                mGoldDouble = false;


                csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold", mDoubleGold.ToString(), false);

            }
            // Any reply, accept or decline, reschedules the return that was cancelled when the
            // button was pressed.
            Invoke("GoMain", 10f);
        }
        else if (_tag == "NoGem")
        {
            Invoke("GoMain", 10f);
        }
    }

    /// <summary>
    /// Offers the paid double once per results screen. The pending return to the main scene is
    /// cancelled so the scene does not change while the dialog is open; the dialog's reply
    /// schedules it again.
    /// </summary>
    public void ButtonActionGoldDouble()
    {
        if (mDoubleGold > 0 && mGoldDouble)
        {
            int gemcount = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
            if (gemcount >= 20)
            {
                mMessageController.ShowMessageSelectAlert(LO.GetInstance().mStringList[62], this, "DoubleGold");
            }
            else
            {
                mMessageController.ShowMessage(LO.GetInstance().mStringList[63], this,"NoGem");
            }

            if (IsInvoking("GoMain"))
            {
                CancelInvoke("GoMain");
            }
        }
    }

    /// <summary>
    /// Leaves for the main scene only outside the tutorial state "YY" and only once the exp
    /// animation has ended; otherwise the call does nothing.
    /// </summary>
    public void GoMain()
    {
        string tutorstates = csPlayerSecure.GetInstance().GetString("TutorialState");
        if (tutorstates != "YY")
        {
            Debug.Log("GoMainFunction =========" + mGoMainState);
            if (mGoMainState == true)
            {
                // Time.timeScale persists across scene loads, so it is reset before leaving.
                Time.timeScale = 1.0f;

                Application.LoadLevel("SceneMain");
            }
        }
       
    }

    /// <summary>
    /// The stage table key is "Stage_" plus _stage; a missing stage or field throws
    /// KeyNotFoundException.
    /// </summary>
    public string GetStageInfo(string _stage, string _key)
    {
        return mStageInfoContainer["Stage_" + _stage][_key];
    }

    /// <summary>
    /// Each child of the XML root is one stage: its first child's text is the key, and every later
    /// child becomes a field keyed by its element name. Literal backslash-n and backslash-t
    /// sequences in names and values become a newline and a tab. A duplicate stage key or field
    /// name makes Dictionary.Add throw.
    /// </summary>
    private void InitStageInfo()
    {
        string filename = "Stage_Info";
        XmlDocument xmldocument = csXMLParserManager.GetInstance().GetXmlDocumentFileName(filename);

        XmlNode rootnode = xmldocument.DocumentElement;

        if (rootnode.HasChildNodes)
        {
            XmlNodeList stagenodes = rootnode.ChildNodes;

            for (int i = 0; i < stagenodes.Count; i++)
            {
                XmlNode stagenode = stagenodes[i];
                string key = string.Empty;
                key = stagenode.ChildNodes[0].InnerXml;

                Dictionary<string, string> tempdic = new Dictionary<string, string>();
                string childkey = string.Empty;
                string childvalue = string.Empty;

                for (int k = 1; k < stagenode.ChildNodes.Count; k++)
                {

                    childkey = stagenode.ChildNodes[k].LocalName;
                    childvalue = stagenode.ChildNodes[k].InnerXml;

                    childkey = childkey.Replace("\\n", "\n");
                    childkey = childkey.Replace("\\t", "\t");

                    childvalue = childvalue.Replace("\\n", "\n");
                    childvalue = childvalue.Replace("\\t", "\t");

                    tempdic.Add(childkey, childvalue);
                }

                mStageInfoContainer.Add(key, tempdic);
            }
        }
    }
}
