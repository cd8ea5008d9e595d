using UnityEngine;

/// <summary>
/// Counts down whole seconds on a label and sends a tag to the listener when it reaches zero.
/// </summary>
public class csTimerUIController : MonoBehaviour {

	public UILabel mCountLabel;
		
	//이벤트 리스너
	public csEventReceiver mListener = null;
	//ShowTimer -> gameObject active true & timerLoop

	//초기 타임 세팅
	public int mTimeCount = 0;
	
	//타이머가 모두 돌았을때 listener에게 전달할 Tag
	public string mTag = string.Empty;

	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	//타이머 보여주기
	public void ShowTimer(int _seconds, csEventReceiver _listener, string _tag){
		mTag = _tag;
		mListener = _listener;
		
		mTimeCount = _seconds;
		
		gameObject.SetActive(true);
		CurrentLabelRefresh();
		
		CancelInvoke("TimerLoop");
		// Each tick schedules the next one with a one-second Invoke instead of a repeating call,
		// and earlier invokes are cancelled first.
		Invoke("TimerLoop",1f);
	}
	
	
	//1초 타이머
	public void TimerLoop(){
		
		mTimeCount -= 1;
		if(mTimeCount > 0){
			CurrentLabelRefresh();
			Invoke("TimerLoop",1f);
		}else{
			CurrentLabelRefresh();
			// This pending tick is cancelled by TimerClose below, so the count does not go below
			// zero.
			Invoke("TimerLoop",1f);
			
			//이벤트센터에 리젼하기
			mListener.Listener(mTag);
			mListener = null;
			
			TimerClose();
		}
	}

	//현재 카운트를 가져오기
	public int GetCurrentCount(){
		return mTimeCount;
	}

	//텀이머 종료
	public void TimerClose(){
		CancelInvoke("TimerLoop");
		
		gameObject.SetActive(false);
	}


	//타이머 다시 동작하기
	public void ResumeTimer(csEventReceiver _listener, string _tag){
		
		// A finished timer reports at once without showing itself, and keeps its old tag and
		// listener.
		if(mTimeCount <= 0){
			_listener.Listener(_tag);
			return;
		}
		
		mListener = _listener;
		mTag = _tag;
		
		gameObject.SetActive(true);
		CurrentLabelRefresh();
		
		CancelInvoke("TimerLoop");
		Invoke("TimerLoop",1f);
	}
	
	
	//현재 label 모습 보여주기
	public void CurrentLabelRefresh(){
		//남은 시간
		int mCurrentMinute = mTimeCount / 60;
		int mCurrentSecond = mTimeCount % 60;
			
		// D2 pads to two digits, so 125 seconds shows as "02:05"; 6000 seconds or more gives three
		// minute digits.
		string mMinuteString = string.Format("{0:D2}",mCurrentMinute);
		string mSecondString = string.Format("{0:D2}",mCurrentSecond);
		
		mCountLabel.text = mMinuteString + ":" + mSecondString;
	}
	
}
