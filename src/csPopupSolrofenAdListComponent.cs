using UnityEngine;

//Info의 Row하나가 가지는 컴포넌트 클래스, 생성된 객체가 가지게 되는 컴포넌트이다.
//기본적으로 SettingData메서드 를 실행해 주어야 함

public class csPopupSolrofenAdListComponent : MonoBehaviour {

	public csSolrofenWebImageLoader mTitleImage;

	public System.Collections.Generic.Dictionary<string,string> mCurrentInfo;
	public UILabel mTitleLabel;
	public UILabel mDescLabel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//데이터를 세팅한다 Row Data정보를 Json으로 항상 가지고 있도록 함.
	public void SettingData(System.Collections.Generic.Dictionary<string,string> _info){
		
		// Called again whenever the list recycles this row, so every field is overwritten.
		// order_applist is only logged, but it must exist or the lookup throws.
		mCurrentInfo= _info;
		
		//이미지를 위의 CDN을 타고올라가서 가져옴
		Debug.Log("SettingData  : "+_info["order_applist"]);

		mTitleImage.AsyncLoadImage(_info["icon_path"]);
		
		
		//타이틀을 세팅함
		mTitleLabel.text = _info["title"];
		
		//디테일텍스트를 세팅함
		mDescLabel.text = _info["desc"];
	}



	//아이템 선택버튼 
	public void ButtonActionMove(){

		// Opens the link directly, without the status-server calls the popups make.
		csAndroidPlugInManager.GetInstance().MoveOtherProcess(mCurrentInfo["link_path"]); 
	}
}
