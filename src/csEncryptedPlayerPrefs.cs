using UnityEngine;
using System.Security.Cryptography;
using System.Text;

//PlayerPrefs 에 값과 체크값을 같이 저장한다. 밖에서 값을 고치면 체크값이 맞지 않아 빈 문자열을 돌려준다.
public static class csEncryptedPlayerPrefs {

	public static string[] keys;

	//키 + 값 + keys 를 이어붙인 MD5
	static string CheckValue(string _key, string _value){

		byte[] _hash = MD5.HashData(Encoding.UTF8.GetBytes(_key + _value + string.Join("", keys)));
		return System.Convert.ToHexString(_hash);
	}

	public static void SetString(string _key, string _value){

		PlayerPrefs.SetString(_key, _value);
		PlayerPrefs.SetString(_key + "_Check", CheckValue(_key, _value));
	}

	//없는 키나 체크값이 맞지 않으면 ""
	public static string GetString(string _key){

		string _value = PlayerPrefs.GetString(_key);

		if(PlayerPrefs.GetString(_key + "_Check") != CheckValue(_key, _value))
			return string.Empty;

		return _value;
	}
}
