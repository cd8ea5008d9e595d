/*
 * Drives the intro scene through the test host as a new user would: each test launches, runs
 * engine time, taps named buttons, then checks stored preferences, the manager singletons and
 * which scene objects exist. FirstLaunch is the shared setup, and calling it again relaunches over
 * whatever save the earlier steps left, which is how the relaunch and delete-all cases are built.
 * Tests that change the device language or network reachability restore them in a finally block so
 * later tests start from the usual state.
 */
using UnityEngine;
using Xunit;

// The intro scene's jobs, run from the host's start as a new user would.
public class IntroTests : GameTest {

	/// <summary>
	/// Launches, then runs one second of engine time so the intro's start-up work has run before
	/// any assertion reads its results.
	/// </summary>
	void FirstLaunch() {
		Launch();
		Engine.Run(1f);
	}

	[Fact]
	public void FirstLaunchBuildsTheNewSaveAndStartEntersSceneMain() {
		FirstLaunch();

		Assert.Equal("Y", Pref("PlayerDataState"));
		Assert.Equal("N", Pref("TutorialState"));
		Assert.Equal("Cash_0", Pref("CurrentGold"));
		Assert.Equal("HeroDefaultGirl", csPlayerInfoManager.GetInstance().GetHeroInfo("Name"));
		Assert.Equal("1", csPlayerInfoManager.GetInstance().GetHeroInfo("Level"));
		Assert.Equal("Wood lance", csGameInfoController.GetInstance().GetItemInfo("Weapon", 0)["Name"]);
		Assert.Equal(2, csGameInfoController.GetInstance().GetItemTypeList("Armor").Count);
		Assert.Equal("Horse_1", csGameInfoController.GetInstance().GetItemInfo("Horse", 0)["Key"]);
		Assert.True(csTimerCheckedUtill.GetInstance().ServerTimeState());
		Assert.Equal(1f, Volume("BGM"));
		Assert.Equal(1f, Volume("Effect"));
		Assert.Empty(Engine.Errors);
		// After a normal start neither the intro's message panel nor its loading overlay is left
		// showing.
		Assert.False(Active("Intro/mMessageController") || Active("Intro/mLoading"));

		// Tapping start replaces the intro with the main scene: the main controller exists and the
		// Intro object is gone.
		Tap("Intro", "ButtonActionStart");
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("MainGameController"));
		Assert.Null(GameObject.Find("Intro"));
	}

	[Fact]
	public void SecondLaunchDuringTheTutorialRebuildsTheStarterSaveKeepingTheUid() {
		FirstLaunch();
		// The unique key is read before the relaunch because it must survive the rebuild, while
		// the 500 gold added next must not.
		string uid = csStringUtill.GetUniqueKey();
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold", "500");
		Engine.Frame();

		// The tutorial state is still "N", so this launch restores the starter values (gold, the
		// first arbeit level, a single weapon) but keeps the key.
		Launch();
		Engine.Run(1f);
		Assert.Equal("Cash_0", Pref("CurrentGold"));
		Assert.Equal(uid, csStringUtill.GetUniqueKey());
		Assert.Equal("Level_1", Pref("Arbeit_0_Level"));
		Assert.Single(csGameInfoController.GetInstance().GetItemTypeList("Weapon"));
		// No engine time runs between this tap and the check, so the main scene must already exist
		// right after the tap.
		Tap("Intro", "ButtonActionStart");
		Assert.NotNull(GameObject.Find("MainGameController"));
	}

	[Fact]
	public void LanguageButtonsSwitchTheStoredLanguageAndTheStrings() {
		FirstLaunch();

		Tap("Intro", "Test_Kr");
		Assert.Equal("kr", Pref("CURRENT_PLAYER_LANGUAGE"));
		// Entry 200 of the loaded string list follows the language for Korean and US, but after
		// the Japanese button it stays the US entry while the stored code becomes "jp".
		Assert.Equal("KRW", LO.GetInstance().mStringList[200]);
		Tap("Intro", "Test_Us");
		Assert.Equal("USD", LO.GetInstance().mStringList[200]);
		Tap("Intro", "Test_Jp");
		Assert.Equal("jp", Pref("CURRENT_PLAYER_LANGUAGE"));
		Assert.Equal("USD", LO.GetInstance().mStringList[200]);

		Tap("Intro", "ButtonActionStart");
		Engine.Run(1f);
		// The tutorial text shown on entering the main scene is the Japanese value, not the US
		// one.
		string message = Label("TutorialMessagePanel(Clone)/mMessageLabel");
		Assert.Equal(LO.String("TutorialStart")["Value_jp"], message);
		Assert.NotEqual(LO.String("TutorialStart")["Value_us"], message);
	}

	[Fact]
	public void DeleteAllMakesTheNextLaunchAFirstLaunch() {
		FirstLaunch();
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGold", "500");

		Tap("Intro", "ButtonActionDeleteAll");
		// Delete all clears the saved keys, so PlayerDataState reads empty and the gold key is
		// gone; the next FirstLaunch writes the starter gold again.
		Assert.Equal("", Pref("PlayerDataState"));
		Assert.False(PlayerPrefs.HasKey("CurrentGold"));

		FirstLaunch();
		Assert.Equal("Cash_0", Pref("CurrentGold"));
	}

	[Fact]
	public void DeviceLanguageIsStoredOnlyWhenNoneIsStored() {
		// A device language of "ja" is stored as "jp" on the first launch; the second launch with
		// "zh" keeps "jp" because a language is already stored.
		Program.DeviceLanguage = "ja";
		try {
			FirstLaunch();
			Assert.Equal("jp", Pref("CURRENT_PLAYER_LANGUAGE"));
			Assert.NotNull(GameObject.Find("Intro"));

			Program.DeviceLanguage = "zh";
			FirstLaunch();
			Assert.Equal("jp", Pref("CURRENT_PLAYER_LANGUAGE"));
		} finally {
			Program.DeviceLanguage = "en";
		}
	}

	[Fact]
	public void WithoutNetworkTheMessageShowsAndNoSaveIsMade() {
		// Reachability is put back straight after the launch, before any assertion, so a failing
		// check cannot leave later tests offline.
		Application.internetReachability = NetworkReachability.NotReachable;
		try {
			FirstLaunch();
		} finally {
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		Assert.Equal(LO.GetInstance().mStringList[75], GameObject.Find("Intro/mMessageController/mMessageLabel").GetComponent<UILabel>().text);
		// PlayerDataState staying empty shows that no save was written while offline.
		Assert.Equal("", Pref("PlayerDataState"));
	}
}
