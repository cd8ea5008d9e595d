// Stands in for the publisher's account library (csSolrofenAccountManager): the login succeeds for the
// signed-in local user of the Play Games stand-in and answers on the caller's thread.
using System;
using System.Collections.Generic;
using UnityEngine;

public class csSolrofenAccountManager {
	public enum LoginType {
		LoginType_GOOGLE
	}

	static csSolrofenAccountManager _instance = null;

	public static csSolrofenAccountManager GetInstance() {
		if (_instance == null) {
			_instance = new csSolrofenAccountManager();
		}
		return _instance;
	}

	public void TryToLogin(LoginType _type, Action<Dictionary<string, string>> _callback) {
		Dictionary<string, string> result = new Dictionary<string, string>();
		result.Add("RESULT", Social.localUser.authenticated ? "SUCCESS" : "FAIL");
		Debug.Log("csSolrofenAccountManager TryToLogin " + _type + " : " + result["RESULT"]);
		_callback(result);
	}
}
