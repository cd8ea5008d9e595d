/*
 * Keeps one lazily created manager that finds child objects by name and instantiates prefabs or
 * particles loaded from Resources by path.
 */
using UnityEngine;

//게임오브젝트 매니저 싱글톤

public class csGameObjectManager {
	string mPrefabPath = "Prefabs";
	string mParticlePath = "Particles/";

	public csGameObjectManager(){
	}
	
	private static csGameObjectManager _instance = null;
	
	public static csGameObjectManager GetInstance() {
		if(_instance == null) {
			_instance = new csGameObjectManager();
		}
		return _instance;
	}


	//인자로 받은 문자열에 해당하는 자식의 게임오브젝트를 리턴
	public GameObject GetChildObjectFromObjectString(GameObject _gameObject ,string _childName){

		Transform _transform= _gameObject.GetComponent<Transform>();	
		
		// Enumerating a Transform visits direct children only, and the first child whose name
		// matches exactly is returned.
		foreach(Transform child in _transform){


			if(child.gameObject.name == _childName)
			{
				return child.gameObject;
			}
		}

		return null;
	}

	//인자로 받은 문자열에 해당하는 게임오브젝트 리턴
	public GameObject GetGameObjectFromPrefabString(string _prefabName , string _subdir = ""){
		//파일명과 스트링이 같도록 한다
	
		GameObject returnGameObject = Object.Instantiate(Resources.Load(@mPrefabPath + _subdir +"/"+_prefabName,typeof(GameObject))) as GameObject;

		
		return  returnGameObject;
	}
	
	//파틱클
	public GameObject GetParticleFromParticleName(string _particleName){

		// With the "Particles/" prefix, the name "Fire" loads "Particles/Fire".
		GameObject _returnGameObject = Object.Instantiate(Resources.Load(mParticlePath + _particleName,typeof(GameObject))) as GameObject;

		return  _returnGameObject;
	}


}
