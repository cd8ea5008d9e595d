/*
 * Wraps Google Play Games sign-in for the game and exposes the signed-in player's identity.
 * GetInstance lazily creates a dedicated GameObject that carries this component. InitializeGPGS
 * must run first: it activates the Play Games platform and starts authentication. The casts to
 * PlayGamesPlatform elsewhere depend on that activation. The shared bLogin flag is cleared there
 * and then overwritten by each auth or logout callback, and other components poll it.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPGSMng : Singleton<GPGSMng> {

	//싱글톤 생성후 Init까지
	public static GPGSMng _instance = null;
	public static GPGSMng GetInstance(){
		// Uses its own _instance field, not the base class's instance, so only objects created
		// here are cached.
		if (_instance == null) {
			//overcount를 피하기 위해서 할당해주고

			var go = new GameObject("GPGSMngObject");
			go.AddComponent <GPGSMng>();
			_instance = go.GetComponent<GPGSMng>();
			_instance.CustomInit();

		}

		return _instance;

	}

	//커스텀 Init함수 , 싱글톤 클래스마다 이름이겹치면 해당 에러가발생한다.
	public void CustomInit()
	{
	}	
	public bool bLogin {get;set;}

	/// <summary>
	/// bLogin is reset here, then OnAuthenticate records the sign-in result in it.
	/// </summary>
	public void InitializeGPGS()
	{
		// Cleared before authenticating so pollers show logged-out until OnAuthenticate reports
		// success.
		bLogin = false;

		var config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        PlayGamesPlatform.InitializeInstance(config);
    	// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = false;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		// Authentication is asynchronous, so bLogin only changes later when OnAuthenticate runs.
		PlayGamesPlatform.Instance.localUser.Authenticate(OnAuthenticate);

	}

	public void OnAuthenticate(bool _result)
	{

		Debug.Log("OnAuthenticate : "+_result);

		bLogin = _result;
	}
	
	public void LoginGPGS()
	{
		if(!Social.localUser.authenticated)
		{
			Debug.Log("LoginGPGS");
			Social.localUser.Authenticate(LoginCallBackGPGS);
			
		}
	}

	public void LoginCallBackGPGS(bool result)
	{
		Debug.Log("LoginCallBackGPGS "+result);

		bLogin = result;

		// The email is only logged here; the returned value is discarded.
		GetUserEmail();
	}

	public void LogoutGPGS()
	{
		//구글 로그아웃

		if(Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).SignOut();
			Debug.Log("LogoutGPGS 로그인이 되어 있으면");

			// Only reset when a session was active; otherwise bLogin keeps its current value.
			bLogin = false;
		}
	}

	//토큰은 현재 사용하지않음
	public string GetLoginToken()
	{
		if(Social.localUser.authenticated)
		{
			return ((PlayGamesPlatform)Social.Active).GetToken();
		}
		return string.Empty;
	}

	public string GetUserEmail()
	{
		if(Social.localUser.authenticated)
		{
			string  sReturn = ((PlayGamesPlatform)Social.Active).GetUserEmail();

			Debug.Log("GetUserEmail : Social.localUser.authenticated  : "+sReturn);

			return sReturn;
		}

		Debug.Log("GetUserEmail : Social.localUser.authenticated = false");
		return string.Empty;
	}


	public Texture2D GetImageGPGS()
	{
		if(Social.localUser.authenticated)
		{
			return Social.localUser.image;
		}
		
		return null;
	}

	public string GetNameGPGS()
	{
		if(Social.localUser.authenticated)
		{
			return Social.localUser.userName;
		}
		
		// Unlike GetUserID and GetUserEmail, this returns null rather than an empty string when
		// signed out.
		return null;
	}
	
	public string GetUserID()
	{
		if(Social.localUser.authenticated)
		{
			return Social.localUser.id;
		}
		
		return string.Empty;
	}
}
