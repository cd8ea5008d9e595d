// Stands in for the TNK ad SDK's receiving handler (MyTnkHandler): the "TNKReceiveHandler" object kept
// across scenes; with no ad inventory the SDK stand-in sends it nothing.
using UnityEngine;

public class MyTnkHandler : MonoBehaviour {
	static MyTnkHandler _instance = null;

	public static MyTnkHandler GetInstance() {
		if (_instance == null) {
			GameObject handlerObj = new GameObject("TNKReceiveHandler");
			_instance = handlerObj.AddComponent<MyTnkHandler>();
			DontDestroyOnLoad(handlerObj);
		}
		return _instance;
	}
}
