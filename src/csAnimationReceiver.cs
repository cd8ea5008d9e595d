using UnityEngine;
using System;
using System.Collections.Generic;

public class csAnimationReceiver : MonoBehaviour
{

	// 애니메이션에서 쓰일 이벤트
	public csEventReceiver mListener		= null;
	public string mTag		 				= string.Empty;
	public string mFirstTag					= string.Empty;

	// 전달 인자
	public Dictionary<string, string> mInfo	= new Dictionary<string, string>();
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// With mInfo empty, mFirstTag is sent once and mTag afterwards. With entries, mTag and mInfo
	/// go out on every call.
	/// </summary>
	public void AnimationEventType()
	{
		// 메인 쪽으로 이벤트 발생 ( EventType 을 리턴 )
		if( mListener != null )
		{
			// 초기 실행의 경우 한번만 호출
			if( mInfo.Count < 1 )
			{
				if( mFirstTag != string.Empty )
				{
					mListener.Listener( mFirstTag );
					// Clearing this makes every later call fall through to mTag.
					mFirstTag	= string.Empty;
				}
				else
					mListener.Listener( mTag );
			}
			else
				mListener.Listener( mTag, mInfo );
		}
	}
}
