using System;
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

	public void Dispose() {
		Engine.Reset();
		if (Directory.Exists(mDataFolder)) {
			Directory.Delete(mDataFolder, true);
		}
	}
}
