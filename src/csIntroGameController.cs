/*
 * Runs the intro scene: it sets language, audio and screen options, signs the player in, prepares
 * saved data, then lets the player move on to "SceneMain". Start applies the options and calls
 * GoogleCheck, which authenticates through Unity's Social API and then asks
 * csSolrofenAccountManager to log in, with LoginResult as the callback. On success, a player whose
 * "PlayerDataState" is not "Y" gets default data from InitData; otherwise InitTutorialState
 * normalises the stored tutorial progress. Both paths end with mLoginState set to true, which
 * ButtonActionStart needs before it loads the main scene. Setting mLoadDataState from outside
 * makes Update run InitTutorialState and switch scenes on its own after one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

public class csIntroGameController : MonoBehaviour
{
    /// <summary>
    /// Shows the no-network message and the duplicate-login message, each passed with a null second
    /// argument and an empty third.
    /// </summary>
    public csCashShopSecondLayerController mMessageController;
    public GameObject mLoginBoxObj;
    public GameObject mTapToStart;
    /// <summary>
    /// Set from outside this class; Update consumes it once and clears it, so setting it again
    /// triggers another tutorial check and scene change.
    /// </summary>
    public bool mLoadDataState = false;
    public csLoadingRotation mLoading;
    /// <summary>
    /// Gate for ButtonActionStart: the main scene loads only after InitData or InitTutorialState
    /// has set this to true. CheckLogin sets it back to false on a rejected login.
    /// </summary>
    public bool mLoginState = false;
    /// <summary>
    /// True only while sign-in is in progress; LoadingLabelRefresh stops rescheduling itself as
    /// soon as this turns false.
    /// </summary>
    private bool mLoadingState = false;
    /// <summary>
    /// Dot count for the loading label, cycling through 1, 2 and 3.
    /// </summary>
    private int mLoadingDot = 0;
    /// <summary>
    /// Language code captured in Awake, after "en" has been mapped to "us"; InitData writes it back
    /// as the player language.
    /// </summary>
    private string mLanguage = string.Empty;
    #region MonoBehaviour Function
    private void Awake()
    {
        // The stored code "en" selects the "us" script data. The Test_Us method below follows the
        // same pairing by storing "en" and loading "us".
        var CurrentPlayerLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
        if (CurrentPlayerLanguage == "en")
        {
            CurrentPlayerLanguage = "us";
        }
        mLanguage = CurrentPlayerLanguage;
        LO.ScriptInitData(CurrentPlayerLanguage);
    }

    /// <summary>
    /// Each Test_ method stores a language code, then reloads LO's script data and calls InitData
    /// on it, so the language switches without a restart.
    /// </summary>
    public void Test_Us()
    {
        csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE", "en");
        LO.ScriptInitData("us");
        LO.InitData();
    }
    public void Test_Jp()
    {
        csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE", "jp");
        LO.ScriptInitData("jp");
        LO.InitData();
    }
    public void Test_Ch()
    {
        csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE", "ch");
        LO.ScriptInitData("ch");
        LO.InitData();
    }
    public void Test_Kr()
    {
        csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE", "kr");
        LO.ScriptInitData("kr");
        LO.InitData();
    }
    /// <summary>
    /// Applies device and audio settings before sign-in starts. GoogleCheck runs last, after every
    /// singleton above has been created through GetInstance.
    /// </summary>
    private void Start()
    {
        csSolrofenLibManager.GetInstance().ShowPopupSolrofenADFull();
        MyTnkHandler.GetInstance();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Marks the player as not in a game while on the intro screen.
        csPlayerSecure.GetInstance().SetString("PlayGameState", "N");
        csSolrofenInAppManager.GetInstance();
        csBGMManager.PlayBGM("BGM_Kazune_Sawatari_Amour_non_accompli");
        // An empty option means the option was never saved. That case is treated as on ("Y"), and
        // "Y" is stored so later runs read a saved value.
        var BGMOption = csPlayerSecure.GetInstance().GetString("BGM_AudioOption");
        var EffectOption = csPlayerSecure.GetInstance().GetString("Effect_AudioOption");
        if (BGMOption == string.Empty)
        {
            AudioController.SetCategoryVolume("BGM", 1);
            csPlayerSecure.GetInstance().SetString("BGM_AudioOption", "Y");
            BGMOption = "Y";
        }
        if (EffectOption == string.Empty)
        {
            AudioController.SetCategoryVolume("Effect", 1);
            csPlayerSecure.GetInstance().SetString("Effect_AudioOption", "Y");
            EffectOption = "Y";
        }
        if (BGMOption == "Y")
        {
            AudioController.SetCategoryVolume("BGM", 1);
        }
        else
        {
            AudioController.SetCategoryVolume("BGM", 0);
        }
        // Only the effect option has a "Value_" prefix stripped, so "Value_Y" and "Y" both turn
        // effects on. Any other value, such as "N", mutes the category by setting its volume to 0.
        EffectOption = EffectOption.Replace("Value_", string.Empty);
        if(EffectOption == "Y")
        {
            AudioController.SetCategoryVolume("Effect", 1);
        }
        else
        {
            AudioController.SetCategoryVolume("Effect", 0);
        }
        SceneLoom.GetInstance();
        // Restricts rotation to the two landscape orientations. AutoRotation then switches between
        // them as the device turns.
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
        LO.GetInstance();
        GoogleCheck();
    }

    /// <summary>
    /// With a network, the platform sign-in runs. Without one, only a message is shown and nothing
    /// retries, so the player stays on this screen.
    /// </summary>
    private void GoogleCheck()
    {
        if (this.CheckNetwork())
        {
            // On failure the callback calls GoogleCheck again, which starts a new authentication.
            // It repeats for as long as authentication reports failure.
            UnityEngine.Social.Active.localUser.Authenticate((bool _success) =>
            {
                if (!_success)
                {
                    Debug.Log("로그인 안됨");
                    GoogleCheck();
                    return;
                }
                Debug.Log("로그인 됨");
                // Opens the loading indicator with string 74 of LO's list; LoadingLabelRefresh
                // later rewrites the same label with dots appended.
                mLoading.ShowLoading(LO.GetInstance().mStringList[74], false);
                mLoadingState = true;
                Invoke("LoadingLabelRefresh", 0.8f);
                // LoginResult receives the account login result; the intro flow continues from
                // there.
                csSolrofenAccountManager.GetInstance().TryToLogin(csSolrofenAccountManager.LoginType.LoginType_GOOGLE, this.LoginResult);
            });
            return;
        }
        mMessageController.ShowMessage(LO.GetInstance().mStringList[75], null, string.Empty);
    }

    /// <summary>
    /// While sign-in runs, the loading label shows the sign-in text with one, two, then three dots
    /// in turn, every 0.8s.
    /// </summary>
    private void LoadingLabelRefresh()
    {
        if (!mLoadingState)
        {
            return;
        }
        // Trace: 0 % 3 + 1 = 1 on the first call, then 2, then 3, then 3 % 3 + 1 = 1 again, so the
        // label cycles through ".", "..", "...".
        mLoadingDot = mLoadingDot % 3 + 1;
        mLoading.mLoadingLabel.text = LO.GetInstance().mStringList[74] + new string('.', mLoadingDot);
        Invoke("LoadingLabelRefresh", 0.8f);
    }

    /// <summary>
    /// Treats LAN and carrier data as online. NotReachable, and any other reachability value, falls
    /// to the default case and returns false.
    /// </summary>
    private bool CheckNetwork()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
            {
                return true;
            }
            case NetworkReachability.ReachableViaCarrierDataNetwork:
            {
                return true;
            }
            default:
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The start sound plays on every tap, but the scene changes only once login and data setup
    /// have set mLoginState.
    /// </summary>
    public void ButtonActionStart()
    {
        csBGMManager.PlayEffect("sound_0_1_start");
        if (mLoginState)
            SceneManager.LoadScene("SceneMain");
    }

    /// <summary>
    /// Polls the flag once per frame and clears it in the same frame, so the tutorial check and the
    /// delayed scene change happen once per time the flag is set.
    /// </summary>
    private void Update()
    {
        if (mLoadDataState)
        {
            InitTutorialState();
            Invoke("SceneMainMove", 1.0f);
            mLoadDataState = false;
        }
    }

    /// <summary>
    /// Wipes every PlayerPrefs key, then calls csDataSaveLoadController's DataReset.
    /// </summary>
    public void ButtonActionDeleteAll()
    {
        PlayerPrefs.DeleteAll();
        csDataSaveLoadController.GetInstance().DataReset();
    }
    #endregion

    /// <summary>
    /// Builds the default save for a new or reset player. The work is queued through SceneLoom's
    /// QueueOnMainThread instead of running directly, and mLoginState turns true only when the
    /// queued delegate finishes.
    /// </summary>
    public void InitData()
    {
        SceneLoom.GetInstance().Loom.QueueOnMainThread(delegate ()
        {
            csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE", mLanguage);
            LO.ScriptInitData(mLanguage);
            LO.InitData();
            csPlayerSecure.GetInstance().SetString("PlayerDataState", "Y");
            // Each equipment list starts as an empty XML root, and each currency or count starts
            // as "Cash_0".
            csPlayerSecure.GetInstance().SetString("CurrentUserWeaponItemList", "<root></root>");
            csPlayerSecure.GetInstance().SetString("CurrentUserArmorItemList", "<root></root>");
            csPlayerSecure.GetInstance().SetString("CurrentUserHorseItemList", "<root></root>");
            csPlayerSecure.GetInstance().SetString("CurrentUserPetItemList", "<root></root>");
            csPlayerSecure.GetInstance().SetString("CurrentUserSubItemList", "<root></root>");
            csPlayerSecure.GetInstance().SetString("CurrentGold", "Cash_0");
            csPlayerSecure.GetInstance().SetString("CurrentGem", "Cash_0");
            csPlayerSecure.GetInstance().SetString("PetItemCount", "Cash_0");
            csPlayerSecure.GetInstance().SetString("CurrentSkillPoint", "Cash_0");
            // Parallel lists: the key at index i pairs with the value at index i. Every key set
            // below is added to both lists in the same order, and they are handed to
            // SetPlayerSecureData together.
            var UpdateKeyList = new List<string>();
            var UpdateValueList = new List<string>();
            csPlayerInfoManager.GetInstance();
            csGameInfoController.GetInstance();
            csPlayerSecure.GetInstance().SetString("TutorialState", "N");
            UpdateKeyList.Add("TutorialState");
            UpdateValueList.Add("N");
            // The hero stats, starting skill and starter items are created only when "FirstPlay"
            // is empty. Setting it to "Y" inside the block makes any later InitData skip them.
            var FirstPlayState = csPlayerSecure.GetInstance().GetString("FirstPlay");
            if (FirstPlayState == string.Empty)
            {
                csPlayerSecure.GetInstance().SetString("HeroInfo", string.Empty);
                var HeroInfoDic = new Dictionary<string, string>();
                HeroInfoDic.Add("Name", "HeroDefaultGirl");
                HeroInfoDic.Add("Level", "1");
                HeroInfoDic.Add("Class", "1");
                HeroInfoDic.Add("Hp", "100");
                HeroInfoDic.Add("Mp", "35");
                HeroInfoDic.Add("Exp", "0");
                HeroInfoDic.Add("Speed", "3");
                HeroInfoDic.Add("Att", "1");
                HeroInfoDic.Add("Def", "0");
                HeroInfoDic.Add("Cri", "0");
                HeroInfoDic.Add("MpRecovery", "1");
                HeroInfoDic.Add("AllAtt", "11");
                HeroInfoDic.Add("AllDef", "4");
                HeroInfoDic.Add("AllCri", "0");
                HeroInfoDic.Add("AllHp", "150");
                HeroInfoDic.Add("AllMp", "35");
                HeroInfoDic.Add("GoldPocket", "100");
                HeroInfoDic.Add("ItemCount", "2");
                HeroInfoDic.Add("HeroGoldPocket", "300");
                HeroInfoDic.Add("CashGoldPocket", "0");
                // Stats travel as strings in a dictionary keyed by stat name;
                // csPlayerInfoManager's AddHeroInfoDic receives the whole set at once.
                csPlayerInfoManager.GetInstance().AddHeroInfoDic(HeroInfoDic);
                csPlayerSecure.GetInstance().SetString("SkillOpen_0", "Y");
                csPlayerSecure.GetInstance().SetString("SkillLv_0", "Lv.1");
                csPlayerSecure.GetInstance().SetString("FirstPlay", "Y");
                csPlayerSecure.GetInstance().SetString("CurrentWeapon", "Current_0");
                csPlayerSecure.GetInstance().SetString("CurrentHelmet", "Current_1");
                csPlayerSecure.GetInstance().SetString("CurrentArmor", "Current_0");
                csPlayerSecure.GetInstance().SetString("CurrentPet", "Current_");
                csPlayerSecure.GetInstance().SetString("CurrentHorse", "Current_0");
                // The price setting is stored as a "Gem_" prefix followed by eight
                // underscore-separated numbers.
                csPlayerSecure.GetInstance().SetString("GoldPocketPrice", "Gem_5_10_15_25_40_60_80_100");
                UpdateKeyList.Add("SkillOpen_0");
                UpdateValueList.Add("Y");
                UpdateKeyList.Add("SkillLv_0");
                UpdateValueList.Add("Lv.1");
                UpdateKeyList.Add("FirstPlay");
                UpdateValueList.Add("Y");
                UpdateKeyList.Add("CurrentWeapon");
                UpdateValueList.Add("Current_0");
                UpdateKeyList.Add("CurrentHelmet");
                UpdateValueList.Add("Current_1");
                UpdateKeyList.Add("CurrentArmor");
                UpdateValueList.Add("Current_0");
                UpdateKeyList.Add("CurrentPet");
                UpdateValueList.Add("Current_");
                UpdateKeyList.Add("CurrentHorse");
                UpdateValueList.Add("Current_0");
                UpdateKeyList.Add("GoldPocketPrice");
                UpdateValueList.Add("Gem_5_10_15_25_40_60_80_100");
                // Adds the starter weapon, the armor and helmet, and the mount; each item name
                // depends on the stored player language.
                TestWeaponAdd();
                TestArmorAdd();
                TestHorseAdd();
            }
            // Passes the keys collected above, with false as the last argument. "TutorialState" is
            // always in the lists, and the first-play keys are included only on a first play.
            csGameInfoController.GetInstance().SetPlayerSecureData(UpdateKeyList, UpdateValueList, false);
            csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold", "0", false);
            Debug.Log("설정 완료후 이제 메인씬으로 넘어갈 차례");
            mLoadingState = false;
            mLoading.CloseLoading();
            // The loading indicator is closed before this flag opens the start button.
            mLoginState = true;
        });
    }

    /// <summary>
    /// Callback from TryToLogin, handled on the queue rather than inline. A missing "RESULT" key
    /// and any value other than "SUCCESS" both restart sign-in through GoogleCheck.
    /// </summary>
    public void LoginResult(Dictionary<string, string> _result)
    {
        SceneLoom.GetInstance().Loom.QueueOnMainThread(delegate ()
        {
            Debug.Log("LoginResult");
            if (_result.ContainsKey("RESULT"))
            {
                if (_result["RESULT"] == "SUCCESS")
                {
                    Debug.Log("로그인 완료");
                    // The server time request starts here as a coroutine; the branch below does
                    // not wait for it to finish.
                    ServerGetTime();
                    // "PlayerDataState" is "Y" once InitData has run for this player, so a
                    // returning player skips the defaults and only has the tutorial state checked.
                    var DataState = csPlayerSecure.GetInstance().GetString("PlayerDataState");
                    if (DataState == "Y")
                    {
                        Debug.Log("로그인 이력이 있음");
                        InitTutorialState();
                    }
                    else
                    {
                        InitData();
                    }
                }
                else
                {
                    Debug.Log("로그인 안됨");
                    GoogleCheck();
                }
            }
            else
            {
                GoogleCheck();
            }
        });
    }

    public void ServerGetTime()
    {
        StartCoroutine(GetTimeFormServer());
    }

    /// <summary>
    /// Fetches the server time as text. An empty response is ignored, and any non-empty text goes
    /// to csTimerCheckedUtill unchanged.
    /// </summary>
    public IEnumerator GetTimeFormServer()
    {
        var www = new WWW("https://gamedb.example/project/api/checkusertime.php");
        yield return www;
        if (www.text != string.Empty)
        {
            csTimerCheckedUtill.GetInstance().SetServerTime(www.text);
        }
    }

    private void SceneMainMove()
    {
        SceneManager.LoadScene("SceneMain");
    }

    /// <summary>
    /// The name is picked by language code ("kr", "us", "jp", "ch"); any other code leaves the name
    /// empty while the rest of the item is still added.
    /// </summary>
    public void TestWeaponAdd()
    {
        var WeaponName = string.Empty;
        var LanguageType = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
        if (LanguageType == "kr")
        {
            WeaponName = "우드랜스";
        }
        else if (LanguageType == "us")
        {
            WeaponName = "Wood lance";
        }
        else if (LanguageType == "jp")
        {
            WeaponName = "ウッドレンス";
        }
        else if (LanguageType == "ch")
        {
            WeaponName = "木质标枪";
        }
        var InfoDic = new Dictionary<string, string>();
        InfoDic.Add("Name", WeaponName);
        InfoDic.Add("Class", "C");
        InfoDic.Add("Att", "10");
        InfoDic.Add("Def", "0");
        InfoDic.Add("Cri", "0");
        InfoDic.Add("Reg", "0");
        InfoDic.Add("Hp", "0");
        InfoDic.Add("Mp", "0");
        InfoDic.Add("ImageName", "weapon_1");
        InfoDic.Add("StrongCount", "0");
        InfoDic.Add("StrongType", "N");
        InfoDic.Add("StrongValue", "0");
        InfoDic.Add("StrengthenCount", "0");
        InfoDic.Add("StrengthenPrice", "80");
        InfoDic.Add("Key", "weapon_1_C");
        InfoDic.Add("Type", "Weapon");
        InfoDic.Add("UpgradestoneCount", "1");
        InfoDic.Add("UpgradestoneCountPlus", "1");
        // Adds one dictionary under category "Weapon", with false as the last argument.
        csGameInfoController.GetInstance().AddItemInfo("Weapon", InfoDic, false);
    }
    /// <summary>
    /// Builds two entries, an armor with Type "Armor" and a helmet with Type "Helmet", and sends
    /// both as one list under the "Armor" category.
    /// </summary>
    public void TestArmorAdd()
    {
        var ArmorName = string.Empty;
        var LanguageType = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
        if (LanguageType == "kr")
        {
            ArmorName = "레더아머";
        }
        else if (LanguageType == "us")
        {
            ArmorName = "Rader armor";
        }
        else if (LanguageType == "jp")
        {
            ArmorName = "レザーアーマー";
        }
        else if (LanguageType == "ch")
        {
            ArmorName = "皮革套装";
        }
        var ArmorList = new List<Dictionary<string, string>>();
        var InfoDic = new Dictionary<string, string>();
        InfoDic.Add("Name", ArmorName);
        InfoDic.Add("Class", "C");
        InfoDic.Add("Att", "0");
        InfoDic.Add("Def", "0");
        InfoDic.Add("Cri", "0");
        InfoDic.Add("Reg", "0");
        InfoDic.Add("Hp", "50");
        InfoDic.Add("Mp", "0");
        InfoDic.Add("ImageName", "armor_1");
        InfoDic.Add("StrongCount", "0");
        InfoDic.Add("StrongType", "N");
        InfoDic.Add("StrongValue", "0");
        InfoDic.Add("StrengthenCount", "0");
        InfoDic.Add("StrengthenPrice", "120");
        InfoDic.Add("UpgradestoneCount", "1");
        InfoDic.Add("UpgradestoneCountPlus", "1");
        InfoDic.Add("Key", "armor_1_C");
        InfoDic.Add("Type", "Armor");
        ArmorList.Add(InfoDic);
        if (LanguageType == "kr")
        {
            ArmorName = "우드헬멧";
        }
        else if (LanguageType == "us")
        {
            ArmorName = "Wood helmet";
        }
        else if (LanguageType == "jp")
        {
            ArmorName = "ウッドヘルメット";
        }
        else if (LanguageType == "ch")
        {
            ArmorName = "木质头盔";
        }
        // A fresh dictionary is needed here: reusing the first one would make Add throw on its
        // existing keys and would change the armor entry already in the list.
        InfoDic = new Dictionary<string, string>();
        InfoDic.Add("Name", ArmorName);
        InfoDic.Add("Class", "C");
        InfoDic.Add("Att", "0");
        InfoDic.Add("Def", "4");
        InfoDic.Add("Cri", "0");
        InfoDic.Add("Reg", "0");
        InfoDic.Add("Hp", "0");
        InfoDic.Add("Mp", "0");
        InfoDic.Add("ImageName", "helm_1");
        InfoDic.Add("StrongCount", "0");
        InfoDic.Add("StrongType", "N");
        InfoDic.Add("StrongValue", "0");
        InfoDic.Add("StrengthenCount", "0");
        InfoDic.Add("StrengthenPrice", "160");
        InfoDic.Add("UpgradestoneCount", "1");
        InfoDic.Add("UpgradestoneCountPlus", "1");
        InfoDic.Add("Key", "helm_1_C");
        InfoDic.Add("Type", "Helmet");
        ArmorList.Add(InfoDic);
        csGameInfoController.GetInstance().AddItemInfo("Armor", ArmorList);
    }

    /// <summary>
    /// The mount entry has a Speed value and mount-only fields such as KnockBack and Push, but none
    /// of the Strong or Upgradestone fields the gear uses.
    /// </summary>
    public void TestHorseAdd()
    {
        var HorseName = string.Empty;
        var LanguageType = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
        if (LanguageType == "kr")
        {
            HorseName = "로시난테 쿠페";
        }
        else if (LanguageType == "us")
        {
            HorseName = "Rosinante Coupe";
        }
        else if (LanguageType == "jp")
        {
            HorseName = "ロシナンテ・クペ";
        }
        else if (LanguageType == "ch")
        {
            HorseName = "罗斯南帝库佩";
        }
        var InfoDic = new Dictionary<string, string>();
        InfoDic.Add("Name", HorseName);
        InfoDic.Add("Level", "1");
        InfoDic.Add("Class", "C");
        InfoDic.Add("ImageName", "vehicle_donkey");
        InfoDic.Add("Cri", "0");
        InfoDic.Add("Reg", "0");
        InfoDic.Add("Mp", "0");
        InfoDic.Add("Speed", "2.5");
        InfoDic.Add("GoldPocket", "100");
        InfoDic.Add("KnockBack", "50");
        InfoDic.Add("Push", "30");
        InfoDic.Add("Price", "100");
        InfoDic.Add("Key", "Horse_1");
        InfoDic.Add("StrengthenPrice", "1000");
        csGameInfoController.GetInstance().AddItemInfo("Horse", InfoDic, false);
    }

    /// <summary>
    /// Polls every 0.5 s until both load flags read "Y", then runs InitTutorialState, which sets
    /// both flags back to "N" for the next wait.
    /// </summary>
    public void TestInitTutorialState()
    {
        var GameInfoState = csPlayerSecure.GetInstance().GetString("GameInfo_Load_Success");
        var PlayerInfoState = csPlayerSecure.GetInstance().GetString("PlayerInfo_Load_Success");
        Debug.Log("GameInfo State ==="+ GameInfoState);
        Debug.Log("PlayerInfo State ==="+ PlayerInfoState);
        if(GameInfoState == "Y" && PlayerInfoState == "Y")
        {
            Invoke("InitTutorialState", 0.5f);
        }
        else
        {
            Invoke("TestInitTutorialState", 0.5f);
        }
    }

    public void LoginStateCheck()
    {
        StartCoroutine(CheckLogin());
    }

    /// <summary>
    /// Posts the stored UID and a token from csStringUtill to the server, then reads the XML reply
    /// as a flat map from each child element's name to its inner XML.
    /// </summary>
    public IEnumerator CheckLogin()
    {
        var form = new WWWForm();
        var Uid = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_UNIQUE_UID");
        var Token = csStringUtill.GetUniqueKey();
        Debug.Log("UserUid ===== "+ Uid);
        form.AddField("uid", Uid);
        form.AddField("token", Token);
        var phpUrl = "https://gamedb.example/project/inappcheck/CheckLoginState.php";
        var www = new WWW(phpUrl, form);
        yield return www;
        XmlDocument xmlDoc = new XmlDocument();
        // With XmlResolver set to null, the parser loads no external resources referenced in the
        // reply.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(www.text);
        XmlNode rootNode = xmlDoc.DocumentElement;
        Debug.Log(rootNode.InnerXml);
        var Info = new Dictionary<string, string>();
        if (rootNode.HasChildNodes)
        {
            XmlNodeList childs = rootNode.ChildNodes;
            for (int i = 0; i < childs.Count; i++)
            {
                XmlNode node = childs[i];
                // A reply with the same element name twice makes Dictionary.Add throw and ends the
                // coroutine there.
                Info.Add(node.Name, node.InnerXml);
            }
        }
        // "error" of "0" continues with the tutorial check after 0.5 s. Any other value signs the
        // player out locally, and a reply with no "error" element does nothing.
        if (Info.ContainsKey("error"))
        {
            if (Info["error"] == "0")
            {
                Invoke("InitTutorialState", 0.5f);
            }
            else
            {
                // Clears both state flags and deletes all PlayerPrefs, so the next launch starts
                // sign-in from scratch, then shows the message.
                mLoginState = false;
                mLoadingState = false;
                mLoading.CloseLoading();
                PlayerPrefs.DeleteAll();
                mMessageController.ShowMessage("이미 다른 기기에서 로그인이 돼있습니다.\n다른 기기에서 로그아웃을하고\n 로그인을 해주세요.\n\n문제가 있을 시 옐로아이디로 문의주세요.", null, string.Empty);
            }
        }
    }
    /// <summary>
    /// Maps the stored tutorial stage onto a resume point, then opens the start button. It also
    /// applies two one-time settings, each guarded by a "Y" flag.
    /// </summary>
    public void InitTutorialState()
    {
        // Resets both load flags to "N"; TestInitTutorialState waits for them to become "Y" again.
        csPlayerSecure.GetInstance().SetString("GameInfo_Load_Success", "N");
        csPlayerSecure.GetInstance().SetString("PlayerInfo_Load_Success", "N");
        mLoadingState = false;
        mLoading.CloseLoading();
        var TutorialCompleteresult = csPlayerSecure.GetInstance().GetString("TutorialState");
        Debug.Log("TutorialState === " + TutorialCompleteresult);
        // The store-tutorial stages listed here are all saved as "Success".
        if (
           TutorialCompleteresult == "BlackSmithEvent_1" ||
           TutorialCompleteresult == "UseArmorSummon" ||
           TutorialCompleteresult == "BuyArmorSummon" ||
           TutorialCompleteresult == "CloseShop"
            )
        {
            csPlayerSecure.GetInstance().SetString("TutorialState", "Success");
        }
        else if (
            TutorialCompleteresult == "AllTutorialSuccess" ||
            TutorialCompleteresult == "BlackSmithGetItem" ||
            TutorialCompleteresult == "BlackSmithGetItemEnd"
            )
        {
            // A player who reached any blacksmith stage is marked fully done, and the blacksmith
            // event flag is set.
            csPlayerSecure.GetInstance().SetString("BlackSmithEvent", "Y");
            csPlayerSecure.GetInstance().SetString("TutorialState", "AllTutorialSuccess");
        }
        else if (TutorialCompleteresult != "Success")
        {
            // Any other stage except "Success", for example the "N" written by InitData or an
            // empty value, restarts the save. The UID is read before DeleteAll and written back
            // afterwards so the account link survives the wipe.
            var CurrentPlayerUniqueUid = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_UNIQUE_UID");
            PlayerPrefs.DeleteAll();
            csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_UNIQUE_UID", CurrentPlayerUniqueUid);
            InitData();
        }
        // Read again because the branches above may have rewritten "TutorialState"; the log shows
        // the value after normalising.
        TutorialCompleteresult = csPlayerSecure.GetInstance().GetString("TutorialState");
        Debug.Log("InitTutorialState === " + TutorialCompleteresult);
        mLoginState = true;
        mTapToStart.SetActive(true);
        // One-time step: re-rolls mount and pet random values, then sets the flag locally and
        // through SetPlayerSecureData so it does not run again.
        var UPdate_03_14 = csPlayerSecure.GetInstance().GetString("UPdate_03_14");
        if(UPdate_03_14 != "Y")
        {
            csPlayerInfoManager.GetInstance().ResetHorseRandom();
            csPlayerInfoManager.GetInstance().ResetPetRandom();
            csPlayerSecure.GetInstance().SetString("UPdate_03_14", "Y");
            csGameInfoController.GetInstance().SetPlayerSecureData("UPdate_03_14", "Y");
        }

        // One-time step: the first time "Arbeit_0" is not "Y", it is set to "Y" and its level is
        // set to "Level_1".
        var Arbeit_0 = csPlayerSecure.GetInstance().GetString("Arbeit_0");
        if(Arbeit_0 != "Y")
        {
            csPlayerSecure.GetInstance().SetString("Arbeit_0", "Y");
            csPlayerSecure.GetInstance().SetString("Arbeit_0_Level", "Level_1");
        }
    }
}
