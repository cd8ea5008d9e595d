/*
 * Shows the hero's level and five stats before and after a level-up. The earlier values come from
 * the saved underscore-separated "AgoHeroStatus" string and the current ones from the player info
 * manager. Accepting closes the popup and, depending on the saved tutorial state and the level
 * stored when the popup was shown, moves the tutorial toward the magic box, fires the blacksmith
 * event at level 10 or higher, or starts the ArbeitTutorial panel at level 40 or higher.
 */
using UnityEngine;
using System.Collections.Generic;

public class csLevelUpInfoPopup : MonoBehaviour 
{
	public csMainGameController mMainController;
	public List<UILabel> mAgoList		= new List<UILabel>();
	public List<UILabel> mCurrentList   = new List<UILabel>();
	public UILabel mCurrentLevel;
	public UILabel mAgoLevel;

	/// <summary>
	/// Set only in ShowLevelUpInfo and read in ButtonActionAccept, so the popup must be shown
	/// first; otherwise it stays 0 and no level-gated event fires.
	/// </summary>
	private int mLevel;

	public void ShowLevelUpInfo()
	{	
		this.gameObject.SetActive (true);
		string state = csPlayerSecure.GetInstance().GetString("TutorialState");
		if(state == "BattleEnd")
		{
			csPlayerSecure.GetInstance().SetString("TutorialState", "ShowLevelUpEnd");
		}

		string agoinfo = csPlayerSecure.GetInstance().GetString("AgoHeroStatus");
		// Element 0 is the old level and elements 1 onward fill mAgoList in order, so the string
		// needs at least mAgoList.Count + 1 parts; for example "5_10_8_2_100_50" gives "Lv.5" and
		// five stat labels.
		string[] agolist = agoinfo.Split('_');
		mAgoLevel.text = "Lv." + agolist[0];

		string info = csPlayerInfoManager.GetInstance().GetHeroInfo("Level");
		mCurrentLevel.text = "Lv." + info;
		mLevel = int.Parse(info);

		for(int i = 1; i < mAgoList.Count + 1; i++)
		{
			mAgoList [i - 1].text = agolist [i];
		}

		//Current
		string str_att = csPlayerInfoManager.GetInstance().GetHeroInfo("Att");
		string str_def = csPlayerInfoManager.GetInstance().GetHeroInfo("Def");
		string str_cri = csPlayerInfoManager.GetInstance().GetHeroInfo("Cri");
		string str_hp = csPlayerInfoManager.GetInstance().GetHeroInfo("Hp");
		string str_mp = csPlayerInfoManager.GetInstance().GetHeroInfo("Mp");

		// mCurrentList needs at least five labels, filled in the order Att, Def, Cri, Hp, Mp.
		mCurrentList [0].text = str_att;
		mCurrentList [1].text = str_def;
		mCurrentList [2].text = str_cri;
		mCurrentList [3].text = str_hp;
		mCurrentList [4].text = str_mp;
	}

	public void ButtonActionAccept()
	{
		csBGMManager.PlayEffect ("sound_0_08_ui_ok");
		this.gameObject.SetActive (false);
		string state = csPlayerSecure.GetInstance().GetString("TutorialState");

		if(state == "ShowLevelUpEnd")
		{
			csTutorialFindObject tuto = mMainController.gameObject.GetComponent<csTutorialFindObject>();
			tuto.FindHeirachyTransform(tuto.hierarchyContainer[0].transform, false, "Tutorial_3");
			mMainController.mTutorialArrowObj.SetActive(true);
			mMainController.mTutorialArrowObj.transform.localPosition = new Vector3(254.0f, -148.0f, 0.0f);
			csPlayerSecure.GetInstance().SetString("TutorialState", "ShowMagicBox");
			mMainController.mTutorialListener.Listener("Tutorial_8", null, null);
		}

		// The two level checks are independent, so at level 40 or higher both the blacksmith check
		// and the ArbeitTutorial check run.
		if(mLevel >= 10)
		{
			string state_Black = csPlayerSecure.GetInstance().GetString("BlackSmithEvent");
			// Any value other than "Y", including an unset one, fires the blacksmith event again
			// on every accept.
			if(state_Black != "Y")
			{
				mMainController.BlackSmithEvent();
			}
		}


		if(mLevel >= 40)
		{
			string state_Arbeit = csPlayerSecure.GetInstance().GetString("ArbeitTutorial");
			if(state_Arbeit == "Start")
			{
				GameObject tutorial = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel", string.Empty);
				tutorial.transform.parent = mMainController.mAnchor_Center;
				tutorial.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				// The new panel's controller replaces mMainController.mTutorialListener, so later
				// tutorial messages are sent to this panel.
				mMainController.mTutorialListener = tutorial.GetComponent<csTutorialController>();
				mMainController.mTutorialListener.Listener("ArbeitTutorial_1", null, null);
				mMainController.FindHeirachyTransform(mMainController.mUiRoot, false, "ArbeitButton");
			}
		}

	}
}
