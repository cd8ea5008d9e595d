/*
 * Thin holder for the job popup: it passes refresh and close presses on to csArbeitController and
 * shows or hides the result popup that a job slot opens after collecting.
 */
using UnityEngine;
using System.Collections.Generic;

public class csArbeitBaseController : MonoBehaviour {

    public csArbeitController mController;
    public GameObject         mPoupObj;
    public UILabel            mPoupCountLabel;
   
    public UISprite           mState;

    private List<csArbeitInfo> mInfoList = new List<csArbeitInfo>();

    public void Refresh()
    {
        mController.Refresh();
    }

    public void ButtonActionClose()
    {
        mController.ButtonActionClose();        
    }

    public void ButtonActionPopupOk()
    {
        mPoupObj.SetActive(false);        
    }

    public void ShowPopup(string _count)
    {

        mPoupObj.SetActive(true);
        // The count is shown with the unit suffix appended, so "5" reads "5 개".
        mPoupCountLabel.text = _count + " 개";
    }
}
