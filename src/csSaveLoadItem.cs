using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One save/load slot button; a tap reports its slot index to the controller.
/// </summary>
public class csSaveLoadItem : MonoBehaviour {


	public UILabel mTitleLabel;						//저장위치 label
	public UISprite mCharaterSprite;				//캐릭터 sprite
	public UILabel mPositionLabel;					//포지션 label
	public UILabel mTimeLabel;						//시간 label

	public UISprite mButtonSprite;					//버튼 sprite

	public csEventReceiver mControllerListener;		//이밴트 전달을 위한 리스너


	public string mCurrentIndex = "0";				//현재 Slot

	public bool mEnableState = true;
								

	// Use this for initialization
	void Start () {}
	// Update is called once per frame
	void Update () {}


	//버튼 동작
	public void ButtonAction(){

		// Taps are ignored while mEnableState is false or no controller is set.
		if(mControllerListener != null && mEnableState == true){

			Dictionary<string,string> mParam = new Dictionary<string,string>();
			// The controller reads the slot from the "INDEX" key; the value is the string in
			// mCurrentIndex.
			mParam.Add("INDEX",mCurrentIndex);

			mControllerListener.Listener("ButtonActionState",mParam);

		}
	}
		
}
