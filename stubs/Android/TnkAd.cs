// Stands in for the TNK ad SDK (TnkAd.Plugin): no ad inventory; calls are logged, the point query finds no
// points and calls no handler, and no interstitial or offerwall opens.
using UnityEngine;

namespace TnkAd {
	public class Plugin {
		static Plugin _instance = null;

		public static Plugin Instance {
			get {
				if (_instance == null) {
					_instance = new Plugin();
				}
				return _instance;
			}
		}

		public void setUserName(string _name) {
			Debug.Log("TnkAd setUserName " + _name);
		}

		public void applicationStarted() {
			Debug.Log("TnkAd applicationStarted");
		}

		public void showAdList() {
			Debug.Log("TnkAd showAdList : no inventory");
		}

		public void queryPoint(string _handlerName) {
			Debug.Log("TnkAd queryPoint " + _handlerName + " : no points");
		}

		public void prepareInterstitialAd(string _type) {
			Debug.Log("TnkAd prepareInterstitialAd " + _type + " : no inventory");
		}

		public void showInterstitialAd() {
			Debug.Log("TnkAd showInterstitialAd : no inventory");
		}
	}
}
