/*
 * Keeps currency counts as strings in csPlayerSecure, each stored with a "Cash_" prefix. Reading
 * strips the prefix and treats an empty value as "0". Adding or subtracting parses both numbers
 * and writes the new total back. It can also copy the total to csGameInfoController. One lazily
 * created instance serves all callers.
 */
using UnityEngine;

//재화(CurrentGold, CurrentGem, PetItemCount, CurrentSkillPoint ...) 싱글톤. 값은 "Cash_N" 으로 저장한다.
public class csCashItemInfoManager {

	public csCashItemInfoManager(){
	}

	private static csCashItemInfoManager _instance = null;

	public static csCashItemInfoManager GetInstance() {
		if(_instance == null) {
			_instance = new csCashItemInfoManager();
		}
		return _instance;
	}

	public string GetItemCount(string _key){

		string _count = csPlayerSecure.GetInstance().GetString(_key).Replace("Cash_", string.Empty);

		if(_count == string.Empty)
			return "0";

		return _count;
	}

	//_save 가 true 이면 SetPlayerSecureData 에도 남겨서 클라우드 저장에 들어가게 한다
	public void AddItemCount(string _key, string _count, bool _save = true){

		// int.Parse throws if either string is not a whole number. For example, a stored
		// "Cash_120" plus "30" gives 150, which is saved as "Cash_150".
		int _result = int.Parse(GetItemCount(_key)) + int.Parse(_count);
		SetItemCount(_key, _result, _save);
	}

	public void SubItemCount(string _key, string _count){

		int _result = int.Parse(GetItemCount(_key)) - int.Parse(_count);
		// Subtractions are always copied to the secure save data, so there is no way to skip the
		// cloud copy here.
		SetItemCount(_key, _result, true);
	}

	void SetItemCount(string _key, int _count, bool _save){

		string _value = "Cash_" + _count.ToString();
		csPlayerSecure.GetInstance().SetString(_key, _value);

		if(_save)
			csGameInfoController.GetInstance().SetPlayerSecureData(_key, _value);
	}
}
