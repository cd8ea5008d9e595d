// The host program: it plays Unity's part. It builds each scene's root objects, runs frames and
// delivers typed taps, animation events and keys to the game's own scripts.
//   dotnet run --project example [data folder]
// Commands on standard input: "<object or path> <Method> [argument]", "wait <seconds>",
// "key <KeyCode>", "show [object or path]", "quit".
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
			Engine.BuildRoot("MainGameController", typeof(csMainGameController), typeof(csTutorialFindObject));
		} else if (scene == "SceneBattle") {
			Engine.BuildRoot("BattleGameController", typeof(csBattleGameController), typeof(csStageClearController));
		} else {
			Debug.LogError("No scene " + scene);
		}
	}

	// The scene table: per class or "class.field", the list size (0: a field the code fills from a
	// prefab stays empty), tag, collider and inactive start that the missing scenes and prefabs give.
	static Dictionary<string, Engine.SceneEntry> sTable;

	static void E(string key, int size = -1, string tag = null, bool inactive = false, bool collider = false) {
		sTable[key] = new Engine.SceneEntry { mSize = size, mTag = tag, mInactive = inactive, mCollider = collider };
	}

	static Dictionary<string, Engine.SceneEntry> Table() {
		sTable = new Dictionary<string, Engine.SceneEntry>();
		// SceneIntro
		// SceneMain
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
		// SceneMain, jobs 8-14
		// SceneBattle
		return sTable;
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
		GameObject go = GameObject.Find(target);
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
		GameObject other = argument == null ? null : GameObject.Find(argument);
		if (other != null) {
			value = other.GetComponent<Collider2D>();
		}
		go.SendMessage(method, value);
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
			GameObject go = GameObject.Find(target);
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
