/*
 * Fills one quest row from a copy of its definition plus the player's saved progress, and claims
 * the row's reward. InintInfo needs Type and Index in the dictionary. It picks the buttons and
 * sprites to show from the Quest_State flag: Y is claimable, YY finished, anything else in
 * progress. For Label quests it also fills the progress bar. ButtonActionSuccess grants gems,
 * advances or closes the quest, sends the changed keys, then runs InintInfo again so the row shows
 * its new state.
 */
using UnityEngine;
using System.Collections.Generic;

public class csQuestPopupInfo : MonoBehaviour {

	public csQuestPopupController mQuestController;


	public GameObject mKakaoButton = null;
	public GameObject mSuccessButton = null;


	public UISlider mProgress = null;


	public UILabel mResultCountLabel = null;


	public UISprite mResultSprite = null;


	public GameObject mEndSprite = null;


	public GameObject mResultObj = null;


	public UILabel mTitleLabel = null;
	public UILabel mTitleDecLabel = null;

	public UILabel mQuestLevel = null;

	public csEventReceiver mListener = null;

	public string mIndex = string.Empty;
	public string mTag = string.Empty;
	/// <summary>
	/// Holds "kakao" or Label, which decides layout and claiming; any other value sets only the
	/// labels.
	/// </summary>
	private string mType = string.Empty;

	public void InintInfo(Dictionary<string, string> _info) {

		mType = _info["Type"];

		mIndex = _info["Index"];

		// A missing level counts as level 1; the number picks the TitleDec_<n>_Value and
		// ResultCount_<n> fields.
		string state = csPlayerSecure.GetInstance().GetString("Quest_Level_" + mIndex);
		if(state == string.Empty) {
			state = "Level_1";
		}
		state = state.Replace("Level_", string.Empty);

		mQuestLevel.text = "Lv." + state;

		string flag = csPlayerSecure.GetInstance().GetString("Quest_State_" + mIndex);
		// These rows have no progress bar: Y shows the enabled claim button, YY the end sprite,
		// and anything else the kakao button.
		if(mType == "kakao") {
			if(flag == "Y") {
				mSuccessButton.GetComponent<UIButton>().normalSprite = "equip_sell";
				mSuccessButton.GetComponent<UIButton>().enabled = true;
				mSuccessButton.SetActive(true);

				mEndSprite.SetActive(false);
				mProgress.gameObject.SetActive(false);
				mKakaoButton.SetActive(false);
				mResultObj.SetActive(true);
			} else if(flag == "YY") {

				mResultObj.SetActive(false);
				mSuccessButton.SetActive(false);
				mEndSprite.SetActive(true);
				mProgress.gameObject.SetActive(false);
				mKakaoButton.SetActive(false);
			} else {

				mResultObj.SetActive(true);
				mSuccessButton.SetActive(false);
				mProgress.gameObject.SetActive(false);
				mKakaoButton.SetActive(true);
				mEndSprite.SetActive(false);
			}
		} else if(mType == "Label") {
			mProgress.gameObject.SetActive(true);
			if(flag == "Y") {
				mSuccessButton.GetComponent<UIButton>().normalSprite = "equip_sell";
				mSuccessButton.GetComponent<UIButton>().enabled = true;
				mSuccessButton.SetActive(true);
				mEndSprite.SetActive(false);
				mKakaoButton.SetActive(false);
				mResultObj.SetActive(true);
			} else if(flag == "YY") {
				mSuccessButton.SetActive(false);
				mEndSprite.SetActive(true);
				mKakaoButton.SetActive(false);
				mResultObj.SetActive(false);
			} else {
				// In progress: the claim button stays visible but grey and disabled until the
				// count reaches the target.
				mSuccessButton.GetComponent<UIButton>().normalSprite = "trophy_gray_button";

				mSuccessButton.GetComponent<UIButton>().enabled = false;
				mSuccessButton.SetActive(true);
				mKakaoButton.SetActive(false);
				mEndSprite.SetActive(false);
				mResultObj.SetActive(true);
			}
		

			string result = csPlayerSecure.GetInstance().GetString("Quest_Count_" + mIndex);
			if(result == string.Empty) {
				result = "Count_0";
			}
			result = result.Replace("Count_", string.Empty);
			int count = int.Parse(result);
			int resultCount = int.Parse(_info["TitleDec_" + state + "_Value"]);
			// Progress is the count over the level target, capped at 1: 3 of 10 gives 0.3.
			if(count >= resultCount) {
				mProgress.value = 1.0f;
			} else {
				mProgress.value = ((float)count / (float)resultCount);
				result = result + "/" + _info["TitleDec_" + state + "_Value"];
			}
		}

		string lang = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		// Title keys use us in place of en, so English reads Title_us and TitleDec_us.
		if(lang == "en")
			lang = "us";

		mTitleLabel.text = _info["Title_" + lang];

		mTitleDecLabel.text = _info["TitleDec_" + lang];
		mResultCountLabel.text = _info["ResultCount_" + state];
	}

	public void ButtonActionSuccess() {
		GameObject obj = GameObject.Find("MainGameController");
		csMainGameController _controller = null;
		if(obj != null) {
			_controller = obj.GetComponent<csMainGameController>();
		}

		// A separate copy so Index can be added before this row is set up again.
		Dictionary<string, string> info = new Dictionary<string, string>(mQuestController.GetQuestInfo(mIndex));
		List<string> tagList = new List<string>();
		List<string> valueList = new List<string>();

		if(mType == "kakao") {
			csBGMManager.PlayEffect("sound_0_08_ui_ok");
			csPlayerSecure.GetInstance().SetString("KakaoButtonAction", "YY");
			csPlayerSecure.GetInstance().SetString("Quest_State_0", "YY");

			tagList.Add("KakaoButtonAction");
			valueList.Add("YY");

			tagList.Add("Quest_State_0");
			valueList.Add("YY");
			
			// This reward is a fixed 50 gems, whatever the quest level.
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem",  "50", false);
			_controller.RefreshCharge();
			_controller.ButtonActionKakao();
			
		} else if(mType == "Label") {

			csBGMManager.PlayEffect("sound_0_08_ui_ok");
			string state = csPlayerSecure.GetInstance().GetString("Quest_Level_" + mIndex);
			if(state == string.Empty) {
				state = "Level_1";
			}
			state = state.Replace("Level_", string.Empty);

			string result = info["ResultCount_" + state];

			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", result, false);

			// Level 8 is the last: below it the level rises and the state returns to N, while at 8
			// the quest is closed with YY.
			if(state != "8") {
				int count = int.Parse(state);
				count++;
				csPlayerSecure.GetInstance().SetString("Quest_Level_" + mIndex, "Level_" + count.ToString());
				csPlayerSecure.GetInstance().SetString("Quest_State_" + mIndex, "N");
				tagList.Add("Quest_Level_" + mIndex);
				valueList.Add("Level_" + count.ToString());
			} else {
				csPlayerSecure.GetInstance().SetString("Quest_State_" + mIndex, "YY");
			}
			tagList.Add("Quest_State_" + mIndex);
			valueList.Add(csPlayerSecure.GetInstance().GetString("Quest_State_" + mIndex));
			
		}

		if(tagList.Count > 0)
			csGameInfoController.GetInstance().SetPlayerSecureData(tagList, valueList, false);
		// InintInfo needs Index and runs after RefreshQuestListState, so a new level whose count
		// already meets its target shows as claimable at once.
		info.Add("Index", mIndex);
		mQuestController.RefreshQuestListState();
		InintInfo(info);

		_controller.RefreshCharge();
	}
}
