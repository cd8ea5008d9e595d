// The host program: it plays Unity's part. It builds each scene's root objects, runs frames and
// delivers typed taps, animation events and keys to the game's own scripts.
//   dotnet run --project example [data folder]
// Commands on standard input: "<object or path> <Method> [argument]", "wait <seconds>",
// "key <KeyCode>", "show [object or path]", "quit"; "name#n" names the n-th object so named.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program {
	// The phone's language, which the device bridge reports at start.
	public static string DeviceLanguage = "en";

	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data"));
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Command(line);
		}
		PlayerPrefs.Save();
	}

	// A new start of the program on that data folder, at SceneIntro.
	public static void Start(string dataFolder) {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = dataFolder;
		Engine.Reset();
		Engine.SceneLoader = LoadScene;
		Engine.SceneTable = Table();
		Engine.RootTypes.UnionWith(new Type[] { typeof(csIntroGameController), typeof(csMainGameController), typeof(csTutorialFindObject), typeof(csBattleGameController), typeof(csStageClearController) });
		GameObject listener = Engine.BuildRoot("AndroidEventListener", typeof(csAndroidEventListener));
		UnityEngine.Object.DontDestroyOnLoad(listener);
		listener.SendMessage("LanguageCode", DeviceLanguage);
		if (!Engine.Loading) {
			Engine.LoadScene("SceneIntro");
		}
		Engine.Frame();
	}

	// What the scenes would hold: the root objects and their components.
	public static void LoadScene(string scene) {
		GameObject camera = Engine.BuildRoot("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		if (scene == "SceneIntro") {
			Engine.BuildRoot("Intro", typeof(csIntroGameController));
		} else if (scene == "SceneMain") {
			Engine.BuildRoot("MainGameController", typeof(csMainGameController), typeof(csTutorialFindObject), typeof(GoogleIABEventListener));
		} else if (scene == "SceneBattle") {
			Engine.BuildRoot("BattleGameController", typeof(csBattleGameController), typeof(csStageClearController));
		} else {
			Debug.LogError("No scene " + scene);
		}
	}

	// The scene table: per class or "class.field", the list size (0: a field the code fills from a
	// prefab stays empty), tag, collider and inactive start that the missing scenes and prefabs give.
	static Dictionary<string, Engine.SceneEntry> sTable;

	static void E(string key, int size = -1, string tag = null, bool inactive = false, bool collider = false, string parent = null, Type type = null, Action<Component, int> setup = null) {
		sTable[key] = new Engine.SceneEntry { mSize = size, mTag = tag, mInactive = inactive, mCollider = collider, mParent = parent, mType = type, mSetup = setup };
	}

	static Dictionary<string, Engine.SceneEntry> Table() {
		sTable = new Dictionary<string, Engine.SceneEntry>();
		// SceneIntro
		E("csPopupSolrofenAdListController.mObjPool", size: 6, inactive: true);
		// SceneMain
		E("csMainGameController.mPackageReceiver", type: typeof(csPackageController));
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
		E("csCashStorePopupController.mMessageControllerLayer", inactive: true);
		E("csMainGameController.mUnderBlackCover", inactive: true);
		E("csMainGameController.mTutorialArrowObj", inactive: true);
		E("csMainGameController.mSkillNewObj", inactive: true);
		E("csMainGameController.mBuffList", size: 4, inactive: true);
		E("csMainGameController.mHeroInfoPopupObj", inactive: true);
		E("csMainGameController.mHeroInfoLabel", size: 5);
		E("csHeroHousePopupController.mItemSpriteList", size: 4);
		E("csHeroHousePopupController.mItemClassSpriteList", size: 4);
		E("csHeroHousePopupController.mStatusLabel", size: 6);
		E("csHeroHousePopupController.mWeaponController", setup: (c, i) => ((csWeaponBaseController)c).mTapType = "Weapon");
		E("csHeroHousePopupController.mArmorController", setup: (c, i) => ((csWeaponBaseController)c).mTapType = "Armor");
		E("csWeaponPopupController", inactive: true);
		E("csWeaponPopupController.mBaseController", size: 0);
		E("csWeaponPopupController.mSelectLabelList", size: 6);
		E("csWeaponPopupController.mAddSpriteList", size: 5);
		E("csWeaponPopupController.mValueNameList", size: 6);
		E("csSellPopup", inactive: true);
		E("csMainGameController.mCashPopupController", inactive: true);
		E("csCashStorePopupController.mMessageControllerLayer", inactive: true, setup: (c, i) => c.transform.parent = null);
		E("csCashStorePopup.mCashStorePopup", inactive: true);
		E("csHeroHousePopupController.mItemPopupController", size: 0);
		E("csHeroHousePopupController.mPetPopupController", size: 0);
		E("csHeroHousePopupController", setup: (c, i) => { csHeroHousePopupController h = (csHeroHousePopupController)c; h.mItemPopupController = h.mWeaponController.mWeaponPopupController; h.mPetPopupController = h.mPetController.mUpgradePopup; });
		E("csHorseUpgradePopup", inactive: true, setup: (c, i) => ((csHorseUpgradePopup)c).mUpInfo.AddRange(new string[4]));
		E("csHorseUpgradePopup.mInfoList", size: 4);
		E("csHorseUpgradePopup.mInfoLabel", size: 4);
		E("csHorseUpgradePopup.mInfoSprite", size: 4);
		E("csHorseUpgradePopup.mCompareSprite", size: 4);
		E("csPetBaseController.mPopupController", size: 0);
		E("csPetBaseController.mClassUpPopup", size: 0);
		E("csPetBaseController", setup: (c, i) => ((csPetBaseController)c).mClassUpPopup = ((csPetBaseController)c).mUpgradePopup.mPetClassUpPopup);
		E("csPetUpgradePopup", inactive: true);
		E("csPetClassPopupController", inactive: true);
		E("csPetUpgradePopup.mPetClassUpPopup", setup: (c, i) => c.transform.parent = c.transform.parent.parent);
		E("csPetClassPopupController.mClassUpPopup", setup: (c, i) => c.transform.parent = c.transform.parent.parent.parent);
		E("csPetClassUpPopup", inactive: true);
		E("csSkillShopController.mCurrentLabel", size: 3);
		E("csSkillShopController.mAfterLabel", size: 3);
		E("csSkillShopController.mCoverObj", size: 6);
		E("csSkillShopController.mButtonLvLabel", size: 6);
		E("csSkillShopController.mOpenLabel", size: 6);
		E("csSkillShopController.mSkillEffectObj", inactive: true);
		E("csAvatarPopupController", setup: (c, i) => c.gameObject.AddComponent<csAvatarWrapContent>());
		E("csAvatarPopupController.mAvatarInfoList", size: 10, setup: (c, i) => { c.transform.localPosition = new Vector3(-100 * i, 0, 0); ((csAvatarInfo)c).mListIndex = i.ToString(); });
		// SceneMain, jobs 8-14
		// SceneBattle
		E("csBattleGameController.mSkillSlider", size: 7, parent: "SkillButton");
		E("csBattleGameController.mSkillCover", size: 7);
		E("csBattleGameController.mSkillOff", size: 6);
		E("csBattleMonsterChicken", tag: "enemy", collider: true);
		E("csBattleHeroDefault", collider: true);
		E("csItemBoxMove", tag: "Item", collider: true);
		E("TutorialMessagePanel", type: typeof(csTutorialController));
		E("csBattleGameController.mBattlaStartPanel", inactive: true, setup: (c, i) => Receiver(c, "PauseTrue"));
		E("csBattleGameController.mPausePanel", inactive: true);
		E("csBattleGameController.mMessagePopup", inactive: true);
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
		} else if (words.Length >= 2) {
			Tap(words[0], words[1], words.Length > 2 ? words[2] : null);
			Engine.Frame();
		} else {
			Console.WriteLine("Unknown command: " + line);
		}
	}

	// A tap or an animation event: the message goes to the active object of that name. A disabled
	// button ignores it.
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
		object value = argument;
		GameObject other = argument == null ? null : Find(argument);
		if (other != null) {
			value = other.GetComponent<Collider2D>();
		}
		go.SendMessage(method, value);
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
		int n = int.Parse(target.Substring(hash + 1));
		return n <= found.Count ? found[n - 1] : null;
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
