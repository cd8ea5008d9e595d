/*
 * Runs purchases, ads, cloud save and Play Games through the game's managers, then checks both
 * what the code prints (captured by Logged) and what it saves (read with Pref). ToMain launches
 * and enters the main scene with startup errors cleared. Gems reads the gem count, and Cloud reads
 * back the "SaveData" slot. Products are marked as paid with GoogleIAB.TestMarkPaid before a
 * purchase, and the tests assert that a grant follows only then and only once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Purchases, ads, cloud save and Play Games run through the game's code to the stand-ins and back.
public class ServiceTests : GameTest {

	csMainGameController ToMain() {
		Launch();
		Engine.Run(2);
		Tap("Intro", "ButtonActionStart");
		Engine.Run(2);
		// Clearing the startup errors means a later Assert.Empty covers only what the test itself
		// does.
		Engine.Errors.Clear();
		return GameObject.Find("MainGameController").GetComponent<csMainGameController>();
	}

	static int Gems() {
		return int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
	}

	static string Logged(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// The finally block restores the real console even if the action throws, so later output
		// is not swallowed.
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	static string Cloud() {
		string saved = null;
		// The result is set only if LoadGame calls back before returning; otherwise null is
		// returned.
		PlayGamesPlatform.Instance.LoadGame("SaveData", (bool ok, string data) => saved = data);
		return saved;
	}

	[Fact]
	public void PurchaseGrantsOnlyWhenPaidAndVerified() {
		csMainGameController main = ToMain();
		int gems = Gems();
		Dictionary<string, string> pack3 = new Dictionary<string, string> { { "RESULT", "Pack_3" } };

		string log = Logged(() => main.mPackageReceiver.Listener("ButtonActionListener", pack3));
		Engine.Run(0.5f);
		// An unpaid pack fails, and Package_3 stays empty.
		Assert.Contains("purchaseFailedEvent", log);
		Assert.Equal("", Pref("Package_3"));
		// What only a verified purchase reaches, no tap sends.
		log = Logged(() => {
			Program.Command("MainGameController DisPatchPurchase inapp_29000");
			Program.Command("MainGameController ButtonActionShowShop");
			Program.Command("mCashPopupController TabActionType_5");
			Program.Command("mTabBase5 Package_4 RESULT=Y");
			Program.Command("mCashPopupController ButtonActionClose");
			Program.Command("MainGameController ButtonactionPremium");
			Program.Command("mPremiumPopupController Premium_1");
		});
		// Splitting on the phrase gives one more piece than its occurrences, so 4 pieces means the
		// message was printed three times.
		Assert.Equal(4, log.Split("No button sends").Length);
		Assert.Equal("", Pref("Package_4"));
		Assert.Equal(gems, Gems());

		GoogleIAB.TestMarkPaid("package_3");
		main.mPackageReceiver.Listener("ButtonActionListener", pack3);
		Engine.Run(0.5f);
		Assert.Equal("Y", Pref("Package_3"));
		GoogleIAB.TestMarkPaid("inapp_3000");
		csSolrofenInAppManager.GetInstance().PurchaseItem("inapp_3000");
		Engine.Run(0.5f);
		GoogleIAB.TestMarkPaid("premium_1");
		Tap("MainGameController", "ButtonactionPremium");
		main.mPremiumPopupController.ButtonActionBuy();
		Engine.Run(0.5f);
		Assert.Equal("Count_2", Pref("PremiumPackageCount"));
		Assert.Equal("Y", Pref("Avatar_3"));
		// Three grants are added; the 150 is inapp_3000's, as the retry test shows.
		Assert.Equal((gems + 300 + 150 + 600).ToString(), main.mGemLabel.text);
		Tap("MainGameController", "ButtonActionShowShop");
		Tap("mCashPopupController", "TabActionType_5");
		Assert.True(Active("mTabBase5/mSoldOutList_2"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FailedVerificationIsRetriedOnFocusAndGrantedOnce() {
		ToMain();
		int gems = Gems();
		// The next verification fails, so no gems are granted and the pending purchase record
		// stays saved.
		GameServer.mFailNextVerification = true;
		GoogleIAB.TestMarkPaid("inapp_3000");
		csSolrofenInAppManager.GetInstance().PurchaseItem("inapp_3000");
		Engine.Run(0.5f);
		Assert.Equal(gems, Gems());
		Assert.Contains("GPA.", Pref("CurrentInAPP_Item_Info_String"));

		Program.Command("pause");
		Program.Command("resume");
		Engine.Run(0.5f);
		// The first resume grants 150 and clears the record to an empty root. The second resume
		// finds nothing to retry, so the total stays gems + 150.
		Program.Command("resume");
		Engine.Run(0.5f);
		Assert.Equal(gems + 150, Gems());
		Assert.Equal("<root></root>", Pref("CurrentInAPP_Item_Info_String"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AdsRewardTheBoxAndHouseAdsOpenTheirLinks() {
		csMainGameController main = null;
		Assert.Contains("ShowAd_ADAM_TOP", Logged(() => main = ToMain()));
		Tap("MainGameController", "ButtonActionMagicBox");
		csMagicBoxController box = main.mMagicBoxController;
		Assert.True(box.mUnityAdsButton.enabled);
		// The ad opens the box without gems and advances the box counter.
		box.ButtonActionTNK();
		Assert.Equal("Count_1", Pref("OpenMagicBoxCount"));
		Assert.True(box.mItemPopup.activeSelf);
		Assert.Contains("TnkAd showAdList", Logged(() => main.mCashPopupController.ButtonActionChargeFree_TNK()));

		// The same ad data feeds the dialog, the full-screen ad and both list rows.
		Dictionary<string, string> ad = new Dictionary<string, string> { { "pid", "7" }, { "order_mid", "1" }, { "order_applist", "1" },
			{ "mid_ad_path", "m.png" }, { "icon_path", "i.png" }, { "port_full_ad_path", "p.png" }, { "land_full_ad_path", "l.png" },
			{ "title", "Title" }, { "desc", "Desc" }, { "link_path", "market://game" } };
		csPopupSolrofenADDialog dialog = Engine.BuildRoot("ADDialog", typeof(csPopupSolrofenADDialog)).GetComponent<csPopupSolrofenADDialog>();
		dialog.SettingData(ad);
		Assert.Equal("Title", dialog.mTitleLabel.text);
		Assert.NotNull(dialog.mIconImage.GetComponent<UITexture>().mainTexture);
		string log = Logged(() => { dialog.ButtonActionMove(); Engine.Frame(); });
		Assert.Contains("click 7 mid", log);
		Assert.Contains("MoveOtherProcess market://game", log);
		// Unity's == treats a destroyed object as null, so this checks that the dialog destroyed
		// itself after the move and one frame.
		Assert.True(dialog == null);

		csPopupFullADController full = Engine.BuildRoot("FullAD", typeof(csPopupFullADController)).GetComponent<csPopupFullADController>();
		full.SettingData(ad);
		Assert.NotNull(full.mTitleImage.GetComponent<UITexture>().mainTexture);
		Assert.Contains("MoveOtherProcess market://game", Logged(() => full.ButtonActionMove()));
		Engine.Run(0.6f);
		// The full-screen ad is destroyed within the 0.6 s run.
		Assert.True(full == null);

		csPopupSolrofenAdListController list = Engine.BuildRoot("ADList", typeof(csPopupSolrofenAdListController)).GetComponent<csPopupSolrofenAdListController>();
		list.SettingData(new List<Dictionary<string, string>> { ad, ad });
		csPopupSolrofenAdListComponent row = list.mObjPool[1].GetComponent<csPopupSolrofenAdListComponent>();
		Assert.Equal("Desc", row.mDescLabel.text);
		// With two ads only two pool rows are filled, and the third stays inactive.
		Assert.False(list.mObjPool[2].activeSelf);
		Assert.Contains("MoveOtherProcess market://game", Logged(() => row.ButtonActionMove()));
		Engine.Frame();
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloudSaveSendsTheSaveAndARestoreGoesOnInTheIntro() {
		Launch();
		Engine.Run(2);
		Engine.Errors.Clear();
		csDataSaveLoadController.GetInstance().DataSave();
		string blob = Cloud();
		string saved = Pref("PlayerSecureInfo");
		// The cloud blob is the seven saved values, concatenated in this order and wrapped in
		// SuperRoot.
		Assert.Equal("<SuperRoot>" + Pref("CurrentUserWeaponItemList") + Pref("CurrentUserArmorItemList") + Pref("CurrentUserHorseItemList")
			+ Pref("CurrentUserPetItemList") + Pref("CurrentUserSubItemList") + saved + Pref("HeroInfo") + "</SuperRoot>", blob);
		csDataSaveLoadController.GetInstance().DataReset();
		Assert.Equal("", Cloud());

		// Changing the gems alters PlayerSecureInfo, so the load below can be seen restoring it.
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "100");
		Assert.NotEqual(saved, Pref("PlayerSecureInfo"));
		csDataSaveLoadController.GetInstance().LoadDataSort(blob);
		Assert.Equal(saved, Pref("PlayerSecureInfo"));
		// After the restore, running the intro logs the tutorial state initialisation.
		Assert.Contains("InitTutorialState ===", Logged(() => Engine.Run(1.5f)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AchievementsAreRecordedAndTheLeaderboardOpens() {
		csMainGameController main = ToMain();
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "10");
		Tap("MainGameController", "ButtonActionMagicBox");
		string log = Logged(() => {
			for (int i = 0; i < 10; i++) {
				// Ten gem boxes with ten gems reach the achievement at 100.
				main.mMagicBoxController.ButtonActionUseGem();
			}
		});
		Assert.Contains("PlayGames achievement YOUR_ACHIEVEMENT_ID 100 : True", log);
		Assert.Contains("PlayGames leaderboard UI", Logged(() => Tap("MainGameController", "ButtonActionLeaderBoardOne")));
		Assert.Empty(Engine.Errors);
	}

	// A restart in the Play Games screen: signed in with the name; the record keeps the earlier
	// run's keys; Load brings the Save back over later changes; Logout, then Login.
	[Fact]
	public void PlayGamesScreenSavesAndLoadsThroughItsButtons() {
		EnterMain();
		Program.Start(mDataFolder, "SceneGoogleGameService");
		Engine.Frame();
		csGoogleGameService screen = GameObject.Find("GoogleGameService").GetComponent<csGoogleGameService>();
		Assert.Equal("Logout", screen.Login_Label.text);
		Assert.Equal(Social.localUser.userName, screen.User_Label.text);
		Give("CurrentGem", "10");
		string[] keys = { "CurrentUserWeaponItemList", "PlayerSecureInfo", "HeroInfo" };
		// The values are snapshotted after the gems are given, so Load must bring back this state
		// over the extra weapon, the 100 gems and level 10.
		string[] saved = Array.ConvertAll(keys, Pref);
		Assert.Contains("<Weapon_Count>", saved[1]);
		Tap("GoogleGameService", "ButtonActionSave");

		csGameInfoController.GetInstance().AddItemInfo("Weapon", Item("Weapon", 0), true);
		Give("CurrentGem", "100");
		csPlayerInfoManager.GetInstance().SetHeroInfo("Level", "10");
		Tap("GoogleGameService", "ButtonActionLoad");
		Assert.Equal(saved, Array.ConvertAll(keys, Pref));
		Tap("GoogleGameService", "ButtonActionLogout");
		Assert.Equal("Login", screen.Login_Label.text);
		Tap("GoogleGameService", "ButtonActionLogin");
		Assert.Equal("Logout", screen.Login_Label.text);
		Assert.Empty(Engine.Errors);
	}
}
