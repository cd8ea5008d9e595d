/*
 * Full-screen ad popup. SettingData must be called first with a row dictionary; it records a "cpm"
 * call for the row's pid and loads the portrait or landscape image. Closing destroys the popup
 * after a short delay. Moving reports a click and opens link_path from the click callback.
 */
using UnityEngine;

public class csPopupFullADController : MonoBehaviour {


	public csSolrofenWebImageLoader mTitleImage;
	public System.Collections.Generic.Dictionary<string,string> mCurrentInfo;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void SettingData(System.Collections.Generic.Dictionary<string,string> _info){
		
		mCurrentInfo = _info;
		
		
		// The dictionary must contain "pid", both image path keys and later "link_path"; a missing
		// key makes the indexer throw.
		csSolrofenLibManager.GetInstance().CheckStatusServer_Call(mCurrentInfo["pid"],"cpm");
		
		Debug.Log("SettingData  : "+_info["land_full_ad_path"]);
		// A 1080x1920 screen is taller than wide and gets the portrait image; a square or wider
		// screen gets the landscape one.
		if(Screen.height > Screen.width)
			mTitleImage.AsyncLoadImage(_info["port_full_ad_path"]);
		else
			mTitleImage.AsyncLoadImage(_info["land_full_ad_path"]);

	}
	
	//종료버튼액션
	public void ButtonActionClose(){

		//0.5초뒤에 종료되게함
		Invoke("DelayedClose" , 0.5f);

	}

	public void DelayedClose(){
		
		Destroy(this.gameObject);

	}


	public void ButtonActionMove(){

		// Only schedules destruction 0.5 seconds ahead, so the click report below still runs on a
		// live object.
		ButtonActionClose();
		
		csSolrofenLibManager.GetInstance().CheckStatusServer_Click(mCurrentInfo["pid"],"cpm" , delegate(){
			csAndroidPlugInManager.GetInstance().MoveOtherProcess(mCurrentInfo["link_path"]); 

		});	
		
	}

}
