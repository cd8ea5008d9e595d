/*
 * Runs one battle session from the intro run-in to the result screen. Start reads saved player
 * data to set the gold cap, item cap, stage number and opened skills, then builds a map. Listener
 * receives string tags from the black cover, the hero mover and this class itself, and moves the
 * flow forward through Invoke timers: intro, spawning, stage end, next stage, and finally GameEnd.
 * Each monster death goes through MonsterDie, which rolls gold, gems, items and experience and
 * ends the stage once kills reach the stage's enemy count. The six skill buttons share one
 * pattern: a ready slider, a mana check, the effect, then a repeating Invoke that refills the
 * slider, while mStageEndSkillLock, mPauseState and Time.timeScale are shared by all these paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Inherits csEventReceiver so that the cover animation, the hero move controller and other objects
/// can report back through Listener with a tag string.
/// </summary>
public class csBattleGameController : csEventReceiver
{
	/// <summary>
	/// Created hidden in Start and reused by ButtonActionHeal, which only loads a new Heal_Base
	/// when this reference has become null.
	/// </summary>
	private GameObject mHeal_Base;
	/// <summary>
	/// Live monsters of the current stage. The spawner adds each new monster, MonsterDie removes
	/// it, and pause, lightning and speed changes iterate over it.
	/// </summary>
	public	List<GameObject> mMonsterContainer = new List<GameObject>();
	public	Camera mGameCam;
	public	Camera mUiCam;
	public	UISlider mBossHpBar;
	public	UILabel mBossHpLabel;
	/// <summary>
	/// MonsterDie replaces this with the tutorial message panel it creates. ShowGrrogy and
	/// ButtonActionPause then send the later tutorial steps to that panel.
	/// </summary>
	public	csEventReceiver mTutorialListener;

	public	Transform mAnchor_Center;
	public	GameObject mTutorialArrowObj;
	public	GameObject mBattlaStartPanel;
	public	GameObject mInfoUi;
	public	GameObject mHealParent;
	public	GameObject mMessagePopup;
	public	UILabel mMessageLabel;

	/// <summary>
	/// The slot index is shared by these three lists, mSkillName and the saved "SkillLv_i" and
	/// "SkillOpen_i" keys. A slider value of 1 means the skill is off cooldown, and the cooldown
	/// ticks raise it by 0.01. A cover hides a skill that is not opened; an off object greys out a
	/// skill that can't be used right now.
	/// </summary>
	public	List<UISlider> mSkillSlider = new List<UISlider>();
	public	List<GameObject> mSkillCover = new List<GameObject>();
	public	List<GameObject> mSkillOff = new List<GameObject>();

	/// <summary>
	/// Speed given to each newly spawned monster. SetEnemySpeed changes it and also pushes the new
	/// value to the monsters already alive.
	/// </summary>
	private	float mEnemySpeed = 4.0f;
	public	GameObject mHeroObject;
	/// <summary>
	/// Always the component of the most recently created hero, because CreateHero assigns it. The
	/// intro hero is destroyed in GameStartReady, and TrueCreateHero then points this at the battle
	/// hero.
	/// </summary>
	private	csBattleHeroDefault mHeroCom;

	public	GameObject mPausePanel;
	public	UILabel mGetItemCountLabel;

	public	csBattleMoveController mHeroMoveController;
	public	csStageClearController mStageClearController;
	public	csBackGroundScrolling mBackGroundScrolling;
	public	csBlackCoverUnderUIComponent mBlackCoverUnderUI;

	public	GameObject mBattleEndLineObj;
	public	GameObject mGrrogyObj;

	public	GameObject mHpBarParent;
	public	UISlider mHpBar;
	public	UISlider mManaBar;
	public	UILabel mManaLabel;

	public	UILabel mGoldLabel;
	public	UISlider mGoldBar;

	/// <summary>
	/// Experience summed over every stage of the session from each killed monster's "Exp" value. It
	/// is passed to the clear screen in GameEnd.
	/// </summary>
	BigInteger mStageGetExp = 0;

	/// <summary>
	/// Lets the not-enough-mana popup show at most once a second. A skill button clears it when it
	/// shows the popup, and ManaBurnOff sets it again one second later.
	/// </summary>
	bool mManaBurnMessage = true;

	public	GameObject mBlackTileObject;

	public	GameObject mRedBackGround;
	public	GameObject mYellowBackGround;

	/// <summary>
	/// Filled in Start with one base-10 BigInteger for each entry of the HeroLevelUpPoint XML.
	/// </summary>
	List<BigInteger> mNextLevelPoint = new List<BigInteger>();

	/// <summary>
	/// While true, every skill button returns at once without doing anything.
	/// </summary>
	public	bool mDebuffSkillLock;
	/// <summary>
	/// After Start this is the stage number as a plain numeric string. Boss runs keep the +1000
	/// offset here, so boss stage 5 is held as "1005". It is also the key passed to GetStageInfo
	/// for enemy counts and names.
	/// </summary>
	string mStageLevel = "Stage_1";

	public	GameObject mStageHeroCheck;

	public	GameObject mWarningObj;

	List<int> mSkillUseManaValue = new List<int>();
	/// <summary>
	/// Items picked up this session, keyed "Get_Item_0", "Get_Item_1" and so on in pickup order.
	/// Its Count is compared with mGetItemCount as the item cap.
	/// </summary>
	Dictionary<string , Dictionary<string,string>> mGetItemList = new Dictionary<string, Dictionary<string, string>>();

	public	GameObject	mFastBase;
	public	UISlider mFastSlider;
	public	UILabel mFastTimeLabel;
	/// <summary>
	/// True while the fast skill runs. TimeScaleRefresh and unpausing go back to a time scale of
	/// 1.5 instead of 1 while it is set.
	/// </summary>
	bool mFastMode = false;

	GameObject mPetObject;

	List<string> mSkillName = new List<string>();

	public	UILabel mStageLabel;

	GameObject mShieldEffectObj;
	GameObject mBerserkerEffectObj;
	/// <summary>
	/// The equipped horse's key with "Horse_" removed. The Death skill passes it to SetHeroPos when
	/// it enlarges the hero.
	/// </summary>
	string mHorseKey = string.Empty;

	void Awake()
	{
		// A saved language of "en" is turned into "us" before localization data loads. GetItem,
		// GetSubItem and the tutorial item apply the same mapping when they choose the "Name_" and
		// "Dec_" columns.
		string zLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		
		if(zLanguage == "en")
			zLanguage = "us";
		
		LO.ScriptInitData (zLanguage);
	}

	void Start () 
	{
		// 힐 오브젝트 미리 생성해줌
		mHeal_Base = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Heal_Base" , string.Empty);
		mHeal_Base.SetActive (false);


		// 틈틈히 번개 파티클 읽어주기.
		GameObject zThunderObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Thunder_Base" , string.Empty);
		Destroy (zThunderObject);

		// 사운드 셋팅
		string zBGM_Check = csPlayerSecure.GetInstance ().GetString ("BGM_AudioOption");
		string zEffect_Check = csPlayerSecure.GetInstance ().GetString ("Effect_AudioOption");
		
		// Only the exact value "Y" turns a sound category on. An empty or any other stored value
		// mutes it.
		if (zBGM_Check == "Y"	)
			AudioController.SetCategoryVolume ("BGM" , 1);
		else
			AudioController.SetCategoryVolume ("BGM" , 0);
		
		if (zEffect_Check == "Y"	)
			AudioController.SetCategoryVolume ("Effect" , 1);
		else
			AudioController.SetCategoryVolume ("Effect" , 0);

		// 빠른전투 보유 스킬갯수 체크하기
		string zFastCount = csPlayerSecure.GetInstance ().GetString ("ActiveFastSkillLevel");
		
		// A missing fast-skill level counts as "Count_1", which hides the fast button. For
		// example, "Count_3" parses to 3 and shows it.
		if (zFastCount == string.Empty)
			zFastCount = "Count_1";
		
		zFastCount = zFastCount.Replace ("Count_" , string.Empty);
		
		int zResultFastCount = int.Parse (zFastCount);
		
		if (zResultFastCount == 1) 
		{		
			mFastBase.SetActive (false);
		}
		else
		{		
			mFastBase.SetActive (true);
		}

		// 캐쉬아이템 - 골드 획득
		int zHeroGoldPocket = int.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("HeroGoldPocket"));
		int zGoldPocket = int.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("GoldPocket"));
		int zCashGoldPocket = int.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("CashGoldPocket"));

		int zAvatarGoldPlus = 0;
		string zCurrentAvatar = csPlayerSecure.GetInstance ().GetString ("CurrentAvatar");
		string zAvatarAd = csPlayerSecure.GetInstance ().GetString ("Avatar_1");
		zCurrentAvatar = zCurrentAvatar.Replace ("Current_" , string.Empty);

		// When Avatar_1 is "Y", each bought avatar among 3, 6 and 17 adds its own multiple,
		// whichever avatar is current. For example, owning 3 and 17 gives 3+9 = 12 times the base.
		// Otherwise only the current avatar's multiple applies. Avatar 17 multiplies by 9.
		if (zCurrentAvatar == "3" || zCurrentAvatar == "6" || zCurrentAvatar == "17" || zAvatarAd == "Y")
		{						
			if (zAvatarAd == "Y") 
			{
				string zBuyCheck = csPlayerSecure.GetInstance ().GetString ("Avatar_3");

				if (zBuyCheck == "Y") 
				{
					int zResult = zHeroGoldPocket * 3;

					zAvatarGoldPlus += zResult;
				}

				zBuyCheck = csPlayerSecure.GetInstance ().GetString ("Avatar_6");

				if (zBuyCheck == "Y") 
				{
					int zResult = zHeroGoldPocket * 6;
					zAvatarGoldPlus += zResult;		
				}
                    
				zBuyCheck = csPlayerSecure.GetInstance ().GetString ("Avatar_17");

				if (zBuyCheck == "Y") 
				{
					int zResult = zHeroGoldPocket * 9;
					zAvatarGoldPlus += zResult;
				}
			}
			else
			{		
                    // These branches assign rather than add, and at most one of them can match, so
                    // only a single multiple is applied.
                    if(zCurrentAvatar == "3")
				    {
					    zAvatarGoldPlus = zHeroGoldPocket * 3;
				    }
                    if(zCurrentAvatar == "6")
				    {
					    zAvatarGoldPlus = zHeroGoldPocket * 6;
				    }		
                    if(zCurrentAvatar == "17")
				    {
					    zAvatarGoldPlus = zHeroGoldPocket * 9;
				    }		
			}
		}

		// GoldPocket is a percentage of the base, computed with integer division, so 150*15/100
		// gives 22.
		zGoldPocket = zHeroGoldPocket * zGoldPocket / 100;

		// Each CashGoldPocket unit is worth 50 percent of the base pocket.
		zCashGoldPocket *= 50;

		if (zCashGoldPocket != 0)
			zCashGoldPocket = zHeroGoldPocket * zCashGoldPocket / 100;

		zHeroGoldPocket += zCashGoldPocket + zGoldPocket + zAvatarGoldPlus;

		mMaxGetGold = zHeroGoldPocket;

		mGoldLabel.text = "0 / " + mMaxGetGold.ToString ();

		mGoldBar.value = 0;
		// StageLevel is stored as "Level_N". A value of 1000 or more marks a boss run. For
		// example, "Level_1003" shows stage 3 on the label while mStageLevel stays "1003".
		mStageLevel = csPlayerSecure.GetInstance ().GetString ("StageLevel");

		mStageLevel = mStageLevel.Replace ("Level_" , string.Empty);

		int zResultStage = int.Parse (mStageLevel);

		if (zResultStage >= 1000)
		{
			mBossGame = true;
			zResultStage = zResultStage - 1000;
		}

		// mStartStage has no boss offset. GameEnd compares it with mStageLevel only in normal
		// runs, where the two use the same scale.
		mStartStage = zResultStage;
		mStageLabel.text = zResultStage.ToString ();
		// The most items this session may collect. It is also copied into the hero as
		// mItemBoxCount.
		mGetItemCount = int.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("ItemCount"));
		mGetItemCountLabel.text = "(0/" + mGetItemCount.ToString () + ")";
		
		// Starts the intro chain. The tag given here is one that Listener handles, and that
		// handler passes "StartAimation" on in turn, so the steps run as DIsable, StartAimation,
		// StartAnimEnd, GameStartReady and then RealStartGame. The tag must keep this exact
		// spelling.
		EnableBlackCoverUnderUI (this , "DIsable");
		if (mBossGame) 
		{
			CreateMap ();
		}
		else 
		{
			CreateMap (mStageLevel);
		}

		// This order fixes each skill's slot index. mSkillName[i] must match slider, cover and off
		// entry i and the saved key "SkillLv_i". The ButtonAction methods hard-code the same
		// indices, for example Lightning is 4.
		mSkillName.Add ("Skill_Heal");
		mSkillName.Add ("Skill_Charge");
		mSkillName.Add ("Skill_SuperMode");
		mSkillName.Add ("Skill_Double");
		mSkillName.Add ("Skill_Lightning");
		mSkillName.Add ("Skill_Death");

		// Counts the opened skills. CheckSkillManaLoop later checks slots 0 to mOpenSkillCount-1,
		// so it covers the opened skills only when they fill the lowest slots.
		for (int i = 0; i < 7; ++i) 
		{
			string zOpenSkill = csPlayerSecure.GetInstance ().GetString ("SkillOpen_" + i);
			// 스킬오픈테크
			if (zOpenSkill == "Y") 
			{
				mSkillSlider [i].transform.parent.gameObject.GetComponent<UIButton> ().enabled = true;
				mSkillCover [i].SetActive (false);
				mOpenSkillCount++;
			}
		}

		string zKey = "HeroLevelUpPoint";
		XmlDocument zXmlDoc;

		zXmlDoc = csXMLParserManager.GetInstance ().GetXmlDocumentFileName (zKey);

		XmlNode zRootNode = zXmlDoc.DocumentElement;

		if (true == zRootNode.HasChildNodes) 
		{	
			XmlNodeList zContentsList = zRootNode.ChildNodes;

			for (int i = 0; i < zContentsList.Count; ++i) 
			{
				XmlNode zContent = zContentsList [i];

				string zTempValue = string.Empty;
				// Takes the second child of each entry, turns literal "\n" and "\t" sequences into
				// real characters, and parses the text as a base-10 BigInteger.
				zTempValue = zContent.ChildNodes [1].InnerXml;
				
				zTempValue = zTempValue.Replace ("\\n" , "\n");
				zTempValue = zTempValue.Replace ("\\t" , "\t");

				BigInteger zInfoPoint = new BigInteger (zTempValue , 10);
				mNextLevelPoint.Add (zInfoPoint);
			}
		}

		// The speed comes from the horse in item slot 0. CreateMap ran above before mSpeed was
		// read here, so the speed is pushed again to the background that CreateMap created.
		mSpeed = float.Parse (csGameInfoController.GetInstance ().GetItemInfo ("Horse" , 0 , "Speed"));
		mBackGroundScrolling.SetSpeed (mSpeed);

		mHeroLevel = int.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("Level"));
	}

	/// <summary>
	/// Picks the boss map at random: a roll from 1 to 100 lands in one of five bands of 20, and
	/// each band has its own prefab and music. A roll of 47 gives the jungle map.
	/// </summary>
	void CreateMap()
	{
		GameObject zMapObject = null;

		int zTempNumber = Random.Range (1 , 101);

		if (zTempNumber >= 1 && zTempNumber <= 20) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Forest_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_The_Big_Beat_80s");
		}
		else if (zTempNumber >= 21 && zTempNumber <= 40) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Desert_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Two_Step");
		}
		else if (zTempNumber >= 41 && zTempNumber <= 60) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Jungle_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Lines");
		}
		else if (zTempNumber >= 61 && zTempNumber <= 80) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Snow_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Dzynek_Winter");
		}
		else if (zTempNumber >= 81 && zTempNumber <= 100) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Volcano_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Automotive_Force");
		}
	
		// The new map takes over mBackGroundScrolling and gets a back-reference to this
		// controller. The previous map is not destroyed here; NextStageSetting keeps the old
		// reference and destroys it after this call.
		zMapObject.transform.position = Vector3.zero;

		mBackGroundScrolling = zMapObject.GetComponent<csBackGroundScrolling> ();
		mBackGroundScrolling.mGameController = this;

		mBackGroundScrolling.SetSpeed (mSpeed);
		mMapObj = zMapObject;
	}

	/// <summary>
	/// Normal stages cycle through the maps every 50 stages. A round above 50 is reduced to the
	/// range 1 to 50, and exact multiples of 50 become 50. For example, 137 gives 137 - 100 = 37,
	/// the snow map, and 100 gives 0, then 50, the volcano map.
	/// </summary>
	void CreateMap(string _level)
	{
		GameObject zMapObject = null;

		int zRound = int.Parse (_level);

		if (zRound > 50) 
		{
			int zStageCount = zRound / 50;

			zStageCount = zStageCount * 50;

			zRound = zRound - zStageCount;

			if (zRound == 0)
				zRound = 50;
		}

		if (zRound >= 1 && zRound <= 10) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Forest_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_The_Big_Beat_80s");
		}
		else if (zRound >= 11 && zRound <= 20) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Desert_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Two_Step");
		}
		else if (zRound >= 20 && zRound <= 30) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Jungle_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Lines");
		}
		else if (zRound >= 31 && zRound <= 40) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Snow_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Dzynek_Winter");
		}
		else if (zRound >= 41 && zRound <= 100) 
		{
			zMapObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BackGround_Volcano_Base" , string.Empty);
			csBGMManager.PlayBGM("BGM_Automotive_Force");
		}

		zMapObject.transform.position = Vector3.zero;

		mBackGroundScrolling = zMapObject.GetComponent<csBackGroundScrolling> ();
		mBackGroundScrolling.mGameController = this;

		mBackGroundScrolling.SetSpeed (mSpeed);
		mMapObj = zMapObject;
	}

	void Update()
	{
		// Escape, which is also the Android back button, toggles pause unless the stage has ended.
		// ButtonActionPause has its own further checks.
		if (Input.GetKeyDown (KeyCode.Escape) && mStageEndSkillLock == false)
			ButtonActionPause ();
	}

	void OnApplicationPause(bool _pauseStatus)
	{
		// Called with false when the app returns to the foreground. ButtonActionPause toggles, so
		// it is called only when the battle isn't already paused, which stays paused.
		if (!_pauseStatus && !mPause)
			ButtonActionPause ();
	}

	public	void EnableBlackCoverUnderUI(csEventReceiver _listener , string _tag)
	{
		mBlackCoverUnderUI.EnableAnimation (_listener , _tag);
	}

	public	void DisableBlackCoverUnderUI(csEventReceiver _listener , string _tag)
	{
		mBlackCoverUnderUI.DisableAnimation (_listener , _tag);
	}

	void ShowBattleStart()
	{
		mBattlaStartPanel.SetActive (true);
	}

	/// <summary>
	/// The base receiver runs first, then the tag selects one step of the flow. The tags must match
	/// their senders' spelling exactly, including "StartAimation" and "DIsable". "EndGame" and
	/// unknown tags do nothing here.
	/// </summary>
	public	override	void Listener(string _tag = "" , Dictionary<string , string> _info = null , Transform _transform = null)
	{
		base.Listener (_tag , _info , null);

		if (_tag == "StartAimation") 
		{
			StartCreateHero ();
		}
		else if (_tag == "DIsable") 
		{
			csBGMManager.PlayEffect("sound_1_1_start");
			// 캐릭터가 오른쪽에서 갈수 있도록 카메라 이동, 카메라 위치 변경하기 - 기존위치로 
			Camera.main.orthographicSize = 1;
			Camera.main.gameObject.transform.position = new Vector3 (0 , 0.4f , 0);
			DisableBlackCoverUnderUI (this , "StartAimation");
		}
		else if (_tag == "StartAnimEnd")
		{
			// The hero has reached x=4. The black tile slides to x=0 over 0.5s to cover the
			// screen, and GameStartReady runs just as it arrives.
			iTween.MoveTo (mBlackTileObject , iTween.Hash ("x" , 0 , "easetype" , iTween.EaseType.easeInBounce , "time" , 0.5f));
			Invoke ("GameStartReady" , 0.5f);
		}
		else if (_tag == "EndGame") 	
		{
		}
		else if (_tag == "ShowStageClear") 
		{
			// Stage-clear transition. The tile starts at x=10 and slides in to cover the screen,
			// the counters reset, and the hero walks back to the centre. The enemy count read
			// here, for stage "1", is replaced in NextStageStartGame by the count for the new
			// level. NextStageSetting runs once the tile has covered the screen.
			mBlackTileObject.transform.position = new Vector3 (10 , 0 , 0);
			iTween.MoveTo (mBlackTileObject , iTween.Hash ("x" , 0 , "easetype" , iTween.EaseType.easeInBounce , "time" , 0.5f));
			mEnemyCount = 0;
			mDieEnemyCount = 0;
			mMaxEnemyCount = int.Parse (mStageClearController.GetStageInfo ("1" , "EnemyCount"));
			mHeroMoveController.SetSpeed (2);
			mHeroMoveController.SetGoalPos (new Vector3 (0 , -0.2f , 0) , string.Empty , null , string.Empty);
			Invoke ("NextStageSetting" , 0.5f);
		}
		else if (_tag == "GameOver") 
		{
			// Returns to the main scene after two seconds.
			Invoke ("MoveSceneMain" , 2.0f);
		}
		else if (_tag == "WarningOff") 
		{
			mWarningObj.SetActive (false);
		}
		else if (_tag == "MessageOff") 
		{
			mMessagePopup.SetActive (false);
		}
		else if (_tag == "ShowClearPanel") 
		{	
			mStageClearController.Listener ("ShowClearPanel" , null , null);
		}
		else if (_tag == "PauseTrue")
		{
			// Until this tag arrives, ButtonActionPause ignores every press.
			mPauseState = true;
		}
	}

	/// <summary>
	/// Moves to the next stage or ends the run. A boss run ends after boss stage 80: "1080" becomes
	/// 1081, and 1081 - 1000 = 81 is over 80, so GameEnd runs. A normal run ends after stage 400.
	/// In the boss branch mStageLevel is advanced before the limit check; in the normal branch it
	/// changes only when a new stage is played.
	/// </summary>
	void NextStageSetting()
	{		
		int zResult = int.Parse (mStageLevel);
	
		zResult++;

		if (mBossGame) 
		{
			// The old map is kept in a local before CreateMap replaces mMapObj, so it can be
			// destroyed after the new map exists.
			GameObject zDestroyObject = mMapObj;
			mStageLevel = zResult.ToString ();
			zResult -= 1000;
			if (zResult > 80) 
			{
				GameEnd ();
			}
			else 
			{
				mStageLabel.text = zResult.ToString ();
				CreateMap ();
				Destroy (zDestroyObject);
				Invoke ("NextStageStart" , 0.1f);
			}
		}
		else 
		{
			if (zResult > 400)
			{
				GameEnd ();
			}
			else 
			{
				GameObject zDestroyObject = mMapObj;
				mStageLevel = zResult.ToString ();
				mStageLabel.text = mStageLevel;
				CreateMap (mStageLevel);
				Destroy (zDestroyObject);
				Invoke ("NextStageStart" , 0.1f);
			}
		}
	}

	void MoveSceneMain()
	{
		Application.LoadLevel ("SceneMain");
	}

	/// <summary>
	/// Moves the stage progress marker 40 to the right for each stage and wraps it to -150 once it
	/// is at 200 or more. That gives ten positions, from -150 up to 210. The tile then slides off
	/// to x=-10, and play resumes 0.6s later.
	/// </summary>
	void NextStageStart()
	{
		Vector3 zPosition = mStageHeroCheck.transform.localPosition;

		if (zPosition.x >= 200) 
		{
			zPosition.x = -150;
		}
		else 
		{
			zPosition.x += 40;
		}

		mStageHeroCheck.transform.localPosition = zPosition;

		// 캐릭터가 오른쪽에서 갈수 있도록 카메라 이동, 카메라 위치 변경하기 - 기존위치로 
		Camera.main.orthographicSize = 2.0f;
		Camera.main.gameObject.transform.position = new Vector3 (0 , 0 , 0);
		iTween.MoveTo (mBlackTileObject , iTween.Hash ("x" , -10 , "easetype" , iTween.EaseType.easeInBounce , "time" , 0.5f));
		Invoke ("NextStageStartGame" , 0.6f);
		mHeroMoveController.gameObject.transform.position = new Vector3 (-3.0f,-0.2f,0);
	}

	/// <summary>
	/// Clears the stage-end lock, refreshes the skill grey-outs once, loads the new level's enemy
	/// count and starts the spawn chain. mEnemyCount and mDieEnemyCount were already reset by
	/// ShowStageClear.
	/// </summary>
	void NextStageStartGame()
	{
		mStageEndSkillLock = false;
		CheckSkillManaLoop ();
		mMaxEnemyCount = int.Parse (mStageClearController.GetStageInfo (mStageLevel , "EnemyCount"));
		CreateMonster ();
	}

	/// <summary>
	/// Destroys the intro hero; RealStartGame creates the battle hero 0.6s later, behind the
	/// sliding tile. The mana check started here repeats every 0.5s for the rest of the scene and
	/// skips its work while mStageEndSkillLock is set.
	/// </summary>
	public	void GameStartReady()
	{
		Invoke ("ShowBattleStart" , 0.5f);
		Destroy (mHeroObject);
		// 캐릭터가 오른쪽에서 갈수 있도록 카메라 이동, 카메라 위치 변경하기 - 기존위치로 
		Camera.main.orthographicSize = 2.0f;
		Camera.main.gameObject.transform.position = new Vector3 (0 , 0 , 0);
		iTween.MoveTo (mBlackTileObject , iTween.Hash ("x" , -10 , "easetype" , iTween.EaseType.easeInBounce , "time" , 0.5f));
		Invoke ("RealStartGame" , 0.6f);
		mHeroMoveController.gameObject.transform.position = new Vector3 (-3.0f,-0.2f,0);

		mInfoUi.SetActive (true);
		InvokeRepeating ("CheckSkillManaLoop" , 0 , 0.5f);
	}

	/// <summary>
	/// Monsters start spawning first, then the battle hero is created, then the pet. CreatePet
	/// needs mHeroObject and mHeroCom, which TrueCreateHero sets.
	/// </summary>
	public	void RealStartGame()
	{
		mMaxEnemyCount = int.Parse (mStageClearController.GetStageInfo (mStageLevel , "EnemyCount"));
		CreateMonster ();
		TrueCreateHero ();
		CreatePet ();
	}

	/// <summary>
	/// The stage target, kills so far and spawns so far. The stage ends once kills reach the
	/// target.
	/// </summary>
	int mMaxEnemyCount;
	int mDieEnemyCount;
	int mEnemyCount;

	/// <summary>
	/// Spawns one monster and schedules itself again 0.4 to 0.6s later until the target count is
	/// spawned. mEnemyCount is raised after CreateMonster(string) reads it, so the first spawn uses
	/// stage key "Enemy_name_0". UpdateStop cancels the pending call and UpdatePlay schedules it
	/// again.
	/// </summary>
	void CreateMonster()
	{
		if (mEnemyCount < mMaxEnemyCount) 
		{
			float zDelay = Random.Range (0.4f , 0.6f);
			Invoke ("CreateMonster" , zDelay);
			GameObject zObject = CreateMonster ("MonsterDefaultChicken");
			mMonsterContainer.Add (zObject);
			mEnemyCount++;
		}
	}

	/// <summary>
	/// Adds equipment bonuses to the stat list in place and returns the same list. The indices are
	/// 0 Att, 1 Def, 2 Hp, 3 Cri and 4 Mp. Only weapon slot 0, helmet slot 1 and armor slot 0
	/// count, and a StrongType of empty or "N" adds nothing. Crit values parse as float and the
	/// others as int. An unknown type falls back to index 0. Example: weapon "Def" with value "15"
	/// on base Def 40 gives 55.
	/// </summary>
	List<float> AllState(List<float> _allState)
	{
		string zWeaponStrongType = csGameInfoController.GetInstance ().GetItemInfo ("Weapon" , 0 , "StrongType");
		string zHelmentStrongType = csGameInfoController.GetInstance ().GetItemInfo ("Helmet" , 1 , "StrongType");
		string zArmorStrongType = csGameInfoController.GetInstance ().GetItemInfo ("Armor" , 0 , "StrongType");

		if (zWeaponStrongType != string.Empty && zWeaponStrongType != "N") 
		{
			int zIndex = 0;

			if (zWeaponStrongType == "Att")
				zIndex = 0;
			else if (zWeaponStrongType == "Def")
				zIndex = 1;
			else if (zWeaponStrongType == "Hp")
				zIndex = 2;
			else if (zWeaponStrongType == "Cri")
				zIndex = 3;
			else if (zWeaponStrongType == "Mp")
				zIndex = 4;
		
			string zValue = csGameInfoController.GetInstance ().GetItemInfo ("Weapon" , 0 , "StrongValue");
			
			if (zWeaponStrongType != "Cri")
				_allState [zIndex] += int.Parse (zValue);
			else
				_allState [zIndex] += float.Parse (zValue);
		}

		if (zHelmentStrongType != string.Empty && zHelmentStrongType != "N") 
		{
			int zIndex = 0;

			if (zHelmentStrongType == "Att")
				zIndex = 0;
			else if (zHelmentStrongType == "Def")
				zIndex = 1;
			else if (zHelmentStrongType == "Hp")
				zIndex = 2;
			else if (zHelmentStrongType == "Cri")
				zIndex = 3;
			else if (zHelmentStrongType == "Mp")
				zIndex = 4;
			
			string zValue = csGameInfoController.GetInstance ().GetItemInfo ("Helmet" , 1 , "StrongValue");

			if (zHelmentStrongType != "Cri")
			    _allState [zIndex] += int.Parse (zValue);
			else
				_allState [zIndex] += float.Parse (zValue);
		}

		if (zArmorStrongType != string.Empty && zArmorStrongType != "N") 
		{
			int zIndex = 0;

			if (zArmorStrongType == "Att")
				zIndex = 0;
			else if (zArmorStrongType == "Def")
				zIndex = 1;
			else if (zArmorStrongType == "Hp")
				zIndex = 2;
			else if (zArmorStrongType == "Cri")
				zIndex = 3;
			else if (zArmorStrongType == "Mp")
				zIndex = 4;
			
			string zValue = csGameInfoController.GetInstance ().GetItemInfo ("Armor" , 0 , "StrongValue");
			
			if (zArmorStrongType != "Cri")
				_allState [zIndex] += int.Parse (zValue);
			else
				_allState [zIndex] += float.Parse (zValue);
		}

		return _allState;
	}

	/// <summary>
	/// Builds the intro hero, which rides to x=4 and then sends "StartAnimEnd" back to Listener.
	/// Its horse is placed under the hero's mHorsePos, and the horse's charge effect object becomes
	/// the hero's mCharge_0_Pos.
	/// </summary>
	void StartCreateHero()
	{
		List<float> zAllState = new List<float> ();
		string zHeroName = csPlayerInfoManager.GetInstance ().GetHeroInfo ("Name");
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllAtt")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllDef")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllHp")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllCri")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllMp")));

		string zMpRecovery = csPlayerInfoManager.GetInstance ().GetHeroInfo ("MpRecovery");

		zAllState = AllState (zAllState);

		// CreateHero takes hp, mp, att and def, so the list indices are passed as 2, 4, 0 and 1.
		// Every stat but crit is truncated to int.
		GameObject zHeroObject = CreateHero (zHeroName , (int)zAllState[2] , (int)zAllState[4] , (int)zAllState[0] , (int)zAllState[1] , zAllState[3] , int.Parse (zMpRecovery));
		mHeroObject = zHeroObject;

		mHeroMoveController.mIsPlay = true;
		mHeroMoveController.SetGoalPos (new Vector3 (4 , -0.2f , 0) , "Start" , this , "StartAnimEnd");

		GameObject zHorse = null;
		string zHorseLevel = string.Empty;
		Dictionary<string , string> zHorseInfo = csGameInfoController.GetInstance ().GetItemInfo ("Horse" , 0);
		string zHorseKey = zHorseInfo ["Key"];

		zHorse = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString (zHorseKey , string.Empty);
		zHorse.transform.parent = mHeroObject.GetComponent<csBattleHeroDefault> ().mHorsePos.transform;
		zHorse.transform.localPosition = Vector3.zero;
		zHorse.transform.localScale = new Vector3 (1 , 1 , 1);

		zHorseLevel = zHorseInfo ["Level"];

		mHeroMoveController.SetSpeed (2.5f);
		csBattleHeroDefault zHeroCom = mHeroObject.GetComponent<csBattleHeroDefault> ();
		csHorseLayerSetting zHorseCom = zHorse.GetComponent<csHorseLayerSetting> ();
		zHorseCom.HorseEquipSetting (zHorseKey , zHorseInfo ["Class"]);

		mHorseKey = zHorseKey.Replace ("Horse_" , string.Empty);

		zHeroCom.mCharge_0_Pos = zHorseCom.mChargeEffectObj;
	}

	/// <summary>
	/// Builds the battle hero the same way as the intro hero, and also applies avatar info,
	/// attaches the HP bar and gives it no goal position. The SettingAvatarInfo call reaches the
	/// new hero because CreateHero has already replaced mHeroCom.
	/// </summary>
	void TrueCreateHero()
	{		
		List<float> zAllState = new List<float> ();
		string zHeroName = csPlayerInfoManager.GetInstance ().GetHeroInfo ("Name");
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllAtt")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllDef")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllHp")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllCri")));
		zAllState.Add (float.Parse (csPlayerInfoManager.GetInstance ().GetHeroInfo ("AllMp")));

		string zMpRecovery = csPlayerInfoManager.GetInstance ().GetHeroInfo ("MpRecovery");

		zAllState = AllState (zAllState);

		GameObject zHeroObject = CreateHero (zHeroName , (int)zAllState[2] , (int)zAllState[4] , (int)zAllState[0] , (int)zAllState[1] , zAllState[3] , int.Parse (zMpRecovery));
		mHeroCom.SettingAvatarInfo ();
		mHpBarParent.SetActive (true);
		mHpBarParent.GetComponent<csFollowHpBar> ().target = zHeroObject.transform;
		mHeroObject = zHeroObject;

		mHeroMoveController.mIsPlay = true;

		GameObject zHorse = null;
		string zHorseLevel = string.Empty;
		Dictionary<string , string> zHorseInfo = csGameInfoController.GetInstance ().GetItemInfo ("Horse" , 0);
		string zHorseKey = zHorseInfo ["Key"];

		zHorse = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString (zHorseKey , string.Empty);
		zHorse.transform.parent = mHeroObject.GetComponent<csBattleHeroDefault> ().mHorsePos.transform;
		zHorse.transform.localPosition = Vector3.zero;
		zHorse.transform.localScale = new Vector3 (1 , 1 , 1);

		zHorseLevel = zHorseInfo ["Level"];
		
		csBattleHeroDefault zHeroCom = mHeroObject.GetComponent<csBattleHeroDefault> ();
		csHorseLayerSetting zHorseCom = zHorse.GetComponent<csHorseLayerSetting> ();
		zHeroCom.mCharge_0_Pos = zHorseCom.mChargeEffectObj;
		zHorseCom.HorseEquipSetting (zHorseKey , zHorseInfo ["Class"]);

		mHorseKey = zHorseKey.Replace ("Horse_" , string.Empty);

		zHeroCom.mCharge_0_Pos = zHorseCom.mChargeEffectObj;
	}

	/// <summary>
	/// Runs once per scene, while mPetObject is still null. The pet is attached to the hero move
	/// controller at local x=-2. Its bonus value is read with key
	/// "Level_&lt;Class&gt;_&lt;Level&gt;" and applied according to its type. For example, a
	/// Pelican value of "20" sets mPlusGold to 0.2 on this GameObject's csStageClearController.
	/// StartAutoMpRecovery runs even when no pet is equipped.
	/// </summary>
	void CreatePet()
	{
		if (mPetObject == null) 
		{
			string zCurrentPet = csPlayerSecure.GetInstance ().GetString ("CurrentPet");

			// CurrentPet is saved as "Current_N". An empty result skips the pet; otherwise the pet
			// data comes from item slot 0.
			zCurrentPet = zCurrentPet.Replace ("Current_" , string.Empty);

			if (zCurrentPet != string.Empty) 
			{
				int zCurrentIndex = int.Parse (zCurrentPet);

				string zPetType = csGameInfoController.GetInstance ().GetItemInfo ("Pet" , 0 , "Type");
				string zPetClass = csGameInfoController.GetInstance ().GetItemInfo ("Pet" , 0 , "Class");

				mPetObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("PetBase" , string.Empty);

				mPetObject.GetComponent<csPetSetting> ().PetSetting (zPetType , zPetClass);
				mPetObject.transform.parent = mHeroMoveController.gameObject.transform;
				mPetObject.transform.localPosition = new Vector3 (-2.0f , 0 , 0);

				Dictionary<string , string> zPetInfo = csGameInfoController.GetInstance ().GetItemInfo ("Pet" , 0);

				string zPetLevel = zPetInfo ["Level"];

				string zValue = csPlayerInfoManager.GetInstance ().GetPetInfo (zPetInfo ["Key"] , "Level_" + zPetInfo["Class"] + "_" +  zPetLevel);

				if (zPetType == "Pet_Phoenix") 
				{
					int zResult = int.Parse (zValue);

					mHeroObject.GetComponent<csBattleHeroDefault> ().StartAutoHeal (zResult);
				}
				else if (zPetType == "Pet_Dragon") 
				{
					float zResult = float.Parse (zValue);

					mHeroObject.GetComponent<csBattleHeroDefault> ().SetAttPlus (zResult);
				}
				else if (zPetType == "Pet_Griffon") 
				{
					float zResult = float.Parse (zValue);
					
					mHeroObject.GetComponent<csBattleHeroDefault> ().SetDefPlus (zResult);
				}
				else if (zPetType == "Pet_Thunder") 
				{
					int zResult = int.Parse (zValue);

					mHeroObject.GetComponent<csBattleHeroDefault> ().SetMpRecoveryPlus (zResult);
				}
				else if (zPetType == "Pet_Bat") 
				{
					float zResult = float.Parse (zValue);

					mHeroObject.GetComponent<csBattleHeroDefault> ().SetHpDrain (zResult);
				}
				else if (zPetType == "Pet_Parrot") 
				{
					float zResult = float.Parse (zValue);
					
					mHeroObject.GetComponent<csBattleHeroDefault> ().SetMpValueDonw (zResult);
				}
				else if (zPetType == "Pet_Pelican") 
				{
					float zResult = float.Parse (zValue);
					
					gameObject.GetComponent<csStageClearController> ().mPlusGold = zResult * 0.01f;
				}
				else if (zPetType == "Pet_Owl") 
				{
					float zResult = float.Parse (zValue);
					
					mGetItemPlus = zResult;
				}
			}

			mHeroCom.StartAutoMpRecovery ();
		}
	}

	GameObject mMapObj;
	bool mBossGame = false;

	/// <summary>
	/// Spawns one monster at x=4.5 under this controller. Its stage key "Enemy_name_&lt;index&gt;"
	/// loses "Enemy_" and is split on '_', and the second part is read as the monster's level. For
	/// example, a value shaped like "Enemy_X_30" becomes "X_30" with level 30. The stripped key
	/// then looks up Hp, Att, Def and the drop table.
	/// </summary>
	public	GameObject CreateMonster(string _monsterName)
	{
		GameObject zMonsterObject = null;

		zMonsterObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString (_monsterName , string.Empty);
		
		// 몬스터 기울어짐 현상 없애기 위해 구조 변경
		zMonsterObject.transform.parent = gameObject.transform;
		zMonsterObject.transform.localScale = new Vector3 (1 , 1 , 1);
		
		csBattleMonsterChicken zMonsterCom = zMonsterObject.GetComponentInChildren<csBattleMonsterChicken> ();
		
		string zMonsterKey = mStageClearController.GetStageInfo (mStageLevel , "Enemy_name_" + mEnemyCount);
		
		zMonsterKey = zMonsterKey.Replace ("Enemy_" , string.Empty);
		
		string[] zSelectLevelKey = zMonsterKey.Split (new char[] { '_' });
		
		string zOriginalKey = zMonsterKey;
		
		int zStageLevel = int.Parse (zSelectLevelKey [1]);

		// A level of 25 or more, or any boss run, makes a boss. The boss is drawn at double scale
		// and may use a different sprite key taken from its OriginalKey field. In normal runs a
		// warning or laugh sound plays and the warning object shows.
		if (zStageLevel >= 25  || mBossGame == true) 
		{
				
			int zResult = int.Parse (mStageLevel);
			
			// The laugh plays on stages that are multiples of 100. For example, 200 % 100 = 0
			// plays the laugh, and 125 plays the warning.
			float zBossRound = zResult % 100;
			
			if (mBossGame == false)
			{
				if (zBossRound == 0)
					csBGMManager.PlayEffect ("sound_1_6_boss_laughter");
				else
					csBGMManager.PlayEffect ("sound_1_5_warning");
				
				mWarningObj.SetActive (true);
			}
				
			zOriginalKey = csPlayerInfoManager.GetInstance ().GetEnemyInfo (zMonsterKey , "OriginalKey");
				
			zMonsterObject.transform.localScale = new Vector3 (2 , 2 , 1);
			zMonsterCom.mIsBoss = true;
		}

		string zHp = csPlayerInfoManager.GetInstance ().GetEnemyInfo (zMonsterKey , "Hp");
		string zAtt = csPlayerInfoManager.GetInstance ().GetEnemyInfo (zMonsterKey , "Att");
		// Attack is stored as "min_max", and the two parts become mMinAtt and mMaxAtt.
		string [] zAttSplit = zAtt.Split (new char[] { '_' });
		string zDef = csPlayerInfoManager.GetInstance ().GetEnemyInfo (zMonsterKey , "Def");
		
		zMonsterCom.mBattleController = this;
		zMonsterCom.mSpriteObject.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("images/HeroImage/Enemy/enemy_" + zOriginalKey , typeof(Sprite)) as Sprite;
		
		zMonsterCom.mEnemyHp = int.Parse (zHp);
		zMonsterCom.mMaxHp = int.Parse (zHp);
		zMonsterCom.mMinAtt = int.Parse (zAttSplit [0]);
		zMonsterCom.mMaxAtt = int.Parse (zAttSplit [1]);
		zMonsterCom.mDef = int.Parse (zDef);
		zMonsterCom.mSpeed = mEnemySpeed;
		zMonsterCom.mName = zMonsterKey;
		
		zMonsterObject.transform.localPosition = new Vector3 (4.5f , -0.4f , 0);
		zMonsterCom.mGoalPosition.y = -0.4f;

		// All bosses share the single mBossHpBar and its label. Each regular monster gets its own
		// bar under the UI camera that follows it with an x offset of 60.
		if (zStageLevel >= 25 || mBossGame) 
		{
			mBossHpBar.gameObject.SetActive (true);
			mBossHpBar.value = 1;
			zMonsterCom.mHpProgress = mBossHpBar;
			zMonsterCom.mHpLabel = mBossHpLabel;
			mBossHpLabel.text = zHp + "/" + zHp; 
				
		}
		else 
		{
			GameObject zHpBarObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Enemy_Hp_ProgressBar" , string.Empty);
			zHpBarObject.transform.parent = mUiCam.transform;
			zHpBarObject.transform.localScale = new Vector3 (1 , 1 , 1);
			zHpBarObject.transform.localPosition = new Vector3 (0 , -100 , 0);
			zHpBarObject.GetComponent<csFollowHpBar> ().target = zMonsterObject.transform;
			zHpBarObject.GetComponent<csFollowHpBar> ().gameCamera = mGameCam;
			zHpBarObject.GetComponent<csFollowHpBar> ().uiCamera = mUiCam;
			zHpBarObject.GetComponent<csFollowHpBar> ().mPlusPosX = 60.0f;
			zMonsterCom.mHpProgress = zHpBarObject.GetComponentInChildren<UISlider> ();
		}

		return zMonsterObject;
	}

	/// <summary>
	/// Creates a hero under mHeroPos at scale 2.5, which SkillBigOff restores after the Death
	/// skill. The hero starts with 10 percent of max MP, truncated, so 95 gives 9. This method also
	/// sets mHeroCom, and both hero builders rely on that.
	/// </summary>
	public	GameObject CreateHero (string _heroName , int _hp , int _mp , int _att , int _def , float _cri , int _mpRecovery)
	{
		Vector3 zCreatePosition = new Vector3 (-1.0f,0,0);
		GameObject zHeroObject = null;

		zHeroObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString (_heroName , string.Empty);
		
		// 히어로 기울어짐 현상 없애기 위해 구조 변경
		zHeroObject.transform.parent = mHeroMoveController.mHeroPos.transform;
		zHeroObject.transform.localScale = new Vector3 (2.5f , 2.5f , 1);
		
		zHeroObject.transform.localPosition = zCreatePosition;
		
		csBattleHeroDefault zHeroCom = zHeroObject.GetComponent<csBattleHeroDefault> ();
		mHeroCom = zHeroCom;
		zHeroCom.mHeroHp = _hp;
		zHeroCom.mMaxHeroHp = _hp;
		zHeroCom.mHeroMp = (int)(_mp * 0.1f);
		zHeroCom.mMaxHeroMp = _mp;
		zHeroCom.mAttack = _att;
		zHeroCom.mDef = _def;
		zHeroCom.mCri = _cri;
		zHeroCom.mMpRecovery = _mpRecovery;
		zHeroCom.mItemBoxCount = mGetItemCount;
		
		zHeroCom.mBattleController = this;
		
		zHeroCom.RefreshProgress ();
		
		return zHeroObject;
	}

	/// <summary>
	/// The tutorial state moves from "N" to "Y" on the first gold drop in MonsterDie, and from "Y"
	/// to "YY" here. While it is "Y", this freezes play, shows tutorial step 4 and places the
	/// arrow.
	/// </summary>
	public	void ShowGrrogy()
	{
		string zTutorialState = csPlayerSecure.GetInstance ().GetString ("TutorialState");
		
		if (zTutorialState == "Y") 
		{
			UpdateStop ();
			csPlayerSecure.GetInstance ().SetString ("TutorialState" , "YY");
			mTutorialListener.Listener ("Tutorial_4" , null , null);
			mTutorialArrowObj.SetActive (true);
			mTutorialArrowObj.transform.localPosition = new Vector3 (-437 , -293 , 0);
		}

		mGrrogyObj.SetActive (true);
	}

	public	void HideGrrogy()
	{
		mGrrogyObj.SetActive (false);
	}

	public	void RemoveMonsterObject(GameObject _monsterObject)
	{
		
	}
	
	public	void HeroBattleMonster(GameObject _hero , GameObject _monster)
	{		
	}

	/// <summary>
	/// The collider is disabled first so a dying monster cannot be hit again. This method counts
	/// the kill, rolls gold, gems and items, adds experience, and schedules StageEnd once kills
	/// reach the stage target.
	/// </summary>
	public	void MonsterDie(GameObject _monster)
	{
		mDieEnemyCount++;
		
		Collider2D zMonsterCollider = _monster.GetComponent<Collider2D> ();
		
		zMonsterCollider.enabled = false;
		
		csBattleMonsterChicken zMonsterCom = _monster.GetComponent<csBattleMonsterChicken> ();

		if (zMonsterCom.mIsBoss)
			mBosMonsterDieCount++;

		mMonsterDieCount++;

		Dictionary<string , string> zMonsterInfo = csPlayerInfoManager.GetInstance ().GetEnemyInfo (zMonsterCom.mName);
		
		int zPer = int.Parse (zMonsterInfo ["GoldPer"]);
		// Drop chances are whole percentages: a roll of 1 to 100 at or below "GoldPer" drops gold.
		// Gold stops dropping once the cap is reached, so a cap of 0 means no gold at all.
		int zRandomValue = Random.Range (1 , 101);

		string zTutorialState = csPlayerSecure.GetInstance ().GetString ("TutorialState");
		
		if (mStageGetGold < mMaxGetGold && zRandomValue <= zPer) 
		{
			csBGMManager.PlayEffect ("sound_1_11_Coin");

			string zMonsterGetGold = zMonsterInfo ["Gold"];
			
			string [] zGoldSplit = zMonsterGetGold.Split (new char [] {'_'});
			
			// "Gold" is "min_max", and the int Random.Range excludes the maximum, so "10_20" gives
			// 10 to 19. For example, with a cap of 770 and 760 collected, a drop of 15 makes 775,
			// which is clamped to 770 and shows the popup.
			int zResultGold = Random.Range (int.Parse (zGoldSplit [0]) , int.Parse (zGoldSplit [1]));
			
			mStageGetGold += zResultGold;

			if (mStageGetGold >= mMaxGetGold) 
			{
				mMessagePopup.SetActive (true);
				mMessageLabel.text = LO.GetInstance ().mStringList [41];
				mStageGetGold = mMaxGetGold;
			}

			mGoldLabel.text = mStageGetGold.ToString () + " / " + mMaxGetGold;

			mGoldBar.value = ((float)mStageGetGold / (float)mMaxGetGold);

			GameObject zCoinObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Coin_Base" , string.Empty);
			zCoinObject.transform.position = _monster.transform.position;

			// The first gold drop of a new player starts the tutorial: the state becomes "Y", the
			// message panel is created, and play freezes.
			if (zTutorialState == "N") 
			{
				csPlayerSecure.GetInstance ().SetString ("TutorialState" , "Y");
				GameObject zMessageObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("TutorialMessagePanel" , string.Empty);
				zMessageObject.transform.parent = mAnchor_Center;
				zMessageObject.transform.localPosition = Vector3.zero;
				zMessageObject.transform.localScale = new Vector3 (1 , 1 , 1);
				mTutorialListener = zMessageObject.GetComponent<csEventReceiver> ();
				mTutorialListener.Listener ("Tutorial_3" , null , null);

				UpdateStop ();
			}
		}

		// Gems use the same chance and range rules but have no cap. They are summed and reported
		// only for boss runs in GameEnd.
		zPer = int.Parse (zMonsterInfo ["GemPer"]);
		
		if (zPer > 0) 
		{
			zRandomValue = Random.Range (1 , 101);
			
			if (zRandomValue <= zPer) 	
			{
				string zMonsterGetGem = zMonsterInfo ["Gem"];
				
				string [] zGemSplit = zMonsterGetGem.Split (new char [] {'_'});
				
				int zResultGem = Random.Range (int.Parse (zGemSplit [0]) , int.Parse (zGemSplit [1]));
				
				mStageGetGem += zResultGem;
			}
		}
		// Item drops start only after the tutorial is finished. For each of the three item
		// entries, the owl bonus is added to the chance and compared with a float roll from 1 to
		// 101. For example, a chance of 5 plus 2 makes 7, so a roll of 6.3 drops the item. At most
		// one box object is spawned per death.
		if (zTutorialState != "N" && zTutorialState != "Y" && zTutorialState != "YY") 
		{
			for (int i = 1; i <4; ++i) 
			{		
				float zGetItemPer = float.Parse (zMonsterInfo ["Item_" + i + "_Per"]);

				if (zGetItemPer > 0)
				{
					zGetItemPer = zGetItemPer + mGetItemPlus;
					float zTempValue = Random.Range (1.0f , 101.0f);
					
					if (zTempValue <= zGetItemPer) 	
					{
						GameObject zItemBoxObject = null;
						
						if (mCreateBoxState == false) 
						{
							zItemBoxObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BattleBox_Base" , string.Empty);
							zItemBoxObject.transform.localScale = new Vector3 (1 , 1 , 1);
							Vector3 zItemPos = _monster.transform.position;
							zItemPos.y = -0.08f;
							zItemBoxObject.transform.position = zItemPos;
							mCreateBoxState = true;
						}
					
						// When the list is already at the cap, the drop is not stored. The box
						// made in this pass can't be picked up, and the blinking error starts
						// unless it is already running.
						if (mGetItemList.Count < mGetItemCount) 
						{
							string zItemType = zMonsterInfo ["Item_" + i + "_Type"];
							
							if (zItemType != "Sub") 
							{					
								GetItem (zMonsterInfo , i.ToString ());
							}
							else 
							{
								GetSubItem (zMonsterInfo , i.ToString ());
							}
						}
						else 
						{
							if (zItemBoxObject != null)
								zItemBoxObject.GetComponent<csItemBoxMove> ().mCollider.enabled = false;
							
							if (IsInvoking ("ItemCountError") == false) 
							{
								ItemCountError ();
							}
						}
					}
				}
			}
			
			// Reset so that the next death can spawn its own box.
			mCreateBoxState = false;
		}

		// 튜토리얼 아이템 무조건 획득.
		else
		{		
			// While the tutorial is running, one fixed weapon is granted once per player. The flag
			// is saved both locally and through SetPlayerSecureData so that it never repeats.
			string zGetItemTutorialState = csPlayerSecure.GetInstance ().GetString ("TutorialGetItem");

			if (zGetItemTutorialState != "Y") 
			{
				csPlayerSecure.GetInstance ().SetString ("TutorialGetItem" , "Y");
				csGameInfoController.GetInstance ().SetPlayerSecureData ("TutorialGetItem" , "Y");
				//　튜토리얼 모드에서 무조건 획득하는 아이템 설정

				if (mGetItemList.Count < mGetItemCount) 
				{
					string zItemType = "Weapon";
					string zKey = "weapon_4";
					string zLevel = "C";

					Dictionary<string , string> zTutorialItemInfo = new Dictionary<string, string> ();
					Dictionary<string , string> zItemInfo = new Dictionary<string, string> ();

					zTutorialItemInfo = csGameInfoController.GetInstance ().GetItemXmlInfo(zItemType , zKey + "_" + zLevel);

					int zTempValueAtt = 20;
					int zTempValueDef = 0;
					int zTempValueHp = 0;
					int zTempValueMp = 0;

					string zTempValueCri = "0";

					string zCurrentLanguage = csPlayerSecure.GetInstance ().GetString ("CURRENT_PLAYER_LANGUAGE");

					if (zCurrentLanguage == "en")
						zCurrentLanguage = "us";

					zItemInfo.Add ("Att" , zTempValueAtt.ToString ());
					zItemInfo.Add ("Def" , zTempValueDef.ToString ());
					zItemInfo.Add ("Cri" , zTempValueCri);
					zItemInfo.Add ("Hp" , zTempValueHp.ToString ());
					zItemInfo.Add ("Mp" , zTempValueMp.ToString ());
					zItemInfo.Add ("Type" , zItemType);
					zItemInfo.Add ("ImageName" , zKey);
					zItemInfo.Add ("Class" , zTutorialItemInfo ["Class"]);
					zItemInfo.Add ("Price" , zTutorialItemInfo ["Price"]);
					zItemInfo.Add ("StrongCount" , "0");
					zItemInfo.Add ("StrongType" , "N");
					zItemInfo.Add ("StrongValue" , "0");
					zItemInfo.Add ("StrengthenCount" , "0");
					zItemInfo.Add ("StrengthenPrice" , zTutorialItemInfo ["StrengthenPrice"]);
					zItemInfo.Add ("UpgradestoneCount" , zTutorialItemInfo ["UpgradestoneCount"]);
					zItemInfo.Add ("UpgradestoneCountPlus" , zTutorialItemInfo ["UpgradestoneCountPlus"]);
					zItemInfo.Add ("Name" , zTutorialItemInfo ["Name_" + zCurrentLanguage]);

					// Keys use the current count as their index, so they stay contiguous because
					// nothing here removes entries.
					int zIndex = mGetItemList.Count;

					mGetItemList.Add ("Get_Item_" + zIndex , zItemInfo);

					// "MAX" shows when this pickup fills the cap. For example, with a cap of 5,
					// index 4 shows MAX and index 2 shows "(3/5)".
					if (zIndex + 1 == mGetItemCount)
						mGetItemCountLabel.text = "MAX";
					else 
					{
						mGetItemCountLabel.text = "(" + (zIndex + 1).ToString () + "/" + mGetItemCount.ToString () + ")";
					}
				}
			}
		}

		// Experience is parsed as a base-10 BigInteger, so values too large for an int still add
		// up.
		BigInteger zResultExp = new BigInteger (zMonsterInfo ["Exp"] , 10);
		int zMonsterLevel = int.Parse (zMonsterInfo ["Level"]);

		mStageGetExp += zResultExp;

		_monster.GetComponent<csBattleMonsterChicken> ().MonsterDie ();
		// MonsterDie may run for a monster that the lightning skill also removes afterwards; the
		// second Remove finds nothing and changes nothing.
		mMonsterContainer.Remove (_monster);

		if (mMaxEnemyCount <= mDieEnemyCount)
			Invoke ("StageEnd" , 0.1f);
	}

	/// <summary>
	/// Blinks the item-full text: shown for 1.5s, then hidden for 0.5s. Each call schedules the
	/// next, so once started it keeps toggling.
	/// </summary>
	void ItemCountError()
	{
		if (mItemBoxErrorText.activeSelf == true) 
		{
			mItemBoxErrorText.SetActive (false);
			Invoke ("ItemCountError" , 0.5f);
		}
		else
		{
			mItemBoxErrorText.SetActive (true);
			Invoke ("ItemCountError" , 1.5f);
		}
	}

	/// <summary>
	/// Sub items copy their fields straight from the "Sub" XML entry, with Count 1 and localized
	/// name and description. Nothing is rolled.
	/// </summary>
	void GetSubItem(Dictionary<string , string> _info , string _index)
	{
		string zItemType = _info ["Item_" + _index + "_Type"];
		string zKey = _info ["Item_" + _index + "_Key"];
		string zLevel = _info ["Item_" + _index + "_Class"];

		string zCurrentLanguage = csPlayerSecure.GetInstance ().GetString ("CURRENT_PLAYER_LANGUAGE");

		if (zCurrentLanguage == "en")
			zCurrentLanguage = "us";

		Dictionary<string , string> zItemInfo = csGameInfoController.GetInstance ().GetItemXmlInfo ("Sub" , zKey + "_" + zLevel);

		Dictionary<string , string> zItemResult = new Dictionary<string, string> ();

		zItemResult.Add ("ImageName" , zItemInfo ["ImageName"]);
		zItemResult.Add ("Name" , zItemInfo ["Name_" + zCurrentLanguage]);
		zItemResult.Add ("Class" , zItemInfo ["Class"]);
		zItemResult.Add ("Count" , "1");

		zItemResult.Add ("StrongType" , zItemInfo ["StrongType"]);
		zItemResult.Add ("StrongValue" , zItemInfo ["StrongValue"]);

		zItemResult.Add ("Dec" , zItemInfo ["Dec_" + zCurrentLanguage]);
		zItemResult.Add ("Key" , zKey);
		zItemResult.Add ("Type" , "Sub");

		int zIndex = mGetItemList.Count;
		
		mGetItemList.Add ("Get_Item_" + zIndex , zItemResult);
		
		if (zIndex + 1 == mGetItemCount)
			mGetItemCountLabel.text = "MAX";
		else 
		{
			mGetItemCountLabel.text = "(" + (zIndex + 1).ToString () + "/" + mGetItemCount.ToString () + ")";
		}
	}

	/// <summary>
	/// Rolls every stat of a gear drop from its "min_max" range in the item XML. Int stats are
	/// truncated, so an Att range "10_20" that rolls 17.8 gives 17. Enhancement fields start at
	/// zero and StrongType at "N".
	/// </summary>
	void GetItem(Dictionary<string , string> _info , string _index)
	{
		string zItemType = _info ["Item_" + _index + "_Type"];
		string zKey = _info ["Item_" + _index + "_Key"];
		string zLevel = _info ["Item_" + _index + "_Class"];

		Dictionary<string , string> zItemInfo = new Dictionary<string, string> ();
		Dictionary<string , string> zItemResult = new Dictionary<string, string> ();		
		
		zItemInfo = csGameInfoController.GetInstance ().GetItemXmlInfo(zItemType , zKey + "_" + zLevel);
		
		string [] zValueAtt = zItemInfo ["Att"].Split(new char[] {'_'});
		string [] zValueDef = zItemInfo ["Def"].Split(new char[] {'_'});
		string [] zValueCri = zItemInfo ["Cri"].Split(new char[] {'_'});
		string [] zValueHp = zItemInfo ["Hp"].Split(new char[] {'_'});
		string [] zValueMp = zItemInfo ["Mp"].Split(new char[] {'_'});
		
		int zTempValueAtt = (int)RandomValueChange (zValueAtt [0] , zValueAtt [1]);
		int zTempValueDef = (int)RandomValueChange (zValueDef [0] , zValueDef [1]);
		
		float zTempValueCri = RandomValueChange (zValueCri [0] , zValueCri [1]);
		
		int zTempValueHp = (int)RandomValueChange (zValueHp [0] , zValueHp [1]);
		int zTempValueMp = (int)RandomValueChange (zValueMp [0] , zValueMp [1]);
		
		string zResultCri = string.Empty;
		
		// The crit roll is stored with one decimal unless its tenths remainder is 0, in which case
		// it is stored whole. For example, 3.47 gives 34.7 % 10 = 4.7, so "N1" formats it as "3.5".
		float zTempCri = zTempValueCri * 10;
		
		zTempCri %= 10;
		
		if (zTempCri <= 0)
			zResultCri = zTempValueCri.ToString ();
		else
			zResultCri = zTempValueCri.ToString ("N1");

		string zCurrentLanguage = csPlayerSecure.GetInstance ().GetString ("CURRENT_PLAYER_LANGUAGE");
		
		if (zCurrentLanguage == "en")
			zCurrentLanguage = "us";

		zItemResult.Add ("Att" , zTempValueAtt.ToString ());
		zItemResult.Add ("Def" , zTempValueDef.ToString ());
		zItemResult.Add ("Cri" , zResultCri);
		zItemResult.Add ("Hp" , zTempValueHp.ToString ());
		zItemResult.Add ("Mp" , zTempValueMp.ToString ());
		zItemResult.Add ("Type" , zItemType);
		zItemResult.Add ("ImageName" , zKey);
		zItemResult.Add ("Class" , zItemInfo ["Class"]);
		zItemResult.Add ("Price" , zItemInfo ["Price"]);
		zItemResult.Add ("StrongCount" , "0");
		zItemResult.Add ("StrongType" , "N");
		zItemResult.Add ("StrongValue" , "0");
		zItemResult.Add ("StrengthenCount" , "0");
		zItemResult.Add ("StrengthenPrice" , zItemInfo ["StrengthenPrice"]);
		zItemResult.Add ("UpgradestoneCount" , zItemInfo ["UpgradestoneCount"]);
		zItemResult.Add ("UpgradestoneCountPlus" , zItemInfo ["UpgradestoneCountPlus"]);
		zItemResult.Add ("Name" , zItemInfo ["Name_" + zCurrentLanguage]);		
		
		int zIndex = mGetItemList.Count;
		
		mGetItemList.Add ("Get_Item_" + zIndex , zItemResult);
		
		if (zIndex + 1 == mGetItemCount)
			mGetItemCountLabel.text = "MAX";
		else 
		{
			mGetItemCountLabel.text = "(" + (zIndex + 1).ToString () + "/" + mGetItemCount.ToString () + ")";
		}
	}

	/// <summary>
	/// Freezes the battle without touching Time.timeScale, so Invoke timers such as cooldowns keep
	/// running. It stops the hero, the mover, the background layers and the monsters, sets their
	/// animations to speed 0 and cancels the pending spawn. UpdatePlay reverses each step and
	/// schedules a spawn only while spawns remain.
	/// </summary>
	public	void UpdateStop()
	{	
		mHeroCom.mIsPlay = false;
		mHeroMoveController.mIsPlay = false;
		mBackGroundScrolling.mIsPlay = false;
		
		if (IsInvoking ("CreateMonster"))
			CancelInvoke ("CreateMonster");
		
		for (int i = 0; i < mBackGroundScrolling.mBgControllerList.Count; ++i) 
		{
			mBackGroundScrolling.mBgControllerList [i].mIsPlay = false;
		}
		
		for (int i = 0; i < mMonsterContainer.Count; ++i) 
		{
			mMonsterContainer [i].GetComponent <csBattleMonsterChicken> ().mIsPlay = false;
			mMonsterContainer [i].GetComponent <csBattleMonsterChicken> ().mMoveAnim.speed = 0;
		}

		FindHeirachyTransform (mHeroObject.transform , false);
	}

	public	void UpdatePlay()
	{	
		mHeroCom.mIsPlay = true;
		mHeroMoveController.mIsPlay = true;
		mBackGroundScrolling.mIsPlay = true;
		
		if (mEnemyCount < mMaxEnemyCount) 
		{
			float zDelay = Random.Range (0.4f , 0.6f);
			Invoke ("CreateMonster" , zDelay);
		}
		
		for (int i = 0; i < mBackGroundScrolling.mBgControllerList.Count; ++i) 
		{
			mBackGroundScrolling.mBgControllerList [i].mIsPlay = true;
		}
		
		for (int i = 0; i < mMonsterContainer.Count; ++i) 
		{
			mMonsterContainer [i].GetComponent <csBattleMonsterChicken> ().mIsPlay = true;
			mMonsterContainer [i].GetComponent <csBattleMonsterChicken> ().mMoveAnim.speed = 1.0f;
		}
		
		FindHeirachyTransform (mHeroObject.transform , true);
	}

	/// <summary>
	/// Goes depth-first through every descendant and sets each Animator's speed to 1 or 0. The
	/// Animator on the root itself is not changed.
	/// </summary>
	public	void FindHeirachyTransform(Transform parent , bool _enable)
	{
		if (parent.childCount == 0)
			return;

		foreach (Transform child in parent) 
		{	
			FindHeirachyTransform (child , _enable);

			Animator zAni = child.GetComponent <Animator> ();

			if (zAni != null)
			{
				if (_enable)
					zAni.speed = 1.0f;
				else
					zAni.speed = 0;
			}
		}
	}

	/// <summary>
	/// Parses both bounds and uses the float Random.Range, whose result can equal either bound.
	/// </summary>
	float RandomValueChange(string _min , string _max)
	{
		float zMin = float.Parse (_min);
		float zMax = float.Parse (_max);

		float zResult = Random.Range (zMin , zMax);

		return zResult;
	}

	/// <summary>
	/// Ends a stage: skills are locked and greyed, time slows to 0.1 and the end line shows. The
	/// hero rides to x=8 and then sends "ShowStageClear". The 0.1s Invoke runs on scaled time, so
	/// at scale 0.1 the slow motion lasts about one real second.
	/// </summary>
	void StageEnd()
	{
		mStageEndSkillLock = true;

		for (int i = 0; i < mSkillOff.Count; ++i) 
		{				
			mSkillOff [i].SetActive (true);
		}

		Time.timeScale = 0.1f;
		mBattleEndLineObj.SetActive (true);

		mHeroMoveController.SetGoalPos (new Vector3 (8 , -0.2f , 0) , "End" , this , "ShowStageClear");
		mHeroMoveController.SetSpeed (2.5f);
		Invoke ("TimeScaleRefresh" , 0.1f);
	}

	/// <summary>
	/// Finishes the run. In normal runs the saved max stage rises only if this run advanced past
	/// its start and beyond the old max. For example, starting at 12, ending at 15 with a saved max
	/// of 13 stores "StageLevel_15" and sends 15 to the leaderboard. The clear screen gets gold for
	/// normal runs and gems for boss runs.
	/// </summary>
	public	void GameEnd()
	{
		mStageEndSkillLock = true;

		if (mBossGame == false) 
		{
			string zMaxStateLevel = csPlayerSecure.GetInstance ().GetString ("MaxStageLevel");

			zMaxStateLevel = zMaxStateLevel.Replace ("StageLevel_" , string.Empty);

			int zCurrentStage = int.Parse (mStageLevel);
			int zMaxStage = 1;

			if (zMaxStateLevel != string.Empty)
				zMaxStage = int.Parse (zMaxStateLevel);

			if (mStartStage != zCurrentStage && zCurrentStage > zMaxStage) 
			{
				csPlayerSecure.GetInstance ().SetString ("MaxStageLevel" , "StageLevel_" + mStageLevel);
				csGameInfoController.GetInstance ().SetPlayerSecureData ("MaxStageLevel" , "StageLevel_" + mStageLevel);
				csGoogleplayGameServiceManager.SendLeaderBoardScore (int.Parse (mStageLevel) , "YOUR_LEADERBOARD_ID_STAGE_MAX");
			}
			csPlayerSecure.GetInstance ().SetString ("Current_State_Level" , "Level_" + mStageLevel);
		}

		mInfoUi.SetActive (false);
		
		if (mTutorialArrowObj.activeSelf == true)
			mTutorialArrowObj.SetActive (false);

		if (mBossGame == false) 
		{
			mStageClearController.ShowStaageClear (mStageGetGold , mGetItemCount , mBossGame , mStageGetExp , mGetItemList);
		}
		else 
		{
			mStageClearController.ShowStaageClear (mStageGetGem , mGetItemCount , mBossGame , mStageGetExp , mGetItemList);
		}

		List<string> zQuestNameList = new List<string> ();
		List<string> zQuestValueList = new List<string> ();

		// Quest counters are stored as "Count_N", with a missing value read as 0. Boss runs add
		// one run to 18 and the boss kills to 19. Normal runs add one run to 1, the boss kills to
		// 16 and all kills to 17. All changes are then sent in one batch.
		if (mBossGame) 
		{	
			string zQuestValue18 = csPlayerSecure.GetInstance ().GetString ("Quest_Count_18");
			
			if (zQuestValue18 == string.Empty)
				zQuestValue18 = "Count_0";
			
			zQuestValue18 = zQuestValue18.Replace ("Count_" , string.Empty);
			
			int zResult = int.Parse (zQuestValue18);
			zResult++;
			
			csPlayerSecure.GetInstance ().SetString ("Quest_Count_18" , "Count_" + zResult.ToString ());

			zQuestNameList.Add ("Quest_Count_18");
			zQuestValueList.Add ("Count_" + zResult.ToString ());

			// Fires only when this run brings the count to exactly 50.
			if (zResult == 50)
				csGoogleplayGameServiceManager.GoogleAchievement (100 , "YOUR_ACHIEVEMENT_ID_BOSS_50");

			string zQuestValue19 = csPlayerSecure.GetInstance ().GetString ("Quest_Count_19");
			
			if (zQuestValue19 == string.Empty)
				zQuestValue19 = "Count_0";
			
			zQuestValue19 = zQuestValue19.Replace ("Count_" , string.Empty);
			
			int zResult2 = int.Parse (zQuestValue19);
			
			zResult2 = zResult2 + mBosMonsterDieCount;
			
			csPlayerSecure.GetInstance ().SetString ("Quest_Count_19" , "Count_" + zResult2.ToString ());

			zQuestNameList.Add ("Quest_Count_19");
			zQuestValueList.Add ("Count_" + zResult2.ToString ());

		}
		else
		{
			string zQuestValue1 = csPlayerSecure.GetInstance ().GetString ("Quest_Count_1");
			
			if (zQuestValue1 == string.Empty)
				zQuestValue1 = "Count_0";
			
			zQuestValue1 = zQuestValue1.Replace ("Count_" , string.Empty);
			
			int zResult = int.Parse (zQuestValue1);
			
			zResult++;
			
			csPlayerSecure.GetInstance ().SetString ("Quest_Count_1" , "Count_" + zResult.ToString ());

			zQuestNameList.Add ("Quest_Count_1");
			zQuestValueList.Add ("Count_" + zResult.ToString ());

			if (zResult == 1) 
			{
				csGoogleplayGameServiceManager.GoogleAchievement (100 , "YOUR_ACHIEVEMENT_ID_WIN");
			}
			
			string zQuestValue16 = csPlayerSecure.GetInstance ().GetString ("Quest_Count_16");
			
			if (zQuestValue16 == string.Empty)
				zQuestValue16 = "Count_0";
			
			zQuestValue16 = zQuestValue16.Replace ("Count_" , string.Empty);

			int zResult2 = int.Parse (zQuestValue16);
			
			zResult2 = zResult2 + mBosMonsterDieCount;
			
			csPlayerSecure.GetInstance ().SetString ("Quest_Count_16" , "Count_" + zResult2.ToString ());

			zQuestNameList.Add ("Quest_Count_16");
			zQuestValueList.Add ("Count_" + zResult2.ToString ());

			zQuestValue16 = csPlayerSecure.GetInstance ().GetString ("Quest_Count_17");
			
			if (zQuestValue16 == string.Empty)
				zQuestValue16 = "Count_0";
			
			zQuestValue16 = zQuestValue16.Replace ("Count_" , string.Empty);
			
			zResult2 = int.Parse (zQuestValue16);
			
			zResult2 = zResult2 + mMonsterDieCount;
			
			csPlayerSecure.GetInstance ().SetString ("Quest_Count_17" , "Count_" + zResult2.ToString ());

			zQuestNameList.Add ("Quest_Count_17");
			zQuestValueList.Add ("Count_" + zResult2.ToString ());

		}

		csGameInfoController.GetInstance ().SetPlayerSecureData (zQuestNameList , zQuestValueList , false);

		// Restored because StageEnd may have left the time scale at 0.1.
		Time.timeScale = 1.0f;
	}

	void TimeScaleRefresh()
	{
		mBattleEndLineObj.SetActive (false);

		if (mFastMode)
			Time.timeScale = 1.5f;
		else
			Time.timeScale = 1.0f;
	}

	void CharacterArrival()
	{		
		float zLeftMonsterCount = mMaxEnemyCount - mDieEnemyCount;


	}

	/// <summary>
	/// The fast skill can start only when its cooldown slider is at 0. Level "Count_N" gives
	/// (N-1)*30 ticks. For example, Count_4 gives 90 ticks, shown as "1:30", and Count_3 gives 60,
	/// shown as "1:0". Any nonzero remainder is shown as 30. Ticks come every 1.5 scaled seconds,
	/// which is one real second at the 1.5 time scale.
	/// </summary>
	public	void ButtonActionFastSkill()
	{	
		csBGMManager.PlayEffect ("sound_0_09_ui_click");

		if (mFastMode == false) 
		{
			if (mFastSlider.value <= 0) 
			{
				mFastMode = true;
				
				string zFastLevelCount = csPlayerSecure.GetInstance ().GetString ("ActiveFastSkillLevel");
				
				zFastLevelCount = zFastLevelCount.Replace ("Count_" , string.Empty);
				
				int zCount = int.Parse (zFastLevelCount);
				
				zCount--;

				mFastTimeLabel.gameObject.SetActive (true);

				int zTimeCount = zCount * 30;

				mFastSkillTimeCount = zTimeCount;

				int zSecond = 0;

				if (zTimeCount > 30) 
				{
					zTimeCount /= 60;

					zSecond = mFastSkillTimeCount % 60;

					if (zSecond != 0)
						zSecond = 30;

					mFastTimeLabel.text = zTimeCount.ToString () + ":" + zSecond.ToString ();
				}
				else
				{	
					mFastTimeLabel.text = "0:" + zTimeCount.ToString ();
				}

				Time.timeScale = 1.5f;
				InvokeRepeating ("FastSkillTimeCount" , 1.5f , 1.5f);
			}
			else 
			{
				if (mMessagePopup.activeSelf == false) 
				{
					mMessagePopup.SetActive (true);
					mMessageLabel.text = LO.GetInstance ().mStringList [42];
				}
			}
		}
		else 
		{
			if (mMessagePopup.activeSelf == false) 
			{
				mMessagePopup.SetActive (true);
				mMessageLabel.text = LO.GetInstance ().mStringList [43];
			}
		}
	}

	/// <summary>
	/// Counts the remaining ticks down. Above 59 it shows minutes and seconds, so 75 shows "1:15"
	/// and 5 shows "0:5". At zero it restores normal speed and starts the cooldown.
	/// </summary>
	void FastSkillTimeCount()
	{
		mFastSkillTimeCount--;

		if (mFastSkillTimeCount > 0) 
		{
			int zTimeCount = mFastSkillTimeCount;
			
			int zSecond = 0;
			
			if (zTimeCount > 59) 
			{
				zTimeCount /= 60;
				
				zSecond = mFastSkillTimeCount - (60 * zTimeCount);
				
				mFastTimeLabel.text = zTimeCount.ToString () + ":" + zSecond.ToString ();
			}
			else
			{	
				mFastTimeLabel.text = "0:" + zTimeCount.ToString ();
			}
		}
		else 
		{
			CancelInvoke ("FastSkillTimeCount");
			mFastMode = false;
			Time.timeScale = 1.0f;
			mFastTimeLabel.gameObject.SetActive (false);
			FastSkillOff ();
		}
	}

	void FastSkillOff()
	{
		mFastSlider.value = 1;
		FastSkillCoolTime ();
	}

	/// <summary>
	/// The cooldown slider starts at 1 and drops 0.01 every 0.3s, roughly 30 seconds in all. It
	/// ends at exactly 0, which is the value ButtonActionFastSkill requires.
	/// </summary>
	void FastSkillCoolTime()
	{
		if (mFastSlider.value > 0.01f)
		{
			mFastSlider.value -= 0.01f;

			Invoke ("FastSkillCoolTime" , 0.3f);
		}
		else 
		{
			mFastSlider.value = 0;
		}
	}

	/// <summary>
	/// Lightning, slot 4. The level comes from "SkillLv_4" with "Lv." removed and selects the mana,
	/// damage and cooldown entries. The "_Cool" value times 0.01 is the tick interval, and the
	/// slider needs about 100 ticks, so the cooldown lasts roughly Cool seconds. For example, "20"
	/// gives ticks every 0.2s, about 20s in all. Flat damage hits every live monster.
	/// </summary>
	public	void ButtonActionAllAttack()
	{
		if (mDebuffSkillLock == true || mStageEndSkillLock == true)
			return;
	
		if (mSkillSlider [4].value >= 1.0f) 
		{		
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_4");
			
			zLevel = zLevel.Replace ("Lv." , string.Empty);
			string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Lightning" , "Level_" + zLevel + "_Mana");
			int zResultMana = int.Parse (zMana);
			
			if (mHeroCom.GetMana () >= zResultMana) 
			{
				// 마나계산 로직	
				csBGMManager.PlayEffect ("sound_1_22_lightning");
				EffectLightning ();
				
				SetManaProgress (zResultMana);
				
				mSkillSlider [4].gameObject.SetActive (true);
				mSkillSlider [4].value = 0;
				mSkillOff [4].SetActive (true);

				string zCool = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Lightning" , "Level_" + zLevel + "_Cool");
				
				float zCoolTime = float.Parse (zCool);
				
				zCoolTime *= 0.01f;
				
				InvokeRepeating ("LightningCoolTime" , 0 , zCoolTime);
				
				// 공격수치 로직
				string zValue = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Lightning" , "Level_" + zLevel);
				
				int zResultValue = int.Parse (zValue);
				List<GameObject> zDieMonsters = new List<GameObject> ();
				// Kills are collected first and processed after the loop, because MonsterDie
				// removes entries from mMonsterContainer and would shift the indices during the
				// loop.
				for (int i = 0; i < mMonsterContainer.Count; ++i) 
				{					
					csBattleMonsterChicken zMonsterCom = mMonsterContainer [i].GetComponent<csBattleMonsterChicken> ();
					
					zMonsterCom.DamageLabelEffect (zResultValue.ToString () , false);
					
					int zEnemyResultHp = zMonsterCom.HitSetDamage (zResultValue);

					if (zEnemyResultHp <= 0) 
					{
						zDieMonsters.Add (mMonsterContainer [i]);
						
						
						if (mMaxEnemyCount <= mDieEnemyCount)
							Invoke ("StageEnd" , 0.1f);
					}
				}
				
				if (zDieMonsters.Count != 0)
				{
					for (int i = 0; i < zDieMonsters.Count; ++i) 
					{				
						MonsterDie (zDieMonsters [i]);
						mMonsterContainer.Remove (zDieMonsters [i]);
					}
				}
			}
			else 
			{		
				// Without enough mana the skill is not used, and the popup is limited to once a
				// second by mManaBurnMessage.
				if (mManaBurnMessage) 
				{
					mManaBurnMessage = false;
					
					mMessagePopup.SetActive (true);
					
					mMessageLabel.text = LO.GetInstance ().mStringList [44];
					
					Invoke ("ManaBurnOff" , 1);
				}
			}
		}
	}

	void EffectLightning()
	{			
		for (int i = 0; i < mMonsterContainer.Count; ++i) 
		{
			GameObject zEffectObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Thunder_Base" , string.Empty);
			zEffectObj.transform.parent = mMonsterContainer[i].GetComponent<csBattleMonsterChicken>().mThunderPos.transform;
			zEffectObj.transform.localPosition = Vector3.zero;
			zEffectObj.transform.localScale = new Vector3(1 , 1 , 1);
		}
	}

	/// <summary>
	/// Heal, slot 0. The skill value is a percent of max HP; the label shows value * 0.01 * max HP,
	/// so 30 percent of 500 shows "+ 150". The effect object from Start is reused when it still
	/// exists.
	/// </summary>
	public	void ButtonActionHeal()
	{
		if (mDebuffSkillLock == true || mStageEndSkillLock == true)
			return;

		if (mSkillSlider [0].value >= 1.0f) 
		{		
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_0");

			zLevel = zLevel.Replace ("Lv." , string.Empty);
			string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Heal" , "Level_" + zLevel + "_Mana");

			int zResultMana = int.Parse (zMana);
			
			if (mHeroCom.GetMana () >= zResultMana) 
			{
				csBGMManager.PlayEffect ("sound_1_12_heal");
				GameObject zHealObj = null;		
		
				if(mHeal_Base != null)
				{
					zHealObj = mHeal_Base;
					zHealObj.SetActive(true);
				}
				else
				{
					zHealObj = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("Heal_Base" , string.Empty);
				}
				
				// 힐 이펙트
				zHealObj.SetActive(true);
				zHealObj.transform.parent = mHeroCom.mSkillEffectObject.transform;
				zHealObj.transform.localScale = new Vector3(1 , 1 , 1);
				zHealObj.transform.localPosition = Vector3.zero;
				
				SetManaProgress (zResultMana);
				
				mSkillSlider [0].gameObject.SetActive (true);
				mSkillSlider [0].value = 0;
				mSkillOff [0].SetActive (true);
				
				string zValue = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Heal" , "Level_" + zLevel);
				
				int zResultValue = int.Parse (zValue);
				
				mHeroObject.GetComponent<csBattleHeroDefault> ().HealSkill (zResultValue);
				GameObject zLabelObject = mHeroObject.GetComponent<csBattleHeroDefault> ().mHealObject;
				GameObject zObject = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("HealLabel" , string.Empty);
				zObject.GetComponent<UIFollowTarget> ().target = zLabelObject.transform;
				zObject.GetComponent<UIFollowTarget> ().uiCamera = mUiCam;
				zObject.GetComponent<UIFollowTarget> ().gameCamera = mGameCam;
				zObject.transform.parent = mHealParent.transform;
				zObject.transform.localScale = new Vector3 (1 , 1 , 1);
				
				int zResultHealHp = mHeroObject.GetComponent<csBattleHeroDefault> ().mMaxHeroHp;
				float zTempHealHp = zResultValue * 0.01f;
				zTempHealHp = zResultHealHp * zTempHealHp;
				zTempHealHp = (int)zTempHealHp;
				
				zObject.GetComponentInChildren<UILabel> ().text = "+ " + zTempHealHp.ToString ();
				
				string zCool = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Heal" , "Level_" + zLevel + "_Cool");
				
				float zCoolTime = float.Parse (zCool);
				
				zCoolTime *= 0.01f;
				
				InvokeRepeating ("HealCoolTime" , 0 , zCoolTime);
			}
			else 
			{
				if (mManaBurnMessage) 
				{
					mManaBurnMessage = false;
					
					mMessagePopup.SetActive (true);
					
					mMessageLabel.text = LO.GetInstance ().mStringList [44];
					
					Invoke ("ManaBurnOff" , 1);
				}
			}
		}
	}

	/// <summary>
	/// SuperMode, slot 2. The skill value is passed to HeroSuperMode and also sets the delay in
	/// seconds before the shield effect is destroyed, so it acts as the duration. Each use
	/// overwrites mShieldEffectObj.
	/// </summary>
	public	void ButtonActionSuperMode()
	{
		if (mDebuffSkillLock == true || mStageEndSkillLock == true)
			return;

		if (mSkillSlider [2].value >= 1.0f) 
		{		
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_2");
			
			zLevel = zLevel.Replace ("Lv." , string.Empty);
			string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_SuperMode" , "Level_" + zLevel + "_Mana");
			
			int zResultMana = int.Parse (zMana);
			
			if (mHeroCom.GetMana () >= zResultMana) 
			{
				csBGMManager.PlayEffect ("sound_1_14_shield");
				mShieldEffectObj = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Shield_Base" , string.Empty);
				mShieldEffectObj.transform.parent = mHeroCom.mSkillEffectObject.transform;
				mShieldEffectObj.transform.localScale = new Vector3 (0.4f , 0.4f , 0.4f);
				mShieldEffectObj.transform.localPosition = Vector3.zero;
				
				SetManaProgress (zResultMana);
				
				mSkillSlider [2].gameObject.SetActive (true);
				mSkillSlider [2].value = 0;
				mSkillOff [2].SetActive (true);

				int zNowHp = mHeroObject.GetComponent<csBattleHeroDefault> ().mHeroHp;
				string zValue = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_SuperMode" , "Level_" + zLevel);
				
				mHeroObject.GetComponent<csBattleHeroDefault> ().HeroSuperMode (float.Parse (zValue));
				Invoke ("ShieldEffectOff" , float.Parse (zValue));
				string zCool = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_SuperMode" , "Level_" + zLevel + "_Cool");
				
				float zCoolTime = float.Parse (zCool);
				
				zCoolTime *= 0.01f;
				
				InvokeRepeating ("SuperModeCoolTime" , 0 , zCoolTime);
			}
			else 
			{
				if (mManaBurnMessage) 
				{
					mManaBurnMessage = false;
					
					mMessagePopup.SetActive (true);
					
					mMessageLabel.text = LO.GetInstance ().mStringList [44];
					
					Invoke ("ManaBurnOff" , 1);
				}
			}
		}
	}

	/// <summary>
	/// Double, slot 3. Follows the same pattern as SuperMode, using the berserker effect and
	/// HeroDoubleMode.
	/// </summary>
	public	void ButtonActionDouble()
	{
		if (mDebuffSkillLock == true || mStageEndSkillLock == true)
			return;

		if (mSkillSlider [3].value >= 1.0f) 
		{		
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			
			string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_3");
			
			zLevel = zLevel.Replace ("Lv." , string.Empty);

			string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Double" , "Level_" + zLevel + "_Mana");
			
			int zResultMana = int.Parse (zMana);
			
			if (mHeroCom.GetMana () >= zResultMana) 
			{
				csBGMManager.PlayEffect ("sound_1_16_berserker");
				mBerserkerEffectObj = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("Berserker_Base" , string.Empty);
				mBerserkerEffectObj.transform.parent = mHeroCom.mSkillEffectObject.transform;
				mBerserkerEffectObj.transform.localScale = new Vector3 (0.4f , 0.4f , 0.4f);
				mBerserkerEffectObj.transform.localPosition = Vector3.zero;
				
				SetManaProgress (zResultMana);
				
				mSkillSlider [3].gameObject.SetActive (true);
				mSkillSlider [3].value = 0;
				mSkillOff [3].SetActive (true);

				int zNowHp = mHeroObject.GetComponent<csBattleHeroDefault> ().mHeroHp;

				string zValue = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Double" , "Level_" + zLevel);
				
				mHeroObject.GetComponent<csBattleHeroDefault> ().HeroDoubleMode (float.Parse (zValue));
				Invoke ("BerserkerEffectOff" , float.Parse (zValue));

				string zCool = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Double" , "Level_" + zLevel + "_Cool");
				
				float zCoolTime = float.Parse (zCool);
				
				zCoolTime *= 0.01f;
				
				InvokeRepeating ("DoubleCoollTime" , 0 , zCoolTime);
			}
			else 
			{
				if (mManaBurnMessage) 
				{
					mManaBurnMessage = false;
					
					mMessagePopup.SetActive (true);
					
					mMessageLabel.text = LO.GetInstance ().mStringList [44];
					
					Invoke ("ManaBurnOff" , 1);
				}
			}
		}
	}

	/// <summary>
	/// Charge, slot 1. It spends mana and passes the skill value to HeroChargeMode; no effect
	/// object is spawned here.
	/// </summary>
	public	void ButtonActionCharge()
	{
		if (mDebuffSkillLock == true || mStageEndSkillLock == true)
			return;

		if (mSkillSlider [1].value >= 1.0f) 
		{		
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			
			string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_1");
			
			zLevel = zLevel.Replace ("Lv." , string.Empty);

			string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Charge" , "Level_" + zLevel + "_Mana");
			
			int zResultMana = int.Parse (zMana);
			
			if (mHeroCom.GetMana () >= zResultMana) 
			{
				csBGMManager.PlayEffect ("sound_1_18_special");
				SetManaProgress (zResultMana);
				
				mSkillSlider [1].gameObject.SetActive (true);
				mSkillSlider [1].value = 0;
				mSkillOff [1].SetActive (true);
				
				int zNowHp = mHeroObject.GetComponent<csBattleHeroDefault> ().mHeroHp;
				
				string zValue = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Charge" , "Level_" + zLevel);
				
				mHeroObject.GetComponent<csBattleHeroDefault> ().HeroChargeMode (float.Parse (zValue));
				
				string zCool = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Charge" , "Level_" + zLevel + "_Cool");
				
				float zCoolTime = float.Parse (zCool);
				
				zCoolTime *= 0.01f;
				
				InvokeRepeating ("ChargeCoolTime" , 0 , zCoolTime);
			}
			else 
			{
				if (mManaBurnMessage) 
				{
					mManaBurnMessage = false;
					
					mMessagePopup.SetActive (true);
					
					mMessageLabel.text = LO.GetInstance ().mStringList [44];
					
					Invoke ("ManaBurnOff" , 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Death, slot 5. It needs at least one live monster. The hero grows to scale 4, moves to the
	/// position for its horse and is flagged big, and SkillBigOff undoes this after the skill value
	/// in seconds.
	/// </summary>
	public	void ButtonActionDeath()
	{
		if (mDebuffSkillLock == true || mStageEndSkillLock == true)
			return;

		if (mMonsterContainer.Count <= 0)
			return;

		if (mSkillSlider [5].value >= 1.0f) 
		{		
			csBGMManager.PlayEffect ("sound_0_09_ui_click");
			
			string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_5");
			
			zLevel = zLevel.Replace ("Lv." , string.Empty);

			string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Death" , "Level_" + zLevel + "_Mana");
			
			int zResultMana = int.Parse (zMana);

			if (mHeroCom.GetMana () >= zResultMana) 
			{
				csBGMManager.PlayEffect ("sound_1_25_size_up");
				SetManaProgress (zResultMana);
				
				mSkillSlider [5].gameObject.SetActive (true);
				mSkillSlider [5].value = 0;
				mSkillOff [5].SetActive (true);	
				SkillBigEffect ();
				mHeroMoveController.SetHeroPos (mHorseKey);
				mHeroCom.mHeroBig = true;

				string zDurationValue = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Death" , "Level_" + zLevel);
				Invoke ("SkillBigOff" , float.Parse (zDurationValue));

				string zCool = csPlayerInfoManager.GetInstance ().GetSkillInfo ("Skill_Death" , "Level_" + zLevel + "_Cool");
				
				float zCoolTime = float.Parse (zCool);
				
				zCoolTime *= 0.01f;
				
				InvokeRepeating ("DeathCoolTime" , 0 , zCoolTime);
			}
			else 
			{
				if (mManaBurnMessage) 
				{
					mManaBurnMessage = false;
					
					mMessagePopup.SetActive (true);
					
					mMessageLabel.text = LO.GetInstance ().mStringList [44];
					
					Invoke ("ManaBurnOff" , 1);
				}
			}
		}
	}

	void SkillBigEffect()
	{		
		iTween.ScaleTo (mHeroObject , iTween.Hash ("x" , 4 , "y" , 4 , "easetype" , iTween.EaseType.easeInBounce , "time" , 0.5f));

		GameObject zEffectObj = csGameObjectManager.GetInstance ().GetGameObjectFromPrefabString ("BigEffect" , string.Empty);
		zEffectObj.transform.parent = mHeroObject.transform;
		zEffectObj.transform.localScale = new Vector3 (1 , 1 , 1);
		zEffectObj.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The null checks cover a hero destroyed before the timer fires. The scale goes back to the
	/// 2.5 that CreateHero sets.
	/// </summary>
	void SkillBigOff()
	{
		if (mHeroCom != null)
			mHeroCom.mHeroBig = false;

		if (mHeroObject != null)
			mHeroObject.transform.localScale = new Vector3 (2.5f , 2.5f , 1);
		mHeroMoveController.RefreshHeroPos ();
	}

	void ManaBurnOff()
	{
		mManaBurnMessage = true;
	}

	void SetManaProgress(int _use)
	{
		mHeroObject.GetComponent<csBattleHeroDefault> ().SetManaProgress (_use);
	}

	public	void ShieldEffectOff()
	{
		Destroy(mShieldEffectObj);
	}

	public	void BerserkerEffectOff()
	{
		Destroy(mBerserkerEffectObj);
	}

	/// <summary>
	/// Runs when a cooldown finishes. It greys the skill only if mana is short and never clears the
	/// grey-out; the 0.5s loop does that.
	/// </summary>
	void CheckSkillMana(string _skill , int _index)
	{
		if (mStageEndSkillLock == true)
			return;

		string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_" + _index);
		
		zLevel = zLevel.Replace ("Lv." , string.Empty);
		
		string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo (_skill , "Level_" + zLevel + "_Mana");
		
		int zResultMana = int.Parse (zMana);
		
		if (mHeroCom.GetMana () < zResultMana)
		{
			mSkillOff [_index].SetActive (true);		
		}
	}

	/// <summary>
	/// For each opened slot: not enough mana greys it out, a running cooldown greys it out, and
	/// otherwise it is enabled. Skipped entirely after the stage ends.
	/// </summary>
	void CheckSkillManaLoop()
	{
		if (mStageEndSkillLock == true)
			return;

		for (int i = 0; i < mOpenSkillCount; ++i) 
		{
			string zLevel = csPlayerSecure.GetInstance ().GetString ("SkillLv_" + i);
			
			zLevel = zLevel.Replace ("Lv." , string.Empty);
			
			string zMana = csPlayerInfoManager.GetInstance ().GetSkillInfo (mSkillName[i] , "Level_" + zLevel + "_Mana");
			
			int zResultMana = int.Parse (zMana);
			
			if (mHeroCom.GetMana () < zResultMana)
			{
				mSkillOff [i].SetActive (true);		
			}	
			else if (mSkillSlider[i].value < 1.0f)
			{
				mSkillOff [i].SetActive (true);		
			}		
			else 
			{
				mSkillOff [i].SetActive (false);		
			}
		}
	}

	/// <summary>
	/// One cooldown tick. After about 100 ticks the slider reaches 1, is hidden, mana is checked
	/// once and the repeating Invoke stops itself. The other five cooldown methods follow the same
	/// pattern for their own slot.
	/// </summary>
	void LightningCoolTime()
	{
		if (mSkillSlider [4].value < 1) 
		{
			mSkillSlider [4].value += 0.01f;
		}
		else 
		{
			mSkillSlider [4].gameObject.SetActive (false);
			CheckSkillMana ("Skill_Lightning", 4);
			CancelInvoke ("LightningCoolTime");
		}
	}

	void HealCoolTime()
	{
		if (mSkillSlider [0].value < 1) 
		{
			mSkillSlider [0].value += 0.01f;
		}
		else 
		{
			mSkillSlider [0].gameObject.SetActive (false);
			CheckSkillMana ("Skill_Heal" , 0);
			CancelInvoke ("HealCoolTime");
		}
	}

	void SuperModeCoolTime()
	{
		if (mSkillSlider [2].value < 1) 
		{
			mSkillSlider [2].value += 0.01f;
		}
		else 
		{
			mSkillSlider [2].gameObject.SetActive (false);
			CheckSkillMana ("Skill_SuperMode" , 2);
			CancelInvoke ("SuperModeCoolTime");
		}
	}

	void DoubleCoollTime()
	{
		if (mSkillSlider [3].value < 1) 
		{
			mSkillSlider [3].value += 0.01f;
		}
		else 
		{
			mSkillSlider [3].gameObject.SetActive (false);
			CheckSkillMana ("Skill_Double" , 3);
			CancelInvoke ("DoubleCoollTime");
		}
	}

	void ChargeCoolTime()
	{
		if (mSkillSlider [1].value < 1) 
		{
			mSkillSlider [1].value += 0.01f;
		}
		else 
		{
			mSkillSlider [1].gameObject.SetActive (false);
			CheckSkillMana ("Skill_Charge" , 1);
			CancelInvoke ("ChargeCoolTime");
		}
	}

	void DeathCoolTime()
	{
		if (mSkillSlider [5].value < 1) 
		{
			mSkillSlider [5].value += 0.01f;
		}
		else 
		{
			mSkillSlider [5].gameObject.SetActive (false);
			CheckSkillMana ("Skill_Death" , 5);
			CancelInvoke ("DeathCoolTime");
		}
	}

	public	void SetEnemySpeed(float _value)
	{
		mEnemySpeed = _value;

		for (int i = 0; i < mMonsterContainer.Count; ++i) 
		{
			if (mMonsterContainer [i] != null) 
				mMonsterContainer [i].GetComponent<csBattleMonsterChicken> ().SetSpeed (mEnemySpeed);
		}
	}

	// 일시정지관련
	bool mPause;

	/// <summary>
	/// Toggles pause. It is ignored before "PauseTrue" and while the tutorial state is "N" or "Y".
	/// In state "YY", pausing shows the panel and tutorial step 5 but keeps time running, and this
	/// button cannot unpause it.
	/// </summary>
	public	void ButtonActionPause()
	{
		if (mPauseState == false)
			return;

		string zTutorialState = csPlayerSecure.GetInstance ().GetString ("TutorialState");
		
		if (zTutorialState == "N" || zTutorialState == "Y")
			return;
  
		csBGMManager.PlayEffect ("sound_0_09_ui_click");

		if (mPause) 
		{
			if (zTutorialState != "YY") 
			{
				mPause = false;
				
				if (mFastMode)
					Time.timeScale = 1.5f;
				else
					Time.timeScale = 1;
				
				mPausePanel.SetActive (false);
			}
		}
		else 
		{
			mPause = true;

			mPausePanel.SetActive (true);

			if (zTutorialState == "YY")
			{
				mTutorialListener.Listener ("Tutorial_5" , null , null);
				mTutorialArrowObj.SetActive (true);
				mTutorialArrowObj.transform.localPosition = new Vector3 (147 , -80 , 0); 
			}
			else 
			{
				Time.timeScale = 0;
			}
		}
	}

	/// <summary>
	/// Leaves the battle at once: the hero is killed and stopped, and GameEnd shows the results for
	/// what was collected so far.
	/// </summary>
	public	void ButtonActionExit()
	{			
		csBGMManager.PlayEffect ("sound_0_09_ui_click");
		
		mPausePanel.SetActive (false);
		
		mHeroCom.HeroDie ();
		mHeroCom.mIsPlay = false;
		GameEnd ();
	}

	/// <summary>
	/// Set by StageEnd and GameEnd and cleared in NextStageStartGame. It blocks skills, Escape and
	/// the mana loop.
	/// </summary>
	bool mStageEndSkillLock;
	int mStageGetGold;
	int mMaxGetGold;
	int mStageGetGem;

	/// <summary>
	/// Percent added to each item drop chance, set by the owl pet.
	/// </summary>
	float mGetItemPlus = 0;
	int mGetItemCount;

	int mOpenSkillCount;

	int mMonsterDieCount;
	int mBosMonsterDieCount;
	/// <summary>
	/// Keeps one death from spawning more than one item box.
	/// </summary>
	bool mCreateBoxState = false;

	/// <summary>
	/// Fast-skill ticks remaining; each tick takes 1.5 scaled seconds.
	/// </summary>
	int mFastSkillTimeCount;

	int mHeroLevel = 0;

	/// <summary>
	/// Stays false until Listener receives "PauseTrue".
	/// </summary>
	bool mPauseState = false;

	int mStartStage;

	public	GameObject mItemBoxErrorText;

	/// <summary>
	/// Horse speed read in Start and applied to each background scroller that CreateMap builds.
	/// </summary>
	public	float mSpeed;
}
