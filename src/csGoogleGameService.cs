/*
 * Drives a test UI for Google Play Games through GPGSMng. Start begins initialization and sign-in.
 * Update then polls the shared bLogin flag every frame to switch the login label and fill in the
 * player's name and picture. The remaining button handlers forward to login, logout, offerwall,
 * recommend-popup and cloud save/load managers.
 */
using UnityEngine;

public class csGoogleGameService : MonoBehaviour {

//----------------------------------------------------------
//  ∏‚πˆ«‘ºˆ
//----------------------------------------------------------
	
	public UILabel Login_Label;
	public UILabel User_Label;
	public UITexture User_Texture;
	

// Use this for initialization
	void Start () {
		// Also creates GPGSMng's GameObject on first access, and starts the asynchronous sign-in
		// that Update later observes through bLogin.
		GPGSMng.GetInstance().InitializeGPGS();
	}


// Update is called once per frame
	void Update () {
	

		// The label is rewritten every frame rather than on change, so it follows bLogin within
		// one frame.
		if(GPGSMng.GetInstance().bLogin == false)
		{
			Login_Label.text = "Login";
		}
		else
		{
			Login_Label.text = "Logout";
			SettingUser();
		}
	}

	public void ButtonActionLogin(){
		Debug.Log("ButtonActionLogin");

		// Checked here as well as inside LoginGPGS, so a press while already signed in only logs.
		if(Social.localUser.authenticated == false)
		{
			GPGSMng.GetInstance().LoginGPGS();
			Debug.Log("TryLogin Google");
		}
	}

	public void ButtonActionLogout(){
		Debug.Log("ButtonActionLogout");

		if(Social.localUser.authenticated)
		{
			GPGSMng.GetInstance().LogoutGPGS();
			Debug.Log("TryLogout Google");
		}
	}
	public void ButtonActionTNK(){
		Debug.Log("ButtonActionTNK");

		csSolrofenInAppManager.GetInstance().ShowActionTNK();

	}

	public void ButtonActionPOPCON(){
		Debug.Log("ButtonActionPOPCON");
		
		csSolrofenInAppManager.GetInstance().ShowActionAdPopcon();
	}

	public void ButtonActionTAPJOY(){
		Debug.Log("ButtonActionTAPJOY");
		
		csSolrofenInAppManager.GetInstance().ShowTapJoyOperWall();
	}

	public void ButtonActionSolrofen(){
		Debug.Log("ButtonActionSolrofen");
		
		csAndroidPlugInManager.GetInstance().ShowRecommandPopup("201506");
	}


	void SettingUser(){
		//Andorid 에서는 Image로드 시점이 늦는대..?ㅡㅡ;;
		if(User_Texture.mainTexture != null) return;

		User_Label.enabled = true;
		User_Texture.enabled = true;

		User_Label.text = GPGSMng.GetInstance().GetNameGPGS();
		User_Texture.mainTexture = GPGSMng.GetInstance().GetImageGPGS();
	}

	public void ButtonActionSave(){
		csDataSaveLoadController.GetInstance().DataSave();
	}
	
	public void ButtonActionLoad(){
		csGoogleplayGameServiceManager.LoadFromCloud();
	}

}
