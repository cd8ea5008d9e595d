/*
 * Drives battles end to end through the GameTest helpers: Tap sends a method name to a named
 * object and runs a frame, Until runs frames until a condition holds, and Pref reads a saved
 * value. StartBattle is reached through EnterBattle or the boss panel. It refreshes the shared
 * fields mBattle and mClear and records mErrors, the count of engine errors logged so far, so each
 * later check of Engine.Errors.Skip(mErrors) sees only that battle's errors. Most tests first call
 * FirstBattle, which plays the tutorial battle back to the main screen, so their own EnterBattle
 * starts an ordinary run. ClearScreen and BackToMain close a run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// SceneBattle's jobs, played from SceneMain through the host as the player plays them: the portal's
// battle button, the cover's and panels' animation events, taps and keys.
public class BattleTests : GameTest {

	/// <summary>
	/// Set anew by each StartBattle, so before the first battle they are null and afterwards they
	/// hold the latest battle's objects.
	/// </summary>
	csBattleGameController mBattle;
	csStageClearController mClear;
	/// <summary>
	/// Count of Engine.Errors when the current battle's controller was looked up; the error checks
	/// skip this many.
	/// </summary>
	int mErrors;

	/// <summary>
	/// Starts the host, runs two seconds so the intro is up, taps its start button, then runs two
	/// more seconds for the main scene.
	/// </summary>
	void ToMain() {
		Launch();
		Engine.Run(2f);
		Tap("Intro", "ButtonActionStart");
		Engine.Run(2f);
	}

	// The portal's battle button: stage 1.
	void EnterBattle() {
		// The second tap goes to the panel the first one opens, found by its clone name.
		Tap("MainGameController", "ButtonActionPotal");
		Tap("PotalPanel(Clone)", "ButtonActionBattle");
		StartBattle();
	}

	// The cover's fade events, the ride-in, then the start panel's animation that allows pause.
	void StartBattle() {
		// Half a second lets the battle scene come up before its controller is looked up; mErrors
		// is taken only after that wait.
		Engine.Run(0.5f);
		mErrors = Engine.Errors.Count;
		mBattle = GameObject.Find("BattleGameController").GetComponent<csBattleGameController>();
		mClear = mBattle.mStageClearController;
		// The cover's two animation events are sent by name in the order the fade gives them, the
		// enable one before the disable one.
		Tap("BattleGameController/mBlackCoverUnderUI", "EanbleAnimationDone");
		Tap("BattleGameController/mBlackCoverUnderUI", "DisableAnimationDone");
		// The start panel's event is sent only once the panel is active, and the wait for a
		// monster afterwards shows the run has begun spawning.
		Until(() => mBattle.mBattlaStartPanel.activeSelf);
		Tap("BattleGameController/mBattlaStartPanel", "AnimationEventType");
		Until(() => mBattle.mMonsterContainer.Count > 0);
	}

	// A listener that hands each tag it gets to the test.
	class Receiver : csEventReceiver {
		public Action<string> mOnTag;
		public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null) {
			mOnTag(_tag);
		}
	}

	/// <summary>
	/// Looked up afresh on every read, so it follows the hero of the current mBattle.
	/// </summary>
	csBattleHeroDefault Hero {
		get { return mBattle.mHeroObject.GetComponent<csBattleHeroDefault>(); }
	}

	// The clear panel's animation, then each level-up effect's.
	void ClearScreen() {
		Until(() => mClear.mClearPanel.activeSelf);
		// The show list must stay hidden until the clear panel's animation event arrives; this
		// check catches a list shown too early.
		Assert.False(mClear.mShowList.activeSelf);
		Tap("BattleGameController/mClearPanel", "AnimationEventType");
		Engine.Run(1f);
		Assert.True(mClear.mShowList.activeSelf);
		// n runs from 1 to the number of children under mLvUpEffectStartObj, one tap per level-up
		// effect, each addressed by its name with #n appended.
		for (int n = 1; n <= mClear.mLvUpEffectStartObj.childCount; n++) {
			Tap("LevelUpEffect_Base(Clone)#" + n, "AnimationEventType");
			Engine.Run(1f);
		}
		// Only errors logged since StartBattle are compared, and any one of them fails the test.
		Assert.Equal(new string[0], Engine.Errors.Skip(mErrors));
	}

	void BackToMain() {
		// Waits at most 20 seconds, shorter than Until's default of 60, for the main scene's
		// controller to exist again.
		Until(() => GameObject.Find("MainGameController") != null, 20f);
	}

	// The first battle with its tutorial, left through pause and exit as the tutorial shows.
	void FirstBattle() {
		ToMain();
		EnterBattle();
		// The tutorial state goes to Y and then YY, each with a message panel that must be closed
		// before play goes on; then Escape opens pause, whose exit ends the run.
		Until(() => Pref("TutorialState") == "Y");
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		Until(() => Pref("TutorialState") == "YY");
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		Program.Command("key Escape");
		Tap("BattleGameController", "ButtonActionExit");
		ClearScreen();
		BackToMain();
	}

	// A pet as a package grants it, equipped from the hero house's pet list.
	void EquipPet(string key, string type, string cls, string level) {
		// The fields of a pet item record: key is stored as Key, and type serves as both Name and
		// Type.
		Dictionary<string, string> pet = new Dictionary<string, string> { { "Name", type }, { "Type", type }, { "Class", cls }, { "Level", level }, { "ImageName", "pet" }, { "Dec", "" }, { "ValueDec", "" }, { "StrengthenPrice", "500" }, { "Price", "100" }, { "Key", key } };
		csGameInfoController.GetInstance().AddItemInfo("Pet", pet);
		Tap("MainGameController", "ButtonActionHeroHouse");
		csPetBaseController pets = GameObject.Find("HeroHousePopup(Clone)").GetComponent<csHeroHousePopupController>().mPetController;
		// The LevelUp call and the equip act on index 0, so the pet added above must be the first
		// in the list, which the Current_0 check confirms.
		pets.Listener("LevelUp", new Dictionary<string, string> { { "INDEX", "0" } });
		pets.mUpgradePopup.SendMessage("ButtonActionEquip");
		Assert.Equal("Current_0", Pref("CurrentPet"));
	}

	[Fact]
	public void OpeningRidesInAndStartsTheRunFromTheTables() {
		ToMain();
		// Equipped before the battle, so the pet's sprite can be checked at the start of the run.
		EquipPet("Pet_1", "Pet_Phoenix", "C", "1");
		EnterBattle();

		Assert.True(AudioController.IsPlaying("BGM_The_Big_Beat_80s"));
		Assert.Same(mBattle, GameObject.Find("BackGround_Forest_Base(Clone)").GetComponent<csBackGroundScrolling>().mGameController);
		// Gold shows as collected / limit, and a new run starts at 0 against 600.
		Assert.Equal("0 / 600", mBattle.mGoldLabel.text);
		Assert.Equal("1", mBattle.mStageLabel.text);
		Assert.Equal(150, Hero.mMaxHeroHp);
		Assert.Equal(11, Hero.mAttack);
		Assert.Equal(4, Hero.mDef);
		Assert.Equal("4/35", mBattle.mManaLabel.text);
		Assert.Equal("Horse_1_C", Hero.mHorsePos.GetComponentInChildren<csHorseLayerSetting>().mRenderer_Body.sprite.name);
		Assert.Equal("Pet_Phoenix_C", GameObject.Find("PetBase(Clone)").GetComponent<csPetSetting>().mRenderer_Body.sprite.name);
		Assert.Equal(5, Hero.mAutoHealValue);

		// Within two seconds the first stage has three monsters; the first is checked against the
		// enemy row 1_1.
		Until(() => mBattle.mMonsterContainer.Count == 3, 2f);
		csBattleMonsterChicken monster = mBattle.mMonsterContainer[0].GetComponent<csBattleMonsterChicken>();
		Assert.Equal("1_1", monster.mName);
		Assert.Equal(22, monster.mMaxHp);
		Assert.Equal(7, monster.mMinAtt);
		Assert.Equal(13, monster.mMaxAtt);
		Assert.Equal("enemy_1_1", monster.mSpriteObject.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(new string[0], Engine.Errors.Skip(mErrors));

		// A listener that sets the next goal on a Start arrival, then on an End arrival, gets each call.
		csBattleMoveController move = mBattle.mHeroMoveController;
		// Each goal is the mover's own position, so each move ends quickly. The handler sets the
		// next goal from inside the arrival callback: tag a sets an End goal with b, b sets a
		// Start goal with c, and tags builds up to abc. This shows a goal set during a callback is
		// not lost.
		Vector3 at = move.transform.localPosition;
		Receiver chain = move.gameObject.AddComponent<Receiver>();
		string tags = "";
		chain.mOnTag = t => {
			tags += t;
			if (t == "a") move.SetGoalPos(at, "End", chain, "b");
			if (t == "b") move.SetGoalPos(at, "Start", chain, "c");
		};
		move.SetGoalPos(at, "Start", chain, "a");
		Until(() => tags == "abc", 1f);
	}

	[Fact]
	public void CombatTradesBlowsDropsRewardsAndTheHerosDeathEndsTheRun() {
		FirstBattle();
		EnterBattle();

		csBattleMonsterChicken first = mBattle.mMonsterContainer[0].GetComponent<csBattleMonsterChicken>();
		float x = first.transform.position.x;
		Engine.Run(0.2f);
		// The monster walks toward the hero, so its x drops within 0.2 seconds.
		Assert.True(first.transform.position.x < x);
		// After the first exchange the monster's 22 HP less the hero's 14 gives the 8 checked
		// next, so exactly one hero blow has landed.
		Until(() => first.mEnemyHp < first.mMaxHp);
		// Level 2 after the tutorial: attack 14, defence 5; the monster hits 7..12.
		Assert.Equal(8, first.mEnemyHp);
		// One monster hit of 7 to 12 less the hero's defence of 5 costs the hero 2 to 7 HP.
		Assert.InRange(Hero.mMaxHeroHp - Hero.mHeroHp, 2, 7);
		float back = first.mKnockBackPos.x;
		Engine.Run(0.1f);
		// A tenth of a second after the hit, the monster must not be more than 0.8 units left of
		// mKnockBackPos.
		Assert.True(first.transform.localPosition.x > back - 0.8f);

		Until(() => !mBattle.mMonsterContainer.Contains(first.gameObject));
		Assert.True(first.IsMonsterDie());
		Until(() => mBattle.mGoldLabel.text != "0 / 600");
		// The label's first number is the collected gold, and a kill here pays 5 to 10.
		Assert.InRange(int.Parse(mBattle.mGoldLabel.text.Split(' ')[0]), 5, 10);
		GameObject coin = GameObject.Find("Coin_Base(Clone)");
		// The coin is looked up once; the wait relies on a destroyed object comparing equal to
		// null, as in Unity.
		Until(() => coin == null, 2f);

		// Nothing stops this run, so the hero dies within 150 seconds; the empty HP bar shows the
		// death ended it, not an exit.
		Until(() => mClear.mClearPanel.activeSelf, 150f);
		Assert.Equal(0f, mBattle.mHpBar.value);
		Engine.Run(2f);
		Assert.True(mBattle.mHeroObject == null);
		// Quest_Count_1 goes from Count_1 after the tutorial to Count_2, so a run ended by death
		// counts too.
		Assert.Equal("Count_2", Pref("Quest_Count_1"));
		Assert.Equal(new string[0], Engine.Errors.Skip(mErrors));
	}

	// The grow shop's buy of the first fast-mode level (the cash store's grow tab, which only the
	// scene holds).
	void BuyFastMode() {
		// Five gems pay for the purchase; the shop needs the main controller, which the test takes
		// from the scene.
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "5");
		csShopGrowController shop = Engine.BuildRoot("GrowShop", typeof(csShopGrowController)).GetComponent<csShopGrowController>();
		shop.mMainGameController = GameObject.Find("MainGameController").GetComponent<csMainGameController>();
		shop.Listener("ActiveFast_Buy");
	}

	[Fact]
	public void SkillsSpendManaAndCoolDownFastModePauseAndExit() {
		FirstBattle();
		// At level 25 exactly one skill stays covered, as the check after EnterBattle shows.
		csPlayerInfoManager.GetInstance().SetHeroInfo("Level", "25");
		Engine.Run(1f);
		EquipPet("Pet_4", "Pet_Thunder", "S", "5");
		BuyFastMode();
		EnterBattle();
		Assert.Equal(1, mBattle.mSkillCover.Count(c => c.activeSelf));

		int mana = Hero.GetMana();
		// The heal is refused at the start, leaving mana unchanged and showing message 44; the
		// wait below gives it both the 22 mana and the missing HP it needs.
		Tap("BattleGameController", "ButtonActionHeal");
		Assert.Equal(LO.GetInstance().mStringList[44], mBattle.mMessageLabel.text);
		Assert.Equal(mana, Hero.GetMana());
		// The message popup's animation event closes it.
		Tap("BattleGameController/mMessagePopup", "AnimationEventType");
		Until(() => Hero.GetMana() >= 22 && Hero.mHeroHp < Hero.mMaxHeroHp);
		mana = Hero.GetMana();
		int hp = Hero.mHeroHp;
		// Program.Tap runs no frame, so HP and mana are checked at the tap's own result. The heal
		// restores 21% of max HP up to the max: with 300 max and 200 HP it gives 263.
		Program.Tap("SkillButton_0", "ButtonActionHeal");
		Assert.Equal(Math.Min(Hero.mMaxHeroHp, hp + (int)(Hero.mMaxHeroHp * 0.21f)), Hero.mHeroHp);
		Assert.Equal(mana - 22, Hero.GetMana());
		// The cooldown slider restarts near 0, and a second heal during the cooldown spends
		// nothing.
		Assert.True(mBattle.mSkillSlider[0].value < 0.05f);
		Tap("BattleGameController", "ButtonActionHeal");
		Assert.Equal(mana - 22, Hero.GetMana());
		Engine.Run(3f);
		// Precision 1 rounds both values to one decimal place, so a slider of about 0.05 to 0.15
		// passes after three seconds.
		Assert.Equal(0.1f, mBattle.mSkillSlider[0].value, 1);

		// The all-attack costs 33; every monster on the field at the tap must be gone from the
		// container right after.
		Until(() => Hero.GetMana() >= 33 && mBattle.mMonsterContainer.Count > 0);
		List<GameObject> struck = mBattle.mMonsterContainer.ToList();
		Tap("BattleGameController", "ButtonActionAllAttack");
		Assert.Empty(mBattle.mMonsterContainer.Intersect(struck));

		// Fast mode runs time at 1.5 for 30 seconds, counted down on the label, and a second tap
		// while it runs shows message 43.
		Tap("BattleGameController", "ButtonActionFastSkill");
		Assert.Equal(1.5f, Time.timeScale);
		Assert.Equal("0:30", mBattle.mFastTimeLabel.text);
		Engine.Run(1f);
		Assert.Equal("0:29", mBattle.mFastTimeLabel.text);
		Tap("BattleGameController", "ButtonActionFastSkill");
		Assert.Equal(LO.GetInstance().mStringList[43], mBattle.mMessageLabel.text);

		// Escape toggles pause: the first press sets timeScale to 0, and the second restores fast
		// mode's 1.5, not 1.
		Program.Command("key Escape");
		Assert.True(mBattle.mPausePanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Program.Command("key Escape");
		Assert.False(mBattle.mPausePanel.activeSelf);
		Assert.Equal(1.5f, Time.timeScale);

		Program.Command("key Escape");
		Tap("BattleGameController", "ButtonActionExit");
		// Leaving through pause's exit still counts the run, taking Quest_Count_1 to Count_2.
		Until(() => mClear.mClearPanel.activeSelf);
		Engine.Run(3f);
		Assert.Equal("Count_2", Pref("Quest_Count_1"));
		Assert.Equal(new string[0], Engine.Errors.Skip(mErrors));
	}

	[Fact]
	public void StageEndsLeadToTheNextStageAndTheClearScreenPaysOut() {
		FirstBattle();
		string max = Pref("MaxStageLevel");
		int gold = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
		EnterBattle();

		// The stage's end line slows time below 1 on the way to the next stage, and timeScale is
		// back at 1 once stage 2's monsters spawn.
		Until(() => Time.timeScale < 1f);
		Assert.True(mBattle.mBattleEndLineObj.activeSelf);
		Until(() => mBattle.mStageLabel.text == "2");
		Until(() => mBattle.mMonsterContainer.Count > 0);
		Assert.Equal(1f, Time.timeScale);

		// The run's exp takes a hero one exp short of level 800, the last, up to it.
		csPlayerInfoManager.GetInstance().SetHeroInfo("Level", "799");
		csPlayerInfoManager.GetInstance().SetHeroInfo("Exp", "6455919");
		Program.Command("key Escape");
		Tap("BattleGameController", "ButtonActionExit");
		ClearScreen();
		Assert.Equal("800_0", csPlayerInfoManager.GetInstance().GetHeroInfo("Level") + "_" + csPlayerInfoManager.GetInstance().GetHeroInfo("Exp"));
		Assert.Equal("Count_2", Pref("Quest_Count_1"));
		// Reaching stage 2 and exiting sets Current_State_Level to Level_2 but leaves
		// MaxStageLevel as it was.
		Assert.Equal(max, Pref("MaxStageLevel"));
		Assert.Equal("Level_2", Pref("Current_State_Level"));
		// The clear screen's added gold equals what the battle label collected, and that sum is
		// added to the saved gold.
		int add = int.Parse(mClear.mAddGoldLabel.text);
		Assert.Equal(mBattle.mGoldLabel.text, add + " / 600");
		Assert.Equal((gold + add).ToString(), csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));

		// With no gems the double button shows message 63, and OK closes it. With 40 gems it asks
		// with message 62, and Yes spends 20 and pays the run's gold twice more: with gold 100 and
		// add 30, 130 becomes 190.
		Tap("BattleGameController", "ButtonActionGoldDouble");
		Assert.Equal(LO.GetInstance().mStringList[63], mClear.mMessageController.mMessageLabel.text);
		Tap("BattleGameController/mMessageController", "ButtonActionOk");
		csCashItemInfoManager.GetInstance().AddItemCount("CurrentGem", "40");
		Tap("BattleGameController", "ButtonActionGoldDouble");
		Assert.Equal(LO.GetInstance().mStringList[62], mClear.mMessageController.mMessageLabel.text);
		Tap("BattleGameController/mMessageController", "ButtonActionYes");
		Assert.Equal("20", csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
		string doubled = (gold + 3 * add).ToString();
		Assert.Equal(doubled, csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
		// A second double pays nothing, leaving gems and gold as they were.
		Tap("BattleGameController", "ButtonActionGoldDouble");
		Tap("BattleGameController/mMessageController", "ButtonActionYes");
		Assert.Equal("20", csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
		Assert.Equal(doubled, csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));

		// GoMain returns to the main scene, whose gold label then shows the doubled total.
		Tap("BattleGameController", "GoMain");
		BackToMain();
		Engine.Run(1f);
		Assert.Equal(doubled, GameObject.Find("MainGameController").GetComponent<csMainGameController>().mGoldLabel.text);

		// At level 800 a run whose exp brings the pool to the cost resets it and returns to main.
		csPlayerInfoManager.GetInstance().SetHeroInfo("Exp", "6471999");
		EnterBattle();
		Until(() => mBattle.mStageLabel.text == "2");
		Program.Command("key Escape");
		Tap("BattleGameController", "ButtonActionExit");
		ClearScreen();
		Assert.Equal("800_0", csPlayerInfoManager.GetInstance().GetHeroInfo("Level") + "_" + csPlayerInfoManager.GetInstance().GetHeroInfo("Exp"));
		BackToMain();
	}

	[Fact]
	public void TheCameraAndTheShadowKeepWhatTheirCallersGive() {
		// A zoom whose end asks for another zoom makes that one too.
		csCameraTracking cam = Engine.BuildRoot("Camera", typeof(csCameraTracking)).GetComponent<csCameraTracking>();
		Receiver zoom = cam.gameObject.AddComponent<Receiver>();
		zoom.mOnTag = t => cam.ChangeCameraSize(2, 10);
		// The first zoom ends by sending tag first to the receiver, whose handler asks for a zoom
		// to 2; a size below 2.1 shows the second zoom ran.
		cam.ChangeCameraSize(3, 10, zoom, "first");
		Until(() => cam.mTargetCamera.orthographicSize < 2.1f, 5f);

		// A sprite on another object, set in the inspector, stays the shadow's.
		UISprite sprite = new GameObject("Sprite").AddComponent<UISprite>();
		csShadowController shadow = new GameObject("Shadow").AddComponent<csShadowController>();
		shadow.mSpriteComponent = sprite;
		// One frame runs the shadow's start-up, and the sprite assigned before it must still be
		// the same object afterwards.
		Engine.Frame();
		Assert.Same(sprite, shadow.mSpriteComponent);
	}

	[Fact]
	public void FirstBattleRunsTheTutorialToTheClearScreen() {
		ToMain();
		EnterBattle();

		Until(() => Pref("TutorialState") == "Y");
		Assert.Equal(LO.String("Tutorial_3")["Value_us"], GameObject.Find("TutorialMessagePanel(Clone)").GetComponent<csTutorialController>().mMessageLabel.text);
		// While the first tutorial message shows, the hero is stopped; Escape then neither pauses
		// nor moves any monster for a second.
		Assert.False(Hero.mIsPlay);
		Vector3[] at = mBattle.mMonsterContainer.Select(m => m.transform.position).ToArray();
		Program.Command("key Escape");
		Engine.Run(1f);
		Assert.Equal(at, mBattle.mMonsterContainer.Select(m => m.transform.position).ToArray());
		Assert.False(mBattle.mPausePanel.activeSelf);
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		Assert.True(Hero.mIsPlay);

		Until(() => Pref("TutorialState") == "YY");
		// The second tutorial step comes once the HP bar is at or below 30% and mGrrogyObj is
		// active.
		Assert.True(mBattle.mHpBar.value <= 0.3f);
		Assert.True(mBattle.mGrrogyObj.activeSelf);
		Assert.False(Hero.mIsPlay);
		Tap("TutorialMessagePanel(Clone)", "ButtonActionClose");
		// A locked skill's button is disabled.
		Tap("SkillButton_1", "ButtonActionCharge");
		// Here Escape does pause, yet timeScale stays 1 during the tutorial, unlike the 0 in an
		// ordinary run.
		Program.Command("key Escape");
		Assert.True(mBattle.mPausePanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("(1/2)", mBattle.mGetItemCountLabel.text);
		Tap("BattleGameController", "ButtonActionExit");

		Until(() => mClear.mClearPanel.activeSelf);
		Tap("BattleGameController/mClearPanel", "AnimationEventType");
		Engine.Run(1f);
		// This run raises the hero once, from level 1 to 2, so a single level-up effect is tapped.
		Tap("LevelUpEffect_Base(Clone)", "AnimationEventType");
		Engine.Run(1f);
		Assert.Equal("BattleEnd", Pref("TutorialState"));
		Assert.Equal(new string[0], Engine.Errors.Skip(mErrors));

		Dictionary<string, string> weapon = csGameInfoController.GetInstance().GetItemInfo("Weapon", 1);
		// The tutorial's reward is the weapon at index 1, with image weapon_4 and Att 20.
		Assert.Equal("weapon_4", weapon["ImageName"]);
		Assert.Equal("20", weapon["Att"]);
		Assert.Equal("Count_1", Pref("Quest_Count_8"));
		Assert.Equal("Count_1", Pref("Quest_Count_1"));
		// MaxStageLevel records the stage the tutorial run ended on.
		Assert.Equal("StageLevel_" + mBattle.mStageLabel.text, Pref("MaxStageLevel"));
		// The saved gold equals this run's added gold, so it started at zero.
		Assert.Equal(mClear.mAddGoldLabel.text, csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
		// 20 exp a kill: level 2 takes 100 and raises the stats one step; a skill point.
		int kills = int.Parse(Pref("Quest_Count_17").Replace("Count_", ""));
		csPlayerInfoManager hero = csPlayerInfoManager.GetInstance();
		Assert.Equal("2", hero.GetHeroInfo("Level"));
		// With 7 kills, 140 exp less the 100 for level 2 leaves 40.
		Assert.Equal((kills * 20 - 100).ToString(), hero.GetHeroInfo("Exp"));
		// The 14 attack and 5 defence are the level-2 figures the combat test relies on.
		Assert.Equal("14_5_180_50_0.1", hero.GetHeroInfo("AllAtt") + "_" + hero.GetHeroInfo("AllDef") + "_" + hero.GetHeroInfo("AllHp") + "_" + hero.GetHeroInfo("AllMp") + "_" + hero.GetHeroInfo("AllCri"));
		Assert.Equal("4_1_130_50_1", hero.GetHeroInfo("Att") + "_" + hero.GetHeroInfo("Def") + "_" + hero.GetHeroInfo("Hp") + "_" + hero.GetHeroInfo("Mp") + "_" + hero.GetHeroInfo("MpRecovery"));
		Assert.Equal("1", csCashItemInfoManager.GetInstance().GetItemCount("CurrentSkillPoint"));

		Tap("BattleGameController", "GoMain");
		BackToMain();
	}

	[Fact]
	public void TheBagTakesItemCountItemsThenRefusesTheBox() {
		FirstBattle();
		EquipPet("Pet_8", "Pet_Owl", "S", "5");
		EnterBattle();

		// A dropped box that the hero touches flies off and goes.
		Until(() => GameObject.Find("BattleBox_Base(Clone)") != null, 90f);
		csItemBoxMove box = GameObject.Find("BattleBox_Base(Clone)").GetComponent<csItemBoxMove>();
		// The collider turns off once the hero touches the box, and within a second the box is
		// gone.
		Until(() => !box.mCollider.enabled, 1f);
		Until(() => box == null, 1f);
		// Boxes keep dropping until the count reads MAX, and then the next one makes the
		// controller invoke ItemCountError and show the error text.
		Until(() => mBattle.mGetItemCountLabel.text == "MAX", 90f);
		Until(() => mBattle.IsInvoking("ItemCountError"), 90f);
		Assert.True(mBattle.mItemBoxErrorText.activeSelf);
		// The box past the bag's limit can't be picked up: it goes after 3 s of game time.
		csItemBoxMove refused = GameObject.Find("BattleBox_Base(Clone)").GetComponent<csItemBoxMove>();
		// At 2.5 of the 3 seconds the refused box must still exist; within 5 more it is gone.
		Engine.Run(2.5f);
		Assert.True(refused != null);
		Until(() => refused == null, 5f);
		Program.Command("key Escape");
		Tap("BattleGameController", "ButtonActionExit");
		ClearScreen();
		Assert.Equal("equip_slot", mClear.mItemSlotList[1].spriteName);
		// Quest_Count_8 goes from Count_1 after the tutorial to Count_3.
		Assert.Equal("Count_3", Pref("Quest_Count_8"));
	}

	[Fact]
	public void ABossRunPaysGemsFromBossesThatAlwaysDrop() {
		FirstBattle();
		string gold = csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold");
		string goldTotal = Pref("StageClearGetGold");
		Tap("MainGameController", "ButtonActionBoss");
		Tap("BossPanel(Clone)", "ButtonActionEnter");
		// Boss entry goes through the boss panel, so StartBattle is called directly instead of
		// EnterBattle.
		StartBattle();

		csBattleMonsterChicken boss = mBattle.mMonsterContainer[0].GetComponent<csBattleMonsterChicken>();
		Assert.True(boss.mIsBoss);
		Assert.Equal("132/132", mBattle.mBossHpLabel.text);
		Until(() => !mBattle.mMonsterContainer.Contains(boss.gameObject));
		// The boss pays 50 to 100 on the battle label.
		Assert.InRange(int.Parse(mBattle.mGoldLabel.text.Split(' ')[0]), 50, 100);
		Program.Command("key Escape");
		Tap("BattleGameController", "ButtonActionExit");
		ClearScreen();

		// A boss run pays out in gems, 1 or 2, shown with the icon_dia sprite. Saved gold, the
		// StageClearGetGold total and the hidden double button stay untouched.
		Assert.InRange(int.Parse(mClear.mAddGoldLabel.text), 1, 2);
		Assert.Equal(mClear.mAddGoldLabel.text, csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
		Assert.Equal(gold, csCashItemInfoManager.GetInstance().GetItemCount("CurrentGold"));
		Assert.Equal(goldTotal, Pref("StageClearGetGold"));
		Assert.Equal("icon_dia", mClear.mGoldTypeSprite.spriteName);
		Assert.False(mClear.mDoubleButton.activeSelf);
		Assert.Equal("Count_1", Pref("Quest_Count_18"));
		Assert.Equal("Count_1", Pref("Quest_Count_19"));
	}
}
