/*
 * Shows on one sprite the combined state of four work slots, using progress values kept in
 * csPlayerSecure and stage durations from csPlayerInfoManager. Refresh reads each slot in turn: a
 * slot whose work is finished, or whose status is "Success", sets "ui_mm_1" and ends the scan. An
 * open slot that has not been started sets "ui_mm_2", and running work sets "ui_mm_3" unless
 * "ui_mm_2" is already shown. ButtonActionShowArbeit creates the popup and hands it this
 * controller and the same sprite. ButtonActionClose tears the popup down and calls Refresh again
 * so the sprite matches what changed in the popup.
 */
using UnityEngine;

public class csArbeitController : MonoBehaviour 
{
    public csMainGameController mMainController;
    public GameObject mPopupObj;
    public bool mPopupState = false;

    public UISprite mState;

    /// <summary>
    /// The sprite is reset to "ui_mm_1" first, so it stays that way when no slot is open or when
    /// server time is unavailable for every running slot.
    /// </summary>
    public void Refresh()
    {
        mState.spriteName = "ui_mm_1";

        for (int i = 0; i < 4; i++)
        {            
            string tempOpenState = csPlayerSecure.GetInstance().GetString("Arbeit_" + i);
            string tempOpenStage = csPlayerSecure.GetInstance().GetString("Arbeit_" + i + "_Level");

            // Stored stages look like "Level_N"; a missing value becomes an empty string here and
            // falls back to stage 1.
            tempOpenStage = tempOpenStage.Replace("Level_", string.Empty);
            if (tempOpenStage == string.Empty)
            {
                tempOpenStage = "1";
            }

            string tempNextStage = tempOpenStage;

            int openStage = int.Parse(tempOpenStage);
            // Stage 50 is treated as the last stage, so its next stage is itself rather than 51.
            if (tempOpenStage != "50")
            {
                tempNextStage = (int.Parse(tempOpenStage) + 1).ToString();
            }

            int maxSecond = int.Parse(csPlayerInfoManager.GetInstance().GetArbeitInfo(tempOpenStage, "minute"));
            int nextMinute = int.Parse(csPlayerInfoManager.GetInstance().GetArbeitInfo(tempNextStage, "minute"));
            
            // The stage duration is stored in minutes; for example 30 minutes gives maxSecond =
            // 1800.
            maxSecond = maxSecond * 60;
            
            if (tempOpenState == "Y")
            {
                string tempSendState = csPlayerSecure.GetInstance().GetString("Arbeit_" + i + "_Ing");
                if (tempSendState == "Y")
                {
                    // Without server time, a running slot leaves the sprite unchanged and the loop
                    // moves on to the next slot.
                    if (csTimerCheckedUtill.GetInstance().ServerTimeState() == true)
                    {
                        int currentTime = csTimerCheckedUtill.GetInstance().GetServerTime();

                        string tempStartTime = csPlayerSecure.GetInstance().GetString("Arbeit_" + i + "_Time");
                        tempStartTime = tempStartTime.Replace("Time_", string.Empty);
                        if (tempStartTime == string.Empty)
                        {
                            tempStartTime = currentTime.ToString();
                        }

                        string tempIngTime = csPlayerSecure.GetInstance().GetString("Arbeit_" + i + "_IngTime");
                        tempIngTime = tempIngTime.Replace("Time_", string.Empty);
                        if (tempIngTime == string.Empty)
                        {
                            tempIngTime = "0";
                        }

                        int tempTime = int.Parse(tempIngTime);
                        int savedTime = int.Parse(tempStartTime);

                        // Elapsed time is the absolute gap between now and the saved start, added
                        // to the saved running time. For example, start 1000, now 1600 and IngTime
                        // 300 give tempTime 900; with maxSecond 1800, remainTime is 900 and the
                        // slot counts as still running.
                        if (currentTime > 0)
                        {
                            savedTime = currentTime - savedTime;
                            if (savedTime < 0)
                            {
                                savedTime = savedTime * -1;
                            }

                            tempTime = tempTime + savedTime;
                        }

                        int remainTime = maxSecond - tempTime;

                        // One finished slot is enough to show "ui_mm_1", so later slots are not
                        // checked.
                        if (remainTime <= 0)
                        {
                            this.mState.spriteName = "ui_mm_1";
                            return;

                        }
                        else
                        {
                            // This keeps "ui_mm_2" set by an earlier slot from being replaced by
                            // the running-state sprite.
                            if (mState.spriteName != "ui_mm_2")
                            {
                                this.mState.spriteName = "ui_mm_3";
                            }
                        }
                    }
                }
                else
                {
                    if (tempSendState == "Success")
                    {
                        this.mState.spriteName = "ui_mm_1";
                        return;
                    }
                    else
                    {
                        this.mState.spriteName = "ui_mm_2";
                        continue;
                    }
                   
                }
            }
            else
            {
                continue;
            }
        }
    }

    public void ButtonActionShowArbeit()
    {
      
        // The popup is parented under this object at local origin. It receives a back-reference
        // and the shared sprite so it can update the indicator itself.
        this.mPopupObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("ArbeitPopupBase");
        this.mPopupObj.transform.parent = this.transform;
        this.mPopupObj.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
        this.mPopupObj.transform.localPosition = Vector3.zero;

        this.mPopupState = true;

        this.mPopupObj.GetComponent<csArbeitBaseController>().mController = this;
        this.mPopupObj.GetComponent<csArbeitBaseController>().mState = this.mState;
    }

    public void ButtonActionClose()
    {
        // Nothing happens unless ButtonActionShowArbeit has opened the popup.
        if (this.mPopupState == true)
        {
            csBGMManager.PlayEffect("sound_0_06_inventory_off");
            // If the popup's inner dialog is still showing, closing only confirms that dialog and
            // the base popup stays open.
            if (this.mPopupObj.GetComponent<csArbeitBaseController>().mPoupObj.activeSelf == true)
            {
                this.mPopupObj.GetComponent<csArbeitBaseController>().ButtonActionPopupOk();
            }
            else
            {
                // The sprite is refreshed before the popup is destroyed so it reflects any changes
                // made while the popup was open.
                this.Refresh();
                this.mMainController.UnderCoverOff();
                GameObject.Destroy(this.mPopupObj);
                this.mPopupObj = null;
                this.mPopupState = false;
            }
        }
    }
     
}
