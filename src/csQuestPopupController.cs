/*
 * Holds quest definitions loaded from the QuestInfo XML and keeps each quest's progress flags in
 * csPlayerSecure current. A quest's state is empty or N while in progress, Y when claimable and YY
 * when finished. Start parses the XML into mQuestInfo, links the wrap list back to this controller
 * and runs RefreshQuestListState. That turns quests whose count has reached the current level's
 * target into Y, and shows mCheckObj while any quest is Y. Rows get copies of quest data through
 * GetQuestInfo; Listener grants rewards, advances quest levels and sends the changed keys to
 * csGameInfoController.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class csQuestPopupController : csEventReceiver {

	public csQuestWrapContent QuestWrap = null;
	public csMainGameController mMainGameController = null;

	public GameObject mCheckObj = null;
	public GameObject mQuestListObj = null;
	public GameObject mBaseObj = null;

	public List<csQuestPopupInfo> mWrapInfo = new List<csQuestPopupInfo>();

	private string mState = string.Empty;
	/// <summary>
	/// Keyed by the text of each entry's first child, which lookups expect as Quest_&lt;n&gt;; each
	/// value maps every other child's element name to its inner XML.
	/// </summary>
	Dictionary<string, Dictionary<string, string>> mQuestInfo = new Dictionary<string, Dictionary<string, string>> ();

	public bool OnQuestPopup() {
		if(mQuestListObj.activeSelf) {
			return true;
		}
		return false;
	}

	void Start () {

		string fileName = "QuestInfo";
		var currentDocument = csXMLParserManager.GetInstance().GetXmlDocumentFileName(fileName);

		// root
		XmlNode root_node = currentDocument.DocumentElement;
		
		if( root_node.HasChildNodes ) {
			var xml_node_list = root_node.ChildNodes;
			
			for(int i=0; i<xml_node_list.Count; ++i) {
				XmlNode parent_node = xml_node_list[i];
				
				string index = string.Empty;
				
				Dictionary<string, string> info = new Dictionary<string, string>();
				
				// The first child becomes the key and the loop below skips it; a repeated key or
				// child name makes Dictionary.Add throw.
				index = parent_node.ChildNodes[0].InnerXml;
				
				for(int j=1; j < parent_node.ChildNodes.Count; ++j) {
					
					string key = parent_node.ChildNodes[j].Name;
					string value = parent_node.ChildNodes[j].InnerXml;
					
					info.Add(key, value);
				}
				
				mQuestInfo.Add(index, info);
			}
		}

		// Gives the wrap list a way back to this controller for quest data as it recycles rows.
		QuestWrap.mQuestInfo = this;
		RefreshQuestListState();
	}

	public void ShowQuest() {
		mQuestListObj.SetActive(true);
		RefreshWrapList();
	}

	private void RefreshWrapList() {

		for(int i = 0; i < mWrapInfo.Count; i++) {
			// Rows with an empty index are left alone; the others get a fresh copy with Index
			// added, which InintInfo reads.
			if(mWrapInfo[i].mIndex != string.Empty) {
				Dictionary<string, string> info = GetQuestInfo(mWrapInfo[i].mIndex);
				info.Add("Index", mWrapInfo[i].mIndex);
				mWrapInfo[i].InintInfo(info);
				mWrapInfo[i].mListener = this;
				mWrapInfo[i].mTag = info["Tag"];
			}
		}
	}

	public void ButtonActionClose() {
		csBGMManager.PlayEffect("sound_0_06_inventory_off");
		mQuestListObj.SetActive(false);
		mBaseObj.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		mMainGameController.UnderCoverOff();
	} 

	public void RefreshQuestListState() {
		mState = string.Empty;
		// Checks quests 0 to 19; each needs a Quest_<i> entry with a TitleDec_<level>_Value field,
		// or the lookup throws.
		for(int i = 0; i < 20; i++) {
			string state = csPlayerSecure.GetInstance().GetString("Quest_State_" + i.ToString());
			if(state == "N" || state == string.Empty) {
				string result = csPlayerSecure.GetInstance().GetString("Quest_Count_" + i.ToString());
				if(result == string.Empty) {
					result = "Count_0";
				}
				result = result.Replace("Count_", string.Empty);
				int count = int.Parse(result);

				string level = csPlayerSecure.GetInstance().GetString("Quest_Level_" + i.ToString());
				if(level == string.Empty) {
					level = "Level_1";
				}
				level = level.Replace("Level_", string.Empty);
				// Target for the current level: with Quest_Level_2 set to Level_3 the target is
				// TitleDec_3_Value of Quest_2, and a count of 12 against a target of 10 sets the
				// state to Y.
				string resultCount = mQuestInfo["Quest_" + i.ToString()]["TitleDec_" + level + "_Value"];
				int levelValue = int.Parse(resultCount);

				if(count >= levelValue) {
					csPlayerSecure.GetInstance().SetString("Quest_State_" + i.ToString(), "Y");
					mCheckObj.SetActive(true);
					mState = "Y";
				}
			} else if(state == "Y") {
				mCheckObj.SetActive(true);
				mState = "Y";
			}
		}

		// Hides the check mark when no quest ended the loop as Y; YY quests do not keep it shown.
		if(mState != "Y" || mState == string.Empty) {
			mCheckObj.SetActive(false);
		}

	}

	/// <summary>
	/// Same check for one quest; it can show mCheckObj but never hides it.
	/// </summary>
	public void RefreshQuestListState(string _index) {
		string state = csPlayerSecure.GetInstance().GetString("Quest_State_" + _index.ToString());
		if(state == "N" || state == string.Empty) {
			string result = csPlayerSecure.GetInstance().GetString("Quest_Count_" + _index.ToString());
			if(result == string.Empty) {
				result = "Count_0";
			}
			result = result.Replace("Count_", string.Empty);
			int count = int.Parse(result);

			string level = csPlayerSecure.GetInstance().GetString("Quest_Level_" + _index.ToString());
			if(level == string.Empty) {
				level = "Level_1";
			}
			level = level.Replace("Level_", string.Empty);
			string resultCount = mQuestInfo["Quest_" + _index.ToString()]["TitleDec_" + level + "_Value"];
			int levelValue = int.Parse(resultCount);

			if(count >= levelValue) {
				csPlayerSecure.GetInstance().SetString("Quest_State_" + _index.ToString(), "Y");
				mCheckObj.SetActive(true);
			}
		} else if(state == "Y") {
			mCheckObj.SetActive(true);
				
		}
	}

	public Dictionary<string, string> GetQuestInfo(string _index) {

		Dictionary<string, string> result = new Dictionary<string, string>();
		
		// Returns a copy, so callers can add Index without changing the cached definition; an
		// unknown index throws KeyNotFoundException.
		result = new Dictionary<string, string>(mQuestInfo["Quest_" + _index]);

		return result;
	}

	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		List<string> tagList = new List<string>();
		List<string> valueList = new List<string>();

		// The "kakao" tag records the button press and marks quest 0 as finished (YY).
		if(_tag == "kakao") {
			csPlayerSecure.GetInstance().SetString("KakaoButtonAction", "Y");
			csPlayerSecure.GetInstance().SetString("Quest_State_0", "YY");

			tagList.Add("KakaoButtonAction");
			valueList.Add("Y");

			tagList.Add("Quest_State_0");
			valueList.Add("YY");

			mMainGameController.ButtonActionKakao();
		} else if(_tag == "Gem") {
			string index = _info["Index"];

			string state = csPlayerSecure.GetInstance().GetString("Quest_Level_" + index);
			if(state == string.Empty) {
				state = "Level_1";
			}
			state = state.Replace("Level_", string.Empty);
			
			// The current level's reward goes to CurrentGem; levels below 8 advance one level with
			// state N, while level 8 stays and becomes YY.
			string result = mQuestInfo["Quest_" + index]["ResultCount_" + state];
			
			csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem",  result, false);

			if(state != "8") {
				int count = int.Parse(state);
				count++;
				csPlayerSecure.GetInstance().SetString("Quest_Level_" + index, "Level_" + count.ToString());
				csPlayerSecure.GetInstance().SetString("Quest_State_" +index, "N");
				tagList.Add("Quest_Level_" + index);
				valueList.Add("Level_" + count.ToString());
			} else {
				csPlayerSecure.GetInstance().SetString("Quest_State_" +index, "YY");
			}
			tagList.Add("Quest_State_" + index);
			valueList.Add(csPlayerSecure.GetInstance().GetString("Quest_State_" + index));

			RefreshQuestListState();
		}
		// Only changed keys are sent; the Quest_State value is read back after the write, so it
		// carries N or YY.
		if(tagList.Count > 0)
			csGameInfoController.GetInstance().SetPlayerSecureData(tagList, valueList, false);
	}
}
