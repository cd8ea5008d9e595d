// Stands in for the game's Android native bridge (csAndroidPlugInManager): links and the ADAM banner are
// logged (no browser, no ad inventory); the exit and recommend dialogs answer "Y" (the player confirms)
// through csAndroidEventListener.Result_Recommand_Popup, as the native side does with UnitySendMessage.
using UnityEngine;

public class csAndroidPlugInManager {
	static csAndroidPlugInManager _instance = null;

	public static csAndroidPlugInManager GetInstance() {
		if (_instance == null) {
			_instance = new csAndroidPlugInManager();
		}
		return _instance;
	}

	public void MoveOtherProcess(string _url) {
		Debug.Log("csAndroidPlugInManager MoveOtherProcess " + _url);
	}

	public void ShowAd_ADAM_TOP() {
		Debug.Log("csAndroidPlugInManager ShowAd_ADAM_TOP : no inventory");
	}

	public void ShowExitPopup(string _code) {
		Debug.Log("csAndroidPlugInManager ShowExitPopup " + _code);
		AnswerPopup("Y");
	}

	public void ShowRecommandPopup(string _code) {
		Debug.Log("csAndroidPlugInManager ShowRecommandPopup " + _code);
		AnswerPopup("Y");
	}

	void AnswerPopup(string _result) {
		csAndroidEventListener listener = UnityEngine.Object.FindObjectOfType(typeof(csAndroidEventListener)) as csAndroidEventListener;
		if (listener == null) {
			Debug.Log("csAndroidPlugInManager popup result " + _result + " : no csAndroidEventListener");
			return;
		}
		listener.gameObject.SendMessage("Result_Recommand_Popup", _result);
	}
}
