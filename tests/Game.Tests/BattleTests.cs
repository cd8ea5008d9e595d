using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// SceneBattle's jobs, played from SceneMain through the host as the player plays them: the portal's
// battle button, the cover's and panels' animation events, taps and keys.
public class BattleTests : GameTest {

	csBattleGameController mBattle;
	csStageClearController mClear;
	int mErrors;

	// Runs frames until the condition holds, for at most the given game seconds.
	void Until(Func<bool> done, float seconds = 60f) {
		float end = Time.realtimeSinceStartup + seconds;
		while (!done() && Time.realtimeSinceStartup < end) {
			Engine.Frame();
		}
		Assert.True(done());
	}

	void ToMain() {
		Launch();
		Engine.Run(2f);
		Tap("Intro", "ButtonActionStart");
		Engine.Run(2f);
	}

	// The portal's battle button: stage 1.
	void EnterBattle() {
		Tap("MainGameController", "ButtonActionPotal");
		Tap("PotalPanel(Clone)", "ButtonActionBattle");
		StartBattle();
	}

	// The cover's fade events, the ride-in, then the start panel's animation that allows pause.
	void StartBattle() {
		Engine.Run(0.5f);
		mErrors = Engine.Errors.Count;
		mBattle = GameObject.Find("BattleGameController").GetComponent<csBattleGameController>();
		mClear = mBattle.mStageClearController;
		Tap("BattleGameController/mBlackCoverUnderUI", "EanbleAnimationDone");
		Tap("BattleGameController/mBlackCoverUnderUI", "DisableAnimationDone");
		Until(() => mBattle.mBattlaStartPanel.activeSelf);
		Tap("BattleGameController/mBattlaStartPanel", "AnimationEventType");
		Until(() => mBattle.mMonsterContainer.Count > 0);
	}

	csBattleHeroDefault Hero {
		get { return mBattle.mHeroObject.GetComponent<csBattleHeroDefault>(); }
	}

	// The clear panel's animation, then each level-up effect's.
	void ClearScreen() {
		Until(() => mClear.mClearPanel.activeSelf);
		Tap("BattleGameController/mClearPanel", "AnimationEventType");
		Engine.Run(1f);
		for (int n = 1; n <= mClear.mLvUpEffectStartObj.childCount; n++) {
			Tap("LevelUpEffect_Base(Clone)#" + n, "AnimationEventType");
			Engine.Run(1f);
		}
		Assert.Equal(new string[0], Engine.Errors.Skip(mErrors));
	}

	void BackToMain() {
		Until(() => GameObject.Find("MainGameController") != null, 20f);
	}

	// The first battle with its tutorial, left through pause and exit as the tutorial shows.
	void FirstBattle() {
		ToMain();
		EnterBattle();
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
		Dictionary<string, string> pet = new Dictionary<string, string> { { "Name", type }, { "Type", type }, { "Class", cls }, { "Level", level }, { "ImageName", "pet" }, { "Dec", "" }, { "ValueDec", "" }, { "StrengthenPrice", "500" }, { "Price", "100" }, { "Key", key } };
		csGameInfoController.GetInstance().AddItemInfo("Pet", pet);
		Tap("MainGameController", "ButtonActionHeroHouse");
		csPetBaseController pets = GameObject.Find("HeroHousePopup(Clone)").GetComponent<csHeroHousePopupController>().mPetController;
		pets.Listener("LevelUp", new Dictionary<string, string> { { "INDEX", "0" } });
		pets.mUpgradePopup.SendMessage("ButtonActionEquip");
		Assert.Equal("Current_0", Pref("CurrentPet"));
	}

	[Fact]
	public void OpeningRidesInAndStartsTheRunFromTheTables() {
		ToMain();
		EquipPet("Pet_1", "Pet_Phoenix", "C", "1");
		EnterBattle();

		Assert.True(AudioController.IsPlaying("BGM_The_Big_Beat_80s"));
		Assert.Same(mBattle, GameObject.Find("BackGround_Forest_Base(Clone)").GetComponent<csBackGroundScrolling>().mGameController);
		Assert.Equal("0 / 600", mBattle.mGoldLabel.text);
		Assert.Equal("1", mBattle.mStageLabel.text);
		Assert.Equal(150, Hero.mMaxHeroHp);
		Assert.Equal(11, Hero.mAttack);
		Assert.Equal(4, Hero.mDef);
		Assert.Equal("4/35", mBattle.mManaLabel.text);
		Assert.Equal("Horse_1_C", Hero.mHorsePos.GetComponentInChildren<csHorseLayerSetting>().mRenderer_Body.sprite.name);
		Assert.Equal("Pet_Phoenix_C", GameObject.Find("PetBase(Clone)").GetComponent<csPetSetting>().mRenderer_Body.sprite.name);
		Assert.Equal(5, Hero.mAutoHealValue);

		Until(() => mBattle.mMonsterContainer.Count == 3, 2f);
		csBattleMonsterChicken monster = mBattle.mMonsterContainer[0].GetComponent<csBattleMonsterChicken>();
		Assert.Equal("1_1", monster.mName);
		Assert.Equal(22, monster.mMaxHp);
		Assert.Equal(7, monster.mMinAtt);
		Assert.Equal(13, monster.mMaxAtt);
		Assert.Equal("enemy_1_1", monster.mSpriteObject.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(new string[0], Engine.Errors.Skip(mErrors));
	}
}
