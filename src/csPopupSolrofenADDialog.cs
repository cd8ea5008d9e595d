/*
 * Mid-size ad dialog filled from one row dictionary. SettingData records a "mid" call for the
 * row's pid and loads the title image, icon, title and description. Moving reports a click and
 * opens link_path only from the click callback.
 */
using UnityEngine;

public class csPopupSolrofenADDialog : MonoBehaviour {

	public csSolrofenWebImageLoader mTitleImage;
	public csSolrofenWebImageLoader mIconImage;
	public System.Collections.Generic.Dictionary<string,string> mCurrentInfo;
	public UILabel mTitleLabel;
	public UILabel mDescLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void SettingData(System.Collections.Generic.Dictionary<string,string> _info){
		
		mCurrentInfo = _info;


		// Reported before any key lookups below, so this runs even if a later key is missing and
		// throws.
		csSolrofenLibManager.GetInstance().CheckStatusServer_Call(mCurrentInfo["pid"],"mid");
		
		Debug.Log("SettingData  : "+_info["order_mid"]);
		//타이틀이미지 세팅
		mTitleImage.AsyncLoadImage(_info["mid_ad_path"]);
		//아이콘이미지
		mIconImage.AsyncLoadImage(_info["icon_path"]);
		//타이틀
		mTitleLabel.text = _info["title"];
		//서브타이틀
		mDescLabel.text = _info["desc"];
	}
	
	//종료버튼액션
	public void ButtonActionClose(){
		// Unity destroys the object only after the current frame's update, so code after this call
		// in the same method still executes.
		Destroy(this.gameObject);
	}
	
	public void ButtonActionMove(){

		ButtonActionClose();

		// The link opens only when this callback fires, and it reads mCurrentInfo from the field
		// at that time.
		csSolrofenLibManager.GetInstance().CheckStatusServer_Click(mCurrentInfo["pid"],"mid" , delegate(){
			csAndroidPlugInManager.GetInstance().MoveOtherProcess(mCurrentInfo["link_path"]); 
		});	

	}
}
