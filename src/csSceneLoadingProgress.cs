using UnityEngine;
using System.Collections;


//원하는 씬으로 바로 넘어가도록 함

public class csSceneLoadingProgress : MonoBehaviour
{

	public	UISlider Script;
	public	UISlider ScriptPercent;

	//퍼센트 표시
	public	UILabel textScript;

	AsyncOperation async;
	bool IsLoadGame = false;
	float fTime = 0.0f;
	// Use this for initialization
	public IEnumerator StartLoad(string strSceneName)
	{
		// IsLoadGame makes the load start only once, even if StartLoad is run again.
		if( !IsLoadGame)
		{
			IsLoadGame = true;
			AsyncOperation async = Application.LoadLevelAsync(strSceneName);
			
			while (!async.isDone) 
			{
				// Shows progress as a whole percentage, e.g. 0.456 -> 46.
				float p = async.progress *100.0f;
				int pRounded = Mathf.RoundToInt(p);
				textScript.text = pRounded.ToString();
				yield return true;
			}
		}
	}
	void Start ()
	{
		// Always loads SceneGame, passed as the coroutine's argument.
		StartCoroutine("StartLoad" , "SceneGame");
	}
	
	// Update is called once per frame
	void Update () {
		fTime += Time.deltaTime;
		if (fTime >= 1.0f) {
			fTime = 0.0f;
		}
	}
}
