using UnityEngine;
public class csAndroidEventListener : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {

	}

	/*
	 // 종료 액티비티 콜백
	 추천팝업 콜백함수
	*/
	public void Result_Recommand_Popup(string _result){
		// Only "Y" ends the IGAWorks session and quits; any other result leaves the app running.
		if(_result == "Y"){
			IgaworksUnityPluginAOS.Common.endSession();
			Application.Quit();
		}
	}

	/*
	* 언어코드를 반환하는 함수
	* ko : 한국어
	* en : 영어
	* ja : 일본어
	* zh : 중문
	*/
	public void LanguageCode(string _languageCode){
		var _mapLanguageCode = new System.Collections.Generic.Dictionary<string,string>(){
			{"ko","kr"},
			{"en","en"},
			{"ja","jp"},
			{"zh","ch"},
		};



		var _solrofenLanguageCode = string.Empty;

		Debug.Log("LanguageCode  UNITY ===> (" + _languageCode + ")");

		// Unmapped device codes fall back to "en", e.g. "ja" -> "jp" but "fr" -> "en".
		if(_mapLanguageCode.ContainsKey(_languageCode)){
			_solrofenLanguageCode = _mapLanguageCode [_languageCode];
		}else{
			_solrofenLanguageCode = "en";
		}

		
		var sCurr = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		// The language is stored only while none is saved, so later device codes never overwrite
		// it. LoadScene takes effect after this frame, so the value is stored before SceneIntro
		// starts.
		if(sCurr == string.Empty){
			UnityEngine.SceneManagement.SceneManager.LoadScene("SceneIntro");
			csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_LANGUAGE" , _solrofenLanguageCode);
		}
		
		//solrofen lib 사용전에는 초기화 안시킨다. 폰이 수동모드인경우에는 강제로 꺼버렷기 때문에..

		var _CurrentScene = csPlayerSecure.GetInstance().GetString("CurrentScene");

		Debug.Log("CurrentScene === "+_CurrentScene);

		// 인텐트롤 받는 타이밍 , 오류를 없에기위해 조건부 강제발생
		if(_CurrentScene == "SceneLanguage"){
			csSolrofenLibManager.GetInstance();
		}

	}

}
