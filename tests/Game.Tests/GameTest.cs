using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program anew on an empty data folder, as a new install would.
public abstract class GameTest : IDisposable {
	protected string mDataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Application.persistentDataPath = mDataFolder;
		Engine.Reset();
		UnityEngine.Random.InitState(7);
	}

	// Runs the host's start: SceneIntro through the host's own scene loader.
	protected void Launch() {
		Program.Start(mDataFolder);
	}

	protected void Tap(string target, string method, string argument = null) {
		Program.Tap(target, method, argument);
		Engine.Frame();
	}

	protected static string Pref(string key) {
		return csPlayerSecure.GetInstance().GetString(key);
	}

	protected csMainGameController EnterMain() {
		Launch();
		Engine.Run(1f);
		Tap("Intro", "ButtonActionStart");
		Engine.Run(1f);
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		return GameObject.Find("MainGameController").GetComponent<csMainGameController>();
	}

	protected static void Give(string key, string count) {
		csCashItemInfoManager.GetInstance().AddItemCount(key, count);
	}

	protected static int Count(string key) {
		return int.Parse(csCashItemInfoManager.GetInstance().GetItemCount(key));
	}

	protected static string Text(int index) {
		return LO.GetInstance().mStringList[index];
	}

	protected static Dictionary<string, string> Item(string type, int index) {
		return csGameInfoController.GetInstance().GetItemInfo(type, index);
	}

	protected static int Items(string type) {
		return csGameInfoController.GetInstance().GetItemTypeList(type).Count;
	}

	// Copies of a type's first item, up to the count.
	protected static void FillTo(string type, int count) {
		while (Items(type) < count) {
			csGameInfoController.GetInstance().AddItemInfo(type, new Dictionary<string, string>(Item(type, 0)), true);
		}
	}

	// The message layer's text while it shows (else null); the answer closes it.
	protected string Answer(string button) {
		GameObject layer = GameObject.Find("mMessageControllerLayer");
		if (layer == null) {
			return null;
		}
		string text = layer.GetComponent<csCashShopSecondLayerController>().mMessageLabel.text;
		Tap("mMessageControllerLayer", button);
		Assert.Null(GameObject.Find("mMessageControllerLayer"));
		return text;
	}

	// Runs frames until the condition holds, for at most the given game seconds.
	protected static void Until(Func<bool> done, float seconds = 60f) {
		float end = Time.realtimeSinceStartup + seconds;
		while (!done() && Time.realtimeSinceStartup < end) {
			Engine.Frame();
		}
		Assert.True(done());
	}

	protected static bool Active(string path) {
		return GameObject.Find(path) != null;
	}

	// A category's volume as the audio stand-in keeps it.
	protected static float Volume(string category) {
		return ((Dictionary<string, float>)typeof(AudioController).GetField("mCategoryVolume", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))[category];
	}

	protected static string Label(string path) {
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	public void Dispose() {
		Engine.Reset();
		if (Directory.Exists(mDataFolder)) {
			Directory.Delete(mDataFolder, true);
		}
	}
}
