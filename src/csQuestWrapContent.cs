/*
 * Recycles quest rows in a scrolling wrap list, filling each row from the quest controller as it
 * moves into place.
 */
using UnityEngine;
using System.Collections.Generic;

public class csQuestWrapContent : UIWrapContent {

	public csQuestPopupController mQuestInfo = null;

	protected override void UpdateItem (Transform item, int index) {

		// The quest index comes from the row's y position, not the index argument: y = -240 with
		// itemSize 120 gives -2, then 2.
		int realIndex = Mathf.RoundToInt(item.localPosition.y / itemSize);
		realIndex = Mathf.Abs(realIndex);

		string state = csPlayerSecure.GetInstance().GetString("Quest_State_" + realIndex.ToString());
		if(state != "Y" || state != "YY") {
			// The row gets a copy of Quest_<index> with Index added, which InintInfo needs, and
			// reports to the csEventReceiver on the controller's object.
			Dictionary<string, string> info = mQuestInfo.GetQuestInfo(realIndex.ToString());
			
			csQuestPopupInfo button = item.gameObject.GetComponent<csQuestPopupInfo>();

			info.Add("Index", realIndex.ToString());
			
			button.InintInfo(info);
			button.mListener = mQuestInfo.gameObject.GetComponent<csEventReceiver>();
			button.mTag = info["Tag"];
			
		} else if(state == "Y") {
			Dictionary<string, string> info = mQuestInfo.GetQuestInfo(realIndex.ToString());
			
			csQuestPopupInfo button = item.gameObject.GetComponent<csQuestPopupInfo>();

			info.Add("Index", realIndex.ToString());

			button.InintInfo(info);
			button.mListener = mQuestInfo.gameObject.GetComponent<csEventReceiver>();
			button.mTag = info["Tag"];
		} else if(state == "YY") {
			Dictionary<string, string> info = mQuestInfo.GetQuestInfo(realIndex.ToString());
			
			csQuestPopupInfo button = item.gameObject.GetComponent<csQuestPopupInfo>();

			info.Add("Index", realIndex.ToString());

			button.InintInfo(info);
			button.mListener = mQuestInfo.gameObject.GetComponent<csEventReceiver>();
			button.mTag = info["Tag"];
		}
	}

}
