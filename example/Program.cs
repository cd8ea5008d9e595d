// The host program: it plays Unity's part. It builds each scene's root objects, runs frames and
// delivers typed taps, animation events, keys and finger swipes to the game's own scripts.
//   dotnet run --project example [data folder] [scene, default SceneIntro]
// Commands on standard input: "<object or path> <Method> [argument]", "wait <seconds>",
// "key <KeyCode>", "show [object or path]", "where <object>" (its position), "drag <object> <dx>
// <dy>" (a finger drag on the list at or under it), "swipe <x> <y> <dx> <dy>" (a finger from that
// screen point), "pause"/"resume" (the app goes to the background and back), "quit"; "name#n"
// names the n-th object so named.
// A tap on a button reaches the nearest script up from it that has the method as a public one;
// "<object> ButtonActionListener KEY=VALUE" is a shop button that sends the object's receiver
// (csEventReceiver) that tag and {KEY: VALUE}. What only a verified purchase reaches, no tap does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program {
	// The phone's language, which the device bridge reports at start: DEVICE_LANGUAGE, else "en".
	public static string DeviceLanguage = Environment.GetEnvironmentVariable("DEVICE_LANGUAGE") ?? "en";

	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data"), args.Length > 1 ? args[1] : "SceneIntro");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Command(line);
		}
		PlayerPrefs.Save();
	}

	// A new start of the program on that data folder, at that scene.
	public static void Start(string dataFolder, string scene = "SceneIntro") {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = dataFolder;
		Engine.Reset();
		Engine.SceneLoader = LoadScene;
		Engine.SceneTable = Table();
		Engine.RootTypes.UnionWith(new Type[] { typeof(csIntroGameController), typeof(csMainGameController), typeof(csTutorialFindObject), typeof(csBattleGameController), typeof(csStageClearController), typeof(csGoogleGameService) });
		GameObject listener = Engine.BuildRoot("AndroidEventListener", typeof(csAndroidEventListener));
		UnityEngine.Object.DontDestroyOnLoad(listener);
		listener.SendMessage("LanguageCode", DeviceLanguage);
		if (!Engine.Loading) {
			Engine.LoadScene(scene);
		}
		Engine.Frame();
	}

	// What the scenes would hold: the root objects and their components.
	public static void LoadScene(string scene) {
		GameObject camera = scene == "SceneMain" ? Engine.BuildRoot("Main Camera", typeof(Camera), typeof(csMainCameraScrolling)) : Engine.BuildRoot("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		if (scene == "SceneIntro") {
			Engine.BuildRoot("Intro", typeof(csIntroGameController));
		} else if (scene == "SceneMain") {
			Engine.BuildRoot("MainGameController", typeof(csMainGameController), typeof(csTutorialFindObject), typeof(GoogleIABEventListener));
			Engine.BuildRoot("MainCharacter", typeof(csMainCharacterMoveController));
			Engine.BuildRoot("TalkBox", typeof(csTalkBoxController));
		} else if (scene == "SceneBattle") {
			Engine.BuildRoot("BattleGameController", typeof(csBattleGameController), typeof(csStageClearController));
		} else if (scene == "SceneGoogleGameService") {
			Engine.BuildRoot("GoogleGameService", typeof(csGoogleGameService));
		} else {
			Debug.LogError("No scene " + scene);
		}
	}

	// The scene table: per class or "class.field", the list size (0: a field the code fills from a
	// prefab stays empty), tag, collider and inactive start that the missing scenes and prefabs give,
	// and a setup for what else they set (a string field, a place, one more component).
	static Dictionary<string, Engine.SceneEntry> sTable;

	static void E(string key, int size = -1, string tag = null, bool inactive = false, bool collider = false, string parent = null, Type type = null, Action<Component, int> setup = null) {
		sTable[key] = new Engine.SceneEntry { mSize = size, mTag = tag, mInactive = inactive, mCollider = collider, mParent = parent, mType = type, mSetup = setup };
	}

	static Dictionary<string, Engine.SceneEntry> Table() {
		sTable = new Dictionary<string, Engine.SceneEntry>();
		// SceneIntro
		E("csPopupSolrofenAdListController.mObjPool", size: 6, inactive: true);
		E("csIntroGameController.mMessageController", inactive: true);
		E("csIntroGameController.mLoading", inactive: true);
		// SceneMain
		E("csMainGameController.mPackageReceiver", size: 0);
		E("csCashStorePopupController.mTabBase5", setup: (c, i) => { csPackageController p = c.gameObject.GetComponent<csPackageController>(); p.mMainController.mPackageReceiver = p; });
		E("csPackageController.mSoldOutList", size: 4, inactive: true);
		E("csPackagPopup.mInfoList", size: 7);
		E("csPackageInfo.mTypeObj", size: 3);
		E("csPremiumController.mGemCountList", size: 2);
		E("csPremiumController.mCountLabelList", size: 4);
		E("csMagicBoxController.mItemInfoSprite", size: 5);
		E("csMagicBoxController.mItemInfoValue", size: 5);
		E("csTutorialFindObject.hierarchyContainer", size: 1);
		E("csMainGameController.mTutorialListener", size: 0);
		E("csMainGameController.mHeroHousePopupController", size: 0);
		E("csMainGameController.mSkillPopupController", size: 0);
		E("csMainGameController.mBlackSmithController", size: 0);
		E("csMainGameController.mPotalController", size: 0);
		E("csMainGameController.mMagicBoxController", size: 0);
		E("csMainGameController.mAvatarPopupController", size: 0);
		E("csMainGameController.mBossStartController", size: 0);
		E("csMainGameController.mLoadingPanel", inactive: true);
		E("csMainGameController.mCashPopupController", inactive: true);
		E("csMainGameController.mUnderBlackCover", inactive: true);
		E("csMainGameController.mTutorialArrowObj", inactive: true);
		E("csMainGameController.mSkillNewObj", inactive: true);
		E("csMainGameController.mBuffList", size: 4, inactive: true);
		E("csMainGameController.mHeroInfoPopupObj", inactive: true);
		E("csMainGameController.mHeroInfoLabel", size: 5, setup: (c, i) => c.transform.parent = c.transform.parent.GetComponent<csMainGameController>().mHeroInfoPopupObj.transform);
		E("csMainGameController.mHouseNewObj", inactive: true);
		E("csMainGameController.mBlacksmithNewObj", inactive: true);
		E("csMainGameController.mAvatarNewObj", inactive: true);
		E("csMainGameController.mMagicBoxButton", inactive: true);
		E("csCashStorePopupController.mMessageControllerLayer", inactive: true, setup: (c, i) => c.transform.parent = null);
		E("csCashStorePopup.mCashStorePopup", inactive: true);
		E("csHeroHousePopupController.mItemSpriteList", size: 4);
		E("csHeroHousePopupController.mItemClassSpriteList", size: 4);
		E("csHeroHousePopupController.mStatusLabel", size: 6);
		E("csHeroHousePopupController.mPetPopupController", size: 0);
		E("csHeroHousePopupController.mTabBase2", inactive: true);
		E("csHeroHousePopupController.mTabBase3", inactive: true);
		E("csHeroHousePopupController.mTabBase4", inactive: true);
		E("csHeroHousePopupController", setup: (c, i) => HeroHouse((csHeroHousePopupController)c));
		E("csWeaponBaseController.mWeaponPopupController", size: 0);
		E("csWeaponBaseController", setup: (c, i) => { csWeaponBaseController b = (csWeaponBaseController)c; WrapRows(b.mScroolView, b.mWrapContent, 5, b.mWrapObj, b.mWrapListObj, (csWeaponItemListInfo r) => r.mItemInfoList); });
		E("csWeaponItemListInfo.mItemInfoList", size: 4);
		E("csHorseBaseController", setup: (c, i) => { csHorseBaseController b = (csHorseBaseController)c; WrapRows(b.mScroolView, b.mWrapContent, 4, b.mWrapObj, b.mWrapListObj, (csHorseItemListInfo r) => r.mHorseItemListInfo); });
		E("csHorseItemListInfo.mHorseItemListInfo", size: 4);
		E("csPetItemListInfo.mPetItemListInfo", size: 4);
		E("csHeroHousePopupController.mWeaponController", setup: (c, i) => ((csWeaponBaseController)c).mTapType = "Weapon");
		E("csHeroHousePopupController.mArmorController", setup: (c, i) => ((csWeaponBaseController)c).mTapType = "Armor");
		E("csWeaponPopupController", inactive: true);
		E("csWeaponPopupController.mBaseController", size: 0);
		E("csWeaponPopupController.mSelectLabelList", size: 6);
		E("csWeaponPopupController.mAddSpriteList", size: 5);
		E("csWeaponPopupController.mValueNameList", size: 6);
		E("csSellPopup", inactive: true);
		E("csHorseUpgradePopup", inactive: true, setup: (c, i) => ((csHorseUpgradePopup)c).mUpInfo.AddRange(new string[4]));
		E("csHorseUpgradePopup.mInfoList", size: 4);
		E("csHorseUpgradePopup.mInfoLabel", size: 4);
		E("csHorseUpgradePopup.mInfoSprite", size: 4);
		E("csHorseUpgradePopup.mCompareSprite", size: 4);
		E("csPetBaseController.mPopupController", size: 0);
		E("csPetBaseController.mClassUpPopup", size: 0);
		E("csPetBaseController", setup: (c, i) => { csPetBaseController b = (csPetBaseController)c; b.mClassUpPopup = b.mUpgradePopup.mPetClassUpPopup; WrapRows(b.mScroolView, b.mWrapContent, 4, b.mWrapObj, b.mWrapListObj, (csPetItemListInfo r) => r.mPetItemListInfo); });
		E("csPetUpgradePopup", inactive: true);
		E("csPetUpgradePopup.mPetClassUpPopup", setup: (c, i) => c.transform.parent = c.transform.parent.parent);
		E("csPetClassPopupController", inactive: true);
		E("csPetClassPopupController.mClassUpPopup", setup: (c, i) => c.transform.parent = c.transform.parent.parent.parent);
		E("csPetClassUpPopup", inactive: true);
		E("csSkillShopController.mCurrentLabel", size: 3);
		E("csSkillShopController.mAfterLabel", size: 3);
		E("csSkillShopController.mCoverObj", size: 6);
		E("csSkillShopController.mButtonLvLabel", size: 6);
		E("csSkillShopController.mOpenLabel", size: 6);
		E("csSkillShopController.mSkillEffectObj", inactive: true);
		E("csAvatarPopupController", setup: (c, i) => AvatarList((csAvatarPopupController)c));
		E("csAvatarPopupController.mAvatarInfoList", size: 10, setup: (c, i) => ((csAvatarInfo)c).mListIndex = i.ToString());
		// SceneMain, jobs 8-14
		E("csMainGameController.mCashStorePopup", setup: (c, i) => c.transform.parent.GetComponent<csMainGameController>().mCashPopupController.mCashStorePopup = (csCashStorePopup)c);
		E("csCashStorePopupController.mCashStorePopup", size: 0);
		E("csCashStorePopup.mSummonPopup", inactive: true);
		E("csCashStorePopup.mGrowItemPopup", inactive: true);
		E("csCashStorePopup.mBlacksmithPopup", inactive: true);
		E("csCashStorePopup.mItemSummonPopup", inactive: true);
		E("csCashStorePopup.mPackagPopup", inactive: true);
		E("csCashStorePopup.mCashSummonPopup", inactive: true);
		E("csCashStorePopupController.mTabBase3", setup: (c, i) => c.gameObject.GetComponent<csShopETCBaseController>());
		E("csCashStorePopupController.mTabBase4", setup: (c, i) => c.gameObject.GetComponent<csShopGrowController>());
		E("csShopGrowController.mButtonList", size: 4);
		E("csShopGrowController.mButtonSpriteList", size: 4);
		E("csShopGrowController.mPriceObjList", size: 4);
		E("csShopGrowController.mHaveLabelList", size: 4, inactive: true);
		E("csMainGameController.mPremiumPopupController", inactive: true);
		E("csMainGameController.mOptionObject", inactive: true);
		E("csMainGameController.mLevelUpPopup", inactive: true);
		E("csLevelUpInfoPopup.mAgoList", size: 5);
		E("csLevelUpInfoPopup.mCurrentList", size: 5);
		E("csBlackSmithController.mCurrentLabel", size: 5);
		E("csBlackSmithController.mInfoSprite", size: 5);
		E("csBlackSmithController.mSubPopupObj", inactive: true);
		E("csBlackSmithController.mBlacksmithEffectObj", inactive: true);
		E("csBlackSmithController.mTabBase1", setup: (c, i) => c.gameObject.GetComponent<csBlackSmithItemController>().mTapType = "Weapon");
		E("csBlackSmithController.mTabBase2", setup: (c, i) => c.gameObject.GetComponent<csBlackSmithItemController>().mTapType = "Armor");
		E("csBlackSmithItemController.mWrapContent", inactive: true);
		E("csBlackSmithItemController", setup: (c, i) => WrapRows(((csBlackSmithItemController)c).mScroolView, ((csBlackSmithItemController)c).mWrapContent, 5, new List<GameObject>(), new List<csWeaponItemInfo>(), (csWeaponItemListInfo r) => r.mItemInfoList));
		E("csBlackSmithSubItemController", setup: (c, i) => ((csBlackSmithSubItemController)c).mTapType = "Sub");
		E("csBlackSmithSubItemController.mPopup", type: typeof(csBlackSmithSubItemPopup), inactive: true);
		E("csQuestPopupController.mQuestListObj", inactive: true, setup: (c, i) => c.transform.parent.GetComponent<csQuestPopupController>().QuestWrap.transform.parent = c.transform);
		E("csQuestPopupController.mWrapInfo", size: 20, setup: (c, i) => QuestRow((csQuestPopupInfo)c, i));
		E("csQuestPopupInfo.mSuccessButton", inactive: true);
		E("csArbeitBaseController", setup: (c, i) => ArbeitRows(c.transform));
		E("csArbeitBaseController.mPoupObj", inactive: true);
		E("csArbeitInfo.mLevelUpEffect", inactive: true);
		// The main screen's walking character keeps to the town's width, on its ground.
		E("csMainCharacterMoveController", setup: (c, i) => { csMainCharacterMoveController m = (csMainCharacterMoveController)c; m.mMinPosx = -500; m.mMaxPosx = 500; c.transform.localPosition = new Vector3(0, -250, 0); });
		E("csTalkBoxController", setup: (c, i) => TalkBox((csTalkBoxController)c));
		E("csTalkBoxController.mTalkBoxObj", inactive: true);
		E("csMainCameraScrolling", setup: (c, i) => Town((csMainCameraScrolling)c));
		E("csMainCameraScrolling.mCam", size: 0);
		// SceneBattle
		// Each skill's button starts disabled; the battle enables the open skills' buttons.
		E("csBattleGameController.mSkillSlider", size: 7, parent: "SkillButton", setup: (c, i) => c.transform.parent.gameObject.AddComponent<UIButton>().enabled = false);
		E("csBattleGameController.mSkillCover", size: 7);
		E("csBattleGameController.mSkillOff", size: 6);
		E("csBattleMonsterChicken", tag: "enemy", collider: true);
		E("csBattleHeroDefault", collider: true);
		E("BattleBox_Base", type: typeof(csItemBoxMove));
		E("Coin_Base", type: typeof(csCoinMove));
		E("csItemBoxMove", tag: "Item", collider: true, setup: (c, i) => ((csItemBoxMove)c).mCollider = c.GetComponent<CircleCollider2D>());
		E("csItemBoxMove.mCollider", size: 0);
		E("csBattleGameController.mItemBoxErrorText", inactive: true);
		E("csBattleGameController.mWarningObj", inactive: true, setup: (c, i) => Receiver(c, "WarningOff"));
		E("csStageClearController.mShowList", inactive: true);
		E("TutorialMessagePanel", type: typeof(csTutorialController));
		E("csBattleGameController.mBattlaStartPanel", inactive: true, setup: (c, i) => Receiver(c, "PauseTrue"));
		E("csBattleGameController.mPausePanel", inactive: true);
		E("csBattleGameController.mMessagePopup", inactive: true, setup: (c, i) => Receiver(c, "MessageOff"));
		E("csStageClearController.mMessageController", inactive: true);
		E("csBattleGameController.mGrrogyObj", inactive: true);
		E("csStageClearController.mClearPanel", inactive: true, setup: (c, i) => Receiver(c, "ShowClearPanel"));
		E("Charge_1_Base", type: typeof(csAnimationReceiver), setup: (c, i) => ((csAnimationReceiver)c).mTag = "Charge_1_End");
		E("csBattleGameController.mFastSlider", setup: (c, i) => ((UISlider)c).value = 0);
		E("csBattleMonsterChicken.mHpProgress", size: 0);
		E("csBattleMonsterChicken.mHpLabel", size: 0);
		E("csStageClearController.mItemSlotList", size: 2);
		E("csStageClearController.mItemSlotLabelList", size: 2);
		return sTable;
	}

	// A quest row sits in the list's wrap content, one row size below the one before, as the wrap
	// content lays its rows out.
	static void QuestRow(csQuestPopupInfo row, int index) {
		csQuestWrapContent wrap = row.mQuestController.QuestWrap;
		row.transform.parent = wrap.transform;
		row.transform.localPosition = new Vector3(0, -wrap.itemSize * index, 0);
	}

	// The hero house: each list sits in its tab, both gear lists open the house's item popup, and
	// a close closes the open item, horse or pet popup first.
	static void HeroHouse(csHeroHousePopupController h) {
		h.mWeaponController.transform.parent = h.mTabBase1.transform;
		h.mArmorController.transform.parent = h.mTabBase2.transform;
		h.mPetController.transform.parent = h.mTabBase3.transform;
		h.mHorseController.transform.parent = h.mTabBase4.transform;
		h.mWeaponController.mWeaponPopupController = h.mArmorController.mWeaponPopupController = h.mItemPopupController;
		h.mPetPopupController = h.mPetController.mUpgradePopup;
		h.mPopupList.AddRange(new csEventReceiver[] { h.mItemPopupController, h.mHorseController.mUpgradePopup, h.mPetPopupController });
	}

	// A list's wrap content, under its scroll view, holds its prefab's rows (nested prefabs with a
	// row script and four buttons), each one row (118) below the one before; the view shows all
	// but one of them. The list keeps the rows and their buttons, row by row.
	static void WrapRows<T>(UIScrollView view, UIWrapContent wrap, int rows, List<GameObject> rowList, System.Collections.IList buttons, Func<T, System.Collections.IList> slots) where T : Component {
		ScrollList(view, wrap, 118, new Vector2(480, 118 * (rows - 1)), false);
		// The place the lists put their scroll view back to, at their first row.
		view.transform.localPosition = new Vector3(0, -16, 0);
		view.GetComponent<UIPanel>().clipOffset = new Vector2(0, 2);
		for (int i = 0; i < rows; i++) {
			GameObject row = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ItemListInfo", typeof(GameObject)));
			row.name = "Row_" + i;
			row.transform.parent = wrap.transform;
			row.transform.localPosition = new Vector3(0, -118 * i, 0);
			rowList.Add(row);
			foreach (object slot in slots(row.GetComponent<T>())) {
				buttons.Add(slot);
			}
		}
	}

	// A scroll view whose panel clips a view of that size about it, with the wrap content under it
	// so that the list's first item sits at the view's top (or right) end.
	static void ScrollList(UIScrollView view, UIWrapContent wrap, int itemSize, Vector2 size, bool horizontal) {
		view.GetComponent<UIPanel>().clipSize = size;
		wrap.itemSize = itemSize;
		wrap.transform.parent = view.transform;
		float first = (horizontal ? size.x : size.y) / 2 - itemSize / 2;
		wrap.transform.localPosition = horizontal ? new Vector3(first, 0, 0) : new Vector3(0, first, 0);
	}

	// The avatar popup's list: its ten slots, 100 apart, run to the left (slot i at -100 * i) in a
	// wrap content under a scroll view nine slots wide, and show the 20 avatars of the table.
	static void AvatarList(csAvatarPopupController popup) {
		GameObject view = new GameObject("mScrollView");
		view.transform.parent = popup.transform;
		view.AddComponent<UIPanel>();
		GameObject list = new GameObject("mWrapContent");
		csAvatarWrapContent wrap = list.AddComponent<csAvatarWrapContent>();
		wrap.minIndex = -19;
		ScrollList(view.AddComponent<UIScrollView>(), wrap, 100, new Vector2(900, 200), true);
		for (int i = 0; i < popup.mAvatarInfoList.Count; i++) {
			popup.mAvatarInfoList[i].transform.parent = list.transform;
			popup.mAvatarInfoList[i].transform.localPosition = new Vector3(-100 * i, 0, 0);
		}
	}

	// The side-job popup holds four job rows (nested prefabs): job i, its name string 80 + i, the
	// gems that unlock it and the gems it pays.
	static void ArbeitRows(Transform popup) {
		for (int i = 0; i < 4; i++) {
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ArbeitInfo", typeof(GameObject)));
			go.name = "ArbeitInfo_" + i;
			go.transform.parent = popup;
			csArbeitInfo row = go.GetComponent<csArbeitInfo>();
			row.mIndex = i;
			row.mNameIndex = 80 + i;
			row.mOpenPrice = 100 * i;
			row.mResultCount = (10 * (i + 1)).ToString();
		}
	}

	// The talk box: its bubble (hidden until a line shows) holds the child that pops up, which holds
	// the sprite and the label. The walking character says the string table's Talk_1 to Talk_9.
	static void TalkBox(csTalkBoxController talk) {
		talk.mChildObj.transform.parent = talk.mTalkBoxObj.transform;
		talk.mTalkSprite.transform.parent = talk.mTalkLabel.transform.parent = talk.mChildObj.transform;
		talk.mMsgKey.Add("Talk_");
		talk.mMainCharacterObj.Add(GameObject.Find("MainCharacter").transform);
	}

	// The camera pans the town's two background layers (its children, at its height) when a finger
	// drags on the town: a box tagged "Camera" that covers the screen below the top bar.
	static void Town(csMainCameraScrolling scrolling) {
		scrolling.mCam = scrolling.GetComponent<Camera>();
		GameObject town = new GameObject("Town");
		town.tag = "Camera";
		town.transform.position = new Vector3(0, -1, 0);
		town.AddComponent<BoxCollider>().size = new Vector3(18, 8, 1);
	}

	// An animation of a battle panel that ends by sending its tag to the battle controller.
	static void Receiver(Component c, string tag) {
		csAnimationReceiver r = c.gameObject.AddComponent<csAnimationReceiver>();
		r.mListener = c.transform.parent.GetComponent<csBattleGameController>();
		r.mTag = tag;
	}

	public static void Command(string line) {
		string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		if (words[0] == "quit") {
			Engine.QuitRequested = true;
		} else if (words[0] == "wait") {
			Engine.Run(float.Parse(words.Length > 1 ? words[1] : "0"));
		} else if (words[0] == "key") {
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Engine.Frame();
		} else if (words[0] == "show") {
			Console.Write(Show(words.Length > 1 ? words[1] : null));
		} else if (words[0] == "drag" && words.Length == 3 && words[2].Contains(" ")) {
			string[] by = words[2].Split(new char[] { ' ' }, 2);
			Drag(words[1], new Vector2(float.Parse(by[0]), float.Parse(by[1])));
			Engine.Frame();
		} else if (words[0] == "swipe" && words.Length == 3 && words[2].Split(' ').Length == 3) {
			string[] by = words[2].Split(' ');
			Swipe(new Vector2(float.Parse(words[1]), float.Parse(by[0])), new Vector2(float.Parse(by[1]), float.Parse(by[2])));
			Engine.Frame();
		} else if (words[0] == "where" && words.Length == 2) {
			GameObject go = Find(words[1]);
			Console.WriteLine(go == null ? "No active object " + words[1] : words[1] + " " + go.transform.position);
		} else if (words[0] == "pause") {
			Engine.ApplicationMessage("OnApplicationFocus", false);
			Engine.ApplicationMessage("OnApplicationPause", true);
			Engine.Frame();
		} else if (words[0] == "resume") {
			Engine.ApplicationMessage("OnApplicationPause", false);
			Engine.ApplicationMessage("OnApplicationFocus", true);
			Engine.Frame();
		} else if (words.Length >= 2) {
			Tap(words[0], words[1], words.Length > 2 ? words[2] : null);
			Engine.Frame();
		} else {
			Console.WriteLine("Unknown command: " + line);
		}
	}

	// A tap or an animation event: the message goes to the active object of that name. A disabled
	// button ignores it. The shop buttons send their receiver one tag, "ButtonActionListener"; the
	// grants that only a verified purchase reaches (GoogleIABEventListener: the package tags and
	// the premium rewards) no button sends.
	public static void Tap(string target, string method, string argument = null) {
		GameObject go = Find(target);
		if (go == null) {
			Console.WriteLine("No active object " + target);
			return;
		}
		UIButton button = FindButton(go);
		if (button != null && !button.enabled) {
			Console.WriteLine(target + " is disabled");
			return;
		}
		bool report = argument != null && argument.Contains("=");
		if (report ? method != "ButtonActionListener" : method.StartsWith("Premium_") || (argument ?? method).StartsWith("Package_")) {
			Console.WriteLine("No button sends " + method);
			return;
		}
		if (report) {
			Report(go, method, argument);
			return;
		}
		// A tap on a button reaches the script it belongs to: the nearest object, from the button
		// up, whose script has the method as a public one (as the button's onClick is wired).
		while (!Handles(go, method) && go.transform.parent != null) {
			go = go.transform.parent.gameObject;
		}
		if (!Handles(go, method)) {
			Console.WriteLine("No button sends " + method);
			return;
		}
		object value = argument;
		GameObject other = argument == null ? null : Find(argument);
		if (other != null) {
			value = other.GetComponent<Collider2D>();
		}
		go.SendMessage(method, value);
	}

	// A finger drag by (dx, dy) on the list at or under the object: its scroll view moves.
	static void Drag(string target, Vector2 by) {
		GameObject go = Find(target);
		UIScrollView view = go == null ? null : FindScrollView(go.transform);
		if (view == null) {
			Console.WriteLine("No list at or under " + target);
			return;
		}
		view.Drag(by);
	}

	// A finger put down at a screen point on this frame, moved by (dx, dy) over the next two and
	// lifted on the one after: the frames that follow (a wait) run the rest.
	static void Swipe(Vector2 at, Vector2 by) {
		Vector2 half = by * 0.5f;
		Engine.Finger(new Touch { phase = TouchPhase.Began, position = at }, new Touch { phase = TouchPhase.Moved, position = at + half, deltaPosition = half }, new Touch { phase = TouchPhase.Moved, position = at + by, deltaPosition = half }, new Touch { phase = TouchPhase.Ended, position = at + by });
	}

	static UIScrollView FindScrollView(Transform t) {
		foreach (UIScrollView view in t.gameObject.GetComponents<UIScrollView>()) {
			return view;
		}
		foreach (Transform child in t) {
			UIScrollView view = child.gameObject.activeSelf ? FindScrollView(child) : null;
			if (view != null) {
				return view;
			}
		}
		return null;
	}

	// An object by name or path; "name#n" (or "path#n") is the n-th active one in the order show
	// lists them (from 1), for list items that share a name.
	static GameObject Find(string target) {
		int hash = target.LastIndexOf('#');
		if (hash < 0) {
			return GameObject.Find(target);
		}
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject root in Engine.Roots) {
			if (root.activeSelf) {
				Collect(root.transform, target.Substring(0, hash).Split('/'), found);
			}
		}
		int n;
		return int.TryParse(target.Substring(hash + 1), out n) && n >= 1 && n <= found.Count ? found[n - 1] : null;
	}

	static void Collect(Transform t, string[] path, List<GameObject> found) {
		Transform at = t;
		int i = path.Length - 1;
		while (i >= 0 && at != null && at.gameObject.name == path[i]) {
			at = at.parent;
			i--;
		}
		if (i < 0) {
			found.Add(t.gameObject);
		}
		foreach (Transform child in t) {
			if (child.gameObject.activeSelf) {
				Collect(child, path, found);
			}
		}
	}

	// A scene button that reports to the object's receiver (csEventReceiver), as the shop buttons
	// do: "<object> ButtonActionListener KEY=VALUE" calls its Listener with {KEY: VALUE}. An
	// exception is logged, as Unity logs one thrown in a tap handler.
	static void Report(GameObject go, string tag, string argument) {
		string[] pair = argument.Split('=');
		foreach (csEventReceiver receiver in go.GetComponents<csEventReceiver>()) {
			try {
				receiver.Listener(tag, new Dictionary<string, string> { { pair[0], pair[1] } });
			} catch (Exception e) {
				Debug.LogError(e.ToString());
			}
			return;
		}
		Console.WriteLine("No receiver on " + go.name);
	}

	static bool Handles(GameObject go, string method) {
		foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>()) {
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)) {
				if (m.Name == method && m.DeclaringType.Namespace != "UnityEngine") {
					return true;
				}
			}
		}
		return false;
	}

	static UIButton FindButton(GameObject go) {
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is UIButton) {
				return (UIButton)c;
			}
		}
		return null;
	}

	public static string Show(string target) {
		StringBuilder sb = new StringBuilder();
		if (target != null) {
			GameObject go = Find(target);
			if (go != null) {
				Show(go.transform, 0, sb);
			} else {
				sb.AppendLine("No active object " + target);
			}
		} else {
			foreach (GameObject root in Engine.Roots) {
				if (root.activeSelf) {
					Show(root.transform, 0, sb);
				}
			}
		}
		return sb.ToString();
	}

	static void Show(Transform t, int depth, StringBuilder sb) {
		sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
		foreach (Component c in t.gameObject.GetComponents<Component>()) {
			if (c is UILabel) {
				sb.Append(" [" + ((UILabel)c).text + "]");
			} else if (c is UISprite) {
				sb.Append(" {" + ((UISprite)c).spriteName + "}");
			} else if (c is UIProgressBar) {
				sb.Append(" <" + ((UIProgressBar)c).value + ">");
			}
		}
		sb.AppendLine();
		foreach (Transform child in t) {
			if (child.gameObject.activeSelf) {
				Show(child, depth + 1, sb);
			}
		}
	}
}
