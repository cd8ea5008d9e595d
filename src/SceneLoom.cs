/*
 * Runs actions queued from any thread in this component's Update, on one lazily made object that
 * survives scene loads and holds the only queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//다른 쓰레드에서 넣은 일을 메인쓰레드의 다음 Update 에서 실행한다
public class SceneLoom : MonoBehaviour {

	private static SceneLoom _instance = null;

	public static SceneLoom GetInstance() {
		if(_instance == null) {
			GameObject newObj = new GameObject("SceneLoom");
			DontDestroyOnLoad(newObj);
			_instance = newObj.AddComponent<SceneLoom>();
		}
		return _instance;
	}

	List<Action> mActionList = new List<Action>();

	public SceneLoom Loom {
		get { return this; }
	}

	public void QueueOnMainThread(Action _action){

		lock(mActionList)
		{
			mActionList.Add(_action);
		}
	}

	void Update(){

		List<Action> _runList;

		lock(mActionList)
		{
			// The actions are copied and the list cleared under the lock, then run outside it, so
			// an action can queue another without deadlock; that one waits for the following
			// Update.
			_runList = new List<Action>(mActionList);
			mActionList.Clear();
		}

		for(int i = 0; i < _runList.Count; ++i)
		{
			_runList[i]();
		}
	}
}
