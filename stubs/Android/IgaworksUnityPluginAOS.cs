// Stands in for the IGAWorks Android plugin (IgaworksUnityPluginAOS): the session end and the local push
// reminders are logged; no notification is shown.
using UnityEngine;

public class IgaworksUnityPluginAOS {
	public static class Common {
		public static void endSession() {
			Debug.Log("Igaworks endSession");
		}
	}

	public static class LiveOps {
		public static void setNormalClientPushEvent(long _seconds, string _body, int _id, bool _alwaysShown) {
			Debug.Log("Igaworks push " + _id + " in " + _seconds + " s : " + _body);
		}

		public static void cancelClientPushEvent(int _id) {
			Debug.Log("Igaworks push " + _id + " cancelled");
		}
	}
}
