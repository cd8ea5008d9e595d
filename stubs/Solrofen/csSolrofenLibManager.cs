// Stands in for the publisher's house-ad library (csSolrofenLibManager): no house-ad inventory; impressions
// and clicks are logged and a click runs the caller's action at once.
using System;
using UnityEngine;

public class csSolrofenLibManager {
	static csSolrofenLibManager _instance = null;

	public static csSolrofenLibManager GetInstance() {
		if (_instance == null) {
			_instance = new csSolrofenLibManager();
		}
		return _instance;
	}

	public void ShowPopupSolrofenADFull() {
		Debug.Log("csSolrofenLibManager ShowPopupSolrofenADFull : no inventory");
	}

	public void CheckStatusServer_Call(string _pid, string _type) {
		Debug.Log("csSolrofenLibManager impression " + _pid + " " + _type);
	}

	public void CheckStatusServer_Click(string _pid, string _type, Action _callback) {
		Debug.Log("csSolrofenLibManager click " + _pid + " " + _type);
		_callback();
	}
}
