using UnityEngine;
using System.Collections.Generic;

//메세지 레이어 : 확인 버튼 하나짜리 메세지와 예/아니오 메세지
//버튼을 누르면 닫고 listener 에 tag 와 RESULT(Y/N) 를 보낸다
public class csCashShopSecondLayerController : MonoBehaviour {

	public UILabel mMessageLabel;
	public GameObject mOkButtonObj;
	public GameObject mSelectButtonObj;

	csEventReceiver mListener;
	string mTag = string.Empty;

	public void ShowMessage(string _message, csEventReceiver _listener, string _tag){

		SetMessage(_message, _listener, _tag);
		mOkButtonObj.SetActive(true);
		mSelectButtonObj.SetActive(false);
	}

	public void ShowMessageSelectAlert(string _message, csEventReceiver _listener, string _tag){

		SetMessage(_message, _listener, _tag);
		mOkButtonObj.SetActive(false);
		mSelectButtonObj.SetActive(true);
	}

	void SetMessage(string _message, csEventReceiver _listener, string _tag){

		mListener = _listener;
		mTag = _tag;
		mMessageLabel.text = _message;
		this.gameObject.SetActive(true);
	}

	public void ButtonActionOk(){

		Close("Y");
	}

	public void ButtonActionYes(){

		Close("Y");
	}

	public void ButtonActionNo(){

		Close("N");
	}

	//먼저 닫고 알려준다 (받는 쪽에서 다시 메세지를 띄울 수 있다)
	void Close(string _result){

		csBGMManager.PlayEffect("sound_0_09_ui_click");
		this.gameObject.SetActive(false);

		csEventReceiver _listener = mListener;
		mListener = null;

		if(_listener != null)
		{
			Dictionary<string, string> _info = new Dictionary<string, string>();
			_info.Add("RESULT", _result);
			_listener.Listener(mTag, _info);
		}
	}
}
