/*
 * Runs one timed job slot. It reads the slot's saved keys ("Arbeit_<mIndex>" plus "_Level",
 * "_Ing", "_Time" and "_IngTime") and shows one of four states: locked, idle, running or finished.
 * Button presses and a one-second Invoke loop move the slot between these states. RefreshInfo
 * rebuilds the labels from saved data, so state changes write the keys first and let the UI
 * follow. While a job runs, TimeInvoke adds each second to mIngTime and saves it together with a
 * server timestamp, so RefreshInfo can add the time that passed while the slot was away.
 * Confirmation alerts come back through Listener, matched by tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class csArbeitInfo : csEventReceiver
{

    public csArbeitBaseController mBaseController;

    public UILabel  mTimeLabel;
    public UILabel  mPriceLabel;
    public UILabel  mPriceStateLabel;
    public UISprite mPriceTypeSprite;
    public UISprite mPriceButton;

    public UILabel      mStartLabel;
    public UIButton     mStartButton;

    public UISprite     mBlackCoverObj;
    public UILabel      mIngLabel;
    /// <summary>
    /// Index into the localized string list that gives this slot's display name; RefreshInfo copies
    /// it into mName.
    /// </summary>
    public int          mNameIndex;
    public string       mName;
    public int          mIndex;
    public GameObject   mLevelUpEffect;
    /// <summary>
    /// Gem cost to unlock the slot. It is shown in the price label while the slot is locked and
    /// compared with the gem count in ButtonActionUpgrade.
    /// </summary>
    public int          mOpenPrice;
    /// <summary>
    /// Gem reward for a finished job, kept as a string because it goes straight to AddItemCount and
    /// to the result popup.
    /// </summary>
    public string       mResultCount = "0";
    
    /// <summary>
    /// Job duration in seconds. RefreshInfo reads it as minutes from the level table and multiplies
    /// by 60 after the time label is built, so 30 minutes becomes 1800.
    /// </summary>
    private int mCurrentTime;
    /// <summary>
    /// Duration at the next level, in minutes; it is used only for the time label.
    /// </summary>
    private int mNextTime;
    /// <summary>
    /// True when the job has finished and a press on the start button collects the reward; false
    /// when a press starts a new run.
    /// </summary>
    private bool mStartButtonState;
    /// <summary>
    /// Seconds already spent in the current run; the remaining time is mCurrentTime minus this
    /// value.
    /// </summary>
    private int mIngTime;
    /// <summary>
    /// Whether the slot is unlocked; it decides between upgrading and unlocking in
    /// ButtonActionUpgrade.
    /// </summary>
    private bool mOpenState;
    
    /// <summary>
    /// Current level parsed from saved data; ButtonActionUpgrade stops raising it at 50.
    /// </summary>
    private int mLevel;

    /// <summary>
    /// A pending tick is cancelled before RefreshInfo, because RefreshInfo may schedule a new one;
    /// if both ran, each second would be counted twice.
    /// </summary>
    void OnEnable()
    {
        if (IsInvoking("TimeInvoke"))
        {
            CancelInvoke("TimeInvoke");
        }

        RefreshInfo();
    }

    /// <summary>
    /// Ticking stops while the slot is hidden. The elapsed time is recovered from the saved server
    /// timestamp when the slot is enabled again.
    /// </summary>
    void OnDisable()
    {
        if (IsInvoking("TimeInvoke"))
        {
            CancelInvoke("TimeInvoke");
        }
    }

    /// <summary>
    /// On resume (pauseStatus false) the tick restarts the same way as in OnEnable, so time spent
    /// paused is added from the server timestamp instead of being lost.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (IsInvoking("TimeInvoke"))
            {
                CancelInvoke("TimeInvoke");
            }

            RefreshInfo();
        }
    }

    /// <summary>
    /// Rebuilds the whole slot from saved data and, if the job is still running, schedules
    /// TimeInvoke again. OnEnable, resume, unlock and upgrade all call it.
    /// </summary>
    public void RefreshInfo()
    {
        mName = LO.GetInstance().mStringList[mNameIndex];
                
        string State = csPlayerSecure.GetInstance().GetString("Arbeit_" + mIndex.ToString());

        string CurrentLevel = csPlayerSecure.GetInstance().GetString("Arbeit_" + mIndex.ToString() + "_Level");
        // Saved levels look like "Level_7", so removing the prefix leaves the number. An empty
        // result, when no level has been saved yet, falls back to level 1.
        CurrentLevel = CurrentLevel.Replace("Level_", string.Empty);

        if (CurrentLevel == string.Empty)
        {
            CurrentLevel = "1";   
        }

        string NextLevel = CurrentLevel;

        mLevel = int.Parse(CurrentLevel);

        // At level 50 the next level stays the same, so the label shows the same duration on both
        // sides of the arrow.
        if(CurrentLevel != "50")
        {
            NextLevel = (int.Parse(CurrentLevel) + 1).ToString();
        }

        // Both values are table minutes and are parsed before mCurrentTime is turned into seconds,
        // so the label below shows minutes.
        mCurrentTime = int.Parse(csPlayerInfoManager.GetInstance().GetArbeitInfo(CurrentLevel, "minute"));
        mNextTime = int.Parse(csPlayerInfoManager.GetInstance().GetArbeitInfo(NextLevel, "minute"));

        mTimeLabel.text = mCurrentTime.ToString() + LO.GetInstance().mStringList[64] + " ▶ " + mNextTime.ToString() + LO.GetInstance().mStringList[64];
        // Upgrade cost in gold. ButtonActionUpgrade later parses this label text back as the
        // price.
        mPriceLabel.text = csPlayerInfoManager.GetInstance().GetArbeitInfo(CurrentLevel, "NextGold");
        
        // In an unlocked slot the price is gold; the locked branch below switches the sprite and
        // text to the gem unlock price.
        mPriceTypeSprite.spriteName = "shop_cash_button_coin";

        mCurrentTime *= 60;

        mPriceStateLabel.text = LO.GetInstance().mStringList[204];
        
        // "Y" marks an unlocked slot; any other value takes the locked branch at the end.
        if (State == "Y")
        {
            mOpenState = true;

            string IngState = csPlayerSecure.GetInstance().GetString("Arbeit_" + mIndex.ToString() + "_Ing");

            // Running job: work out how much of the duration is left, including time that passed
            // since the last saved tick.
            if (IngState == "Y")
            {
                mIngLabel.gameObject.SetActive(true);
                mIngLabel.text = LO.GetInstance().mStringList[65];

                // The cover at depth 18 is drawn over the price widgets at depths 9 and 10, which
                // dims the upgrade area while a job is running or finished.
                mBlackCoverObj.gameObject.SetActive(true);
                mBlackCoverObj.depth = 18;
                mPriceLabel.depth = 10;
                mPriceStateLabel.depth = 10;
                mPriceTypeSprite.depth = 10;
                mPriceButton.depth = 9;

                int CurTime = csTimerCheckedUtill.GetInstance().GetServerTime();

                // The last tick time is saved as "Time_<server time>". When it is empty, the
                // current time is used instead, so the gap computed below is zero.
                string SaveTime = csPlayerSecure.GetInstance().GetString("Arbeit_" + mIndex.ToString() + "_Time");
                SaveTime = SaveTime.Replace("Time_", string.Empty);
                
                if(SaveTime == string.Empty)
                {
                    SaveTime = CurTime.ToString();
                }
                
                // Elapsed seconds are saved as "Time_<n>"; an empty value means 0.
                string IngTime = csPlayerSecure.GetInstance().GetString("Arbeit_" + mIndex.ToString() + "_IngTime");
                IngTime = IngTime.Replace("Time_", string.Empty);
                if (IngTime == string.Empty)
                {
                    IngTime = "0";
                }                
                
                int OrgIngTime = int.Parse(IngTime);
                int Save = int.Parse(SaveTime);

                // The gap is added only when the server time is positive and later than the saved
                // time. Example: duration 1800, saved elapsed 100, saved time 5000 and now 5600
                // give a gap of 600, elapsed 700 and 1100 remaining.
                if(CurTime > 0)
                {
                    Save = CurTime - Save;

                    if(Save > 0)
                    {
                        OrgIngTime = OrgIngTime + Save;
                    }
                }

                int RemainingTime = mCurrentTime - OrgIngTime;

                mIngTime = OrgIngTime;

                // Time is left: disable the button, show the countdown and restart the one-second
                // tick from the recovered elapsed time.
                if (RemainingTime > 0)
                {
                    mStartButton.enabled = false;

                    RefreshTime(RemainingTime);
                    mStartButton.normalSprite = "trophy_gray_button";
                    Invoke("TimeInvoke", 1f);
                }
                else
                {
                    // The full duration passed while the slot was away: clear the timer keys, mark
                    // the job "Success" and allow collection. This is the same end state
                    // TimeInvoke reaches.
                    List<string> KeyList = new List<string>();
                    List<string> ValueList = new List<string>();

                    csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Time", "Time_");
                    KeyList.Add("Arbeit_" + mIndex.ToString() + "_Time");
                    ValueList.Add("Time_");

                    csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_IngTime", "Time_0");
                    KeyList.Add("Arbeit_" + mIndex.ToString() + "_IngTime");
                    ValueList.Add("Time_0");
                                                            
                    csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Ing", "Success");
                    KeyList.Add("Arbeit_" + mIndex.ToString() + "_Ing");
                    ValueList.Add("Success");

                    // Saves the changed keys in one batch; the key list and the value list must
                    // stay in matching order.
                    csGameInfoController.GetInstance().SetPlayerSecureData(KeyList, ValueList, false);
                                        
                    mIngLabel.text = LO.GetInstance().mStringList[66];

                    mStartButtonState = true;
                    mStartButton.enabled = true;                    

                    mStartLabel.text = LO.GetInstance().mStringList[67];                    
                    mStartButton.normalSprite = "job_green_button";
                   
                }
            }
            else if (IngState == "Success")
            {
                // Finished earlier but not yet collected: the next press on the start button
                // collects the reward.
                mStartButtonState = true;

                mStartButton.enabled = true;                

                mIngLabel.gameObject.SetActive(true);
                mBlackCoverObj.gameObject.SetActive(true);

                mIngLabel.text = LO.GetInstance().mStringList[66];
                mBlackCoverObj.depth = 18;
                mPriceLabel.depth = 10;
                mPriceStateLabel.depth = 10;
                mPriceTypeSprite.depth = 10;
                mPriceButton.depth = 9;
                
                mStartLabel.text = LO.GetInstance().mStringList[67];                
                mStartButton.normalSprite = "job_green_button";
            }
            else
            {
                // Idle unlocked slot: no cover is shown, and the next press starts a run.
                mStartButtonState = false;
                mStartButton.enabled = true;

                mIngLabel.gameObject.SetActive(false);
                mBlackCoverObj.gameObject.SetActive(false);
                
                mBlackCoverObj.depth = 18;
                mPriceLabel.depth = 10;
                mPriceStateLabel.depth = 10;
                mPriceTypeSprite.depth = 10;
                mPriceButton.depth = 9;

                mStartLabel.text = LO.GetInstance().mStringList[70];                
                mStartButton.normalSprite = "equip_cancel";
                
            }
        }
        else
        {
            // Locked slot: the cover sits at depth 21 while the price widgets move to 22 and 23,
            // so the gem unlock price stays visible on top of the cover.
            mOpenState = false;

            mIngLabel.gameObject.SetActive(false);
            mBlackCoverObj.gameObject.SetActive(true);
            mBlackCoverObj.depth = 21;
            mPriceLabel.depth = 23;
            mPriceStateLabel.depth = 23;
            mPriceTypeSprite.depth = 23;
            mPriceButton.depth = 22;

            mPriceStateLabel.text = LO.GetInstance().mStringList[50];
            mPriceTypeSprite.spriteName = "shop_cash_button_dia";
            mPriceLabel.text = mOpenPrice.ToString();
        }
    }

    /// <summary>
    /// Handles the answers to alerts opened by this slot, matched by the tag given to
    /// ShowMessageAlert. Every tag except "UpEnd" acts only when _info["RESULT"] is "Y".
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        if(_tag == "ArbeitOpen")
        {
            string Result = _info["RESULT"];

            if(Result == "Y")
            {
                // Unlock confirmed. The gems are taken here, after the balance check in
                // ButtonActionUpgrade, and the slot starts at Level_1.
                csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", mOpenPrice.ToString());

                List<string> KeyList = new List<string>();
                List<string> ValueList = new List<string>();

                csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString(), "Y");
                KeyList.Add("Arbeit_" + mIndex.ToString());
                ValueList.Add("Y");
                
                csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Level", "Level_1");
                KeyList.Add("Arbeit_" + mIndex.ToString() + "_Level");
                ValueList.Add("Level_1");

                csGameInfoController.GetInstance().SetPlayerSecureData(KeyList, ValueList, false);

                // RefreshInfo now finds "Arbeit_<mIndex>" set to Y and draws the slot in its idle
                // state.
                RefreshInfo();

                GameObject MGObject = GameObject.Find("MainGameController");

                if (MGObject != null)
                {
                    MGObject.GetComponent<csMainGameController>().RefreshCharge();
                }
            }
        }
        else if(_tag == "NotGem")
        {
            string Result = _info["RESULT"];

            if (Result == "Y")
            {
                // The job popup is closed before the gem store opens.
                mBaseController.ButtonActionClose();

                GameObject MGObject = GameObject.Find("MainGameController");

                if (MGObject != null)
                {
                    MGObject.GetComponent<csMainGameController>().ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem);
                }
            }
        }
        else if (_tag == "NotGold")
        {
            string Result = _info["RESULT"];

            if (Result == "Y")
            {
                // The job popup is closed before the gold store opens.
                mBaseController.ButtonActionClose();

                GameObject MGObject = GameObject.Find("MainGameController");

                if (MGObject != null)
                {
                    MGObject.GetComponent<csMainGameController>().ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gold);
                }
            }
        }
        else if(_tag == "UpEnd")
        {
            // Hides the level-up effect that ButtonActionUpgrade turns on.
            mLevelUpEffect.SetActive(false);
        }
    }

    /// <summary>
    /// One button does two things: it upgrades with gold when the slot is unlocked, and it asks to
    /// unlock with gems when the slot is locked.
    /// </summary>
    public void ButtonActionUpgrade()
    {
        if(mOpenState)
        {
            if(mLevel < 50)
            {
                GameObject MGObject = GameObject.Find("MainGameController");
                
                // The price is read back from the label that RefreshInfo filled, so it is the
                // NextGold value for the current level.
                int UpPrice = int.Parse(mPriceLabel.text);
                int CurrentGold = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));

                if(CurrentGold >= UpPrice)
                {
                    mLevelUpEffect.SetActive(true);

                    csCashItemInfoManager.GetInstance().SubItemCount("CurrentGold", UpPrice.ToString());
                    
                    // The level is saved as "Level_<n>", the form RefreshInfo strips. RefreshInfo
                    // then redraws the durations and the new price.
                    mLevel++;

                    csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Level", "Level_" + mLevel.ToString());
                    csGameInfoController.GetInstance().SetPlayerSecureData("Arbeit_" + mIndex.ToString() + "_Level", "Level_" + mLevel.ToString());
                    
                    RefreshInfo();

                    if (MGObject != null)
                    {
                        MGObject.GetComponent<csMainGameController>().RefreshCharge();
                    }
                }
                else
                {                    
                    if (MGObject != null)
                    {
                        // The "NotGold" answer returns to Listener, which can open the gold store.
                        MGObject.GetComponent<csMainGameController>().ShowMessageAlert(LO.GetInstance().mStringList[21], this, "NotGold");
                    }
                }
            }
            else
            {
                GameObject MGObject = GameObject.Find("MainGameController");

                if (MGObject != null)
                {
                    // Level 50 is the cap, so a press shows a message instead of upgrading.
                    MGObject.GetComponent<csMainGameController>().ShowMessage(LO.GetInstance().mStringList[68]);
                }
            }
        }
        else
        {
            GameObject MGObject = GameObject.Find("MainGameController");

            int CurrentGem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));

            // Gems are only checked here; they are taken after the player confirms, in the
            // "ArbeitOpen" branch of Listener.
            if (CurrentGem >= mOpenPrice)
            {
                if (MGObject != null)
                {
                    string Language = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");

                    string message = string.Empty;
                    
                    // For kr and jp the name is placed before the text. Other languages use a "_"
                    // placeholder in the text, which is replaced by the name.
                    if (Language == "kr" || Language == "jp")
                    {
                        message = mName + LO.GetInstance().mStringList[69];
                    }
                    else
                    {
                        message = LO.GetInstance().mStringList[69];
                        message = message.Replace("_", mName);
                    }

                    MGObject.GetComponent<csMainGameController>().ShowMessageAlert(message, this, "ArbeitOpen");
                }
            }
            else
            {
                if (MGObject != null)
                {
                    MGObject.GetComponent<csMainGameController>().ShowMessageAlert(LO.GetInstance().mStringList[28], this, "NotGem");
                }
            }
            
        }
    }

    /// <summary>
    /// A press either collects a finished job (mStartButtonState true) or starts a run from idle.
    /// During a run the start button is disabled.
    /// </summary>
    public void ButtonActionStart()
    {                        
        if(mStartButtonState)
        {
            mStartButtonState = false;

            mBlackCoverObj.gameObject.SetActive(false);
            mIngLabel.gameObject.SetActive(false);

            mStartLabel.text = LO.GetInstance().mStringList[70];            
            mStartButton.normalSprite = "equip_cancel";
            
            // Collect: add mResultCount gems, clear the timestamp and set "_Ing" to N, so a later
            // RefreshInfo shows the idle state.
            csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", mResultCount);

            List<string> KeyList = new List<string>();
            List<string> ValueList = new List<string>();

            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Time", "Time_");
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_Time");
            ValueList.Add("Time_");
                        
            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Ing", "N");
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_Ing");
            ValueList.Add("N");

            csGameInfoController.GetInstance().SetPlayerSecureData(KeyList, ValueList, false);

            mBaseController.ShowPopup(mResultCount);

            // Cancels the local reminder that was scheduled with the same mIndex id when the run
            // started.
            IgaworksUnityPluginAOS.LiveOps.cancelClientPushEvent(mIndex);

            GameObject MGObject = GameObject.Find("MainGameController");

            if (MGObject != null)
            {
                MGObject.GetComponent<csMainGameController>().RefreshCharge();
            }
        }
        else
        {
            // Start: show the running look, save the start server time with zero elapsed and
            // "_Ing" set to Y, then begin the one-second tick.
            mIngLabel.gameObject.SetActive(true);
            mIngLabel.text = LO.GetInstance().mStringList[65];

            mBlackCoverObj.gameObject.SetActive(true);
            mBlackCoverObj.depth = 18;
            mPriceLabel.depth = 10;
            mPriceStateLabel.depth = 10;
            mPriceTypeSprite.depth = 10;
            mPriceButton.depth = 9;

            mStartButton.enabled = false;
            mStartButton.normalSprite = "trophy_gray_button";
            List<string> KeyList = new List<string>();
            List<string> ValueList = new List<string>();
            
            int CurTime = csTimerCheckedUtill.GetInstance().GetServerTime();

            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Time", "Time_" + CurTime.ToString());
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_Time");
            ValueList.Add("Time_" + CurTime.ToString());

            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_IngTime", "Time_0");
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_IngTime");
            ValueList.Add("Time_0");
            
            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Ing", "Y");
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_Ing");
            ValueList.Add("Y");

            csGameInfoController.GetInstance().SetPlayerSecureData(KeyList, ValueList, false);
                       
            mIngTime = 0;
            Invoke("TimeInvoke", 1f);

            // Schedules a local reminder with mCurrentTime plus 60 and mIndex as its id, so
            // collecting can cancel it.
            IgaworksUnityPluginAOS.LiveOps.setNormalClientPushEvent((mCurrentTime + 60), "알바비 아직 안받아가셨어요. 기사님~ ♡", mIndex, false);
            
            // Shows the full duration right away, one second before the first tick runs.
            RefreshTime(mCurrentTime);
        }
    }

    

    /// <summary>
    /// One tick per second through Invoke. Each call schedules the next only while time remains, so
    /// the loop ends by itself at zero or when CancelInvoke stops it.
    /// </summary>
    private void TimeInvoke()
    {
        // Elapsed time is counted in ticks. The server timestamp is saved on each tick so
        // RefreshInfo can add any gap after a pause or disable.
        mIngTime++;

        int CurTime = csTimerCheckedUtill.GetInstance().GetServerTime();
        List<string> KeyList = new List<string>();
        List<string> ValueList = new List<string>();

        csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Time", "Time_" + CurTime.ToString());
        KeyList.Add("Arbeit_" + mIndex.ToString() + "_Time");
        ValueList.Add("Time_" + CurTime.ToString());

        csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_IngTime", "Time_" + mIngTime.ToString());
        KeyList.Add("Arbeit_" + mIndex.ToString() + "_IngTime");
        ValueList.Add("Time_" + mIngTime.ToString());

        csGameInfoController.GetInstance().SetPlayerSecureData(KeyList, ValueList, false);

        // Example: with a duration of 1800, the tick that brings mIngTime to 1800 gives 0 and ends
        // the run.
        int RemainingTime = mCurrentTime - mIngTime;
        
        if (RemainingTime > 0)
        {
            RefreshTime(RemainingTime);

            Invoke("TimeInvoke", 1f);
        }
        else
        { 
            // Finished: mark the job "Success", clear the timer keys and allow collection. This
            // matches the end state set by RefreshInfo when the time ran out while the slot was
            // away.
            mStartButtonState = true;

            mStartButton.enabled = true;
            
            mIngLabel.text = LO.GetInstance().mStringList[66];            
            
            mBlackCoverObj.gameObject.SetActive(true);
            mBlackCoverObj.depth = 18;
            mPriceLabel.depth = 10;
            mPriceStateLabel.depth = 10;
            mPriceTypeSprite.depth = 10;
            mPriceButton.depth = 9;
                        
            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Time", "Time_");
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_Time");
            ValueList.Add("Time_");

            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_IngTime", "Time_0");
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_IngTime");
            ValueList.Add("Time_0");

            csPlayerSecure.GetInstance().SetString("Arbeit_" + mIndex.ToString() + "_Ing", "Success");
            KeyList.Add("Arbeit_" + mIndex.ToString() + "_Ing");
            ValueList.Add("Success");
            
            csGameInfoController.GetInstance().SetPlayerSecureData(KeyList, ValueList, false);

            mStartLabel.text = LO.GetInstance().mStringList[67];            
            mStartButton.normalSprite = "job_green_button";
        }
    }

    /// <summary>
    /// Formats remaining seconds as HH:MM:SS. Example: 3725 gives hour 1, minute (3725 - 3600) / 60
    /// = 2 and second 5, shown as "01:02:05". Below 3600 the hour part is a fixed "00".
    /// </summary>
    private void RefreshTime(int _remainingtime)
    {
        if(_remainingtime >= 3600)
        {
            int tempHour = _remainingtime / 3600;
            int tempMinute = _remainingtime - (tempHour * 3600);
            int realMinute = tempMinute / 60;
            int realSecond = (_remainingtime % 60);

            string Minute = string.Format("{0:D2}", realMinute.ToString());

            // A one-digit value gets a leading zero, so 5 becomes "05".
            if(Minute.Length == 1)
            {
                Minute = "0" + Minute;
            }

            string Second = string.Format("{0:D2}", realSecond.ToString());

            if(Second.Length == 1)
            {
                Second = "0" + Second;
            }

            mStartLabel.text = "0" + tempHour.ToString() + ":" + Minute + ":" + Second;
        }
        else
        {           
            int realMinute = _remainingtime / 60;
            int realSecond = (_remainingtime % 60);
            
            string Minute = string.Format("{0:D2}", realMinute.ToString());

            if (Minute.Length == 1)
            {
                Minute = "0" + Minute;
            }

            string Second = string.Format("{0:D2}", realSecond.ToString());

            if (Second.Length == 1)
            {
                Second = "0" + Second;
            }
           
            mStartLabel.text = "00:" + Minute + ":" + Second;
        }
    }
}
