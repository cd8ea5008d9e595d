/*
 * Lazily created wrapper that stores string settings through csEncryptedPlayerPrefs.
 */
using UnityEngine;
//이클래스를 생성한 다음에 설정값을 저장하고 추출하면된다.
public class csPlayerSecure {

	public csPlayerSecure(){

		// GetInstance runs this constructor before any get or set, so these five keys are assigned
		// to csEncryptedPlayerPrefs before it is first used through this class.
		csEncryptedPlayerPrefs.keys = new string[5];
		csEncryptedPlayerPrefs.keys[0] = "PLCHLDR0";
		csEncryptedPlayerPrefs.keys[1] = "PLCHLDR1";
		csEncryptedPlayerPrefs.keys[2] = "PLCHLDR2";
		csEncryptedPlayerPrefs.keys[3] = "PLCHLDR3";
		csEncryptedPlayerPrefs.keys[4] = "PLCHLDR4";
	}

	//싱글톤
	private static csPlayerSecure _instance = null;
	public static csPlayerSecure GetInstance() {
		if(_instance == null) {
			_instance = new csPlayerSecure();
		}
		return _instance;
	}

	public void SetString(string _key , string _value){
		
		csEncryptedPlayerPrefs.SetString(_key, _value);
	}
	
	public string GetString(string _key){

		
		string returnValue = csEncryptedPlayerPrefs.GetString(_key);
		return returnValue;
	}



}
