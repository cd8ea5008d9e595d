using UnityEngine;

public class csStringUtill {

	//설치마다 하나의 아이디. CURRENT_PLAYER_UNIQUE_UID 에 저장한다 (DeleteAll 할때도 이 값은 다시 써준다)
	public static string GetUniqueKey(){

		string _key = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_UNIQUE_UID");

		if(_key == string.Empty)
		{
			_key = System.Guid.NewGuid().ToString("N");
			csPlayerSecure.GetInstance().SetString("CURRENT_PLAYER_UNIQUE_UID", _key);
		}

		return _key;
	}
}
