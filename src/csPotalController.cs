/*
 * Drives a stage-select popup in which the player moves the starting stage up or down in jumps of
 * ten. Stages beyond the hero's level band cost gems. ShowPotalPopup resets the selection to stage
 * 1. The Next and Prev buttons then move mCurrentLevel, keep mCount (the paid steps) in step with
 * it, refresh the labels and map picture, and save the choice as StageLevel. ButtonActionBattle
 * charges mPrice times mCount gems and starts through the main game controller, unless a weapon or
 * armor count is above 49.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPotalController : MonoBehaviour {

	public UILabel mMapLabel = null;
	public UILabel mLevelLabel = null;
	public UILabel mPriceLabel = null;

	public UILabel mFreeLabel = null;
	public GameObject mFreePriceLabel = null;

	public UISprite mMapSprite = null;

	public GameObject mTutorialButtonObj = null;

	public List<string> mMapInfo = new List<string>();

	private int mMaxLevel = 1;
	private int mCurrentLevel = 1;

	/// <summary>
	/// Gem cost per paid step; the battle costs mPrice * mCount, so three paid steps cost 9 gems.
	/// </summary>
	private int mPrice = 3;
	/// <summary>
	/// Number of ten-stage steps taken above the hero's level band; ButtonActionNextLevel raises
	/// it, and ButtonActionPrevLevel lowers or clears it.
	/// </summary>
	private int mCount = 0;

	/// <summary>
	/// Hero level, read on each ShowPotalPopup and compared by tens in PriceCheck.
	/// </summary>
	private int mLevel = 0;

	void OnEnable() {
		// Loads the five map names only when the list is empty, so enabling the popup again adds
		// no duplicates; MapName yields indexes 0 to 4 into this list.
		if(mMapInfo.Count == 0) {
			for(int i = 212; i < (212 + 5); i++) {
				mMapInfo.Add(LO.GetInstance().mStringList[i]);
			}
		}
	}

	public void ShowPotalPopup() {

		mCount = 0;
		mCurrentLevel = 1;

		mLevel = int.Parse(csPlayerInfoManager.GetInstance().GetHeroInfo("Level"));


		string level = csPlayerSecure.GetInstance().GetString("MaxStageLevel");
		// The value is stored as StageLevel_<n>; an empty result skips int.Parse and leaves
		// mMaxLevel as it was.
		level = level.Replace("StageLevel_", string.Empty);
		if(level != string.Empty) {
			mMaxLevel = int.Parse(level);
		} 

		// Rounds the max stage down to a multiple of ten, stepping a full ten back when it already
		// is one: 37 becomes 30, 40 becomes 30, and anything below 10 becomes 1.
		if(mMaxLevel < 10) {
			mMaxLevel = 1;
		} else {
			int temp = mMaxLevel % 10;
			if(temp == 0) {
				mMaxLevel = mMaxLevel - 10;
			} else {
				mMaxLevel = mMaxLevel - temp;
			}
		}

		mMapLabel.text = mMapInfo[0];
		mPriceLabel.gameObject.SetActive(false);
		mPriceLabel.text = "0";
		mFreePriceLabel.SetActive(true);
		mFreeLabel.text = "1 " + LO.GetInstance().mStringList[17];
		mLevelLabel.text = "(STAGE 1)";

		this.gameObject.SetActive(true);
		// Saves stage 1 as the selection, so a battle started without pressing Next or Prev uses
		// it.
		csPlayerSecure.GetInstance().SetString("StageLevel", "Level_" + 1.ToString());
	}



	public void ButtonActionBattle() {

		csBGMManager.PlayEffect("sound_0_18_start");

		GameObject mainController = GameObject.Find("MainGameController");
		// A weapon or armor count over 49 blocks the battle with a message and charges nothing.
		if(CheckItemCount()) {
			mainController.GetComponent<csMainGameController>().ShowMessage(LO.GetInstance().mStringList[16]);
		}
		else {
			int gem = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
			// If the gems fall short nothing happens; with mCount at 0 the cost is 0 and the check
			// passes.
			if(gem >= (mPrice * mCount)) {
				csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", (mPrice * mCount).ToString());
				
				if(mainController != null) {
					mainController.GetComponent<csMainGameController>().ButtonActionStart();
				}
			}
		}
	}

	private bool CheckItemCount() {
		List<string> type = new List<string>();
		type.Add("Weapon");
		type.Add("Armor");
		// Returns true at the first type whose stored count, with the Count_ prefix removed, is 50
		// or more; a missing value counts as 0.
		for(int i = 0; i < type.Count; i++) {
			string result = csPlayerSecure.GetInstance().GetString(type[i] + "_Count");
			result = result.Replace("Count_", string.Empty);
			if(result == string.Empty) {
				result = "0";
			}
			int count = int.Parse(result);
			if(count > 49) {
				return true;
			}
		}
		return false;
	}

	public void ButtonActionClose() {
		csBGMManager.PlayEffect("sound_0_06_inventory_off");
		GameObject mainController = GameObject.Find("MainGameController");
		if(mainController != null) {
			mainController.GetComponent<csMainGameController>().UnderCoverOff();
		}

		Destroy(this.gameObject);
	}

	public void ButtonActionNextLevel() {
		// Stages run 1, 11, 21 … 391; the bound of 390 makes 391 the last one reached.
		if(mCurrentLevel < 390) {
			mCurrentLevel = mCurrentLevel + 10;
			// A step is paid when its tens band is above the hero's: hero level 25 with stage 31
			// gives 3 > 2, so mCount rises.
			if(PriceCheck(mCurrentLevel, mLevel)) {
				mPriceLabel.gameObject.SetActive(true);
				mFreePriceLabel.SetActive(false);
				mCount++;
			} else {
				mPriceLabel.gameObject.SetActive(false);
				mFreePriceLabel.SetActive(true);
			}

			// Rounds the stage down to its ten for the label, so stage 31 shows 30.
			int tmp = mCurrentLevel;
			tmp = tmp / 10;
			tmp = tmp * 10;
			mFreeLabel.text = tmp.ToString() + LO.GetInstance().mStringList[17];
			mPriceLabel.text = (mPrice * mCount).ToString();
			mLevelLabel.text = "(STAGE " + mCurrentLevel.ToString() + ")";
			// Stage 61 gives index 1, so the label shows mMapInfo[1] and the sprite is mmp_2.
			int index = MapName(mCurrentLevel);
			mMapLabel.text = mMapInfo[index];
			mMapSprite.spriteName = "mmp_" + (index + 1).ToString();
			csPlayerSecure.GetInstance().SetString("StageLevel", "Level_" + mCurrentLevel.ToString());
		}
	}

	public void ButtonActionPrevLevel() {

		if(mCurrentLevel > 1) {
			// Undoes one step: a stage that is still paid removes one paid step, and reaching a
			// free stage sets mCount to 0.
			mCurrentLevel = mCurrentLevel - 10;
			if(PriceCheck(mCurrentLevel, mLevel)) {
				mPriceLabel.gameObject.SetActive(true);
				mFreePriceLabel.SetActive(false);
				mCount--;
			} else {
				mCount = 0;
				mPriceLabel.gameObject.SetActive(false);
				mFreePriceLabel.SetActive(true);
			}

			int tmp = mCurrentLevel;
			tmp = tmp / 10;
			tmp = tmp * 10;
			// Stage 1 rounds down to 0, so the label shows 1 instead.
			if(tmp == 0)
				tmp = 1;
			mFreeLabel.text = tmp.ToString() + LO.GetInstance().mStringList[17];
			mPriceLabel.text = (mPrice * mCount).ToString();
			mLevelLabel.text = "(STAGE " + mCurrentLevel.ToString() + ")";
			int index = MapName(mCurrentLevel);
			mMapLabel.text = mMapInfo[index];
			mMapSprite.spriteName = "mmp_" + (index + 1).ToString();
			csPlayerSecure.GetInstance().SetString("StageLevel", "Level_" + mCurrentLevel.ToString());
		}
	}

	private bool PriceCheck(int _stage, int _level) {
		// Integer division compares only the tens bands, so stage 21 with hero level 29 is band 2
		// against band 2 and is free.
		_stage = _stage / 10;
		_level = _level / 10;
		if(_stage > _level) {
			return true;
		} 

		return false;
	}

	private int MapName(int _level) {

		// Removes whole multiples of 50 so the value stays in 0..49 and the index in 0..4; stage
		// 391 becomes 41, which is index 4.
		if(_level >= 50) {
			int tmp = _level / 50;
			tmp = tmp * 50;
			_level = _level - tmp;
		}

		int result = _level / 10;
		
		return result;
	}
}
