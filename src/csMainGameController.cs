/*
 * Runs the main lobby screen. On Start it reads saved flags from csPlayerSecure to restore audio,
 * currency labels, buffs, skill unlocks, level-gated buttons and any pending tutorial step, and
 * sends the flags it changes to csGameInfoController in batches. Button handlers close the other
 * panels before opening their own. For lazily created panels a non-null controller field counts as
 * open, so the same button toggles the panel. Tutorial progress lives in the "TutorialState"
 * string and one shared message panel, and a repeating timer polls the server date to reset daily
 * counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Xml;
using Parse;
using SolrofenInApp;


/// <summary>
/// Derives from csEventReceiver so popups and message panels can call back through Listener with a
/// tag and an info dictionary.
/// </summary>
public class csMainGameController : csEventReceiver 
{
	/// <summary>
	/// Shown by ButtonActionStart while the battle scene loads; OffLoadingLabel closes it.
	/// </summary>
	public csLoadingRotation mLoadingPanel;
	public csEventReceiver mPackageReceiver;
	/// <summary>
	/// Hosts the store popup and its message layer. Every store opening and both message helpers go
	/// through it, and its active state decides whether other handlers close it first.
	/// </summary>
	public csCashStorePopupController mCashPopupController;
    public Animator mBlackCoverAnimator;
    /// <summary>
    /// Set once the battle scene load starts. After that ButtonActionStart and ButtonActionExit
    /// return early, so a second tap can't start another load or raise the exit popup. Nothing in
    /// this class resets it.
    /// </summary>
    private bool mIsMoveNext = false;
    public Transform mAnchor_Center;
	public Transform mUiRoot;
    /// <summary>
    /// The one tutorial message panel shared by all steps. Most handlers spawn a
    /// TutorialMessagePanel only while this is null and otherwise send the next step to the
    /// existing one. ButtonActionPotal uses it without a null check, so TutorialStart must have set
    /// it first.
    /// </summary>
    public csTutorialController mTutorialListener;
    /// <summary>
    /// Pointer moved to fixed local positions per tutorial step, e.g. (254, -148) for Tutorial_3
    /// and (-380, -289) for Tutorial_4.
    /// </summary>
    public GameObject mTutorialArrowObj;
    public UIButton mBattleButtonObj;

    //BackGround
    public UIPanel mMainBackGroundPanel;
    #region [CLASS]

    /// <summary>
    /// The hero house, skill, blacksmith, portal and avatar fields stay null until their button
    /// creates the panel, and the handlers treat non-null as open. Quest and arbeit are checked
    /// through their own flags instead.
    /// </summary>
    public csHeroHousePopupController mHeroHousePopupController;
    public csSkillShopController mSkillPopupController;
    public csBlackSmithController mBlackSmithController;
    public csPotalController mPotalController;
    public csQuestPopupController mQuestController;
    public csMagicBoxController mMagicBoxController;
    public csAvatarPopupController mAvatarPopupController;
    public csPremiumController mPremiumPopupController;
	/// <summary>
	/// Replaced on each ButtonActionBoss press; Update closes it on Escape whenever it is non-null.
	/// </summary>
	public csBossStartController mBossStartController;
	public csArbeitController mArbeitController;

    /// <summary>
    /// Checked first by Update: while its OnPopupState is true, Escape closes nothing else.
    /// </summary>
    public csCashStorePopup mCashStorePopup;

    /// <summary>
    /// Shown after a level-up return to this screen, and also with the BattleEnd tutorial step.
    /// </summary>
    public csLevelUpInfoPopup mLevelUpPopup;
    
    #endregion

    #region [LABEL]
    public UILabel mLevelLabel;
    /// <summary>
    /// Filled in Start from the hero's Exp against that level's level-up point through
    /// GetFloatFromBigintegerBase.
    /// </summary>
    public UIProgressBar mExpProgress;
    public List<UIProgressBar> mOptionVolume = new List<UIProgressBar>();
    #endregion

    #region [DATA_LABEL]
    public UILabel mGemLabel;
    public UILabel mGoldLabel;
    public UILabel mPetItemLabel;
    #endregion

    #region [MANAGEMENT]
    /// <summary>
    /// Dim layer behind open panels; opening handlers turn it on and UnderCoverOff turns it off.
    /// </summary>
    public GameObject mUnderBlackCover;
    /// <summary>
    /// Badges that RefreshCharge and SkillOpen only turn on; the Off*New methods turn them off.
    /// </summary>
    public GameObject mHouseNewObj;
    public GameObject mBlacksmithNewObj;
    public GameObject mSkillNewObj;
    public GameObject mAvatarNewObj;
    public GameObject mOptionObject;
    public GameObject mMagicBoxButton;
    /// <summary>
    /// Lock overlays removed in Start once the hero level reaches 10 (blacksmith, boss) or 40
    /// (arbeit).
    /// </summary>
    public GameObject mBlackSmithLockObj;
    public GameObject mBossButtonLockObj;
    public GameObject mArbeitLockObj;
    /// <summary>
    /// Below level 40 Start disables both this button component and its BoxCollider so taps don't
    /// reach it, and hides the state object.
    /// </summary>
    public UIButton mArbeitButton;
    public GameObject mArbeitStateObj;

    /// <summary>
    /// Buff slots filled front to back by BuffState; up to four are used.
    /// </summary>
    public List<UISprite> mBuffList = new List<UISprite>();

    public GameObject mHeroInfoPopupObj;
    /// <summary>
    /// Indexed 0 to 4 for the Att, Def, Cri, Hp and Mp values by HeroInfoRefresh, so it needs at
    /// least five labels.
    /// </summary>
    public List<UILabel> mHeroInfoLabel;
    public UIButton mHeroInfoButton;

    /// <summary>
    /// Hidden in Start once PremiumPackageCount reads Count_5.
    /// </summary>
    public GameObject mPremiumButton;

    #endregion


    /// <summary>
    /// Unity calls this each time the component becomes enabled, so the plugin ad call repeats on
    /// every re-enable, not only on scene load.
    /// </summary>
    public void OnEnable()
    {
        csAndroidPlugInManager.GetInstance().ShowAd_ADAM_TOP();
    }

    public void OffLoadingLabel()
    {
        mLoadingPanel.CloseLoading();
    }

    /// <summary>
    /// Starts GetTimeFormServer; called on every pause and resume.
    /// </summary>
    public void ServerGetTime()
    {
        StartCoroutine(GetTimeFormServer());
    }

    /// <summary>
    /// Fetches the server time as plain text and hands it unchanged to
    /// csTimerCheckedUtill.SetServerTime. Empty text is skipped, so the stored server time stays as
    /// it was.
    /// </summary>
    public IEnumerator GetTimeFormServer()
    {
        WWW www = new WWW("http://gamedb1.example/project/api/checkusertime.php");
        yield return www;
        if (www.text != string.Empty)
        {
            string ServerTime = www.text;

            csTimerCheckedUtill.GetInstance().SetServerTime(ServerTime);
        }
    }

    /// <summary>
    /// Runs before Start. The saved language code goes to LO.ScriptInitData with en replaced by us;
    /// every other code, including an empty one, is passed as is.
    /// </summary>
    void Awake()
    {
        string locale = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
       

        if (locale == "en")
        {
            locale = "us";
        }

        LO.ScriptInitData(locale);
    }

    /// <summary>
    /// Restores the lobby in a fixed order: audio, labels and experience bar, buffs, skills, level
    /// gates, then the tutorial step. Flags changed along the way go into mKey and mValue and are
    /// sent in one call near the end; SkillOpen sends its own batch.
    /// </summary>
    void Start()
    {
        
        // Return values are discarded, so these calls matter only for what each GetInstance does
        // on first access.
        csPlayerInfoManager.GetInstance();
        csGameInfoController.GetInstance();
        csSolrofenInAppManager.GetInstance();
        csTimerCheckedUtill.GetInstance();

        // Parallel lists: the key at index i is sent with the value at index i.
        List<string> mKey = new List<string>();
        List<string> mValue = new List<string>();

        string mKakaoButtonAction = csPlayerSecure.GetInstance().GetString("KakaoButtonAction");
        // Y is turned into YY with a one-time grant of 50 gems; the stored YY keeps the grant from
        // repeating on later launches.
        if (mKakaoButtonAction == "Y")
        {
            csPlayerSecure.GetInstance().SetString("KakaoButtonAction", "YY");
            mKey.Add("KakaoButtonAction");
            mValue.Add("YY");

            csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "50");
        }

        // Invoke with zero delay runs TnkStart later through Unity's scheduler rather than inline.
        Invoke("TnkStart", 0.0f);
        csBGMManager.PlayBGM("BGM_map_Good_Starts");

        string mBGMAudioState = csPlayerSecure.GetInstance().GetString("BGM_AudioOption");
        string mEffectaudioState = csPlayerSecure.GetInstance().GetString("Effect_AudioOption");

        // An empty option means it was never saved, so it defaults to on and Y is stored.
        if (mBGMAudioState == string.Empty)
        {
            AudioController.SetCategoryVolume("BGM", 1);
            csPlayerSecure.GetInstance().SetString("BGM_AudioOption", "Y");
            mBGMAudioState = "Y";
        }

        if (mEffectaudioState == string.Empty)
        {
            AudioController.SetCategoryVolume("Effect", 1);
            csPlayerSecure.GetInstance().SetString("Effect_AudioOption", "Y");
            mEffectaudioState = "Y";
        }

        if (mBGMAudioState == "Y")
        {
            AudioController.SetCategoryVolume("BGM", 1);
        }
        else
        {
            AudioController.SetCategoryVolume("BGM", 0);
        }

        // The effect option may carry a Value_ prefix, which is stripped before the compare, so
        // Value_Y counts as on. For both categories any value other than Y mutes.
        mEffectaudioState = mEffectaudioState.Replace("Value_", string.Empty);

        if (mEffectaudioState == "Y")
        {
            AudioController.SetCategoryVolume("Effect", 1);
        }
        else
        {
            AudioController.SetCategoryVolume("Effect", 0);
        }

        RefreshCharge();
        string mHeroLevel = csPlayerInfoManager.GetInstance().GetHeroInfo("Level");
        mLevelLabel.text = "Lv." + mHeroLevel;

        string mHeroExp = csPlayerInfoManager.GetInstance().GetHeroInfo("Exp");
        // Both values are BigIntegers built from strings. The maximum comes from GetLevelUpPoint
        // at index level minus one, so level 5 reads entry 4; int.Parse throws if the stored level
        // isn't numeric.
        BigInteger mIntegerExp = new BigInteger(mHeroExp, 10);
        BigInteger mIntegerMaxExp = new BigInteger(csPlayerInfoManager.GetInstance().GetLevelUpPoint(int.Parse(mHeroLevel) - 1));
        mExpProgress.value = GetFloatFromBigintegerBase(mIntegerMaxExp, mIntegerExp);


        csSoulTimerController.GetInstance();

        BuffState();


		MyTnkHandler.GetInstance();

        SkillOpen();

        //In Tutorial State Refresh 
        string mLevelUpState = csPlayerSecure.GetInstance().GetString("LevelUpState");
        string mTutorialState = csPlayerSecure.GetInstance().GetString("TutorialState");

        int mTutorialLevel = int.Parse(mHeroLevel);

        // At level 10 a tutorial state of Success is advanced to BlackSmithEvent_1 in storage. The
        // local mTutorialState keeps the old value, which is why later checks test both strings.
        if (mTutorialLevel >= 10)
        {
            mBlackSmithLockObj.SetActive(false);
            mBossButtonLockObj.SetActive(false);

            if (mTutorialState == "Success" || mTutorialState == "BlackSmithEvent_1")
            {
                mMagicBoxButton.SetActive(true);
                csPlayerSecure.GetInstance().SetString("TutorialState", "BlackSmithEvent_1");
            }
        }

        // The else-if is the exact complement of the first test. Nothing in Start turns the arbeit
        // button back on below 40.
        if (mTutorialLevel >= 40)
        {
            mArbeitController.Refresh();
            mArbeitLockObj.SetActive(false);
        }
        else if (mTutorialLevel < 40)
        {
            mArbeitButton.enabled = false;
            mArbeitButton.gameObject.GetComponent<BoxCollider>().enabled = false;
            mArbeitStateObj.SetActive(false);
        }

        // A level-up pending from the last battle: the flag is cleared and queued, then the
        // tutorial and arbeit checks run before the level-up popup is shown.
        if (mLevelUpState == "Y")
        {
            //update the stats 
            csPlayerSecure.GetInstance().SetString("LevelUpState", "N");
            mKey.Add("LevelUpState");
            mValue.Add("N");

            if (mTutorialState == "BattleEnd")
            {
                GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
                mTutorialMessagePrefab.transform.parent = mAnchor_Center;
                mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
                mTutorialListener.Listener("Tutorial_7");
            }

			// Reaching level 40 starts the arbeit tutorial once: empty or Start is stored as Start
			// locally and on the server. On this path the background panel moves 670 to the left
			// while its clip offset moves 670 the other way, and no message panel is created.
			if (mTutorialLevel >= 40)
			{
				string mArbeitTutorialState = csPlayerSecure.GetInstance().GetString("ArbeitTutorial");

				if (mArbeitTutorialState == string.Empty || mArbeitTutorialState == "Start")
				{
					csPlayerSecure.GetInstance().SetString("ArbeitTutorial", "Start");
					csGameInfoController.GetInstance().SetPlayerSecureData("ArbeitTutorial", "Start");

					//Background Pos Change.
					mMainBackGroundPanel.gameObject.transform.localPosition = new Vector3(-670, 0, 0);
					mMainBackGroundPanel.clipOffset = new Vector2(670, 0);

				
				
				}
					
			}

			mLevelUpPopup.ShowLevelUpInfo();
        }
        else
        {
            // Without a level-up, BattleEnd still shows Tutorial_7 and the level-up popup. Success
            // or BlackSmithEvent_1 at level 10 or more runs BlackSmithEvent.
            if (mTutorialState == "BattleEnd")
            {
                GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
                mTutorialMessagePrefab.transform.parent = mAnchor_Center;
                mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
                mTutorialListener.Listener("Tutorial_7");

                mLevelUpPopup.ShowLevelUpInfo();
            }
            else if (mTutorialState == "Success" || mTutorialState == "BlackSmithEvent_1")
            {
                if (mTutorialLevel >= 10)
                {
                    BlackSmithEvent();
                }
            }

			// Same arbeit-tutorial start as the level-up path, but here a message panel is also
			// spawned with ArbeitTutorial_1 and the ArbeitButton object is highlighted.
			if (mTutorialLevel >= 40)
			{
				string mArbeitTutorialState = csPlayerSecure.GetInstance().GetString("ArbeitTutorial");

				if (mArbeitTutorialState == string.Empty || mArbeitTutorialState == "Start")
				{
					csPlayerSecure.GetInstance().SetString("ArbeitTutorial", "Start");
					csGameInfoController.GetInstance().SetPlayerSecureData("ArbeitTutorial", "Start");

					//Background Pos Change.
					mMainBackGroundPanel.gameObject.transform.localPosition = new Vector3(-670, 0, 0);
					mMainBackGroundPanel.clipOffset = new Vector2(670, 0);


					GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
					mTutorialMessagePrefab.transform.parent = mAnchor_Center;
					mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
					mTutorialListener.Listener("ArbeitTutorial_1");

					FindHeirachyTransform(mUiRoot, false, "ArbeitButton");
				}

			}
        }

        string mPlayGameState = csPlayerSecure.GetInstance().GetString("PlayGameState");


        // PlayGameState Y is cleared and queued and the magic box button is shown. ShowLevelUpEnd
        // does the same and also highlights Tutorial_3 and places the arrow.
        if (mPlayGameState == "Y" || mTutorialState == "ShowLevelUpEnd")
        {
            csPlayerSecure.GetInstance().SetString("PlayGameState", "N");
            mKey.Add("PlayGameState");
            mValue.Add("N");

            mMagicBoxButton.SetActive(true);

            if (mTutorialState == "ShowLevelUpEnd")
            {

                csTutorialFindObject mObject = gameObject.GetComponent<csTutorialFindObject>();
                // hierarchyContainer[0] is the root searched, so the component must be on this
                // GameObject and its list non-empty.
                mObject.FindHeirachyTransform(mObject.hierarchyContainer[0].transform, false, "Tutorial_3");

                mTutorialArrowObj.SetActive(true);
                mTutorialArrowObj.transform.localPosition = new Vector3(254, -148, 0);
            }
        }


        // Tutorial 1 begins only in state N. For language kr the comic panel opens instead of
        // TutorialStart.
        if (mTutorialState == "N")      //Tutorial 1
        {
            string mPlayerLoginLang = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
            if (mPlayerLoginLang == "kr")
            {
                GameObject mPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("ComicBookPanel");
                mPrefab.transform.parent = mAnchor_Center;
                mPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mPrefab.transform.localPosition = Vector3.zero;
            }
            else
            {
                TutorialStart();
            }
        }
        else if (mTutorialState == "ShowMagicBoxEnd")   //Tutorial 4
        {
            csTutorialFindObject mObject = gameObject.GetComponent<csTutorialFindObject>();
            mObject.FindHeirachyTransform(mObject.hierarchyContainer[0].transform, false, "Tutorial_4");

            mTutorialArrowObj.SetActive(true);
            mTutorialArrowObj.transform.localPosition = new Vector3(-380, -289, 0);
        }

        // isNotiContens is true only when PlayerUserLoginState was not yet Login, and it travels
        // with the batch.
        bool isNotiContens = false;

        string mUserLogin = csPlayerSecure.GetInstance().GetString("PlayerUserLoginState");

        if (mUserLogin != "Login")
        {
            csPlayerSecure.GetInstance().SetString("PlayerUserLoginState", "Login");
            mKey.Add("PlayerUserLoginState");
            mValue.Add("Login");
            isNotiContens = true;
        }

        // One server call covers all flags queued above; none is made when nothing changed.
        if (mKey.Count > 0)
        {
            csGameInfoController.GetInstance().SetPlayerSecureData(mKey, mValue, isNotiContens);
        }


        // The Count_ prefix is stripped before the compare, and only exactly 5 hides the button.
        string mPremiumPackageCount = csPlayerSecure.GetInstance().GetString("PremiumPackageCount");
        mPremiumPackageCount = mPremiumPackageCount.Replace("Count_", string.Empty);
        if (mPremiumPackageCount == "5")
        {
            mPremiumButton.SetActive(false);
        }

        // CheckTime runs now and then every 60 seconds.
        InvokeRepeating("CheckTime", 0.0f, 60.0f);

        PlayerPrefs.Save();

        string mPackageCount = csPlayerSecure.GetInstance().GetString("PremiumPackageCount");

        // An empty count skips parsing; otherwise int.Parse needs digits once Count_ is removed.
        // Two packages unlock Avatar_3 and five also unlock Avatar_1, so Count_3 unlocks only
        // Avatar_3.
        if (mPackageCount != string.Empty)
        {
            mPackageCount = mPackageCount.Replace("Count_", string.Empty);
            int isCount = int.Parse(mPackageCount);
            if (isCount >= 2)
            {
                csPlayerSecure.GetInstance().SetString("Avatar_3", "Y");
            }

            if (isCount >= 5)
            {
                csPlayerSecure.GetInstance().SetString("Avatar_1", "Y");
            }
        }
    }

    /// <summary>
    /// pauseStatus false means the app is resuming, so arbeit state is refreshed. The server time
    /// request and PlayerPrefs.Save run on both pause and resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
			mArbeitController.Refresh();
        }
        ServerGetTime();
        PlayerPrefs.Save();
    }

    #region [ButtonAction_Leaderboard]
    /// <summary>
    /// Both leaderboard buttons show the same UI. The cast needs Social.Active to be a
    /// PlayGamesPlatform, otherwise it throws InvalidCastException.
    /// </summary>
    public void ButtonActionLeaderBoardOne()
    {
		((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
    }

    public void ButtonActionLeaderBoardTwo()
    {
		((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
    }

    #endregion

    /// <summary>
    /// First tutorial step: highlights Tutorial_1 and creates the shared message panel.
    /// ButtonActionPotal relies on mTutorialListener being set here before state N reaches
    /// Tutorial_2.
    /// </summary>
    public void TutorialStart()
    {
        csTutorialFindObject mObject = gameObject.GetComponent<csTutorialFindObject>();
        mObject.FindHeirachyTransform(mObject.hierarchyContainer[0].transform, false, "Tutorial_1");

        GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
        mTutorialMessagePrefab.transform.parent = mAnchor_Center;
        mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
        mTutorialListener.Listener("TutorialStart");

    }

    /// <summary>
    /// Spawns a new message panel for Tutorial_16, hands it this controller through
    /// mMainController, and shows the magic box button. Start calls it for Success or
    /// BlackSmithEvent_1 at level 10 or more when no level-up is pending.
    /// </summary>
    public void BlackSmithEvent()
    {
        GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
        mTutorialMessagePrefab.transform.parent = mAnchor_Center;
        mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
        mTutorialListener.Listener("Tutorial_16");
        mTutorialListener.mMainController = this;

        mMagicBoxButton.SetActive(true);
    }

    /// <summary>
    /// Forwards all three arguments to the csTutorialFindObject on this GameObject.
    /// </summary>
    public void FindHeirachyTransform(Transform _object, bool _enable, string _tag = "")
    {
        csTutorialFindObject mObject = gameObject.GetComponent<csTutorialFindObject>();
        mObject.FindHeirachyTransform(_object, _enable, _tag);
    }
	
    #region [HERO_INFO]
    /// <summary>
    /// Copies five hero stats into the labels as the stored strings, with no formatting.
    /// </summary>
    private void HeroInfoRefresh()
    {
        string _attValue = csPlayerInfoManager.GetInstance().GetHeroInfo("Att");
        mHeroInfoLabel[0].text = _attValue;

        string _defValue = csPlayerInfoManager.GetInstance().GetHeroInfo("Def");
        mHeroInfoLabel[1].text = _defValue;

        string _criValue = csPlayerInfoManager.GetInstance().GetHeroInfo("Cri");
        mHeroInfoLabel[2].text = _criValue;

        string _hpValue = csPlayerInfoManager.GetInstance().GetHeroInfo("Hp");
        mHeroInfoLabel[3].text = _hpValue;

        string _mpValue = csPlayerInfoManager.GetInstance().GetHeroInfo("Mp");
        mHeroInfoLabel[4].text = _mpValue;

    }

    /// <summary>
    /// Packs active buffs into the front slots in the order gold, exp, mana, attack. With only exp
    /// and attack on, slot 0 shows buff_exp and slot 1 buff_atk. Slots are only activated here,
    /// never hidden, and all four active need four entries.
    /// </summary>
    public void BuffState()
    {
        string _goldBuffState = csPlayerSecure.GetInstance().GetString("GoldBuffState");
        string _expBuffState = csPlayerSecure.GetInstance().GetString("ExpBuffState");
        string _manaBuffState = csPlayerSecure.GetInstance().GetString("ManaBuffState");
        string _atkBuffState = csPlayerSecure.GetInstance().GetString("AtkBuffState");

        int _buffCountValue = 0;

        if (_goldBuffState == "Y")
        {
            mBuffList[_buffCountValue].gameObject.SetActive(true);
            mBuffList[_buffCountValue].spriteName = "buff_coin";
            _buffCountValue++;
        }

        if (_expBuffState == "Y")
        {
            mBuffList[_buffCountValue].gameObject.SetActive(true);
            mBuffList[_buffCountValue].spriteName = "buff_exp";
            _buffCountValue++;
        }

        if (_manaBuffState == "Y")
        {
            mBuffList[_buffCountValue].gameObject.SetActive(true);
            mBuffList[_buffCountValue].spriteName = "buff_mana";
            _buffCountValue++;
        }

        if (_atkBuffState == "Y")
        {
            mBuffList[_buffCountValue].gameObject.SetActive(true);
            mBuffList[_buffCountValue].spriteName = "buff_atk";
            _buffCountValue++;
        }

    }
    #endregion

    /// <summary>
    /// Approximates current/max as a float from the decimal digit strings. Under five max digits
    /// both values are divided whole. Otherwise the first two digits of current are divided by max
    /// cut to the same scale. For 45678 over 123456 it keeps 45 and 6 - (5 - 2) = 3 digits, 123,
    /// giving about 0.366 against the exact 0.370.
    /// </summary>
    public float GetFloatFromBigintegerBase(BigInteger _maxValue, BigInteger _currentValue)
    {

        int mCount = _maxValue.ToString().Length;
        int mCurrentCount = _currentValue.ToString().Length;
        int finalCount = mCount - mCurrentCount;
        // A current value more than three digits shorter gives 0: max 1234567 with current 123
        // differs by four digits, so the bar shows empty.
        if (finalCount > 3)
        {
            return 0;
        }
        else
        {

            if (mCount < 5)
            {
                return (float.Parse(_currentValue.ToString()) / float.Parse(_maxValue.ToString()));
            }
            else
            {
                return float.Parse(_currentValue.ToString().Substring(0, 2)) /
                       float.Parse(_maxValue.ToString().Substring(0, mCount - (mCurrentCount - 2)));
            }
        }
    }

    /// <summary>
    /// Notifies the ad plugin of app start, then requests an interstitial for the GameStart type.
    /// </summary>
    public void TnkStart()
    {
        #region [TNK_FIFTH_PLUGIN_CALL]

        TnkAd.Plugin.Instance.applicationStarted();

        #endregion

        TryToShowTnk("GameStart");
    }

    /// <summary>
    /// Clears any pending Invoke of itself and schedules EndingLabelAnimation by name two seconds
    /// later.
    /// </summary>
    public void TryToShowString()
    {
        CancelInvoke("TryToShowString");
        Invoke("EndingLabelAnimation", 2.0f);
    }

    /// <summary>
    /// Hero levels 3, 8, 15, 20 and 25 open skills 1 to 5. A skill opens once, while its flag is N
    /// or empty, by setting it to Y at Lv.1 and lighting the badge. A first visit at level 16 opens
    /// skills 1, 2 and 3 and sends six keys.
    /// </summary>
    private void SkillOpen()
    {
        List<string> mKey = new List<string>();
        List<string> mValue = new List<string>();

       string _skillPoint = csCashItemInfoManager.GetInstance().GetItemCount("CurrentSkillPoint");
         
        // The badge also lights whenever the skill point count isn't the string 0.
        if (_skillPoint != "0")
        {
            mSkillNewObj.SetActive(true);
        }

        string _heroLevel = csPlayerInfoManager.GetInstance().GetHeroInfo("Level");
        int mHeroLevel = int.Parse(_heroLevel);

        if ( mHeroLevel >= 25)
        {
            string _skillOpenLv_5 = csPlayerSecure.GetInstance().GetString("SkillOpen_5");
            if (_skillOpenLv_5 == "N" || _skillOpenLv_5 == string.Empty)
            {
                mSkillNewObj.SetActive(true);
                csPlayerSecure.GetInstance().SetString("SkillOpen_5", "Y");
                csPlayerSecure.GetInstance().SetString("SkillLv_5", "Lv.1");
                mKey.Add("SkillOpen_5");
                mValue.Add("Y");
                mKey.Add("SkillLv_5");
                mValue.Add("Lv.1");

            }
        }

        if (mHeroLevel >= 20)
        {
            string _skillOpenLv_4 = csPlayerSecure.GetInstance().GetString("SkillOpen_4");
            if (_skillOpenLv_4 == "N" || _skillOpenLv_4 == string.Empty)
            {
                mSkillNewObj.SetActive(true);
                csPlayerSecure.GetInstance().SetString("SkillOpen_4", "Y");
                csPlayerSecure.GetInstance().SetString("SkillLv_4", "Lv.1");
                mKey.Add("SkillOpen_4");
                mValue.Add("Y");
                mKey.Add("SkillLv_4");
                mValue.Add("Lv.1");
            }
        }

        if (mHeroLevel >= 15)
        {
            string _skillOpenLv_3 = csPlayerSecure.GetInstance().GetString("SkillOpen_3");
            if (_skillOpenLv_3 == "N" || _skillOpenLv_3 == string.Empty)
            {
                mSkillNewObj.SetActive(true);
                csPlayerSecure.GetInstance().SetString("SkillOpen_3", "Y");
                csPlayerSecure.GetInstance().SetString("SkillLv_3", "Lv.1");
                mKey.Add("SkillOpen_3");
                mValue.Add("Y");
                mKey.Add("SkillLv_3");
                mValue.Add("Lv.1");
            }
        }

        if (mHeroLevel >= 8)
        {
            string _skillOpenLv_2 = csPlayerSecure.GetInstance().GetString("SkillOpen_2");
            if (_skillOpenLv_2 == "N" || _skillOpenLv_2 == string.Empty)
            {
                mSkillNewObj.SetActive(true);
                csPlayerSecure.GetInstance().SetString("SkillOpen_2", "Y");
                csPlayerSecure.GetInstance().SetString("SkillLv_2", "Lv.1");
                mKey.Add("SkillOpen_2");
                mValue.Add("Y");
                mKey.Add("SkillLv_2");
                mValue.Add("Lv.1");
            }
        }

        if (mHeroLevel >= 3)
        {
            string _skillOpenLv_1 = csPlayerSecure.GetInstance().GetString("SkillOpen_1");
            if (_skillOpenLv_1 == "N" || _skillOpenLv_1 == string.Empty)
            {
                mSkillNewObj.SetActive(true);
                csPlayerSecure.GetInstance().SetString("SkillOpen_1", "Y");
                csPlayerSecure.GetInstance().SetString("SkillLv_1", "Lv.1");
                mKey.Add("SkillOpen_1");
                mValue.Add("Y");
                mKey.Add("SkillLv_1");
                mValue.Add("Lv.1");
            }
        }


        // Sent separately from Start's batch, and only when some skill opened.
        if (mKey.Count > 0)
        {
            csGameInfoController.GetInstance().SetPlayerSecureData(mKey, mValue);
        }
     }

    /// <summary>
    /// Escape is handled only after the tutorial ends (Success or AllTutorialSuccess). Each press
    /// closes exactly one thing, in the fixed priority below, and raises the exit popup only when
    /// nothing is open.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            string _currentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");
            if (_currentTutorial == "Success" || _currentTutorial == "AllTutorialSuccess")
            {
                csBGMManager.PlayEffect("sound_0_06_inventory_off");

                if (mCashStorePopup.OnPopupState() == true)
                {
                    mCashStorePopup = mCashStorePopup;
                }
                else if (mPremiumPopupController.gameObject.activeSelf == true)
                {
                    mPremiumPopupController.ButtonActionClose();
                }
                else if (mCashPopupController.mMessageControllerLayer.gameObject.activeSelf == true)
                {
                    mCashPopupController.mMessageControllerLayer.ButtonActionNo();
                }
                else if (mCashPopupController.gameObject.activeSelf == true)
                {
                    mCashPopupController.ButtonActionClose();
                }
                else if (mHeroHousePopupController != null)
                {
                    mHeroHousePopupController.ButtonActionClose(false);
                }
                else if (mBlackSmithController != null)
                {
                    mBlackSmithController.ButtonActionClose(false);
                }
                else if (mSkillPopupController != null)
                {
                    mSkillPopupController.ButtonActionClose();
                }
                else if (mPotalController != null)
                {
                    mPotalController.ButtonActionClose();
                }
                else if (mAvatarPopupController != null)
                {
                    mAvatarPopupController.ButtonActionClose();
                }
                else if (mQuestController.mQuestListObj.activeSelf == true)
                {
                    mQuestController.ButtonActionClose();
                }
                else if (mOptionObject.activeSelf == true)
                {
                    mOptionObject.SetActive(false);
                }
				else if (mBossStartController != null)
				{
					mBossStartController.ButtonActionClose();
				}
                else if (mArbeitController.mPopupState == true)
                {
                    mArbeitController.ButtonActionClose();
                }
                else
                {
                    csAndroidPlugInManager.GetInstance().ShowExitPopup("201506");
                }
            }
        }

    }

    #region [EVENT_LISTENER]
    /// <summary>
    /// ButtonActionListener needs a RESULT entry in _info, or the lookup throws. InfoCloseEnd
    /// deactivates the hero info popup, which ButtonActionShowInfo only animates closed.
    /// </summary>
    public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
    {
        if (_tag == "ButtonActionListener")
        {
            string _result = _info["RESULT"];

            //불필요한 팝업 클로즈
            if (mHeroHousePopupController != null)
            {
                mHeroHousePopupController.ButtonActionClose(false);
            }

            if (mBlackSmithController != null)
            {
                mBlackSmithController.ButtonActionClose(false);
            }

            if (mSkillPopupController != null)
            {
                mSkillPopupController.ButtonActionClose();
            }

            if (mPotalController != null)
            {
                mPotalController.ButtonActionClose();
            }

            // Quest and avatar are joined by else-if, so the avatar panel is closed only when the
            // quest popup isn't open.
            if (mQuestController.OnQuestPopup() == true)
            {
                mQuestController.ButtonActionClose();
            }
            else if (mAvatarPopupController != null)
            {
                mAvatarPopupController.ButtonActionClose();
            }

            // Gold, Gem, Pet and Grow open the matching store tab; any other result only closes
            // the panels above.
            if (_result == "Gold")
            {
                ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gold);
                mUnderBlackCover.SetActive(true);
            }
            else if (_result == "Gem")
            {
                ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem);
                mUnderBlackCover.SetActive(true);
            }
			else if (_result == "Pet")
			{
				ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Pet);
				mUnderBlackCover.SetActive(true);
			}
            else if (_result == "Grow")
            {
                ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Grow);
                mUnderBlackCover.SetActive(true);
            }
        }
        else if (_tag == "InfoCloseEnd")
        {
            mHeroInfoPopupObj.SetActive(false);
        }

    }
    #endregion

    /// <summary>
    /// Loads PlayGame.unity3d from the Bundle folder under the data path with cache version 1, then
    /// loads ScenePlayGame. On error it logs only inside the editor and stops without changing
    /// scene.
    /// </summary>
    IEnumerator GameStartTest()
    {
        WWW www = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/Bundle/PlayGame.unity3d", 1);
        yield return www;
        if (www.error != null)
        {
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				Debug.LogError("[LoadAssetBundle - DownloadAssetBundle_Scene] WWW Error : " + www.error);
			}
            yield break;
        }
        AssetBundle bundle = www.assetBundle;
        Application.LoadLevel("ScenePlayGame");
    }

    /// <summary>
    /// The click sound plays even when the guard rejects the press. The first accepted press fires
    /// the cover animator's enable trigger, starts LoadBattleScene by name and shows the loading
    /// panel with the string at index 73.
    /// </summary>
    public void ButtonActionStart()
    {
        csBGMManager.PlayEffect("sound_0_18_");

        if (mIsMoveNext)
        {
            return;
        }
        mIsMoveNext = true;
        mBlackCoverAnimator.SetTrigger("enable");
        StartCoroutine("LoadBattleScene");
        mLoadingPanel.ShowLoading(LO.GetInstance().mStringList[73]);

    }
    /// <summary>
    /// Yields once per frame until the async load reports done.
    /// </summary>
    IEnumerator LoadBattleScene()
    {
        AsyncOperation _async = Application.LoadLevelAsync("SceneBattle");


        while (!_async.isDone)
        {
            yield return true;
        }
    }
    /// <summary>
    /// Once a battle load has started, the exit popup is no longer offered.
    /// </summary>
    public void ButtonActionExit()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mIsMoveNext)
        {
            return;
        }

        csAndroidPlugInManager.GetInstance().ShowExitPopup("201506");
    }

    /// <summary>
    /// Synchronous load without the mIsMoveNext guard or the loading panel used by
    /// ButtonActionStart.
    /// </summary>
    public void MovePlayScene()
    {
        Application.LoadLevel("SceneBattle");
    }

    public void ButtonActionOption()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");
        mOptionObject.GetComponent<csOptionPopupSetting>().Setting();
    }

    /// <summary>
    /// Unity calls this on focus changes. Each time, the ad plugin's user name is set to the unique
    /// key and a point query is sent with TNKReceiveHandler as the handler name.
    /// </summary>
    public void OnApplicationFocus()
    {
        //////////////TNK PlugIn///////////////////
        string mUniqueKey = csStringUtill.GetUniqueKey();
        TnkAd.Plugin.Instance.setUserName(mUniqueKey);
        TnkAd.Plugin.Instance.queryPoint("TNKReceiveHandler");


    }

    public void UnderCoverOff()
    {
        mUnderBlackCover.SetActive(false);
    }

    #region[BUTTON_ACTION]

    /// <summary>
    /// Toggles the popup. Opening shows refreshed stats at once; closing only triggers the Close
    /// animation, and Listener deactivates the object on InfoCloseEnd.
    /// </summary>
    public void ButtonActionShowInfo()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mHeroInfoPopupObj.activeSelf)
        {
            mHeroInfoPopupObj.GetComponent<Animator>().SetTrigger("Close");
            mHeroInfoButton.normalSprite = "Ui_Button_HeroInfo_off";
        }
        else
        {
            HeroInfoRefresh();
            mHeroInfoPopupObj.SetActive(true);
            mHeroInfoButton.normalSprite = "Ui_Button_HeroInfo_on";
        }

    }

    /// <summary>
    /// Closes every other panel, then toggles the store. In tutorial state ShowSkillEnd it moves to
    /// ShowShop, stored locally only, and opens the Pet tab; otherwise it opens Gem.
    /// </summary>
    public void ButtonActionShowShop()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mBlackSmithController != null)
        {
            mBlackSmithController.ButtonActionClose(true);
        }

        if (mSkillPopupController != null)
        {
            mSkillPopupController.ButtonActionClose();
        }

        if (mPotalController != null)
        {
            mPotalController.ButtonActionClose();
        }

        if (mQuestController.OnQuestPopup() == true)
        {
            mQuestController.ButtonActionClose();
        }

        if (mHeroHousePopupController != null)
        {
            mHeroHousePopupController.ButtonActionClose(true);
        }

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

        if (mArbeitController.mPopupState == true)
        {
            mArbeitController.ButtonActionClose();
        }

        if (mCashPopupController.gameObject.activeSelf == true)
        {
            mCashPopupController.ButtonActionClose();
        }
        else
        {
            string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");

            if (mCurrentTutorial == "ShowSkillEnd")
            {
                csPlayerSecure.GetInstance().SetString("TutorialState", "ShowShop");
                ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Pet);
            }
            else
            {
                ShowCashStorePopupController(csCashStorePopupController.CashPopupType.CashPopupType_Gem);
            }

            mUnderBlackCover.SetActive(true);
        }
    }

    /// <summary>
    /// Central store opener. It closes the same panels again itself, so callers such as Listener
    /// need not, then turns on the cover and passes the tab and optional listener to the store.
    /// </summary>
    public void ShowCashStorePopupController(csCashStorePopupController.CashPopupType _type, csEventReceiver _listener = null)
    {
        //불필요한 팝업 클로즈
        if (mBlackSmithController != null)
        {
            mBlackSmithController.ButtonActionClose(true);
        }

        if (mSkillPopupController != null)
        {
            mSkillPopupController.ButtonActionClose();
        }

        if (mPotalController != null)
        {
            mPotalController.ButtonActionClose();
        }

        if (mQuestController.OnQuestPopup() == true)
        {
            mQuestController.ButtonActionClose();
        }

        if (mHeroHousePopupController != null)
        {
            mHeroHousePopupController.ButtonActionClose(true);
        }

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

        if (mArbeitController.mPopupState == true)
        {
            mArbeitController.ButtonActionClose();
        }

        mUnderBlackCover.SetActive(true);
        mCashPopupController.ShowStorePopup(_type, _listener);
    }

    /// <summary>
    /// Both message helpers delegate to the store controller; ShowMessage goes straight to its
    /// message layer.
    /// </summary>
    public void ShowMessageAlert(string _msg,  csEventReceiver _listener = null, string _tag = "")
    {
        mCashPopupController.ShowMessageAlert(_msg, _listener, _tag);
    }

    public void ShowMessage(string _msg, csEventReceiver _listener = null, string _tag = "")
    {
        mCashPopupController.mMessageControllerLayer.ShowMessage(_msg, _listener, _tag);
    }

    /// <summary>
    /// Copies the gem, gold and pet item counts into the labels as stored strings. The house badge
    /// lights on Y; the blacksmith badge needs Y and level 10 or more, the level that removes the
    /// blacksmith lock in Start. Badges are never turned off here.
    /// </summary>
    public void RefreshCharge()
    {
        string mGem = csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem");
        string mGold = csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold");
        string mPetItem = csCashItemInfoManager.GetInstance().GetItemCount("PetItemCount");
        mGemLabel.text = mGem;
        mGoldLabel.text = mGold;
        mPetItemLabel.text = mPetItem;

        string mHouseNew = csPlayerSecure.GetInstance().GetString("HeroHouseNew");


        if (mHouseNew == "Y")
        {
            mHouseNewObj.SetActive(true);
        }

        string mBlackSmithNew = csPlayerSecure.GetInstance().GetString("BlacksmithNew");

        if (mBlackSmithNew == "Y")
        {
            string mTutorialLevel = csPlayerInfoManager.GetInstance().GetHeroInfo("Level");
            int mLevel = int.Parse(mTutorialLevel);

            if (mLevel >= 10)
            {
                mBlacksmithNewObj.SetActive(true);
            }
        }

    }


    public void OffHeroHouseNew()
    {
        mHouseNewObj.SetActive(false);
    }

    public void OffBlacksmithNew()
    {
        mBlacksmithNewObj.SetActive(false);
    }
    public void OffSkillNew()
    {
        mSkillNewObj.SetActive(false);
    }

    /// <summary>
    /// NOTEnoughHeart schedules ButtonActionHeart by name 0.2 seconds later; other results are
    /// ignored.
    /// </summary>
    public void MessageOKListener(string _result)
    {
        if (_result == "NOTEnoughHeart")
        {
            Invoke("ButtonActionHeart", 0.2f);
        }
    }

    public void MessageCANCELListener()
    {
        mCashPopupController.ButtonActionClose();
    }

    #endregion
    #region [TNK_METHOD]
    /// <summary>
    /// Sets the ad plugin's user name to the unique key, then prepares and at once shows an
    /// interstitial for the given type.
    /// </summary>
    public void TryToShowTnk(string _type)
    {
        var uniqueKey = csStringUtill.GetUniqueKey();
        TnkAd.Plugin.Instance.setUserName(uniqueKey);
        TnkAd.Plugin.Instance.prepareInterstitialAd(_type);
        TnkAd.Plugin.Instance.showInterstitialAd();

    }
    #endregion
    #region [BUTTON_ACTION]
    /// <summary>
    /// Opens an external page in another app, chosen by saved language: one page for kr, another
    /// for every other code, including empty.
    /// </summary>
    public void ButtonActionKakao()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");
        string locale = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");


        if (locale != "kr")
        {
            csAndroidPlugInManager.GetInstance().MoveOtherProcess("https://m.facebook.com/examplestudio");
        }
        else
        {
            csAndroidPlugInManager.GetInstance().MoveOtherProcess("http://goto.kakao.com/@examplestudio");
        }

    }

    /// <summary>
    /// Closes the other panels, then toggles the hero house; a new panel opens on the weapon tab at
    /// 0.95 scale.
    /// </summary>
    public void ButtonActionHeroHouse()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mCashPopupController.gameObject.activeSelf == true)
        {
            mCashPopupController.ButtonActionClose();
        }

        if (mBlackSmithController != null)
        {
            mBlackSmithController.ButtonActionClose(true);
        }

        if (mSkillPopupController != null)
        {
            mSkillPopupController.ButtonActionClose();
        }

        if (mPotalController != null)
        {
            mPotalController.ButtonActionClose();
        }

        if (mQuestController.OnQuestPopup() == true)
        {
            mQuestController.ButtonActionClose();
        }

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

        if (mArbeitController.mPopupState == true)
        {
            mArbeitController.ButtonActionClose();
        }


        if (mHeroHousePopupController == null)
        {
            GameObject mPopupPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("HeroHousePopup");
            mPopupPrefab.transform.parent = mAnchor_Center;
            mPopupPrefab.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
            mPopupPrefab.transform.localPosition = Vector3.zero;
            mHeroHousePopupController = mPopupPrefab.GetComponent<csHeroHousePopupController>();
            mHeroHousePopupController.ShowHeroHousePopup(csHeroHousePopupController.HouseType.HouseType_Weapon);
            mUnderBlackCover.SetActive(true);

            string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");

            // Tutorial step after the magic box: sends Tutorial_10, reusing the message panel if
            // it exists, and moves the state to ShowHeroHouse locally.
            if (mCurrentTutorial == "ShowMagicBoxEnd")
            {
                if (mTutorialListener == null)
                {
                    GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
                    mTutorialMessagePrefab.transform.parent = mAnchor_Center;
                    mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
                    mTutorialListener.Listener("Tutorial_10");
                }
                else
                {
                    mTutorialListener.Listener("Tutorial_10");
                }

                csPlayerSecure.GetInstance().SetString("TutorialState", "ShowHeroHouse");
            }
        }
        else
        {
            string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");
            // While the state is still ShowMagicBoxEnd, the button can't close the panel, so the
            // player stays in this tutorial step.
            if (mCurrentTutorial != "ShowMagicBoxEnd")
            {
                mHeroHousePopupController.ButtonActionClose(false);
            }
        }
    }

    public void ButtonActionSkill()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mCashPopupController.gameObject.activeSelf == true)
        {
            mCashPopupController.ButtonActionClose();
        }

        if (mHeroHousePopupController != null)
        {
            mHeroHousePopupController.ButtonActionClose(true);
        }

        if (mBlackSmithController != null)
        {
            mBlackSmithController.ButtonActionClose(true);
        }

        if (mPotalController != null)
        {
            mPotalController.ButtonActionClose();
        }

        if (mQuestController.OnQuestPopup() == true)
        {
            mQuestController.ButtonActionClose();
        }

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

        if (mArbeitController.mPopupState == true)
        {
            mArbeitController.ButtonActionClose();
        }

        // A new skill panel runs ShowSkill; an existing one is closed by the same press.
        if (mSkillPopupController == null)
        {
            GameObject mPopupPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("SkillPanel");
            mPopupPrefab.transform.parent = mAnchor_Center;
            mPopupPrefab.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
            mPopupPrefab.transform.localPosition = Vector3.zero;
            mSkillPopupController = mPopupPrefab.GetComponent<csSkillShopController>();
            mSkillPopupController.ShowSkill();
            mUnderBlackCover.SetActive(true);
            string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");

            // The compare must match the stored spelling OepnTapHorseEnd exactly. This step hides
            // the arrow, moves to ShowSkill and sends Tutorial_12.
            if (mCurrentTutorial == "OepnTapHorseEnd")
            {
                csPlayerSecure.GetInstance().SetString("TutorialState", "ShowSkill");
                mTutorialArrowObj.SetActive(false);

                if (mTutorialListener == null)
                {
                    GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
                    mTutorialMessagePrefab.transform.parent = mAnchor_Center;
                    mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
                    mTutorialListener.Listener("Tutorial_12");
                }
                else
                {
                    mTutorialListener.Listener("Tutorial_12");
                }


            }
        }
        else
        {
            mSkillPopupController.ButtonActionClose();
        }
    }

    public void ButtonActionBlackSmith()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mCashPopupController.gameObject.activeSelf == true)
        {
            mCashPopupController.ButtonActionClose();
        }

        if (mHeroHousePopupController != null)
        {
            mHeroHousePopupController.ButtonActionClose(true);
        }

        if (mSkillPopupController != null)
        {
            mSkillPopupController.ButtonActionClose();
        }

        if (mPotalController != null)
        {
            mPotalController.ButtonActionClose();
        }

        if (mQuestController.OnQuestPopup() == true)
        {
            mQuestController.ButtonActionClose();
        }

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

        if (mArbeitController.mPopupState == true)
        {
            mArbeitController.ButtonActionClose();
        }


        // A new blacksmith panel runs ShowBlackSmith; an existing one is closed by the same press.
        if (mBlackSmithController == null)
        {
            GameObject mPopupPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("BlacksmithPanel");
            mPopupPrefab.transform.parent = mAnchor_Center;
            mPopupPrefab.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
            mPopupPrefab.transform.localPosition = Vector3.zero;
            mBlackSmithController = mPopupPrefab.GetComponent<csBlackSmithController>();
            mBlackSmithController.ShowBlackSmith();
            mUnderBlackCover.SetActive(true);

            string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");

            // The final tutorial step. The message panel is created only if none exists yet, as
            // when the main screen was entered again at this step. BlackSmithEvent "Y" keeps the
            // step from running twice, and both values are sent to the server together.
            if (mCurrentTutorial == "BlackSmithGetItemEnd")
            {
                string mBlackSmithEvent = csPlayerSecure.GetInstance().GetString("BlackSmithEvent");
                if (mBlackSmithEvent != "Y")
                {
                    mTutorialArrowObj.SetActive(false);
                    if (mTutorialListener == null)
                    {
                        GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
                        mTutorialMessagePrefab.transform.parent = mAnchor_Center;
                        mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
                    }
                    mTutorialListener.Listener("Tutorial_18");
                    csPlayerSecure.GetInstance().SetString("TutorialState", "AllTutorialSuccess");
                    csPlayerSecure.GetInstance().SetString("BlackSmithEvent", "Y");

                    List<string> mKey = new List<string>();
                    List<string> mValue = new List<string>();
                    mKey.Add("TutorialState");
                    mValue.Add("AllTutorialSuccess");
                    mKey.Add("BlackSmithEvent");
                    mValue.Add("Y");

                    csGameInfoController.GetInstance().SetPlayerSecureData(mKey, mValue);
                }
            }
        }
        else
        {
            mBlackSmithController.ButtonActionClose(false);
        }
    }

    /// <summary>
    /// Unlike the other panels, this doesn't close the others or check for an existing panel. Each
    /// press creates a new BossPanel, and the field points at the newest one.
    /// </summary>
    public void ButtonActionBoss()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

            GameObject mPopupPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("BossPanel");
			mBossStartController = mPopupPrefab.GetComponent<csBossStartController>();
            mPopupPrefab.transform.parent = mAnchor_Center;
            mPopupPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mPopupPrefab.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Close-then-toggle for the portal panel; this path doesn't turn on the under cover.
    /// </summary>
    public void ButtonActionPotal()
    {

        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mCashPopupController.gameObject.activeSelf == true)
        {
            mCashPopupController.ButtonActionClose();
        }

        if (mHeroHousePopupController != null)
        {
            mHeroHousePopupController.ButtonActionClose(true);
        }

        if (mBlackSmithController != null)
        {
            mBlackSmithController.ButtonActionClose(true);
        }

        if (mSkillPopupController != null)
        {
            mSkillPopupController.ButtonActionClose();
        }

        if (mQuestController.OnQuestPopup() == true)
        {
            mQuestController.ButtonActionClose();
        }

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

        if (mArbeitController.mPopupState == true)
        {
            mArbeitController.ButtonActionClose();
        }


        if (mPotalController == null)
        {
            GameObject mPopupPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("PotalPanel");
            mPopupPrefab.transform.parent = mAnchor_Center;
            mPopupPrefab.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
            mPopupPrefab.transform.localPosition = Vector3.zero;
            mPotalController = mPopupPrefab.GetComponent<csPotalController>();
            mPotalController.ShowPotalPopup();
            string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");

            // In state N this is tutorial step 2. Tutorial_2 is looked up in the new panel, and
            // the step goes to the shared message panel that TutorialStart must have created.
            if (mCurrentTutorial == "N")
            {
                gameObject.GetComponent<csTutorialFindObject>().FindHeirachyTransform(mPopupPrefab.transform, false, "Tutorial_2");
                mTutorialListener.Listener("Tutorial_2");
            }
        }
        else
        {
            string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");
            // While the state is N, the portal panel can't be closed by its button.
            if (mCurrentTutorial != "N")
            {
                mPotalController.ButtonActionClose();
            }
        }
    }

    /// <summary>
    /// The quest popup toggles on its list object's active state rather than on a null field.
    /// </summary>
    public void ButtonActionQuest()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        if (mCashPopupController.gameObject.activeSelf == true)
        {
            mCashPopupController.ButtonActionClose();
        }

        if (mHeroHousePopupController != null)
        {
            mHeroHousePopupController.ButtonActionClose(true);
        }

        if (mBlackSmithController != null)
        {
            mBlackSmithController.ButtonActionClose(true);
        }

        if (mSkillPopupController != null)
        {
            mSkillPopupController.ButtonActionClose();
        }

        if (mPotalController != null)
        {
            mPotalController.ButtonActionClose();
        }

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

        if (mArbeitController.mPopupState == true)
        {
            mArbeitController.ButtonActionClose();
        }


        if (mQuestController.mQuestListObj.activeSelf == true)
        {
            mQuestController.ButtonActionClose();
        }
        else
        {
            mQuestController.ShowQuest();
            mUnderBlackCover.SetActive(true);
        }
    }

	/// <summary>
	/// Closes the cash store and the lazily created panels before toggling the arbeit panel.
	/// </summary>
	public void ButtonActionArbeit()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");

		if (mCashPopupController.gameObject.activeSelf == true)
		{
			mCashPopupController.ButtonActionClose();
		}

		if (mHeroHousePopupController != null)
		{
			mHeroHousePopupController.ButtonActionClose(true);
		}

		if (mBlackSmithController != null)
		{
			mBlackSmithController.ButtonActionClose(true);
		}

		if (mSkillPopupController != null)
		{
			mSkillPopupController.ButtonActionClose();
		}

		if (mPotalController != null)
		{
			mPotalController.ButtonActionClose();
		}

        if (mAvatarPopupController != null)
        {
            mAvatarPopupController.ButtonActionClose();
        }

		// Toggled by the controller's own popup flag. While the part-time-job tutorial is at
		// "Start", opening the panel runs its second step through the message panel, which is
		// created only if none exists yet (a level-up launch spawns none).
		if (mArbeitController.mPopupState == false)
		{
			mArbeitController.ButtonActionShowArbeit();
			mUnderBlackCover.SetActive(true);
			string mArbeitTutorialState = csPlayerSecure.GetInstance().GetString("ArbeitTutorial");

			if (mArbeitTutorialState == "Start")
			{
				if (mTutorialListener == null)
				{
					GameObject mTutorialMessagePrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("TutorialMessagePanel");
					mTutorialMessagePrefab.transform.parent = mAnchor_Center;
					mTutorialMessagePrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					mTutorialListener = mTutorialMessagePrefab.GetComponent<csTutorialController>();
				}
				mTutorialListener.Listener("ArbeitTutorial_2");
			}

		}
		else
		{
			mArbeitController.ButtonActionClose();
		}
	}

    /// <summary>
    /// Creates a new magic box panel on every press and keeps the newest controller for
    /// UnityAdsEnd. In state BlackSmithEvent_1 or ShowMagicBox, Tutorial_19 is highlighted under
    /// mUiRoot and the arrow moves to (-109, -154).
    /// </summary>
    public void ButtonActionMagicBox()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        GameObject mPopupPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("MagicBoxPopupPanel");
        mPopupPrefab.transform.parent = mAnchor_Center;
        mPopupPrefab.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
        mPopupPrefab.transform.localPosition = Vector3.zero;
        mMagicBoxController = mPopupPrefab.GetComponent<csMagicBoxController>();
        mMagicBoxController.ShowMagicBox();

        string mCurrentTutorial = csPlayerSecure.GetInstance().GetString("TutorialState");

        if (mCurrentTutorial == "BlackSmithEvent_1" || mCurrentTutorial == "ShowMagicBox")
        {
            FindHeirachyTransform(mUiRoot, false, "Tutorial_19");
            mTutorialArrowObj.transform.localPosition = new Vector3(-109, -154, 0);
        }
    }
    /// <summary>
    /// Acts only if a magic box panel was opened in this scene, passing on to its ItemGetSetting.
    /// </summary>
    public void UnityAdsEnd()
    {
        if (mMagicBoxController != null)
        {
            Debug.Log("ItemGetSetting Start");
            mMagicBoxController.ItemGetSetting();
        }
    }

    /// <summary>
    /// Close-then-toggle for the avatar panel; unlike the others, no Show call follows creation.
    /// </summary>
    public void ButtonActionAvatar()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");

        //불필요한 팝업 클로즈
        if (mCashPopupController.gameObject.activeSelf == true)
        {
            mCashPopupController.ButtonActionClose();
        }

        if (mHeroHousePopupController != null)
        {
            mHeroHousePopupController.ButtonActionClose(true);
        }

        if (mBlackSmithController != null)
        {
            mBlackSmithController.ButtonActionClose(true);
        }

        if (mSkillPopupController != null)
        {
            mSkillPopupController.ButtonActionClose();
        }

        if (mPotalController != null)
        {
            mPotalController.ButtonActionClose();
        }

        if (mQuestController.OnQuestPopup() == true)
        {
            mQuestController.ButtonActionClose();
        }

		if (mArbeitController.mPopupState == true)
		{
			mArbeitController.ButtonActionClose();
		}

        if (mAvatarPopupController == null)
        {
            GameObject mPopupPrefab = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("AvatarPopupPanel");
            mPopupPrefab.transform.parent = mAnchor_Center;
            mPopupPrefab.transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
            mPopupPrefab.transform.localPosition = Vector3.zero;
            mAvatarPopupController = mPopupPrefab.GetComponent<csAvatarPopupController>();
            mUnderBlackCover.SetActive(true);
        }
        else
        {
            mAvatarPopupController.ButtonActionClose();
        }
    }

    public void ButtonactionPremium()
    {
        csBGMManager.PlayEffect("sound_0_09_ui_click");
        mPremiumPopupController.ShowPremiumPackage();
    }

    /// <summary>
    /// Invoked every 60 seconds from Start.
    /// </summary>
    public void CheckTime()
    {
        StartCoroutine(CheckTimeFromServer());
    }

    /// <summary>
    /// Reads the server date as the inner text of the XML root. When that is non-empty and differs
    /// from the saved value, it is saved and the boss, pet summon and horse summon counts are reset
    /// to Count_0, all sent in one batch. A saved A with a returned B resets the counts; B again
    /// later changes nothing.
    /// </summary>
    public IEnumerator CheckTimeFromServer()
    {
        WWW www = new WWW("http://gamedb1.example/project/samgook/checkuserdate.php");
        yield return www;

        XmlDocument xmlDoc = new XmlDocument();
        // A null XmlResolver stops LoadXml from fetching external entities or DTDs. Malformed text
        // makes LoadXml throw and ends this run, and the next 60-second tick tries again.
        xmlDoc.XmlResolver = null;

        if (www.text != string.Empty)
        {
            xmlDoc.LoadXml(www.text);

            XmlNode rootNode = xmlDoc.DocumentElement;

            string mServerTime = rootNode.InnerText;

            string mSavedTime = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_SERVER_TIME");

            if (mServerTime != string.Empty && mSavedTime != mServerTime)
            {

                List<string> Key = new List<string>();
                List<string> Value = new List<string>();
                csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_SERVER_TIME", mServerTime);
                Key.Add("CURRENT_PLAYER_SERVER_TIME");
                Value.Add(mServerTime);


                csPlayerSecure.GetInstance().SetString("BattleBossCount", "Count_0");
                Key.Add("BattleBossCount");
                Value.Add("Count_0");

                csPlayerSecure.GetInstance().SetString("PetSummonCount", "Count_0");
                Key.Add("PetSummonCount");
                Value.Add("Count_0");

                csPlayerSecure.GetInstance().SetString("HorseSummonCount", "Count_0");
                Key.Add("HorseSummonCount");
                Value.Add("Count_0");

				csGameInfoController.GetInstance().SetPlayerSecureData(Key, Value);
            }
        }
    }
    #endregion
}
