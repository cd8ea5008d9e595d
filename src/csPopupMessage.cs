using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a queue of messages one at a time, typing each into the label letter by letter; a tap
/// finishes the current message or moves to the next.
/// </summary>
public class csPopupMessage : MonoBehaviour {

	public UILabel mMessageLabel;					//메시지 글씨가 담길 label컴포넌트

	public csEventReceiver mListener;				//이밴트 전달을 위한 리스너
	public string mCurrentString = string.Empty;	//현재 보여지는 string
	public List<string> mMessageContainer = new List<string>();	//메시지를 전달할 string container
	public string mResultTag = string.Empty;					//메시지를 표시하고 난 다음 전달할 tag	

    void OnEnable() {
    }

	//버튼을 누르면 화면에 보이는 텍스트를 전부 표시 또는 다음메시지 표시
	public void MessageButtonAction(){

		UILabel mLabel = mMessageLabel;

		//보여줄 메시지가 있으면
		if(mMessageContainer.Count > 0){
			string mPopupString = mMessageContainer[0];
	
			//메시지를 표시하고 있는중 이면 다 표시 하기
			if(mPopupString.Length != mLabel.text.Length){
				CancelInvoke("TryToShowString");
				mLabel.text = mPopupString;
				return;
			}else{

				//메시지 텍스트 비우기
				mLabel.text = string.Empty;
				//한메시지 뽑기
				mMessageContainer.RemoveAt(0);
			}
		}


		//팝업 메시지가 없으면 Background이벤트 호출 하기
		if(mMessageContainer.Count == 0){
			// Stops the typing loop before notifying the listener, so nothing writes to the label
			// after the last message is gone.
			CancelInvoke("TryToShowString");

			//남아있는 리스너가 있으면 리스너에 이벤트를 전송하기
			if(mListener != null){
				// The listener gets only the tag passed to ShowMessagePopup; the info and
				// transform arguments are always null here.
				mListener.Listener(mResultTag,null,null);
			}else{
			}
		}else{				
			StartAnimationDone();
		}
	}


	//메시지 출력하는  Invoke부분 처리하고 메시지 출력하는 부분
	public void StartAnimationDone(){

		UILabel mLabel = mMessageLabel;

		//혹시라도 invoke가 동작하고 있으면 앞에 invoke 종료하기
		if(IsInvoking("TryToShowString") == true){
			CancelInvoke("TryToShowString");
		}

		mLabel.text = string.Empty;
		InvokeRepeating("TryToShowString",0.02f,0.02f);	//0.02초마다 문자열 한개씩 보여주기
	}

	//글자 하나 더 보여주기
	public void TryToShowString(){

		UILabel mLabel = mMessageLabel;

		if(mMessageContainer.Count > 0){

			mCurrentString = mMessageContainer[0];

			string mShownString = mLabel.text;
			// Once the label holds the whole message, each tick does nothing until the next tap.
			if(mShownString.Length < mCurrentString.Length){

				string mNextString = string.Empty;
				
				string mNextLetter = mCurrentString.Substring(mShownString.Length,1);
				// A "[" starts an NGUI markup tag, which is revealed whole so raw tag text never
				// shows mid-typing.
				if(mNextLetter == "["){

					// An eight-character tag such as a colour code "[rrggbb]" has "]" at offset 7
					// and is added in one step.
					if(mShownString.Length + 8 <= mCurrentString.Length){
						string mLongTagEnd = mCurrentString.Substring(mShownString.Length + 7,1);
						if(mLongTagEnd == "]"){
							mNextString = mCurrentString.Substring(0,mShownString.Length + 8);
						}else if(mCurrentString.Substring(mShownString.Length + 2,1) == "]"){
							mNextString = mCurrentString.Substring(0,mShownString.Length + 3);
						}else{
							mNextString = mCurrentString.Substring(0,mShownString.Length + 1);
						}
					}else{
						// A three-character tag such as "[-]" has "]" at offset 2; otherwise the
						// "[" is shown as a single letter.
						if(mShownString.Length + 3 <= mCurrentString.Length){
							string mShortTagEnd = mCurrentString.Substring(mShownString.Length + 2,1);
							if(mShortTagEnd == "]"){
								mNextString = mCurrentString.Substring(0,mShownString.Length + 3);
							}else{
								mNextString = mCurrentString.Substring(0,mShownString.Length + 1);
							}
						}else{
							mNextString = mCurrentString.Substring(0,mShownString.Length + 1);
						}

					}
				}else{
					mNextString = mCurrentString.Substring(0,mShownString.Length + 1);

				}
				mLabel.text = mNextString;					
			}else{

			}

		}else{
			CancelInvoke("TryToShowString");
		}

	}

	//보여줄 메시지를 결정하기
	public void ShowMessagePopup(List<string> _message,csEventReceiver _listener = null , string _tag = ""){
	
		gameObject.SetActive(true);

		mResultTag = _tag;
		mListener = _listener;

		mMessageLabel.gameObject.SetActive(true);
		mMessageLabel.text = string.Empty;

		mMessageContainer.Clear();

		for(int i = 0;i < _message.Count; i++){
			mMessageContainer.Add(_message[i]);
		}

		StartAnimationDone();
	}

}
