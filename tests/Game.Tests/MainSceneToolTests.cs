/*
 * Plays the main scene's features through the helpers inherited from GameTest and checks the save
 * values, labels and popups that each tap leaves behind. Most tests tap first with nothing to
 * spend and check the refusal or the store tab the tap leads to. They then Give currency or items,
 * tap again, and check the charge and the grant. GiveStones, Holdings and BoxPool work on the
 * game's item and player managers directly, so an assertion can compare counts before and after a
 * tap. FirstBattle plays a fresh launch through the first battle, so the tutorial test starts from
 * the level-up popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The main scene's jobs 8-14 (blacksmith, magic box, quests, side jobs, shops, boss, portal,
// options, exit, level-up and tutorial), tapped through the host as a player taps them: first on a
// new save, then on a save given items and currency through the game's own calls.
public class MainSceneToolTests : GameTest {

	// Magic stones as the magic box gives them.
	static void GiveStones(string key, int count) {
		// Copies the stone's definition fields into a new held record: the "_us" name and
		// description become Name and Dec, and Count is the count given.
		Dictionary<string, string> x = csGameInfoController.GetInstance().GetItemXmlInfo("Sub", key);
		csGameInfoController.GetInstance().AddItemInfo("Sub", new Dictionary<string, string> { { "ImageName", x["ImageName"] }, { "Name", x["Name_us"] }, { "Class", x["Class"] }, { "Count", count.ToString() }, { "StrongType", x["StrongType"] }, { "StrongValue", x["StrongValue"] }, { "Dec", x["Dec_us"] }, { "Key", key } }, true);
	}

	// What the player holds: currencies, gear, mounts, pets and magic stones.
	static int Holdings() {
		// Currency counts and the number of gear, mount and pet records are summed, so any magic
		// box draw raises the total. Gems are included, so a paid box first lowers it by one.
		int n = Count("CurrentGold") + Count("CurrentGem") + Count("PetItemCount") + Items("Weapon") + Items("Armor") + Items("Horse") + Items("Pet");
		// Stones are held one record per key with a Count field, so their counts are added rather
		// than their records counted.
		foreach (Dictionary<string, string> stone in csGameInfoController.GetInstance().GetItemTypeList("Sub")) {
			n += int.Parse(stone["Count"]);
		}
		return n;
	}

	/// <summary>
	/// Counts the underscore-separated entries of the player's box string: for example "a_b_c"
	/// splits into 3. Each opened box is expected to remove one entry.
	/// </summary>
	static int BoxPool() {
		return csPlayerInfoManager.GetInstance().GetBoxRandom().Split('_').Length;
	}

	[Fact]
	public void BlacksmithEnchantsPickedGearWithAPickedStoneForGold() {
		// On a new save with no stones, picking gear shows the stone description label, and
		// upgrading leaves the weapon's StrongType at "N", which means no enchant.
		EnterMain();
		Tap("MainGameController", "ButtonActionBlackSmith");
		Tap("ItemButton(Clone)", "ButtonAction");
		Assert.True(Active("mSubItemController/mDecLabel"));
		Tap("BlacksmithPanel(Clone)", "ButtonActionUpgrade");
		Assert.Equal("N", Item("Weapon", 0)["StrongType"]);
		// The button is tapped again before the save is stocked, so that the next time the panel
		// opens, the gold, the stones and the weapons already exist.
		Tap("MainGameController", "ButtonActionBlackSmith");

		// 150 gold, two C-rank stones and nine weapons; the grid cell tapped next is the weapon
		// read back as index 8.
		Give("CurrentGold", "150");
		GiveStones("MagicStone_0_C", 2);
		FillTo("Weapon", 9);
		Tap("MainGameController", "ButtonActionBlackSmith");
		Tap("BlacksmithPanel(Clone)/mTabBase1/mScroolView/mWrapContent/Row_2/mItemInfoList_0", "ButtonAction");
		Tap("SubItemButton(Clone)", "ButtonAction");
		Tap("mPopup", "SetSubItem");
		// The stone offers 5 to 10 attack for 100 gold, so 150 - 100 leaves the 50 gold checked
		// after the upgrade.
		Assert.Equal("5 - 10", Label("BlacksmithPanel(Clone)/mCurrentLabel_3"));
		Assert.Equal("100", Label("BlacksmithPanel(Clone)/mPriceLabel"));
		Tap("BlacksmithPanel(Clone)", "ButtonActionUpgrade");
		Assert.Equal(50, Count("CurrentGold"));
		Dictionary<string, string> weapon = Item("Weapon", 8);
		Assert.Equal("Att", weapon["StrongType"]);
		Assert.InRange(int.Parse(weapon["StrongValue"]), 5, 10);
		Assert.Equal("1", weapon["StrongCount"]);
		// One of the two stones was used.
		Assert.Equal("1", Item("Sub", 0)["Count"]);
		// Close is ignored while the enchant effect plays. The BlacksmithEffectEnd event then
		// opens the result popup, which shows the rolled value.
		Tap("BlacksmithPanel(Clone)", "ButtonActionClose");
		Assert.True(Active("BlacksmithPanel(Clone)"));
		Tap("BlacksmithPanel(Clone)", "Listener", "BlacksmithEffectEnd");
		Assert.Equal("+ " + weapon["StrongValue"], Label("mBlacksmithPopup/mInfoLabel"));
		Tap("mBlacksmithPopup", "ButtonActionAccept");
		Tap("BlacksmithPanel(Clone)", "ButtonActionClose");
		Assert.False(Active("BlacksmithPanel(Clone)"));

		// Worn, the enchanted copy of the worn weapon adds its own attack, as the one it replaces.
		Tap("MainGameController", "ButtonActionHeroHouse");
		// Tab 1 lists weapons; the cell tapped is the enchanted copy at index 8.
		Tap("HeroHousePopup(Clone)", "TabActionType_1");
		Tap("mWeaponController/mScroolView/mWrapContent/Row_2/mItemInfoList_0", "ButtonAction");
		Tap("mItemPopupController", "ButtonActionEquip");
		Assert.Equal("11", csPlayerInfoManager.GetInstance().GetHeroInfo("AllAtt"));
		Assert.Empty(Engine.Errors);

		// The spent stone stays spent in the save.
		Engine.Reset();
		Assert.Equal("1", Item("Sub", 0)["Count"]);
	}

	[Fact]
	public void AStoneRanksUpOnlyWithTenOfItsRankAndTheGold() {
		EnterMain();
		// Nine stones are one short of the ten a rank-up needs, so the count shows in red and the
		// price label shows a message text instead of a price.
		GiveStones("MagicStone_1_C", 9);
		Give("CurrentGold", "1000");
		Tap("MainGameController", "ButtonActionBlackSmith");
		Tap("SubItemButton(Clone)", "ButtonAction");
		Assert.Equal("[ff0000]9/10", Label("mPopup/mSetItemCountLabel"));
		Assert.Equal(Text(71), Label("mPopup/mPriceLabel"));
		Tap("mPopup/mUpgradeButton", "ButtonActionUpgrade");
		// The refused upgrade leaves all nine stones.
		Assert.Equal("9", Item("Sub", 0)["Count"]);

		// 9 + 2 = 11 stones. The rank-up takes 10 of them and all 1000 gold, leaving 1 C stone at
		// index 0 and adding 1 B stone at index 1.
		csGameInfoController.GetInstance().AddItemCount("Sub", 0, "2");
		Tap("SubItemButton(Clone)", "ButtonAction");
		Assert.Equal("1000", Label("mPopup/mPriceLabel"));
		Tap("mPopup/mUpgradeButton", "ButtonActionUpgrade");
		Assert.Equal(0, Count("CurrentGold"));
		Assert.Equal("1", Item("Sub", 0)["Count"]);
		Assert.Equal("MagicStone_1_B", Item("Sub", 1)["Key"]);
		Assert.Equal("1", Item("Sub", 1)["Count"]);
		Assert.Equal("[ff0000]1/10", Label("mPopup/mSetItemCountLabel"));
		Tap("mPopup", "SetSubItem");
		// SetSubItem sets the C stone at index 0, whose type is Def, as the selected stone shown
		// on the panel.
		Assert.Equal("Def", Item("Sub", 0)["StrongType"]);
		Assert.True(Active("BlacksmithPanel(Clone)/mSubItemSprite"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MagicBoxOpensForAGemOrAnAdAndGrantsWhatItDraws() {
		EnterMain();
		Tap("MainGameController", "ButtonActionMagicBox");
		// With no gems, the box asks Text(15); answering yes closes the box and opens the store's
		// gem tab.
		Tap("MagicBoxPopupPanel(Clone)", "ButtonActionUseGem");
		Assert.Equal(Text(15), Answer("ButtonActionYes"));
		Assert.False(Active("MagicBoxPopupPanel(Clone)"));
		Assert.True(Active("mCashPopupController/mTabBase1"));
		Tap("MainGameController", "ButtonActionShowShop");

		Give("CurrentGem", "1");
		int pool = BoxPool();
		// Holdings includes the 1 gem about to be spent. A draw of at least one thing therefore
		// brings the total back to at least held, which is why the check below is "> held - 1".
		int held = Holdings();
		Tap("MainGameController", "ButtonActionMagicBox");
		Tap("MagicBoxPopupPanel(Clone)", "ButtonActionUseGem");
		Assert.Equal(0, Count("CurrentGem"));
		// Each opened box advances the saved counter "Count_N" and removes one entry from the box
		// string.
		Assert.Equal("Count_1", Pref("OpenMagicBoxCount"));
		Assert.Equal(pool - 1, BoxPool());
		Assert.True(Holdings() > held - 1);
		Assert.True(Active("MagicBoxPopupPanel(Clone)/mItemPopup"));
		Tap("MagicBoxPopupPanel(Clone)", "ButtonActionAccept");
		Assert.False(Active("MagicBoxPopupPanel(Clone)"));

		held = Holdings();
		Tap("MainGameController", "ButtonActionMagicBox");
		// The ad button opens the box without spending a gem, so the total must rise strictly and
		// the counter reaches Count_2.
		Tap("MagicBoxPopupPanel(Clone)/mUnityAdsButton", "ButtonActionTNK");
		Assert.Equal("Count_2", Pref("OpenMagicBoxCount"));
		Assert.Equal(pool - 2, BoxPool());
		Assert.True(Holdings() > held);
		Assert.True(Active("MagicBoxPopupPanel(Clone)/mItemPopup"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheThirdAndFifthPaidBoxesGiveAPetAndAClassBHorse() {
		EnterMain();
		// Five gems pay for five boxes. Only the third adds a pet and only the fifth adds a horse,
		// and every other box leaves both counts unchanged.
		Give("CurrentGem", "5");
		for (int i = 1; i <= 5; i++) {
			int pets = Items("Pet");
			int horses = Items("Horse");
			Tap("MainGameController", "ButtonActionMagicBox");
			Tap("MagicBoxPopupPanel(Clone)", "ButtonActionUseGem");
			Tap("MagicBoxPopupPanel(Clone)", "ButtonActionAccept");
			Assert.Equal(i == 3 ? pets + 1 : pets, Items("Pet"));
			Assert.Equal(i == 5 ? horses + 1 : horses, Items("Horse"));
		}
		// The newest pet is class C and the newest horse is class B.
		Assert.Equal("C", Item("Pet", Items("Pet") - 1)["Class"]);
		Assert.Equal("B", Item("Horse", Items("Horse") - 1)["Class"]);
	}

	[Fact]
	public void QuestsShowProgressFromTheCountersAndPayGemsWhenClaimed() {
		csMainGameController main = EnterMain();
		Tap("MainGameController", "ButtonActionQuest");
		// Row 14 is the pet-summon quest. At zero progress, claiming pays nothing and the
		// new-quest marker stays off.
		Assert.Equal("Summon pets", Label("mWrapInfo_14/mTitleDecLabel"));
		Assert.Equal(0f, GameObject.Find("mWrapInfo_14/mProgress").GetComponent<UISlider>().value);
		Tap("mWrapInfo_14/mSuccessButton", "ButtonActionSuccess");
		Assert.Equal(0, Count("CurrentGem"));
		// Row 0 shows no claim button on a new save.
		Assert.False(Active("mWrapInfo_0/mSuccessButton"));
		Assert.False(main.mQuestController.mCheckObj.activeSelf);

		Tap("MainGameController", "ButtonActionShowShop");
		Tap("mCashPopupController", "TabActionType_3");
		// A free pet summon from the store counts toward quest 14 and turns the marker on.
		Tap("mCashPopupController/mTabBase3", "ButtonActionListener", "RESULT=FreePet");
		Assert.True(main.mQuestController.mCheckObj.activeSelf);
		Tap("MainGameController", "ButtonActionQuest");
		Assert.Equal(1f, GameObject.Find("mWrapInfo_14/mProgress").GetComponent<UISlider>().value);
		Tap("mWrapInfo_14/mSuccessButton", "ButtonActionSuccess");
		// The claim pays 5 gems and raises the quest to Lv.2, whose target is 10. The claim also
		// clears the marker.
		Assert.Equal(5, Count("CurrentGem"));
		Assert.Equal("Lv.2", Label("mWrapInfo_14/mQuestLevel"));
		Assert.Equal(0.2f, GameObject.Find("mWrapInfo_14/mProgress").GetComponent<UISlider>().value);
		Assert.Equal("10", Label("mWrapInfo_14/mResultCountLabel"));
		Assert.False(main.mQuestController.mCheckObj.activeSelf);
		// The claimed state is stored as an XML element inside PlayerSecureInfo.
		Assert.Contains("<Quest_State_14>N</Quest_State_14>", Pref("PlayerSecureInfo"));
		Assert.Empty(Engine.Errors);

		// A row refilled with the unshared share quest shows no claim button.
		Dictionary<string, string> share = main.mQuestController.GetQuestInfo("0");
		// GetQuestInfo returns no Index entry, so one is added before row 14 is refilled with
		// quest 0.
		share.Add("Index", "0");
		GameObject.Find("mWrapInfo_14").GetComponent<csQuestPopupInfo>().InintInfo(share);
		Assert.False(Active("mWrapInfo_14/mSuccessButton"));
	}

	[Fact]
	public void SideJobsUnlockWithGemsLevelUpWithGoldRunInGameTimeAndPayGems() {
		csMainGameController main = EnterMain();
		Tap("mArbeitButton", "ButtonActionArbeit");
		// At the new save's level, tapping the jobs button leaves the jobs popup closed.
		Assert.False(main.mArbeitController.mPopupState);
		// Level 40 is set and the scene reloaded; the tutorial message shown on entry is closed
		// first.
		csPlayerInfoManager.GetInstance().SetHeroInfo("Level", "40");
		Engine.LoadScene("SceneMain");
		Engine.Run(1f);
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		Tap("mArbeitButton", "ButtonActionArbeit");
		Tap("ArbeitInfo_1", "ButtonActionUpgrade");
		// Unlocking job 2 costs gems. With none, the game asks Text(28), and yes opens the gem
		// tab.
		Assert.Equal(Text(28), Answer("ButtonActionYes"));
		Assert.True(Active("mCashPopupController/mTabBase1"));

		Give("CurrentGem", "100");
		Tap("mArbeitButton", "ButtonActionArbeit");
		Assert.Equal(Text(50), Label("ArbeitInfo_1/mPriceStateLabel"));
		// With 100 gems the unlock takes all of them; the next level then costs 1100 gold.
		Tap("ArbeitInfo_1", "ButtonActionUpgrade");
		Assert.Equal("Unlock Job 2?", Answer("ButtonActionYes"));
		Assert.Equal(0, Count("CurrentGem"));
		Assert.Equal("1100", Label("ArbeitInfo_1/mPriceLabel"));
		Tap("ArbeitInfo_1", "ButtonActionUpgrade");
		// With no gold, the game asks Text(21), and yes opens the gold tab.
		Assert.Equal(Text(21), Answer("ButtonActionYes"));
		Assert.True(Active("mCashPopupController/mTabBase2"));

		Give("CurrentGold", "1100");
		Tap("mArbeitButton", "ButtonActionArbeit");
		Tap("ArbeitInfo_1", "ButtonActionUpgrade");
		// 1100 gold pays exactly for level 2, stored as "Level_2".
		Assert.Equal(0, Count("CurrentGold"));
		Assert.Equal("Level_2", Pref("Arbeit_1_Level"));
		Tap("ArbeitInfo_1/mStartButton", "ButtonActionStart");
		// At level 2 a run lasts 4 h 55 min.
		Assert.Equal("04:55:00", Label("ArbeitInfo_1/mStartLabel"));
		Tap("ArbeitInfo_1/mStartButton", "ButtonActionStart");
		// 60.5 s of game time removes one displayed minute (04:55:00 to 04:54:00) and saves the 60
		// elapsed seconds.
		Engine.Run(60.5f);
		Assert.Equal("04:54:00", Label("ArbeitInfo_1/mStartLabel"));
		Assert.Equal("Time_60", Pref("Arbeit_1_IngTime"));

		// The phone was away for the rest of the job: the server clock moved on.
		csTimerCheckedUtill.GetInstance().SetServerTime((csTimerCheckedUtill.GetInstance().GetServerTime() + 294 * 60).ToString());
		// 294 minutes is exactly the 4:54:00 left, so after the resume the job is stored as
		// finished.
		Program.Command("resume");
		Assert.Equal("Success", Pref("Arbeit_1_Ing"));
		Assert.Equal(Text(67), Label("ArbeitInfo_1/mStartLabel"));
		Tap("ArbeitInfo_1/mStartButton", "ButtonActionStart");
		// Collecting pays 20 gems, resets the job state to "N" and shows a count popup.
		Assert.Equal(20, Count("CurrentGem"));
		Assert.Equal("20 개", Label("mPoupCountLabel"));
		Assert.Equal("N", Pref("Arbeit_1_Ing"));
		Tap("ArbeitInfo_1", "ButtonActionPopupOk");

		// Each pass gives exactly that level's NextGold, so the 48 passes from level 2 reach level
		// 50.
		for (int level = 2; level < 50; level++) {
			Give("CurrentGold", csPlayerInfoManager.GetInstance().GetArbeitInfo(level.ToString(), "NextGold"));
			Tap("ArbeitInfo_1", "ButtonActionUpgrade");
		}
		Assert.Equal("Level_50", Pref("Arbeit_1_Level"));
		// At level 50 a further upgrade is refused with Text(68), and the level stays.
		Tap("ArbeitInfo_1", "ButtonActionUpgrade");
		Assert.Equal(Text(68), Answer("ButtonActionOk"));
		Assert.Equal("Level_50", Pref("Arbeit_1_Level"));

		// A launch after a level-up (as a stage clear leaves it) past the tutorial shows the level-up
		// popup and no message panel; the job button still opens the jobs and the tutorial's second step.
		csPlayerSecure.GetInstance().SetString("TutorialState", "AllTutorialSuccess");
		// The save is marked as if a stage clear had raised the level, with the earlier hero
		// status string that the level-up popup compares against.
		csPlayerSecure.GetInstance().SetString("LevelUpState", "Y");
		csPlayerSecure.GetInstance().SetString("AgoHeroStatus", "39_10_5_1.5_100_20");
		Engine.LoadScene("SceneMain");
		Engine.Run(1f);
		// On this launch the jobs are not shown until the button is tapped.
		Assert.False(Active("ArbeitInfo_1"));
		Tap("mArbeitButton", "ButtonActionArbeit");
		Assert.True(Active("ArbeitInfo_1"));
		Assert.Equal(LO.String("ArbeitTutorial_2")["Value_us"], Label("TutorialMessagePanel(Clone)/mMessageLabel"));
		Assert.Empty(Engine.Errors);
	}

	const string Etc = "mCashPopupController/mTabBase3";
	const string Grow = "mCashPopupController/mTabBase4";

	[Fact]
	public void ShopsSellSummonsAndGrowthAndSendEveryShortfallToItsStoreTab() {
		csMainGameController main = EnterMain();
		// Every purchase is tried first with no gems and no gold.
		Tap("MainGameController", "ButtonActionShowShop");
		Tap("mCashPopupController", "TabActionType_3");
		Tap(Etc, "ButtonActionListener", "RESULT=Horse_1");
		// A horse summon without gems asks Text(6), and yes opens gem tab 1.
		Assert.Equal(Text(6), Answer("ButtonActionYes"));
		Assert.True(Active("mCashPopupController/mTabBase1"));
		Tap("mCashPopupController", "TabActionType_4");
		// Pet items bought with gold ask Text(29) without gold, and yes opens gold tab 2.
		Tap(Grow, "ButtonActionListener", "RESULT=PetItem_10");
		Assert.Equal(Text(29), Answer("ButtonActionYes"));
		Assert.True(Active("mCashPopupController/mTabBase2"));

		// 600 gems cover a horse (100), a weapon summon (100) and the gold buff (400). 1000 gold
		// covers ten pet items.
		Give("CurrentGem", "600");
		Give("CurrentGold", "1000");
		int horses = Items("Horse");
		Tap("mCashPopupController", "TabActionType_3");
		Tap(Etc, "ButtonActionListener", "RESULT=Horse_1");
		Assert.True(Active("mCashStorePopup/mCashSummonPopup"));
		Assert.Equal("100", Label("mCashStorePopup/mSummonPriceLabel"));
		Tap("mCashStorePopup", "ButtonActionAccept");
		Assert.Equal(500, Count("CurrentGem"));
		Assert.Equal(horses + 1, Items("Horse"));
		Assert.Equal(Text(8), Label("mSummonPopup/mTitleLabel"));
		// Accept does nothing until the ShowEffectEnd event ends the summon effect.
		Tap("mSummonPopup", "ButtonActionAccept");
		Assert.True(Active("mSummonPopup"));
		Tap("mSummonPopup", "Listener", "ShowEffectEnd");
		Tap("mSummonPopup", "ButtonActionAccept");
		Assert.False(Active("mSummonPopup"));
		Tap(Etc, "ButtonActionListener", "RESULT=WeaponSummon");
		Tap("mCashStorePopup", "ButtonActionAccept");
		Assert.Equal(400, Count("CurrentGem"));
		// The new save holds one weapon, so the summon makes two.
		Assert.Equal(2, Items("Weapon"));
		Assert.Equal(Text(10), Label("mItemSummonPopup/mTitleLabel"));

		Tap("mCashPopupController", "TabActionType_4");
		Tap(Grow, "ButtonActionListener", "RESULT=GoldBuff");
		Assert.Equal("400", Label("mCashStorePopup/mPriceLabel"));
		// The buff spends the last 400 gems, stores GoldBuffState "Y", shows the coin icon,
		// disables the buff's shop button, and shows a two-line message.
		Tap("mCashStorePopup", "ButtonActionAccept");
		Assert.Equal(0, Count("CurrentGem"));
		Assert.Equal("Y", Pref("GoldBuffState"));
		Assert.Equal("buff_coin", main.mBuffList[0].spriteName);
		Assert.False(GameObject.Find(Grow).GetComponent<csShopGrowController>().mButtonList[1].enabled);
		Assert.Equal(Text(32) + "\n" + Text(39), Answer("ButtonActionOk"));
		// Pet items are bought with no confirmation popup, spending all 1000 gold for 10.
		Tap(Grow, "ButtonActionListener", "RESULT=PetItem_10");
		Assert.Equal(0, Count("CurrentGold"));
		Assert.Equal(10, Count("PetItemCount"));
		Give("CurrentGem", "50");
		// A skill point costs the 50 gems given, adds one point and turns on the skill-new marker.
		Tap(Grow, "ButtonActionListener", "RESULT=SkillPoint");
		Tap("mCashStorePopup", "ButtonActionAccept");
		Assert.Equal(0, Count("CurrentGem"));
		Assert.Equal(1, Count("CurrentSkillPoint"));
		Assert.True(main.mSkillNewObj.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFreeSummonWaitsTenMinutesOpenOrClosedAndStopsAtFiveADay() {
		EnterMain();
		Tap("MainGameController", "ButtonActionShowShop");
		Tap("mCashPopupController", "TabActionType_3");
		for (int i = 1; i <= 5; i++) {
			// The first summon of each round is free. A second tap at once is refused with
			// Text(77) and adds no pet.
			Tap(Etc, "ButtonActionListener", "RESULT=FreePet");
			Assert.Equal(i, Items("Pet"));
			Tap("mSummonPopup", "Listener", "ShowEffectEnd");
			Tap("mSummonPopup", "ButtonActionAccept");
			Tap(Etc, "ButtonActionListener", "RESULT=FreePet");
			Assert.Equal(Text(77), Answer("ButtonActionOk"));
			Assert.Equal(i, Items("Pet"));
			if (i < 5) {
				Assert.Equal("(" + i + "/5)", Label(Etc + "/mPetCount"));
				// 3.5 s into the 600 s wait, the timer shows 596 s, that is 09 : 56.
				Engine.Run(3.5f);
				Assert.Equal("09 : 56", Label(Etc + "/mPetPrice"));
				// The store is shut while the server clock moves on ten minutes.
				Tap("mCashPopupController", "ButtonActionClose");
				csTimerCheckedUtill.GetInstance().SetServerTime((csTimerCheckedUtill.GetInstance().GetServerTime() + 600).ToString());
				Tap("MainGameController", "ButtonActionShowShop");
				Tap("mCashPopupController", "TabActionType_3");
				// After ten minutes of server time, the price label shows Text(78) on reopening.
				Assert.Equal(Text(78), Label(Etc + "/mPetPrice"));
			}
		}
		// After the fifth pet the count reads (5/5), and Text(79) replaces the price.
		Assert.Equal("(5/5)", Label(Etc + "/mPetCount"));
		Assert.Equal(Text(79), Label(Etc + "/mPetPrice"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PortalPicksAStageForGemsOptionsAreSavedAndTheExitDialogQuits() {
		EnterMain();
		Tap("MainGameController", "ButtonActionPotal");
		// From stage 1, two steps forward reach stage 21 at 6 gems. One step back gives stage 11
		// at 3.
		Tap("PotalPanel(Clone)", "ButtonActionNextLevel");
		Tap("PotalPanel(Clone)", "ButtonActionNextLevel");
		Assert.Equal("(STAGE 21)", Label("PotalPanel(Clone)/mLevelLabel"));
		Assert.Equal("6", Label("PotalPanel(Clone)/mPriceLabel"));
		Tap("PotalPanel(Clone)", "ButtonActionPrevLevel");
		Assert.Equal("(STAGE 11)", Label("PotalPanel(Clone)/mLevelLabel"));
		Assert.Equal("3", Label("PotalPanel(Clone)/mPriceLabel"));
		// Without gems the battle tap keeps the portal open.
		Tap("PotalPanel(Clone)", "ButtonActionBattle");
		Assert.True(Active("PotalPanel(Clone)"));

		Tap("MainGameController", "ButtonActionOption");
		Assert.Equal("Ui_Button_Option_on", GameObject.Find("mOptionObject/mBGMSprite").GetComponent<UISprite>().spriteName);
		// BGM is toggled once to off. Effect is toggled twice and ends on.
		Tap("mOptionObject", "ButtonActionBGM");
		Tap("mOptionObject", "ButtonActionEffect");
		Tap("mOptionObject", "ButtonActionEffect");
		Assert.Equal("N", Pref("BGM_AudioOption"));
		Assert.Equal("Y", Pref("Effect_AudioOption"));
		Tap("mOptionObject", "ButtonActionClose");
		Assert.Empty(Engine.Errors);

		Give("CurrentGem", "3");
		// 3 gems pay for stage 11, which is saved and starts the battle scene.
		Tap("PotalPanel(Clone)", "ButtonActionBattle");
		Assert.Equal(0, Count("CurrentGem"));
		Assert.Equal("Level_11", Pref("StageLevel"));
		Assert.NotNull(GameObject.Find("BattleGameController"));
		Engine.LoadScene("SceneMain");
		Engine.Run(1f);
		Tap("MainGameController", "ButtonActionOption");
		// Back in the main scene, the saved BGM option shows the off sprite.
		Assert.Equal("Ui_Button_Option_off", GameObject.Find("mOptionObject/mBGMSprite").GetComponent<UISprite>().spriteName);

		// Options never saved default to on.
		csPlayerSecure.GetInstance().SetString("BGM_AudioOption", "");
		csPlayerSecure.GetInstance().SetString("Effect_AudioOption", "");
		Engine.LoadScene("SceneMain");
		Engine.Run(1f);
		Assert.Equal(1f, Volume("BGM"));
		Assert.Equal(1f, Volume("Effect"));
		Tap("MainGameController", "ButtonActionExit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void BossBattlesAreFreeThreeTimesADayThenOnlyForGems() {
		EnterMain();
		for (int i = 0; i < 3; i++) {
			Tap("MainGameController", "ButtonActionBoss");
			// The label counts entries used so far: (0/3), (1/3), (2/3).
			Assert.Equal("(" + i + "/3)", Label("BossPanel(Clone)/mCountLabel"));
			if (i == 2) {
				Program.Tap("BossPanel(Clone)", "ButtonActionEnter");
			}
			Tap("BossPanel(Clone)", "ButtonActionEnter");
			// Boss battles are saved as stage 1001.
			Assert.Equal("Level_1001", Pref("StageLevel"));
			Assert.NotNull(GameObject.Find("BattleGameController"));
			Engine.LoadScene("SceneMain");
			Engine.Run(1f);
		}
		Engine.Errors.Clear();
		Tap("MainGameController", "ButtonActionBoss");
		Assert.Equal("(3/3)", Label("BossPanel(Clone)/mCountLabel"));
		Tap("BossPanel(Clone)", "ButtonActionEnter");
		// The fourth entry is refused with this message.
		Assert.Equal("입장 횟수를 모두 사용하셨습니다.", Answer("ButtonActionOk"));
		Tap("BossPanel(Clone)", "ButtonActionGetEnter");
		// Buying an entry with no gems leaves the panel open.
		Assert.True(Active("BossPanel(Clone)"));
		Assert.Empty(Engine.Errors);

		Give("CurrentGem", "5");
		// 5 gems buy an entry, and the boss counter stays at Count_3.
		Tap("BossPanel(Clone)", "ButtonActionGetEnter");
		Assert.Equal(0, Count("CurrentGem"));
		Assert.Equal("Count_3", Pref("BattleBossCount"));
		Assert.NotNull(GameObject.Find("BattleGameController"));
	}

	[Fact]
	public void FastModeCostsFiveGemsALevelAndShowsItsTime() {
		EnterMain();
		Give("CurrentGem", "49");
		Tap("MainGameController", "ButtonActionShowShop");
		Tap("mCashPopupController", "TabActionType_4");
		Assert.Equal("(0" + Text(31) + ")", Label(Grow + "/mFastTimeLabel"));
		Tap(Grow, "ButtonActionListener", "RESULT=ActiveFast");
		// Each level costs 5 gems times the current level: 5, then 10, so 49 - 15 = 34 at level 3.
		Assert.Equal("5", Label("mCashStorePopup/mPriceLabel"));
		Tap("mCashStorePopup", "ButtonActionAccept");
		Tap(Grow, "ButtonActionListener", "RESULT=ActiveFast");
		Tap("mCashStorePopup", "ButtonActionAccept");
		Assert.Equal("3", Pref("ActiveFastSkillLevel"));
		Assert.Equal(34, Count("CurrentGem"));
		Assert.Equal("15", Label(Grow + "/mFastPriceLabel"));
		// The next level costs 15, leaving 19. A fourth level would cost 20, so it is refused with
		// Text(28) and the gems stay 19.
		Assert.Equal("(1" + Text(30) + ")", Label(Grow + "/mFastTimeLabel"));
		Tap(Grow, "ButtonActionListener", "RESULT=ActiveFast");
		Tap("mCashStorePopup", "ButtonActionAccept");
		Tap(Grow, "ButtonActionListener", "RESULT=ActiveFast");
		Assert.Equal(Text(28), Answer("ButtonActionNo"));
		Assert.Equal("(1" + Text(30) + "30" + Text(31) + ")", Label(Grow + "/mFastTimeLabel"));
		Assert.Equal(19, Count("CurrentGem"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFullInventoryStopsSummonsAndBattles() {
		EnterMain();
		Give("CurrentGem", "100");
		// The new save's weapon is copied 49 times to hold 50 weapons.
		Dictionary<string, string> lance = Item("Weapon", 0);
		for (int i = 0; i < 49; i++) {
			csGameInfoController.GetInstance().AddItemInfo("Weapon", new Dictionary<string, string>(lance), true);
		}
		Tap("MainGameController", "ButtonActionShowShop");
		Tap("mCashPopupController", "TabActionType_3");
		Tap(Etc, "ButtonActionListener", "RESULT=WeaponSummon");
		// A weapon summon is refused with Text(0), but a helm summon still opens its popup.
		Assert.Equal(Text(0), Answer("ButtonActionOk"));
		Tap(Etc, "ButtonActionListener", "RESULT=HelmSummon");
		Assert.True(Active("mCashStorePopup/mCashSummonPopup"));
		Tap("mCashStorePopup", "SummonButtonActionClose");
		Tap("MainGameController", "ButtonActionPotal");
		Tap("PotalPanel(Clone)", "ButtonActionBattle");
		// The portal battle is refused with Text(16). Nothing is added and no gems are spent.
		Assert.Equal(Text(16), Answer("ButtonActionOk"));
		Assert.Equal(50, Items("Weapon"));
		Assert.Equal(100, Count("CurrentGem"));
		Assert.Empty(Engine.Errors);
	}

	// The first battle with its tutorial (the portal, the cover's and panels' animation events, the
	// tutorial's pause and exit), its clear screen and level-up effects, back to the main scene.
	void FirstBattle() {
		Launch();
		Engine.Run(1f);
		Tap("Intro", "ButtonActionStart");
		Engine.Run(1f);
		Tap("MainGameController", "ButtonActionPotal");
		Tap("PotalPanel(Clone)", "ButtonActionBattle");
		Engine.Run(0.5f);
		// Each animation event is sent by tap, and Until waits for the state the tutorial reaches
		// next.
		Tap("BattleGameController/mBlackCoverUnderUI", "EanbleAnimationDone");
		Tap("BattleGameController/mBlackCoverUnderUI", "DisableAnimationDone");
		Until(() => Active("BattleGameController/mBattlaStartPanel"));
		Tap("BattleGameController/mBattlaStartPanel", "AnimationEventType");
		Until(() => Pref("TutorialState") == "Y");
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		Until(() => Pref("TutorialState") == "YY");
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		// The Escape key, then the exit button, ends the battle during the tutorial.
		Program.Command("key Escape");
		Tap("BattleGameController", "ButtonActionExit");
		Until(() => Active("BattleGameController/mClearPanel"));
		Tap("BattleGameController/mClearPanel", "AnimationEventType");
		Engine.Run(1f);
		// One level-up effect is dismissed per pass until none remains active.
		while (Active("LevelUpEffect_Base(Clone)")) {
			Tap("LevelUpEffect_Base(Clone)", "AnimationEventType");
			Engine.Run(1f);
		}
		// Waits up to 20 s for the main scene; errors raised on the way are cleared.
		Until(() => Active("MainGameController"), 20f);
		Engine.Errors.Clear();
	}

	[Fact]
	public void TheLevelUpPopupLeadsTheTutorialThroughTheScreensToItsEnd() {
		FirstBattle();
		// The main scene returns at the tutorial step that shows the level-up popup, from Lv.1 to
		// Lv.2.
		Assert.Equal("ShowLevelUpEnd", Pref("TutorialState"));
		Assert.True(Active("MainGameController/mMagicBoxButton"));
		Assert.Equal("Lv.1", Label("mLevelUpPopup/mAgoLevel"));
		Assert.Equal("Lv.2", Label("mLevelUpPopup/mCurrentLevel"));
		Tap("mLevelUpPopup", "ButtonActionAccept");
		Assert.Equal("ShowMagicBox", Pref("TutorialState"));
		Assert.Equal(LO.String("Tutorial_8")["Value_us"], Label("TutorialMessagePanel(Clone)/mMessageLabel"));
		Tap("MainGameController", "ButtonActionMagicBox");
		Tap("MagicBoxPopupPanel(Clone)", "ButtonActionUseGem");
		Assert.Equal("ShowMagicBoxEnd", Pref("TutorialState"));
		Tap("MagicBoxPopupPanel(Clone)", "ButtonActionAccept");
		// The box gives 1 to 3 upgrade stones; the tutorial's horse step takes 1.
		csCashItemInfoManager.GetInstance().SubItemCount("PetItemCount", (Count("PetItemCount") - 1).ToString());
		Tap("MainGameController", "ButtonActionHeroHouse");
		Assert.Equal("ShowHeroHouse", Pref("TutorialState"));
		Tap("HeroHousePopup(Clone)", "TabActionType_4");
		// Each tutorial state is set by the tap just before its check.
		Assert.Equal("OepnTapHorse", Pref("TutorialState"));
		Tap("HorseButton(Clone)", "ButtonAction");
		Tap("mUpgradePopup", "ButtonActionLevelUp");
		Assert.Equal("OepnTapHorseEnd", Pref("TutorialState"));
		Tap("mUpgradePopup", "ButtonActionCancel");
		Tap("MainGameController", "ButtonActionSkill");
		Assert.Equal("ShowSkill", Pref("TutorialState"));
		Tap("SkillPanel(Clone)", "ButtonAction_1");
		Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		Tap("SkillPanel(Clone)", "Listener", "UpEnd");
		Assert.Equal("ShowSkillEnd", Pref("TutorialState"));
		Tap("SkillPanel(Clone)", "ButtonActionClose");
		Tap("MainGameController", "ButtonActionShowShop");
		Assert.Equal("ShowShopSummon", Pref("TutorialState"));
		Tap(Etc, "ButtonActionListener", "RESULT=ArmorSummon");
		Assert.Equal("UseArmorSummon", Pref("TutorialState"));
		Tap("mCashStorePopup", "ButtonActionAccept");
		Assert.Equal("BuyArmorSummon", Pref("TutorialState"));
		Tap("mItemSummonPopup", "Listener", "ShowEffectEnd");
		Tap("mItemSummonPopup", "ButtonActionAccept");
		Assert.Equal("CloseShop", Pref("TutorialState"));
		Tap("mCashPopupController", "ButtonActionClose");
		Assert.Equal("Success", Pref("TutorialState"));

		// Level 10 on reload starts the blacksmith part of the tutorial.
		csPlayerInfoManager.GetInstance().SetHeroInfo("Level", "10");
		Engine.LoadScene("SceneMain");
		Engine.Run(1f);
		Assert.Equal("BlackSmithEvent_1", Pref("TutorialState"));
		Tap("MainGameController", "ButtonActionMagicBox");
		Tap("MagicBoxPopupPanel(Clone)", "ButtonActionUseGem");
		Assert.Equal("BlackSmithGetItem", Pref("TutorialState"));
		// This box draw gives the stone MagicStone_4_C.
		Assert.Equal("MagicStone_4_C", Item("Sub", 0)["Key"]);
		Tap("MagicBoxPopupPanel(Clone)", "ButtonActionAccept");
		Assert.Equal("BlackSmithGetItemEnd", Pref("TutorialState"));
		// A battle first: the main screen comes back at this step with no message panel.
		Engine.LoadScene("SceneMain");
		Engine.Run(1f);
		Tap("MainGameController", "ButtonActionBlackSmith");
		Assert.Equal("AllTutorialSuccess", Pref("TutorialState"));
		Assert.Equal("Y", Pref("BlackSmithEvent"));
		Assert.Equal(LO.String("Tutorial_18")["Value_us"], Label("TutorialMessagePanel(Clone)/mMessageLabel"));

		// With the tutorial done the back key closes the open panel, then offers the exit.
		Program.Command("key Escape");
		Assert.False(Active("BlacksmithPanel(Clone)"));
		Program.Command("key Escape");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);

		// The next launch of the finished save keeps it and enters SceneMain with its items.
		Launch();
		Engine.Run(1f);
		Assert.Equal("AllTutorialSuccess", Pref("TutorialState"));
		Assert.Equal("MagicStone_4_C", Item("Sub", 0)["Key"]);
		Tap("Intro", "ButtonActionStart");
		Assert.True(Active("MainGameController"));
	}
}
