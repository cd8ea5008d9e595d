/*
 * Moves this object toward a goal point each frame while mIsPlay is set, and sets the local height
 * of the mHeroPos object from a horse index. Callers pick a goal with SetGoalPos, optionally with
 * a state and a listener. When the object comes within 0.1 units of the goal, a "Start" state
 * restores the default goal (0,-0.2) and speed 0.6 and then calls the listener once. An "End"
 * state only calls the listener. SpeedDown and SpeedUp are meant to be used as a pair around a
 * temporary slowdown.
 */
using UnityEngine;

public class csBattleMoveController : MonoBehaviour
{
	public bool mIsPlay;
	public GameObject mHeroPos;

	bool mStart;
	bool mEnd;

	Vector3 mGoalPosition = new Vector3(0,-0.2f,0);

	float mSpeed = 0.6f;
	float mDonwSpeedValue;

	string mState = string.Empty;
	string mTag = string.Empty;

	csEventReceiver mListner;

	void Start()
	{
		RefreshHeroPos();
	}

	void Update()
	{
		if(mIsPlay)
		{
			MoveHero();
		}
	}

	/// <summary>
	/// An index outside "1" to "12" leaves the y value as it was and only writes the same position
	/// back.
	/// </summary>
	public void SetHeroPos(string _index)
	{
		Vector3 pos = mHeroPos.transform.localPosition;

		if(_index == "1")
			pos.y = 0.05f;
		else if(_index == "2")
			pos.y = 0.18f;
		else if(_index == "3")
			pos.y = 0.23f;
		else if(_index == "4")
			pos.y = 0.541f;
		else if(_index == "5")
			pos.y = 0.33f;
		else if(_index == "6")
			pos.y = 0.82f;
		else if(_index == "7")
			pos.y = 0.13f;
		else if(_index == "8")
			pos.y = 0.6f;
		else if(_index == "9")
			pos.y = 0.344f;
		else if(_index == "10")
			pos.y = 0.08f;
		else if(_index == "11")
			pos.y = 0.66f;
		else if(_index == "12")
			pos.y = 0.686f;

		mHeroPos.transform.localPosition = pos;
	}

	public void RefreshHeroPos()
	{
		// Reads the key of the first Horse item and strips the "Horse_" prefix, so "Horse_3"
		// becomes "3" and picks that height.
		string index = csGameInfoController.GetInstance().GetItemInfo("Horse",0,"Key");
		index = index.Replace("Horse_",string.Empty);

		Vector3 pos = mHeroPos.transform.localPosition;

		if(index == "1")
			pos.y = -0.05f;
		else if(index == "2")
			pos.y = 0.04f;
		else if(index == "3")
			pos.y = 0.036f;
		else if(index == "4")
			pos.y = 0.292f;
		else if(index == "5")
			pos.y = 0.16f;
		else if(index == "6")
			pos.y = 0.43f;
		else if(index == "7")
			pos.y = 0f;
		else if(index == "8")
			pos.y = 0.32f;
		else if(index == "9")
			pos.y = 0.2f;
		else if(index == "10")
			pos.y = 0f;
		else if(index == "11")
			pos.y = 0.32f;
		else if(index == "12")
			pos.y = 0.35f;

		mHeroPos.transform.localPosition = pos;	
	}

	void MoveHero()
	{
		// Moves in 2D only, by at most deltaTime*mSpeed per frame, so it never overshoots the
		// goal; z is always forced to 0.
		Vector2 pos = Vector2.MoveTowards(new Vector3(transform.localPosition.x,transform.localPosition.y),mGoalPosition,Time.deltaTime*mSpeed);
		transform.localPosition = new Vector3(pos.x,pos.y,0);

		float dist = Vector2.Distance(transform.localPosition,mGoalPosition);
		// With an empty state, nothing happens on arrival. Any check here is repeated every frame
		// while the object stays near the goal.
		if(dist < 0.1f)
		{
			if(mState == "Start")
			{
				mGoalPosition = new Vector3(0,-0.2f,0);
				mSpeed = 0.6f;

				mStart = false;
				mState = string.Empty;

				if(mListner != null)
				{
					// The state, listener and tag are cleared before the call, so a listener that
					// sets a new goal inside its callback keeps its new values.
					csEventReceiver listener = mListner;
					string eventTag = mTag;
					mListner = null;
					mTag = string.Empty;
					listener.Listener(eventTag,null,null);
				}
			}
			else if(mState == "End")
			{
				mState = string.Empty;

				if(mListner != null)
				{
					csEventReceiver listener = mListner;
					string eventTag = mTag;
					mListner = null;
					mTag = string.Empty;
					listener.Listener(eventTag,null,null);
				}
			}
		}
	}

	public void SetGoalPos(Vector3 _pos,string _state = "",csEventReceiver _listener = null,string _tag = "")
	{
		mGoalPosition = _pos;
		mState = _state;

		// An empty state keeps the earlier listener and tag, but they are not called until a later
		// call sets a state again.
		if(mState != string.Empty)
		{
			mListner = _listener;
			mTag = _tag;
		}
	}

	public void SetSpeed(float _speed)
	{
		mSpeed = _speed;
	}

	/// <summary>
	/// Stores the amount removed for SpeedUp. For example, with speed 0.6 and _down 0.5, 0.3 is
	/// removed, leaving 0.3; SpeedUp adds 0.3 back. A second SpeedDown overwrites the stored
	/// amount, so SpeedUp only restores the last reduction.
	/// </summary>
	public void SpeedDown(float _down)
	{
		mDonwSpeedValue = mSpeed;
		mDonwSpeedValue *= _down;
		mSpeed -= mDonwSpeedValue;
	}

	public void SpeedUp()
	{
		mSpeed += mDonwSpeedValue;
		mDonwSpeedValue = 0;
	}
}
