using UnityEngine;
using System.Collections.Generic;

//튜토리얼에서 가리킬 오브젝트를 찾는다 (MainGameController 오브젝트에 붙어있다)
public class csTutorialFindObject : MonoBehaviour {

	//[0] 은 메인 UI 의 버튼들이 들어있는 루트
	public List<GameObject> hierarchyContainer = new List<GameObject>();

	//_root 아래(손자까지)에서 이름이 _tag 인 트랜스폼을 찾는다. 없으면 null
	//_enable 은 부르는 곳 모두 false 로 넘긴다
	public Transform FindHeirachyTransform(Transform _root, bool _enable, string _tag = ""){

		foreach(Transform child in _root)
		{
			if(child.gameObject.name == _tag)
				return child;

			Transform _find = FindHeirachyTransform(child, _enable, _tag);

			if(_find != null)
				return _find;
		}

		return null;
	}
}
