using UnityEngine;

//로딩 패널 : 문구와 도는 아이콘
public class csLoadingRotation : MonoBehaviour {

	public UILabel mLoadingLabel;
	public Transform mRotationObj;
	public float mSpeed = 360.0f;

	bool mIsRotation = false;

	//_rotation 이 false 이면 아이콘을 돌리지 않는다
	public void ShowLoading(string _text, bool _rotation = true){

		mLoadingLabel.text = _text;
		mIsRotation = _rotation;
		this.gameObject.SetActive(true);
	}

	public void CloseLoading(){

		mIsRotation = false;
		this.gameObject.SetActive(false);
	}

	void Update(){

		if(mIsRotation)
			mRotationObj.Rotate(new Vector3(0, 0, -mSpeed * Time.deltaTime));
	}
}
