using UnityEngine;


//싱글톤 사용법
//public class GPGSMng : Singleton<GPGSMng> {
//이런식으로 상속받은 다음
//모노비하이브 클래스를 하나 더 생성해서 GetInstace에 해당클래스를
//추가해준다.

//마지막으로 코드에서 호출할때는 GPGSMng.GetInstance()
//이런식으로 생성해서 호출하면 된다.
//싱글톤 은 컴포넌트 이기때문에 추가는 AddComponent <GPGSMng>();
public class Singleton <T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;
    public static T GetInstance
	{
		get
		{
			// Looks the component up in the scene once and caches it. It never creates one, so it
			// logs and returns null while none exists.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					Debug.Log("Nothing" + typeof(T).ToString());
					return null;
				}
			}
			return instance;
		}
	}
}
