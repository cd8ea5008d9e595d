using UnityEngine;

//기본적인 설치버튼 컨트롤 클래스
public class csInstallBtnLabelControl : MonoBehaviour {



	// Use this for initialization
	void Start () {


		var _currLanguage = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");

		// Only "kr" gets the Korean label; any other or unset language shows "Install".
		if(_currLanguage == "kr"){

			GetComponent<UILabel>().text = "구경가기";
		}else{

			GetComponent<UILabel>().text = "Install";
		} 

		//한국어면 구경가기
		//외국어면 다른버전으로 바꾸기
	}
}
