// Stands in for the publisher's in-app and ad library (csSolrofenInAppManager):
// purchases go to the Prime31 billing stand-in; the rewarded video plays at once and reports its end as the
// SDK does (UnityAdsEnd on "MainGameController"); the offerwalls have no inventory.
using UnityEngine;

public class csSolrofenInAppManager {
	static csSolrofenInAppManager _instance = null;

	public static csSolrofenInAppManager GetInstance() {
		if (_instance == null) {
			_instance = new csSolrofenInAppManager();
		}
		return _instance;
	}

	public void PurchaseItem(string _sku) {
		GoogleIAB.purchaseProduct(_sku);
	}

	public bool GetEnableReadyUnityAD() {
		return true;
	}

	public void ShowUnityAD() {
		Debug.Log("csSolrofenInAppManager ShowUnityAD : video played");
		GameObject receiver = GameObject.Find("MainGameController");
		if (receiver == null) {
			Debug.Log("csSolrofenInAppManager UnityAdsEnd : no MainGameController");
			return;
		}
		receiver.SendMessage("UnityAdsEnd");
	}

	public void ShowActionTNK() {
		Debug.Log("csSolrofenInAppManager ShowActionTNK : no inventory");
	}

	public void ShowActionAdPopcon() {
		Debug.Log("csSolrofenInAppManager ShowActionAdPopcon : no inventory");
	}

	public void ShowTapJoyOperWall() {
		Debug.Log("csSolrofenInAppManager ShowTapJoyOperWall : no inventory");
	}
}
