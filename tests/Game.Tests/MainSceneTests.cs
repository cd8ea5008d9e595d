/*
 * Exercises the main scene's features by entering it through the test host and tapping buttons by
 * object path, then checking saved preferences, manager singletons and popup labels after each
 * step. Currency and items come through the game's own calls: Buy marks a product paid and runs
 * the purchase path, and LevelUpTo writes the hero level and reloads the main scene so the screen
 * rebuilds from it. Many taps open a popup and the next tap acts on it, so the order of taps
 * within a test matters. Random outcomes are pinned by seeding Unity's generator just before the
 * roll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The main scene's jobs 1-7, tapped through the host as a player taps them: first on a new save (at
// the tutorial's first step), then on a save given items and currency through the game's own calls.
public class MainSceneTests : GameTest {

	/// <summary>
	/// Looks the controller up again each time; after LevelUpTo reloads the scene, a reference
	/// taken earlier belongs to the unloaded scene, which is why tests call this after a reload.
	/// </summary>
	static csMainGameController MainController() {
		return GameObject.Find("MainGameController").GetComponent<csMainGameController>();
	}

	// A product paid through the billing stand-in, then granted by the game's own purchase path.
	static void Buy(string sku) {
		// The SKU is marked paid before the game is asked to purchase it, and one second of engine
		// time lets the grant finish before the caller reads balances.
		GoogleIAB.TestMarkPaid(sku);
		csSolrofenInAppManager.GetInstance().PurchaseItem(sku);
		Engine.Run(1f);
	}

	// The level a stage clear writes, then the way back to the main scene.
	static void LevelUpTo(int level) {
		// Only the level is written here; reloading SceneMain makes the main screen redraw from it
		// instead of keeping what it drew on entry.
		csPlayerInfoManager.GetInstance().SetHeroInfo("Level", level.ToString());
		Engine.LoadScene("SceneMain");
		Engine.Run(1f);
	}

	static string Hero(string key) {
		return csPlayerInfoManager.GetInstance().GetHeroInfo(key);
	}

	/// <summary>
	/// If no object has that name GameObject.Find returns null and the component lookup throws, so
	/// a missing popup fails the test at once.
	/// </summary>
	static T Find<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Expects the hero house to be closed beforehand, since a further tap on the same main button
	/// closes it again.
	/// </summary>
	void HeroHouseTab(string tab) {
		Tap("MainGameController", "ButtonActionHeroHouse");
		Tap("HeroHousePopup(Clone)", tab);
	}

	// --- the jobs ---

	[Fact]
	public void MainScreenShowsTheSaveLevelBuffsAndUnlocks() {
		csMainGameController main = EnterMain();
		// A new save shows level 1, no gold, an empty exp bar, the first buff slot hidden, the
		// blacksmith locked and no new-markers.
		Assert.Equal("Lv.1", main.mLevelLabel.text);
		Assert.Equal("0", main.mGoldLabel.text);
		Assert.Equal(0f, main.mExpProgress.value);
		Assert.False(main.mBuffList[0].gameObject.activeSelf);
		Assert.True(main.mBlackSmithLockObj.activeSelf);
		Assert.False(main.mMagicBoxButton.activeSelf || main.mHouseNewObj.activeSelf || main.mBlacksmithNewObj.activeSelf || main.mAvatarNewObj.activeSelf);
		Assert.Equal(LO.String("TutorialStart")["Value_us"], main.mTutorialListener.mMessageLabel.text);

		Buy("package_1");
		Buy("package_2");
		// Half the level-9 level-up points are written as exp before moving to level 10; precision
		// 2 covers integer halving, e.g. 1001 points gives 500 exp, 0.4995, which rounds to 0.50.
		string max = csPlayerInfoManager.GetInstance().GetLevelUpPoint(9).ToString();
		csPlayerInfoManager.GetInstance().SetHeroInfo("Exp", (int.Parse(max) / 2).ToString());
		LevelUpTo(10);
		main = MainController();
		Assert.Equal("Lv.10", main.mLevelLabel.text);
		Assert.Equal(0.5f, main.mExpProgress.value, 2);
		// At level 10 after the two purchases: 100 gems and pet items, the fourth buff slot
		// active, skill 2 opened at Lv.1 but not skill 3, blacksmith unlocked, arbeit still
		// disabled.
		Assert.Equal("100", main.mGemLabel.text);
		Assert.Equal("100", main.mPetItemLabel.text);
		Assert.Equal("buff_atk", main.mBuffList[3].spriteName);
		Assert.True(main.mBuffList[3].gameObject.activeSelf);
		Assert.Equal("Y", Pref("SkillOpen_2"));
		Assert.Equal("Lv.1", Pref("SkillLv_2"));
		Assert.Equal("", Pref("SkillOpen_3"));
		Assert.True(main.mSkillNewObj.activeSelf);
		Assert.True(main.mHouseNewObj.activeSelf);
		Assert.False(main.mBlackSmithLockObj.activeSelf);
		Assert.False(main.mArbeitButton.enabled);

		// A pause followed by a resume must leave no engine errors.
		Engine.ApplicationMessage("OnApplicationPause", true);
		Engine.ApplicationMessage("OnApplicationPause", false);
		Engine.Run(0.5f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HeroInfoShowsTheHeroStatsAndClosesByItsAnimation() {
		csMainGameController main = EnterMain();
		// The first tap opens the stats popup and switches the button sprite on; the second
		// switches it off but leaves the popup active until the close animation's InfoCloseEnd
		// event reaches the listener.
		Tap("MainGameController", "ButtonActionShowInfo");
		Assert.True(main.mHeroInfoPopupObj.activeSelf);
		Assert.Equal(new[] { "1", "0", "0", "100", "35" }, main.mHeroInfoLabel.ConvertAll(l => l.text).ToArray());
		Assert.Equal("Ui_Button_HeroInfo_on", main.mHeroInfoButton.normalSprite);

		Tap("MainGameController", "ButtonActionShowInfo");
		Assert.Equal("Ui_Button_HeroInfo_off", main.mHeroInfoButton.normalSprite);
		Tap("MainGameController", "Listener", "InfoCloseEnd");
		Assert.False(main.mHeroInfoPopupObj.activeSelf);
		Assert.False(main.mHeroInfoLabel[0].gameObject.activeInHierarchy);
	}

	[Fact]
	public void HeroHouseListsGearAndStrengthensEquipsAndSells() {
		EnterMain();
		// Tab 1 shows weapons, so the armor list stays inactive; the six status labels start at
		// the starter hero's values.
		HeroHouseTab("TabActionType_1");
		csHeroHousePopupController house = Find<csHeroHousePopupController>("HeroHousePopup(Clone)");
		Assert.False(Active("mArmorController"));
		Assert.Equal(new[] { "11", "4", "150", "0", "35", "2.5" }, house.mStatusLabel.ConvertAll(l => l.text).ToArray());
		Assert.Equal("weapon_1", house.mItemSpriteList[0].spriteName);
		Tap("ItemButton(Clone)", "ButtonAction");
		csWeaponPopupController popup = Find<csWeaponPopupController>("mItemPopupController");
		Assert.Equal("Wood lance", popup.mNameLabel.text);
		// With no stones yet the strengthen is refused with a message answered No, and
		// StrengthenCount stays 0.
		Tap("mItemPopupController", "ButtonActionStrong");
		Assert.Equal(Text(22), Answer("ButtonActionNo"));
		Assert.Equal("0", Item("Weapon", 0)["StrengthenCount"]);
		// A tap on the main hero house button first closes the open item popup, and a second tap
		// closes the house itself.
		Tap("MainGameController", "ButtonActionHeroHouse");
		Assert.False(Active("mItemPopupController"));
		Tap("MainGameController", "ButtonActionHeroHouse");
		Assert.False(Active("HeroHousePopup(Clone)"));

		Buy("package_1");
		Give("CurrentGold", "1000");
		HeroHouseTab("TabActionType_1");
		house = Find<csHeroHousePopupController>("HeroHousePopup(Clone)");
		Tap("ItemButton(Clone)", "ButtonAction");
		Tap("mItemPopupController", "ButtonActionStrong");
		// One strengthen here costs 80 gold and one stone (1000 → 920, 99 left); the weapon's own
		// Att stays 11 while the hero's AllAtt and the first status label go from 11 to 12.
		Assert.Equal(920, Count("CurrentGold"));
		Assert.Equal(99, Count("PetItemCount"));
		Assert.Equal("1", Item("Weapon", 0)["StrengthenCount"]);
		Assert.Equal("11", Item("Weapon", 0)["Att"]);
		Assert.Equal("12", Hero("AllAtt"));
		Assert.Equal("12", house.mStatusLabel[0].text);
		Tap("mItemPopupController", "ButtonActionClose");

		string lance = Item("Weapon", 1)["Att"];
		Tap("ItemButton(Clone)#2", "ButtonAction");
		Tap("mItemPopupController", "ButtonActionEquip");
		Assert.Equal("Lance 18", Item("Weapon", 0)["Name"]);
		// The expected AllAtt keeps the 12 - 11 = 1 difference and adds the new weapon's Att, e.g.
		// an Att of 20 gives 21.
		Assert.Equal((12 - 11 + int.Parse(lance)).ToString(), Hero("AllAtt"));
		Assert.Equal("weapon_18", house.mItemSpriteList[0].spriteName);

		// The sell button toggles a selection mode: the first tap enters it, an item tap ticks
		// that item, the second tap sells what is ticked.
		Tap("mWeaponController", "ButtonActionSell");
		Tap("ItemButton(Clone)#2", "ButtonAction");
		Tap("mWeaponController", "ButtonActionSell");
		Assert.Equal(1, Items("Weapon"));
		// Selling the second weapon adds 60 gold (920 → 980) and one or two stones, and the sell
		// popup shows the same stone count.
		Assert.Equal(980, Count("CurrentGold"));
		int stones = Count("PetItemCount") - 99;
		Assert.InRange(stones, 1, 2);
		Assert.Equal(stones.ToString(), Find<csSellPopup>("mSellPopupController").mItemCountLabel.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HorsesListLevelUpEquipAndSell() {
		EnterMain();
		Buy("package_1");
		Give("CurrentGold", "5000");
		HeroHouseTab("TabActionType_4");
		csHorseBaseController horses = Find<csHorseBaseController>("mHorseController");
		// The label counts owned horses against the cap of 50.
		Assert.Equal("(2/50)", horses.mCountLabel.text);
		Dictionary<string, string> mount = Item("Horse", 1);
		// The expected costs are read before the level-up: stones from GetHorseLevelUpCount, gold
		// as StrengthenPrice times 1.2 truncated to int, e.g. 100 gives 120.
		int stones = int.Parse(csPlayerInfoManager.GetInstance().GetHorseLevelUpCount(mount["Key"], "B", "2"));
		int price = (int)(int.Parse(mount["StrengthenPrice"]) * 1.2f);
		Tap("HorseButton(Clone)#2", "ButtonAction");
		Tap("mUpgradePopup", "ButtonActionLevelUp");
		Assert.Equal("2", Item("Horse", 1)["Level"]);
		Assert.Equal(5000 - price, Count("CurrentGold"));
		Assert.Equal(100 - stones, Count("PetItemCount"));

		Tap("mUpgradePopup", "ButtonActionEquip");
		Assert.Equal(mount["Key"], Item("Horse", 0)["Key"]);
		// Equipping the horse adds its Mp to the 35 the test expects as base, and the hero's
		// GoldPocket takes the horse's value.
		Assert.Equal((35 + int.Parse(Item("Horse", 0)["Mp"])).ToString(), Hero("AllMp"));
		Assert.Equal(Item("Horse", 0)["GoldPocket"], Hero("GoldPocket"));

		Tap("mHorseController", "ButtonActionSell");
		Tap("HorseButton(Clone)#2", "ButtonAction");
		Tap("mHorseController", "ButtonActionSell");
		Assert.Equal(1, Items("Horse"));
		// Selling the other horse returns 110 gold plus one or two stones on top of what the
		// level-up left.
		Assert.Equal(5000 - price + 110, Count("CurrentGold"));
		Assert.InRange(Count("PetItemCount") - (100 - stones), 1, 2);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PetsListLevelUpEquipPromoteAndSell() {
		EnterMain();
		for (int i = 0; i < 7; i++) {
			Buy("package_3");
		}
		Give("CurrentGold", "100000");
		Give("PetItemCount", "200");
		HeroHouseTab("TabActionType_3");
		csHeroHousePopupController house = Find<csHeroHousePopupController>("HeroHousePopup(Clone)");
		// Seven package_3 purchases give seven pets, and the list's scroll view is enabled at that
		// count.
		Assert.Equal("(7/50)", Find<csPetBaseController>("mPetController").mCountLabel.text);
		Assert.True(Find<csPetBaseController>("mPetController").mScroolView.enabled);
		Tap("PetButton(Clone)", "ButtonAction");
		// Four level-ups take the first pet from 1 to 5, with half a second after each tap; at
		// level 5 the upgrade popup is gone and quest counter 12 reads four.
		for (int level = 2; level <= 5; level++) {
			Tap("mUpgradePopup", "ButtonActionLevelUp");
			Engine.Run(0.5f);
			Assert.Equal(level.ToString(), Item("Pet", 0)["Level"]);
		}
		Assert.Null(GameObject.Find("mUpgradePopup"));
		Assert.Equal("Count_4", Pref("Quest_Count_12"));

		Tap("PetButton(Clone)", "ButtonAction");
		Tap("mUpgradePopup", "ButtonActionEquip");
		Assert.Equal("Current_0", Pref("CurrentPet"));
		Assert.Equal(Item("Pet", 0)["ImageName"], house.mItemSpriteList[3].spriteName);

		// At level 5 the level-up button opens the promotion popup instead; ticking the second pet
		// as material shows a 20% chance.
		Tap("PetButton(Clone)", "ButtonAction");
		Engine.Run(0.5f);
		Tap("mUpgradePopup", "ButtonActionLevelUp");
		csPetClassPopupController promote = Find<csPetClassPopupController>("mPetClassUpPopup");
		Tap("PetButton(Clone)#2", "ButtonAction");
		Assert.Equal("20%", promote.mProbabillityLabel.text);
		// The material is consumed whatever the roll (7 → 6 pets), so with an unseeded roll the
		// test accepts either outcome: class S at level 1 under one title, or level 5 kept under
		// the other.
		Tap("mPetClassUpPopup", "ButtonActionClassUp");
		Assert.Equal(6, Items("Pet"));
		csPetClassUpPopup result = Find<csPetClassUpPopup>("mClassUpPopup");
		bool promoted = Item("Pet", 0)["Class"] == "S";
		Assert.Equal(promoted ? Text(25) : Text(26), result.mTitleLabel.text);
		Assert.Equal(promoted ? "1" : "5", Item("Pet", 0)["Level"]);
		Tap("MainGameController", "ButtonActionHeroHouse");

		// One more purchase makes 7 pets; of the two tapped in sell mode only one is sold, back to
		// 6, and gold rises by the Price_A of the pet read at index 1 before the sale.
		Buy("package_3");
		int gold = Count("CurrentGold");
		Dictionary<string, string> pet = Item("Pet", 1);
		HeroHouseTab("TabActionType_3");
		Tap("mPetController", "ButtonActionSell");
		Tap("PetButton(Clone)", "ButtonAction");
		Tap("PetButton(Clone)#2", "ButtonAction");
		Tap("mPetController", "ButtonActionSell");
		Assert.Equal(6, Items("Pet"));
		Assert.Equal(gold + int.Parse(csPlayerInfoManager.GetInstance().GetPetInfo(pet["Key"], "Price_A")), Count("CurrentGold"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FromNineItemsTheListsFillTheirWrapRowsWhereItemsStrengthenAndSell() {
		EnterMain();
		Buy("package_1");
		Buy("package_3");
		Give("CurrentGold", "10000");
		// Ten weapons need a third row of four, so Row_2 slot 1 holds weapon 9 (2 × 4 + 1), the
		// item strengthened and sold below.
		FillTo("Weapon", 10);
		FillTo("Armor", 9);
		FillTo("Horse", 9);
		FillTo("Pet", 9);
		HeroHouseTab("TabActionType_1");
		string slot = "mWeaponController/mScroolView/mWrapContent/Row_2/mItemInfoList_1";
		Tap(slot, "ButtonAction");
		Tap("mItemPopupController", "ButtonActionStrong");
		Assert.Equal("1", Item("Weapon", 9)["StrengthenCount"]);
		Assert.Equal("+1", Label(slot + "/mStrongCount"));
		Tap("mItemPopupController", "ButtonActionClose");
		Tap("mWeaponController", "ButtonActionSell");
		Tap(slot, "ButtonAction");
		Tap("mWeaponController", "ButtonActionSell");
		Assert.Equal(9, Items("Weapon"));
		// Once weapon 9 of ten is sold nothing remains for that slot, so it is hidden.
		Assert.False(Active(slot));

		// A sale that brings a plain item into a slot that showed "+1" clears the badge.
		Tap("MainGameController", "ButtonActionHeroHouse");
		FillTo("Weapon", 11);
		HeroHouseTab("TabActionType_1");
		Tap(slot, "ButtonAction");
		Tap("mItemPopupController", "ButtonActionStrong");
		Tap("mItemPopupController", "ButtonActionClose");
		Tap("mWeaponController", "ButtonActionSell");
		// Selling weapon 1 from Row_0 shifts each later weapon down one, so index 9 and the slot
		// now hold the former weapon 10, which was never strengthened.
		Tap("mWeaponController/mScroolView/mWrapContent/Row_0/mItemInfoList_1", "ButtonAction");
		Tap("mWeaponController", "ButtonActionSell");
		Assert.Equal("0", Item("Weapon", 9)["StrengthenCount"]);
		Assert.False(Active(slot + "/mStrongCount"));

		Tap("HeroHousePopup(Clone)", "TabActionType_2");
		// Armor 8 sits in the first slot of the third row (2 × 4 + 0); the horse and pet sales
		// below use the same slot, each going from 9 to 8.
		Assert.Equal(Item("Armor", 8)["Name"], Label("mArmorController/mScroolView/mWrapContent/Row_2/mItemInfoList_0/mNameLabel"));
		Tap("HeroHousePopup(Clone)", "TabActionType_4");
		Tap("mHorseController", "ButtonActionSell");
		Tap("mHorseController/mScroolView/mWrapContent/Row_2/mHorseItemListInfo_0", "ButtonAction");
		Tap("mHorseController", "ButtonActionSell");
		Assert.Equal(8, Items("Horse"));
		Tap("HeroHousePopup(Clone)", "TabActionType_3");
		Tap("mPetController", "ButtonActionSell");
		Tap("mPetController/mScroolView/mWrapContent/Row_2/mPetItemListInfo_0", "ButtonAction");
		Tap("mPetController", "ButtonActionSell");
		Assert.Equal(8, Items("Pet"));
		Assert.Empty(Engine.Errors);
	}

	// The item indices a wrap row's four buttons show.
	static string[] RowItems(string row) {
		return Find<csWeaponItemListInfo>(row).mItemInfoList.ConvertAll(b => b.mIndex).ToArray();
	}

	[Fact]
	public void ADragScrollsTheWeaponRowsToTheLastItemsAndStopsThere() {
		EnterMain();
		// 24 weapons fill six rows of four.
		FillTo("Weapon", 24);
		HeroHouseTab("TabActionType_1");
		string row = "mWeaponController/mScroolView/mWrapContent/Row_0";
		Assert.Equal(new[] { "0", "1", "2", "3" }, RowItems(row));
		// The wrap content reuses its row objects, so after the drag the object named Row_0 shows
		// the last items, 20 to 23.
		Program.Command("drag mWeaponController 0 472");
		Assert.Equal(new[] { "20", "21", "22", "23" }, RowItems(row));
		// Selling weapon 23 from that reused row leaves 23 and returns the list to its start, so
		// Row_0 shows 0 to 3 again.
		Program.Command("mWeaponController ButtonActionSell");
		Program.Command(row + "/mItemInfoList_3 ButtonAction");
		Program.Command("mWeaponController ButtonActionSell");
		Assert.Equal(23, Items("Weapon"));
		Assert.Equal(new[] { "0", "1", "2", "3" }, RowItems(row));

		// Dragged past the end, the list stays at its last row: three rows back show the first.
		Program.Command("drag mWeaponController 0 5000");
		Assert.Equal("20", RowItems(row)[0]);
		Program.Command("drag mWeaponController 0 -354");
		Assert.Equal(new[] { "0", "1", "2", "3" }, RowItems(row));
	}

	[Fact]
	public void ADragBringsTheAvatarsPastTheTenthWhichAreBoughtAndWorn() {
		EnterMain();
		// Level 25 and 150000 gold let the eleventh avatar be bought with gold.
		csPlayerInfoManager.GetInstance().SetHeroInfo("Level", "25");
		Give("CurrentGold", "150000");
		int gold = Count("CurrentGold");
		Tap("MainGameController", "ButtonActionAvatar");
		csAvatarPopupController avatars = Find<csAvatarPopupController>("AvatarPopupPanel(Clone)");
		Program.Command("drag AvatarPopupPanel(Clone) 3000 0");
		// After the drag the ten slots show avatars 11 to 20, so slot 0 is avatar 11.
		Assert.Equal(new[] { "11", "12", "13", "14", "15", "16", "17", "18", "19", "20" }, avatars.mAvatarInfoList.ConvertAll(a => a.mIndex).ToArray());
		Program.Command("mAvatarInfoList_0 ButtonActionEquip");
		// The purchase goes through the cash store popup's accept: the price is taken once,
		// Avatar_11 is flagged owned and becomes the worn avatar.
		Program.Command("MainGameController/mCashStorePopup ButtonActionAccept");
		Assert.Equal(gold - 150000, Count("CurrentGold"));
		Assert.Equal("Y", Pref("Avatar_11"));
		Assert.Equal("Current_11", Pref("CurrentAvatar"));
		Assert.Equal("Equip", avatars.mAvatarInfoList[0].mState);
	}

	[Fact]
	public void TheMainScreenCharacterWalksBothWaysWithinItsRangeAndPauses() {
		EnterMain();
		csMainCharacterMoveController walker = Find<csMainCharacterMoveController>("MainCharacter");
		HashSet<float> xs = new HashSet<float>();
		bool left = false, stopped = false;
		// Over 900 frames the walker's x must stay within its min and max; collecting the x values
		// shows it moved rather than standing still, and it must face left and stop at least once.
		for (int i = 0; i < 900; i++) {
			Engine.Frame();
			Assert.InRange(walker.transform.localPosition.x, walker.mMinPosx, walker.mMaxPosx);
			xs.Add(walker.transform.localPosition.x);
			// Faces left (180 about y) or right (no turn), never an invalid zero rotation.
			Assert.True(walker.transform.localRotation.y == 180 || walker.transform.localRotation.w == 1);
			left |= walker.transform.localRotation.y == 180;
			stopped |= walker.mChildCom.mIsStop;
		}
		Assert.True(xs.Count > 100);
		Assert.True(left && stopped);
	}

	[Fact]
	public void TheTalkBubbleSaysATalkLineInThePlayersLanguageSizedToItAndHides() {
		// A Korean device language is stored before entry, so the bubble's text is matched against
		// the Value_kr strings.
		Program.DeviceLanguage = "ko";
		try {
			EnterMain();
		} finally {
			Program.DeviceLanguage = "en";
		}
		csTalkBoxController talk = Find<csTalkBoxController>("TalkBox");
		// The first wait expects the bubble to hide within 3 seconds, the second a new one to
		// appear within 5.
		Until(() => !Active("TalkBox/mTalkBoxObj"), 3);
		Until(() => Active("TalkBox/mTalkBoxObj"), 5);
		Dictionary<string, string> line = null;
		// Scans Talk_1 to Talk_9 for the line whose Korean text is shown; a later match replaces
		// an earlier one, and no match leaves it null.
		for (int n = 1; n <= 9; n++) {
			line = LO.String("Talk_" + n)["Value_kr"] == talk.mTalkLabel.text ? LO.String("Talk_" + n) : line;
		}
		Assert.NotNull(line);
		// The bubble sprite's width is the line's Width_kr times 35, e.g. a Width_kr of 6 gives
		// 210.
		Assert.Equal(int.Parse(line["Width_kr"]) * 35, talk.mTalkSprite.width);
		Until(() => !Active("TalkBox/mTalkBoxObj"), 3);
		// Off and on again: a bubble at once, then none until 5 seconds on.
		talk.gameObject.SetActive(false);
		talk.gameObject.SetActive(true);
		Until(() => Active("TalkBox/mTalkBoxObj"), 0.1f);
		// Four seconds after the bubble shown on re-enabling, no bubble is showing.
		Engine.Run(4f);
		Assert.False(Active("TalkBox/mTalkBoxObj"));
	}

	[Fact]
	public void ASwipeOnTheTownPansBothLayersTheFarOneMoreSlowlyAndElsewhereNothing() {
		EnterMain();
		csMainCameraScrolling pan = Find<csMainCameraScrolling>("Main Camera");
		// A swipe along y = 700 pans nothing: both layers stay at the origin after a second.
		Program.Command("swipe 640 700 -300 0");
		Engine.Run(1f);
		Assert.Equal(Vector3.zero, pan.mTarget.transform.position);
		Assert.Equal(Vector3.zero, pan.mTarget_1.transform.position);

		Program.Command("swipe 640 360 -300 0");
		Program.Command("wait 0.2");
		// Along y = 360 the same swipe pans both layers left; 0.2 s in, mTarget_1 has moved less
		// than mTarget, and 3 s later they meet past -1.5.
		Assert.True(pan.mTarget.transform.position.x < pan.mTarget_1.transform.position.x && pan.mTarget_1.transform.position.x < 0);
		Program.Command("wait 3");
		Assert.Equal(pan.mTarget.transform.position, pan.mTarget_1.transform.position);
		Assert.True(pan.mTarget.transform.position.x < -1.5f);
	}

	[Fact]
	public void AvatarsAreBoughtWithGemsOrGoldWornAndRemoved() {
		EnterMain();
		Tap("MainGameController", "ButtonActionAvatar");
		csAvatarPopupController avatars = Find<csAvatarPopupController>("AvatarPopupPanel(Clone)");
		// Slot 2 costs 500 gems (the dia icon); without funds buying it asks with a No answer,
		// while slot 3 only shows a message answered OK.
		csAvatarInfo merchant = avatars.mAvatarInfoList[2];
		Assert.Equal("500", merchant.mPriceLabel.text);
		Assert.Equal("icon_dia", merchant.mPriceSprite.spriteName);
		Tap("mAvatarInfoList_2", "ButtonActionEquip");
		Assert.Equal(Text(28), Answer("ButtonActionNo"));
		Tap("mAvatarInfoList_3", "ButtonActionEquip");
		Assert.Equal(Text(50), Answer("ButtonActionOk"));

		Give("CurrentGem", "600");
		Give("CurrentGold", "5000");
		// Slot numbers map to avatar numbers one higher: slot 2 costs 500 of the 600 gems and
		// becomes Current_3, then slot 1 spends all 5000 gold, becomes Current_2 and unequips the
		// merchant.
		Tap("mAvatarInfoList_2", "ButtonActionEquip");
		Tap("MainGameController/mCashStorePopup", "ButtonActionAccept");
		Assert.Equal(100, Count("CurrentGem"));
		Assert.Equal("Y", Pref("Avatar_3"));
		Assert.Equal("Current_3", Pref("CurrentAvatar"));
		Assert.Equal("Equip", merchant.mState);
		Tap("mAvatarInfoList_1", "ButtonActionEquip");
		Tap("MainGameController/mCashStorePopup", "ButtonActionAccept");
		Assert.Equal(0, Count("CurrentGold"));
		Assert.Equal("Current_2", Pref("CurrentAvatar"));
		Assert.Equal("UnEquip", merchant.mState);

		// An owned avatar's button toggles: the first tap wears avatar 3 again and unequips slot
		// 1, the second removes it, leaving "Current_" with no number.
		Tap("mAvatarInfoList_2", "ButtonActionEquip");
		Assert.Equal("Current_3", Pref("CurrentAvatar"));
		Assert.Equal("UnEquip", avatars.mAvatarInfoList[1].mState);
		Tap("mAvatarInfoList_2", "ButtonActionEquip");
		Assert.Equal("Current_", Pref("CurrentAvatar"));
		Assert.Equal("UnEquip", merchant.mState);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkillShopUpgradesWithAPointUpToTheHeroLevel() {
		EnterMain();
		Tap("MainGameController", "ButtonActionSkill");
		// Without skill points the upgrade asks with a No answer; after package_1 one upgrade
		// brings skill 0 to Lv.1.
		Tap("SkillPanel(Clone)", "ButtonAction_1");
		Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		Assert.Equal(Text(13), Answer("ButtonActionNo"));

		Buy("package_1");
		Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		Assert.Equal(Text(11), Answer("ButtonActionOk"));
		Assert.Equal("Lv.1", Pref("SkillLv_0"));

		LevelUpTo(3);
		Tap("MainGameController", "ButtonActionSkill");
		csSkillShopController shop = Find<csSkillShopController>("SkillPanel(Clone)");
		// At hero level 3 two more upgrades reach Lv.3; the next is held at the hero level and
		// leaves the three points untouched.
		Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		Assert.Equal("Lv.3", Pref("SkillLv_0"));
		Assert.Equal("Lv.3", shop.mLeftLevelLabel.text);
		Assert.Equal("3", shop.mSkillPointLabel.text);
		Assert.Equal("Count_4", Pref("Quest_Count_7"));
		Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		Assert.Equal(Text(11), Answer("ButtonActionOk"));
		Assert.Equal(3, Count("CurrentSkillPoint"));

		// Answering Yes to buying skill points closes the skill panel and opens the cash store on
		// its Grow tab.
		Tap("SkillPanel(Clone)", "ButtonActionSkillPointBuy");
		Assert.Equal(Text(14), Answer("ButtonActionYes"));
		Assert.Null(GameObject.Find("SkillPanel(Clone)"));
		Assert.Equal(csCashStorePopupController.CashPopupType.CashPopupType_Grow, MainController().mCashPopupController.mCurrentType);
		Assert.True(MainController().mCashPopupController.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}
	// --- the rules the jobs rest on ---

	[Fact]
	public void StrengthenRoundsTheStoneCostRaisesThePriceAndStopsAtTheClassCap() {
		EnterMain();
		Buy("package_1");
		Give("CurrentGold", "100000");
		HeroHouseTab("TabActionType_1");
		Tap("ItemButton(Clone)#2", "ButtonAction");
		csWeaponPopupController popup = Find<csWeaponPopupController>("mItemPopupController");
		int[] stones = { 2, 2, 3 };
		int[] prices = { 704, 809, 930 };
		for (int i = 0; i < 3; i++) {
			// The stone count is wrapped in NGUI's colour markup; the three steps cost 2, 2 and 3
			// stones and 704, 809 and 930 gold, each taken exactly from the balances.
			Assert.Equal("[EBC33CFF]" + stones[i] + "[-] " + Text(18), popup.mUpgradeCountLabel.text);
			Assert.Equal(prices[i].ToString(), popup.mStrongPriceLabel.text);
			int gold = Count("CurrentGold");
			int owned = Count("PetItemCount");
			Tap("mItemPopupController", "ButtonActionStrong");
			Engine.Run(0.5f);
			Assert.Equal(gold - prices[i], Count("CurrentGold"));
			Assert.Equal(owned - stones[i], Count("PetItemCount"));
		}
		// The stored stone count is fractional (2.6 after three steps) while the label shows whole
		// stones, and strengthening the unequipped weapon leaves AllAtt at 11.
		Assert.Equal("2.6", Item("Weapon", 1)["UpgradestoneCount"]);
		Assert.Equal("11", Hero("AllAtt"));
		Tap("mItemPopupController", "ButtonActionClose");

		Tap("ItemButton(Clone)", "ButtonAction");
		// Thirty strengthens on the equipped starter weapon reach its cap of 30: AllAtt is 11 + 30
		// = 41, both labels read MAX and the button is disabled.
		for (int i = 0; i < 30; i++) {
			Tap("mItemPopupController", "ButtonActionStrong");
			Engine.Run(0.5f);
		}
		Assert.Equal("30", Item("Weapon", 0)["StrengthenCount"]);
		Assert.Equal("41", Hero("AllAtt"));
		Assert.Equal("[EBC33CFF]MAX[-]", popup.mUpgradeCountLabel.text);
		Assert.Equal("MAX", popup.mStrongPriceLabel.text);
		Assert.False(popup.mStrongButton.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SellSumsTheTickedPricesAndStonesRefusesTheEquippedAndUntickTakesBack() {
		EnterMain();
		Buy("package_1");
		HeroHouseTab("TabActionType_2");
		csWeaponBaseController armors = Find<csWeaponBaseController>("mArmorController");
		// Expected values come from the XML entries of the helmet at index 2 and the armor at
		// index 3; Upgradestone holds a min and max split on '_' for the stone range.
		int helm = int.Parse(csGameInfoController.GetInstance().GetItemXmlInfo("Helmet", Item("Armor", 2)["Key"])["Price"]);
		int armor = int.Parse(csGameInfoController.GetInstance().GetItemXmlInfo("Armor", Item("Armor", 3)["Key"])["Price"]);
		string[] range = csGameInfoController.GetInstance().GetItemXmlInfo("Armor", Item("Armor", 3)["Key"])["Upgradestone"].Split('_');
		Tap("mArmorController", "ButtonActionSell");
		// Ticking buttons 1 and 2 adds nothing to the price, which stays 0.
		Tap("mArmorController/mListGrid/ItemButton(Clone)#1", "ButtonAction");
		Tap("mArmorController/mListGrid/ItemButton(Clone)#2", "ButtonAction");
		Assert.Equal("0", armors.mPriceLabel.text);
		Tap("mArmorController/mListGrid/ItemButton(Clone)#3", "ButtonAction");
		Tap("mArmorController/mListGrid/ItemButton(Clone)#4", "ButtonAction");
		Assert.Equal((helm + armor).ToString(), armors.mPriceLabel.text);
		// Unticking button 3 takes the helmet's price back out, so only the armor is sold and gold
		// equals its price.
		Tap("mArmorController/mListGrid/ItemButton(Clone)#3", "ButtonAction");
		Assert.Equal(armor.ToString(), armors.mPriceLabel.text);
		Tap("mArmorController", "ButtonActionSell");

		Assert.Equal(3, Items("Armor"));
		Assert.Equal("Helmet 18", Item("Armor", 2)["Name"]);
		Assert.Equal(armor, Count("CurrentGold"));
		Assert.InRange(Count("PetItemCount") - 100, int.Parse(range[0]), int.Parse(range[1]));
		Assert.Equal((Count("PetItemCount") - 100).ToString(), Find<csSellPopup>("mSellPopupController").mItemCountLabel.text);
		// After the sale the next helmet becomes index 2 and quest counter 9 reads one.
		Assert.Equal("Count_1", Pref("Quest_Count_9"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShortfallsAskOnceAndYesOpensTheMatchingStoreTab() {
		csMainGameController main = EnterMain();
		HeroHouseTab("TabActionType_4");
		// The starter horse's level-up with no stones asks once, and Yes opens the cash store on
		// its Grow tab.
		Tap("HorseButton(Clone)", "ButtonAction");
		Tap("mUpgradePopup", "ButtonActionLevelUp");
		Assert.Equal(Text(22), Answer("ButtonActionYes"));
		Assert.Equal(csCashStorePopupController.CashPopupType.CashPopupType_Grow, main.mCashPopupController.mCurrentType);
		Assert.True(main.mCashPopupController.gameObject.activeSelf);
		Tap("MainGameController/mCashPopupController", "ButtonActionClose");

		// With 10 stones but no gold, strengthening asks about gold and Yes opens the Gold tab;
		// one frame later the hero house is gone.
		Give("PetItemCount", "10");
		HeroHouseTab("TabActionType_1");
		Tap("ItemButton(Clone)", "ButtonAction");
		Tap("mItemPopupController", "ButtonActionStrong");
		Assert.Equal(Text(21), Answer("ButtonActionYes"));
		Assert.Equal(csCashStorePopupController.CashPopupType.CashPopupType_Gold, main.mCashPopupController.mCurrentType);
		Engine.Frame();
		Assert.Null(GameObject.Find("HeroHousePopup(Clone)"));
		Tap("MainGameController/mCashPopupController", "ButtonActionClose");

		// A gold-priced avatar asks the same way and Yes closes the avatar panel a frame later,
		// with the 10 stones untouched.
		Tap("MainGameController", "ButtonActionAvatar");
		Tap("mAvatarInfoList_1", "ButtonActionEquip");
		Assert.Equal(Text(29), Answer("ButtonActionYes"));
		Assert.True(main.mCashPopupController.gameObject.activeSelf);
		Engine.Frame();
		Assert.Null(GameObject.Find("AvatarPopupPanel(Clone)"));
		Assert.Equal(10, Count("PetItemCount"));
		Assert.Empty(Engine.Errors);
	}

	// A seed whose first roll of Random.Range(1, 101) is the given number.
	static int SeedRolling(int roll) {
		// Tries seeds 1, 2, 3 and so on and returns the first whose first Range(1, 101) draw
		// equals roll; the int upper bound is exclusive, so only rolls 1 to 100 can end the loop.
		int seed = 0;
		do {
			UnityEngine.Random.InitState(++seed);
		} while (UnityEngine.Random.Range(1, 101) != roll);
		return seed;
	}

	/// <summary>
	/// Opens the pet and taps level-up five times, waiting half a second before each tap.
	/// </summary>
	void PetToLevelFive(string button) {
		Tap(button, "ButtonAction");
		for (int i = 0; i < 5; i++) {
			Engine.Run(0.5f);
			Tap("mUpgradePopup", "ButtonActionLevelUp");
		}
	}

	/// <summary>
	/// The level-5 pet's level-up button opens promotion; the seed is set after the material is
	/// picked and just before the class-up tap, so that tap's roll is the given number.
	/// </summary>
	void Promote(string main, string material, int roll) {
		Tap(main, "ButtonAction");
		Engine.Run(0.5f);
		Tap("mUpgradePopup", "ButtonActionLevelUp");
		Tap(material, "ButtonAction");
		UnityEngine.Random.InitState(SeedRolling(roll));
		Tap("mPetClassUpPopup", "ButtonActionClassUp");
	}

	[Fact]
	public void PromotionSucceedsOnRollsUpToTheShownChanceAndLevelFiveStopsWithItsMessage() {
		EnterMain();
		for (int i = 0; i < 4; i++) {
			Buy("package_3");
		}
		Give("CurrentGold", "100000");
		Give("PetItemCount", "1000");
		HeroHouseTab("TabActionType_3");
		PetToLevelFive("PetButton(Clone)#1");
		PetToLevelFive("PetButton(Clone)#2");

		// A roll of 20 against the 20% chance succeeds: class S, level reset to 1, image name
		// ending in 4.
		Promote("PetButton(Clone)#1", "PetButton(Clone)#3", 20);
		Assert.Equal("S", Item("Pet", 0)["Class"]);
		Assert.Equal("1", Item("Pet", 0)["Level"]);
		Assert.EndsWith("4", Item("Pet", 0)["ImageName"]);
		Assert.Equal(Text(25), Find<csPetClassUpPopup>("mClassUpPopup").mTitleLabel.text);
		// A roll of 21 fails yet still consumes the material, so the four pets drop to 2 and the
		// failed one stays class A at level 5.
		Promote("PetButton(Clone)#2", "PetButton(Clone)#3", 21);
		Assert.Equal(2, Items("Pet"));
		Assert.Equal("A", Item("Pet", 1)["Class"]);
		Assert.Equal("5", Item("Pet", 1)["Level"]);
		Assert.Equal(Text(26), Find<csPetClassUpPopup>("mClassUpPopup").mTitleLabel.text);

		// Cancel closes pet 2's popup; the class-S pet raised back to level 5 then stops with a
		// message answered OK and stays at 5.
		Tap("PetButton(Clone)#2", "ButtonAction");
		Tap("mUpgradePopup", "ButtonActionCancel");
		PetToLevelFive("PetButton(Clone)#1");
		Tap("PetButton(Clone)#1", "ButtonAction");
		Engine.Run(0.5f);
		Tap("mUpgradePopup", "ButtonActionLevelUp");
		Assert.Equal(Text(47), Answer("ButtonActionOk"));
		Assert.Equal("5", Item("Pet", 0)["Level"]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkillLevelStopsAtFifty() {
		EnterMain();
		// Level 60 keeps the hero level from being the limit; 49 upgrades from Lv.1 reach Lv.50
		// and the refused fiftieth leaves 50 - 49 = 1 point.
		LevelUpTo(60);
		Give("CurrentSkillPoint", "50");
		Tap("MainGameController", "ButtonActionSkill");
		for (int i = 0; i < 49; i++) {
			Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		}
		Assert.Equal("Lv.50", Pref("SkillLv_0"));
		Tap("SkillPanel(Clone)", "ButtonActionUpgrade");
		Assert.Equal(Text(12), Answer("ButtonActionOk"));
		Assert.Equal("Lv.50", Pref("SkillLv_0"));
		Assert.Equal(1, Count("CurrentSkillPoint"));
	}

	[Fact]
	public void DailyCountersResetWhenTheServerDateDiffersAndNotAgainThatDay() {
		EnterMain();
		// The stored server date is today's local date as yyyy-MM-dd, and the daily counters start
		// at Count_0.
		string today = Pref("CURRENT_PLAYER_SERVER_TIME");
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), today);
		Assert.Equal("Count_0", Pref("BattleBossCount"));
		Assert.Equal("Count_0", Pref("PetSummonCount"));
		Assert.Equal("Count_0", Pref("HorseSummonCount"));

		// Entering the boss fight counts one; reloading the main scene and running 61 seconds on
		// the same date keeps the count at 1 and the stored date unchanged.
		Tap("MainGameController", "ButtonActionBoss");
		Tap("BossPanel(Clone)", "ButtonActionEnter");
		Assert.Equal("Count_1", Pref("BattleBossCount"));
		Engine.Run(1f);
		Engine.LoadScene("SceneMain");
		Engine.Run(61f);
		Assert.Equal("Count_1", Pref("BattleBossCount"));
		Assert.Equal(today, Pref("CURRENT_PLAYER_SERVER_TIME"));
	}
}
