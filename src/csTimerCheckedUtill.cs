using UnityEngine;

//서버시간(유닉스 초) 싱글톤. 받은 시간에서 흐른 시간을 더해서 돌려준다.
public class csTimerCheckedUtill {

	int mServerTime = 0;
	float mSetTime = 0;
	bool mServerTimeState = false;

	public csTimerCheckedUtill(){
	}

	private static csTimerCheckedUtill _instance = null;

	public static csTimerCheckedUtill GetInstance() {
		if(_instance == null) {
			_instance = new csTimerCheckedUtill();
		}
		return _instance;
	}

	//checkusertime.php 의 응답
	public void SetServerTime(string _time){

		mServerTime = int.Parse(_time.Trim());
		//timeScale 에 영향을 받지 않는 시간
		mSetTime = Time.realtimeSinceStartup;
		mServerTimeState = true;
	}

	//아직 받지 못했으면 0
	public int GetServerTime(){

		if(mServerTimeState == false)
			return 0;

		return mServerTime + (int)(Time.realtimeSinceStartup - mSetTime);
	}

	public bool ServerTimeState(){

		return mServerTimeState;
	}
}
