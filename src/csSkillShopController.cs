/*
 * Runs the skill upgrade screen. Skill open flags and levels are read from csPlayerSecure,
 * per-level skill details come from csPlayerInfoManager, and skill points are spent through
 * csCashItemInfoManager. ShowSkill must run before an upgrade, since it sets mHeroLevel and
 * mAllSkillLevel. ShowLeftInfo records the selected skill in mCurrentIndex, mCurrentKey and
 * mCurrentLevel, which ButtonActionUpgrade then reads. Replies tagged "UpEnd" and "GoShop" come
 * back through Listener. Most steps look up the "MainGameController" object to refresh coins,
 * quests, the tutorial or the New icon, and skip that part when it is not found.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSkillShopController : csEventReceiver {
	
	public UILabel mLeftNameLabel;							//스킬 이름 label
	public UILabel mLeftDecLabel;							//스킬 설명 label
	public UILabel mLeftInfoNameLabel;						//스킬 인포 네임 label
	public UILabel mLeftLevelLabel;							//스킬 레벨 label
	
	public UISprite mItemSprite;							//스킬 아이템 sprite
	
	public UILabel mSkillPointLabel;						//스킬 포인트 label
	
	/// <summary>
	/// ShowLeftInfo fills index 0 with the mana value, 1 with the level entry and 2 with the cool
	/// value for the current level; mAfterLabel holds the same three for the next level.
	/// </summary>
	public List<UILabel> mCurrentLabel = new List<UILabel>();
	public List<UILabel> mAfterLabel = new List<UILabel>();

	/// <summary>
	/// These lists are indexed by skill slot 0 to 5, so each needs at least six entries.
	/// </summary>
	public List<GameObject> mCoverObj = new List<GameObject>();
	public List<UILabel> mButtonLvLabel = new List<UILabel>();

	public List<GameObject> mOpenLabel = new List<GameObject>();
	
	public GameObject mSkillEffectObj;
	
	/// <summary>
	/// mCurrentLevel holds only the level digits, without the "Lv." prefix, because
	/// ButtonActionUpgrade parses it as an int.
	/// </summary>
	private string mCurrentIndex = string.Empty;
	private string mCurrentKey = string.Empty;
	private string mCurrentLevel = string.Empty;
	
	/// <summary>
	/// Sum of the levels of slot 0 and every opened slot from 1 to 5, rebuilt in ShowSkill and
	/// raised by one per upgrade; it is saved as the count for quest 7.
	/// </summary>
	private int mAllSkillLevel = 0;

	/// <summary>
	/// An upgrade is allowed only while this is greater than the skill level; it stays 0 until
	/// ShowSkill runs, so an upgrade before that falls to the message branch.
	/// </summary>
	private int mHeroLevel = 0;

	//화면 켜질때 실행되는 함수
	void OnEnable(){
		//차지 및 코인 정보 변경하기
		RefreshCharge();

		// Also covers slot 0 and reveals only slots whose SkillOpen flag is "Y".
		RefreshSkillButton();
	}
	
	//팝업메세지로 부터의 응답
	public override void Listener(string _tag = "",Dictionary<string,string> _info = null, Transform _transform = null) {
		
		//스킬 업그레이드 후 End처리
		if(_tag == "UpEnd"){
			// Hides the effect that ButtonActionUpgrade switches on.
			mSkillEffectObj.SetActive(false);
			string mCurrentState = csPlayerSecure.GetInstance().GetString("TutorialState");
			//튜토리얼 화면일때
			if(mCurrentState == "ShowSkill"){	
				csPlayerSecure.GetInstance().SetString("TutorialState","ShowSkillEnd");	
				
				//튜토리얼 목록에 넘어 가기
				csMainGameController mMainGameController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();
				mMainGameController.mTutorialListener.Listener("Tutorial_13");
				
			}
		}else if(_tag == "GoShop"){
			
			// The reply must carry a "RESULT" key; a missing key throws. Only "Y" forwards a
			// "Grow" request to the main controller.
			string mResult = _info["RESULT"];
			
			if(mResult == "Y"){
				
				GameObject mMainGameController = GameObject.Find("MainGameController");
				if(mMainGameController != null){
					csMainGameController mInfoController = mMainGameController.GetComponent<csMainGameController>();
					Dictionary<string,string> mParam = new Dictionary<string,string>();
					mParam.Add("RESULT","Grow");
					mInfoController.Listener("ButtonActionListener",mParam);
				}
			}
			
		}
	}
	
	//스킬 보여주기
	public void ShowSkill(){
		
		mHeroLevel = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("Level"));
		
		mAllSkillLevel = 0;
		
		gameObject.SetActive(true);
		
		//기본 공격 보여주기
		string mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_0");
		// Slot 0 is shown without checking any SkillOpen flag. Levels are stored as "Lv.N", so
		// "Lv.3" becomes "3" and adds 3 to the total.
		mButtonLvLabel[0].text = mSkillLv;
		mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
		mAllSkillLevel = mAllSkillLevel + int.Parse(mSkillLv);
		// Selects slot 0 by default; the three assignments below repeat what ShowLeftInfo has just
		// set.
		ShowLeftInfo("Skill_Heal",mSkillLv,"0");
		
		//스킬 카운트 오픈되어 있는 워드만 연산하기
		mCurrentIndex = "0";
		mCurrentKey = "Skill_Heal";
		mCurrentLevel = mSkillLv;	 
		
		
		// Slots 1 to 5 are shown only when their open flag is "Y"; a locked slot shows its open
		// label, hides its level and adds nothing to the total.
		for(int i = 1; i < 6 ; i++){
			string mOpenState = csPlayerSecure.GetInstance().GetString("SkillOpen_" + i.ToString());
			if(mOpenState == "Y"){
				mOpenLabel[i].SetActive(false);
				mButtonLvLabel[i].gameObject.SetActive(true);
				
				mCoverObj[i].SetActive(false);
				mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_" + i.ToString());
				
				mButtonLvLabel[i].text = mSkillLv;
				mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
				mAllSkillLevel = mAllSkillLevel + int.Parse(mSkillLv);
			}else{
				mOpenLabel[i].SetActive(true);
				mButtonLvLabel[i].gameObject.SetActive(false);
			}
		}

		//게임 화면 New 이미지 끄기
		GameObject mGameControllerObj = GameObject.Find("MainGameController");
		if(mGameControllerObj != null){
			csMainGameController mInfoController = mGameControllerObj.GetComponent<csMainGameController>();

			string mSkillCount = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSkillPoint");

			// The count is compared as a string, so only an exact "0" turns the New icon off.
			if(mSkillCount == "0"){

				mInfoController.OffSkillNew();

			}
		}
		
	}

	//좌측 정보창 보여주기
	public void ShowLeftInfo(string _key,string _lv,string _index){
			
		mCurrentIndex = _index;
		mCurrentLevel = _lv;
		mCurrentKey = _key;
		
		mLeftLevelLabel.text = "Lv." + _lv;
		
		string mLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
			
		// The stored language "en" is mapped to "us" to build the Name_, Dec_ and InfoName_ keys.
		if(mLanguage == "en"){
			mLanguage = "us";
		}
		
		Dictionary<string,string> mSkillInfo = new Dictionary<string, string>(csPlayerInfoManager.GetInstance().GetSkillInfo(_key));
		
		// The next level is capped at 50: level 7 previews level 8, while level 50 previews 50
		// again, so both label sets match.
		int mCurrentLv = int.Parse(_lv);
		string mAfterLv = string.Empty;
		if(mCurrentLv < 50){
			mAfterLv = (mCurrentLv + 1).ToString();
		}else{
			mAfterLv = _lv;
		}
		
		mItemSprite.spriteName = mSkillInfo["ImageName"];
		mLeftNameLabel.text = mSkillInfo["Name_" + mLanguage];
		
		string mDecString = mSkillInfo["Dec_" + mLanguage];
		// The text stores line breaks as the two characters backslash and n, which are turned into
		// real newlines here.
		mDecString = mDecString.Replace("\\n","\n");
		
		mLeftDecLabel.text = mDecString;
		
		string mInfoNameString = mSkillInfo["InfoName_" + mLanguage];
		mInfoNameString = mInfoNameString.Replace("\\n","\n");
		
		mLeftInfoNameLabel.text = mInfoNameString;

		// Reads the keys "Level_N", "Level_N_Mana" and "Level_N_Cool"; a level missing from the
		// skill data throws.
		mCurrentLabel[1].text = mSkillInfo["Level_" + _lv];
		mCurrentLabel[0].text = mSkillInfo["Level_" + _lv + "_Mana"];
		mCurrentLabel[2].text = mSkillInfo["Level_" + _lv + "_Cool"];
		
		//강화후 스킬 정보
		mAfterLabel[1].text = mSkillInfo["Level_" + mAfterLv];
		mAfterLabel[0].text = mSkillInfo["Level_" + mAfterLv + "_Mana"];
		mAfterLabel[2].text = mSkillInfo["Level_" + mAfterLv + "_Cool"];
		
	}

	
	//기술버튼 refresh
	void RefreshSkillButton(){
		
		// Only opened slots are updated; covers and labels of locked slots are left as they are.
		for(int i = 0; i < 6 ; i++){
			string mOpenState = csPlayerSecure.GetInstance().GetString("SkillOpen_" + i.ToString());
			
			if(mOpenState == "Y"){
				mCoverObj[i].SetActive(false);
				mButtonLvLabel[i].text = csPlayerSecure.GetInstance().GetString("SkillLv_" + i.ToString());
			}
		}
	}
	
	
	//현재 보유중인 코인 갯수 갱신
	public void RefreshCharge(){
		
		GameObject mMainGameObj = GameObject.Find("MainGameController");
		
		if(mMainGameObj != null){
			csMainGameController mMainGameController = mMainGameObj.GetComponent<csMainGameController>();
			mMainGameController.RefreshCharge(); // 상단 필드 정보 갱신			
		}
		
		string mSkillCount = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSkillPoint");
		mSkillPointLabel.text = mSkillCount;
	}

	//업그레이드 하기
	public void ButtonActionUpgrade(){
		
		// The count is read before any point is spent, and the final New-icon check at the end
		// uses this value.
		string mSkillCount = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSkillPoint");
		
		
		GameObject mGameController = GameObject.Find("MainGameController");
		
		int mCurrentSkillCount = int.Parse(mSkillCount);
		// An upgrade needs at least one point, a skill level below 50 and a hero level above the
		// skill level; with hero level 10, a skill at 9 rises to 10, while a skill at 10 gets
		// message 11.
		if(mCurrentSkillCount >= 1){
			
			int mCurrentSkillLv = int.Parse(mCurrentLevel);
			
			if(mCurrentSkillLv < 50){
				
				if(mHeroLevel > mCurrentSkillLv){
					
					csBGMManager.PlayEffect("sound_0_13_ping");
					
					List<string> mKeyData = new List<string>();
					List<string> mValueData = new List<string>();
					
					//스킬포인트 갱신
					mCurrentSkillCount = mCurrentSkillCount - 1;
					
					//현재 스킬포인트 갯수 변경하기
					csCashItemInfoManager.GetInstance().SubItemCount("CurrentSkillPoint","1");
					
					//스킬 레벨 갱신
					mCurrentSkillLv = mCurrentSkillLv + 1;
					
					// Each changed key and value is paired by position in mKeyData and mValueData
					// for the save call below.
					csPlayerSecure.GetInstance().SetString("SkillLv_" + mCurrentIndex,"Lv." + mCurrentSkillLv.ToString());
					
					mKeyData.Add("SkillLv_" + mCurrentIndex);
					mValueData.Add("Lv." + mCurrentSkillLv.ToString());
					
					//좌측 정보 다시 그리기
					ShowLeftInfo(mCurrentKey,mCurrentSkillLv.ToString(),mCurrentIndex);
					
					//차지 및 코인 정보 변경하기
					RefreshCharge();
					
					//오른쪽 스킬 레벨 표시하기
					RefreshSkillButton();
					
					//이펙트 재생
					mSkillEffectObj.SetActive(true);
					
					// mAllSkillLevel is raised by hand because this path does not call ShowSkill
					// again.
					mAllSkillLevel += 1;
					
					string mQuestCountString = csPlayerSecure.GetInstance().GetString("Quest_Count_7");
					
					if(mQuestCountString == string.Empty){
						mQuestCountString = "Count_0";
					}
					
					mQuestCountString = mQuestCountString.Replace("Count_",string.Empty);
					int mQuestCount = int.Parse(mQuestCountString);
					
					// The parsed stored count is replaced by the total skill level, so with levels
					// 3 and 2 the upgrade saves "Count_6".
					mQuestCount = mAllSkillLevel;
					
					csPlayerSecure.GetInstance().SetString("Quest_Count_7","Count_" + mQuestCount.ToString());
					
					mKeyData.Add("Quest_Count_7");
					mValueData.Add("Count_" + mQuestCount.ToString());
					
					// Both changed keys go out in one call, paired by position in the two lists.
					csGameInfoController.GetInstance().SetPlayerSecureData(mKeyData, mValueData,false);
					
					if(mGameController != null){
						mGameController.GetComponent<csMainGameController>().mQuestController.RefreshQuestListState("7");						
					}
					
					//스킬포인트가 없으면 스크롤 포인트 new 아이콘 off처리하기
					if(mCurrentSkillCount == 0){
						
						if(mGameController != null){
							csMainGameController mMainGameController = mGameController.GetComponent<csMainGameController>();
							string mPointCount = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSkillPoint");
							if(mPointCount == "0"){
								
								mMainGameController.OffSkillNew();
								
							}
						}
					}
				}else{
					
					if(mGameController != null){
						csMainGameController mInfoController = mGameController.GetComponent<csMainGameController>();
						// Message 11 is shown when the hero level does not exceed the skill level.
						mInfoController.ShowMessage(LO.GetInstance().mStringList[11]);

					}
				}
				
				
			}else{
				if(mGameController != null){
					csMainGameController mInfoController = mGameController.GetComponent<csMainGameController>();
					
					// Message 12 is shown when the skill is already at level 50.
					mInfoController.ShowMessage(LO.GetInstance().mStringList[12]);
				}
			}
			
		}else{
			
			//튜토리얼 상태 확인
			string mCurrentState = csPlayerSecure.GetInstance().GetString("TutorialState");
			
			//상점으로 이동 함수
			//튜토리얼이면 성장 버튼 없이 보이기
			if(mCurrentState != "ShowSkill"){
				if(mGameController != null){
					csMainGameController mInfoController = mGameController.GetComponent<csMainGameController>();
					mInfoController.ShowMessageAlert(LO.GetInstance().mStringList[13],this,"GoShop");
				}
			}
		}
		
		
		
		//스킬포인트가 없으면 스크롤 포인트 new 아이콘 off처리하기
		if(mGameController != null){
			csMainGameController mMainGameController = mGameController.GetComponent<csMainGameController>();
			// This uses the count from before the upgrade, so here it fires only when there were
			// no points at the start; running out after an upgrade is handled above.
			if(mSkillCount == "0"){
				
				mMainGameController.OffSkillNew();
				
			}
		}
		

	}
	
	//스킬포인트 구매하기
	public void ButtonActionSkillPointBuy(){
		
		GameObject mMainGameController = GameObject.Find("MainGameController");
		
		csMainGameController mInfoController = mMainGameController.GetComponent<csMainGameController>();
		// The answer to this offer comes back to Listener under the "GoShop" tag.
		mInfoController.ShowMessageAlert(LO.GetInstance().mStringList[14],this,"GoShop");
		
		
	}


	//종료
	public void ButtonActionClose(){
		
		// Closing refreshes the top coin display, removes the main screen cover, moves the
		// tutorial on after "ShowSkillEnd", and then destroys this screen object.
		csBGMManager.PlayEffect("sound_0_06_inventory_off");
		
		GameObject mGameObject = GameObject.Find("MainGameController");
		if(mGameObject != null){
			csMainGameController mController = mGameObject.GetComponent<csMainGameController>();					
			mController.RefreshCharge();
			mController.UnderCoverOff();
			
			string mCurrentState = csPlayerSecure.GetInstance().GetString("TutorialState");
			//튜토리얼 화면일때
			if(mCurrentState == "ShowSkillEnd"){		
				mController.mTutorialListener.Listener("Tutorial_13_2");
			}
			
		}
		
		Destroy(gameObject);
	}

		
	//스킬 버튼 콜백
	public void ButtonAction_1(){
		
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		
		string mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_0");
		mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
		
		ShowLeftInfo("Skill_Heal",mSkillLv,"0");
		
	}
	public void ButtonAction_3(){
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		
		string mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_1");
		mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
		ShowLeftInfo("Skill_Charge",mSkillLv,"1");
	}
	public void ButtonAction_4(){
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		
		string mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_2");
		mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
		ShowLeftInfo("Skill_SuperMode",mSkillLv,"2");
	}
	public void ButtonAction_5(){
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		
		string mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_3");
		mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
		ShowLeftInfo("Skill_Double",mSkillLv,"3");
	}
	public void ButtonAction_6(){
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		
		string mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_4");
		mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
		ShowLeftInfo("Skill_Lightning",mSkillLv,"4");
	}
	public void ButtonAction_7(){
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		
		string mSkillLv = csPlayerSecure.GetInstance().GetString("SkillLv_5");
		mSkillLv = mSkillLv.Replace("Lv.",string.Empty);
		ShowLeftInfo("Skill_Death",mSkillLv,"5");
	}

}
