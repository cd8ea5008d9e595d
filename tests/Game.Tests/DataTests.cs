/*
 * Checks the data layer without playing: the tables and the saved profile and inventory read back
 * after Engine.Reset, the secured currency values, the item and map-link tables, the joined save
 * blob, the message layer's callbacks and Loom's main-thread queue. Each test starts on an empty
 * data folder, so saved values come only from its own calls. The restart tests run one frame
 * before Engine.Reset.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The save data, tables, currencies and strings and the message layer and Loom.
public class DataTests : GameTest {

	/// <summary>
	/// Class is the key's last character: weapon_3_B gives B.
	/// </summary>
	static Dictionary<string, string> Item(string key) {
		return new Dictionary<string, string> { { "Key", key }, { "Class", key.Substring(key.Length - 1) } };
	}

	static string Gem() {
		return csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem");
	}

	[Fact]
	public void TablesLoadAndTheHeroProfileIsKeptAcrossARestart() {
		csPlayerInfoManager info = csPlayerInfoManager.GetInstance();
		csStageClearController stages = Engine.BuildRoot("BattleGameController", typeof(csStageClearController)).GetComponent<csStageClearController>();
		Engine.Frame();
		// Every enemy that any stage (1-400, boss 1001-1080) spawns has its row.
		for (int s = 1; s <= 1080; s = (s == 400) ? 1001 : s + 1) {
			string stage = s.ToString();
			for (int n = 0; n < int.Parse(stages.GetStageInfo(stage, "EnemyCount")); n++) {
				// Enemy_name_n without its Enemy_ prefix is the enemy table's key.
				string enemy = stages.GetStageInfo(stage, "Enemy_name_" + n).Replace("Enemy_", "");
				Assert.NotEmpty(info.GetEnemyInfo(enemy, "Hp"));
			}
		}
		Assert.Equal("40_1", info.GetEnemyInfo("40_25", "OriginalKey"));
		Assert.Equal("220", info.GetLevelUpPoint(1).ToString());
		Assert.Equal("S", csGameInfoController.GetInstance().GetItemXmlInfo("Helmet", "helm_46_S")["Class"]);

		info.SetHeroInfo("Level", "7");
		// The name holds &, < and >, characters XML must escape, and it must come back unchanged
		// after the restart.
		info.SetHeroInfo("Name", "Kim & <Lee>");
		Engine.Frame();
		Engine.Reset();
		Assert.Equal("7", csPlayerInfoManager.GetInstance().GetHeroInfo("Level"));
		Assert.Equal("Kim & <Lee>", csPlayerInfoManager.GetInstance().GetHeroInfo("Name"));
	}

	[Fact]
	public void InventoryChangesAreSavedAsXmlAndReadBackAfterARestart() {
		csGameInfoController game = csGameInfoController.GetInstance();
		game.AddItemInfo("Weapon", Item("weapon_1_C"));
		game.AddItemInfo("Weapon", Item("weapon_2_C"));
		game.AddItemInfo("Weapon", Item("weapon_3_B"));
		// Weapons 1_C, 2_C, 3_B; setting index 1 to 9_A gives 1_C, 9_A, 3_B; selling index 0
		// leaves 9_A, 3_B; moving index 1 to the front gives 3_B, 9_A, as the saved XML shows.
		game.SetItemInfo("Weapon", 1, Item("weapon_9_A"));
		game.SellItem("Weapon", game.GetRealItemInfo("Weapon", 0));
		game.ChangeIndexFirst("Weapon", 1);
		game.AddItemInfo("Armor", Item("armor_1_C"));
		game.AddItemInfo("Armor", Item("armor_2_C"));
		game.AddItemInfo("Helmet", Item("helm_1_C"));
		game.ChangeIndexFirst("Helmet", 2);

		Assert.Equal("<root><item><Key>weapon_3_B</Key><Class>B</Class></item><item><Key>weapon_9_A</Key><Class>A</Class></item></root>", Pref("CurrentUserWeaponItemList"));
		Assert.Equal("Count_2", Pref("Weapon_Count"));
		Assert.Equal("Count_3", Pref("Armor_Count"));
		Engine.Frame();
		Engine.Reset();
		game = csGameInfoController.GetInstance();
		Assert.Equal("weapon_9_A", game.GetItemInfo("Weapon", 1, "Key"));
		Assert.Equal("helm_1_C", game.GetItemInfo("Helmet", 1, "Key"));
	}

	[Fact]
	public void BossEntryForGemsLeavesTheBalanceKeptAsCash() {
		// Gems are kept with a Cash_ prefix, both as their own pref and inside PlayerSecureInfo;
		// three boss entries take 12 down to 2 and log no error.
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "12");
		Assert.Contains("<CurrentGem>Cash_12</CurrentGem>", Pref("PlayerSecureInfo"));
		csBossStartController boss = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("BossPanel").GetComponent<csBossStartController>();
		boss.ButtonActionGetEnter();
		boss.ButtonActionGetEnter();
		boss.ButtonActionGetEnter();

		Assert.Equal("2", Gem());
		Assert.Equal("Cash_2", Pref("CurrentGem"));
		Assert.Contains("<CurrentGem>Cash_2</CurrentGem>", Pref("PlayerSecureInfo"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APrefsValueEditedOutsideTheGameReadsEmpty() {
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "50");
		// A value written straight to PlayerPrefs, past csPlayerSecure, reads empty and makes the
		// gem count 0; PetItemCount, never set, also reads 0.
		PlayerPrefs.SetString("CurrentGem", "Cash_99999");

		Assert.Equal("", Pref("CurrentGem"));
		Assert.Equal("0", Gem());
		Assert.Equal("0", csCashItemInfoManager.GetInstance().GetItemCount("PetItemCount"));
	}

	[Fact]
	public void ItemTableGivesNamesAndMixRecipesBothWays() {
		// Loads the us strings, so names and descriptions come out in English.
		LO.ScriptInitData("us");
		csItemTableController table = csItemTableController.GetInstance();

		PlayerItemInfo candle = table.GetItemInfoKey("item_2_19_candle");
		Assert.Equal("Candle", candle.mItemName);
		Assert.Equal("A candle waiting for a flame.", candle.mItemDesc);
		Assert.Equal("MIX", candle.mEventType);
		Assert.Equal("", table.GetItemInfoKey("item_2_18_Candlelight").mEventType);
		// A recipe is found from either ingredient: the match gives the result key, and the candle
		// gives its partner and the message. The result item has none and gives null.
		Assert.Equal("item_2_18_Candlelight", table.GetMixItemInfo("item_2_18_matche").mResultItemKey);
		Assert.Equal("item_2_18_matche", table.GetMixItemInfo("item_2_19_candle").mMixItemKey);
		Assert.Equal("You lit the candle with a match.", table.GetMixItemInfo("item_2_19_candle").mResultMessage);
		Assert.Null(table.GetMixItemInfo("item_2_18_Candlelight"));
	}

	[Fact]
	public void MapLinksLeadToTheNextMapAndPosition() {
		csMapLinkedController links = new GameObject("MapLinks").AddComponent<csMapLinkedController>();
		Engine.Frame();

		// Leaving Forest at (9, 3) leads to Desert at (0, 3), and Volcano at (9, 0) leads to
		// Forest.
		csMapLinkedItem exit = links.GetNextMapInfo("Forest", 9, 3);
		Assert.Equal("Desert", exit.mLinkedMapName);
		Assert.Equal(new Vector2(0, 3), exit.mLinkedPosition);
		Assert.Equal("Forest", links.GetNextMapInfo("Volcano", 9, 0).mLinkedMapName);
	}

	[Fact]
	public void SaveBlobJoinsTheListsInOrderAndLoadsBackOnAnotherPhone() {
		Launch();
		Engine.Run(2);
		csGameInfoController.GetInstance().AddItemInfo("Sub", Item("MagicStone_1_C"));
		// The blob is these seven prefs joined in this order inside SuperRoot; index 3, the empty
		// pet list, is still saved as an empty root.
		string[] keys = { "CurrentUserWeaponItemList", "CurrentUserArmorItemList", "CurrentUserHorseItemList", "CurrentUserPetItemList", "CurrentUserSubItemList", "PlayerSecureInfo", "HeroInfo" };
		string[] values = new string[keys.Length];
		for (int i = 0; i < keys.Length; i++) {
			values[i] = Pref(keys[i]);
		}
		string blob = csDataSaveLoadController.GetInstance().GetSaveData();
		Assert.Equal("<SuperRoot>" + string.Join("", values) + "</SuperRoot>", blob);
		Assert.Equal("<root></root>", values[3]);

		// A new data folder plus Reset gives a fresh install, and loading the blob must restore
		// each pref exactly.
		Application.persistentDataPath = Path.Combine(mDataFolder, "phone2");
		Engine.Reset();
		csDataSaveLoadController.GetInstance().LoadDataSort(blob);
		for (int i = 0; i < keys.Length; i++) {
			Assert.Equal(values[i], Pref(keys[i]));
		}
		Assert.Equal("MagicStone_1_C", csGameInfoController.GetInstance().GetItemInfo("Sub", 0, "Key"));
		Assert.Equal("HeroDefaultGirl", csPlayerInfoManager.GetInstance().GetHeroInfo("Name"));
	}

	[Fact]
	public void MessageLayerAnswerReachesItsListenerWithTheResult() {
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "50");
		csStageClearController clear = Engine.BuildRoot("BattleGameController", typeof(csStageClearController)).GetComponent<csStageClearController>();
		csCashShopSecondLayerController layer = clear.mMessageController;

		// No hides the layer without spending and leaves clear invoking GoMain; Yes on a second
		// ask runs DoubleGold, taking 20 of the 50 gems.
		layer.ShowMessageSelectAlert("Double?", clear, "DoubleGold");
		Assert.True(layer.gameObject.activeSelf);
		layer.ButtonActionNo();
		Assert.False(layer.gameObject.activeSelf);
		Assert.Equal("50", Gem());
		Assert.True(clear.IsInvoking("GoMain"));

		layer.ShowMessageSelectAlert("Double?", clear, "DoubleGold");
		layer.ButtonActionYes();
		Assert.Equal("30", Gem());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoomRunsQueuedActionsOnTheMainThreadInTheNextFrame() {
		SceneLoom loom = SceneLoom.GetInstance();
		List<int> ran = new List<int>();
		// One action is queued from the test thread and one from another thread. Neither runs
		// before the next frame, and then both run on the test's thread in the order queued.
		loom.Loom.QueueOnMainThread(() => ran.Add(Thread.CurrentThread.ManagedThreadId));
		Thread other = new Thread(() => loom.Loom.QueueOnMainThread(() => ran.Add(Thread.CurrentThread.ManagedThreadId)));
		other.Start();
		other.Join();

		Assert.Empty(ran);
		Engine.Frame();
		Assert.Equal(new int[] { Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.ManagedThreadId }, ran);
	}
}
