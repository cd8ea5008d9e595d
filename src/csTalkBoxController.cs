/*
 * While enabled, shows a random localized speech bubble over one of the characters every five
 * seconds. Each bubble is sized to its message, follows its character and is hidden two seconds
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class csTalkBoxController : MonoBehaviour {

	public GameObject mTalkBoxObj;

	public UILabel mTalkLabel;
	public UISprite mTalkSprite;

	public GameObject mChildObj;

	bool mIsMove;
	int mIndex = 0;

	/// <summary>
	/// mMainCharacterObj and mMsgKey share mIndex, so the character list needs at least as many
	/// entries as the key list.
	/// </summary>
	public List<Transform> mMainCharacterObj = new List<Transform>();
	public List<string> mMsgKey = new List<string>();

	public int mAddImageHeight = 50;

	void OnEnable() {
		InvokeRepeating("ShowTalkBox", 0f, 5f);
	}

	void OnDisable() {
		CancelInvoke("ShowTalkBox");
	}

	void Update() {
		if (mIsMove)
		{
			Vector3 position = mMainCharacterObj[mIndex].position;
			Vector2 tmpPos = Vector2.MoveTowards(new Vector2(mTalkBoxObj.transform.position.x, mTalkBoxObj.transform.position.y), position, Time.deltaTime * 10f);
			// Moves the bubble at 10 units per second in x and y and sets z to the y value.
			mTalkBoxObj.transform.position = new Vector3(tmpPos.x, tmpPos.y, tmpPos.y);

			if (!mTalkBoxObj.activeSelf)
			{
				mTalkBoxObj.SetActive(true);
			}
		}
	}

	public void ShowTalkBox() {
        // Resets to the one-line size first, because the height for extra lines is added on top of
        // it.
        mTalkSprite.height = 100;
        mTalkLabel.height = 33;
        mTalkLabel.width = 30;

        mIndex = Random.Range(0, mMsgKey.Count);

        // The integer Random.Range excludes its upper bound, so the suffix runs from 1 to 9.
        int RandomMsg = Random.Range(1, 10);

		Dictionary<string, string> _talkInfo = LO.String(mMsgKey[mIndex] + RandomMsg.ToString());
		string _lan =  csPlayerSecure.GetInstance ().GetString ("CURRENT_PLAYER_LANGUAGE");
		// The "en" language reads the "_us" columns.
		if(_lan == "en")
		{
			_lan = "us";
		}


		mTalkLabel.text = _talkInfo["Value_" + _lan]; 
		int _width = int.Parse(_talkInfo["Width_" + _lan]);
		int _height = int.Parse(_talkInfo["Height_" + _lan]);



        mTalkLabel.width = _width * 33;
        mTalkSprite.width = _width * 35;

        // Width units scale the label by 33 and the bubble by 35. Each height unit beyond one adds
        // mAddImageHeight to the bubble and 33 to the label, so height 3 gives 200 and 99 with the
        // default of 50.
        if (_height > 1) {
            _height--;

            mTalkSprite.height += mAddImageHeight * _height;
            mTalkLabel.height += 33 * _height;
        }

        mTalkBoxObj.transform.position = mMainCharacterObj[mIndex].position;

        mIsMove = true; 

		Invoke("HideTalkBox", 2f);
	}

	void HideTalkBox() {
		mIsMove = false;
		
		mTalkBoxObj.SetActive(false);
        mChildObj.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
	}
}
