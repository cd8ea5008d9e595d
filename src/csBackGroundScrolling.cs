/*
 * Every frame, moves the texture of each listed background layer sideways by the speed given to
 * SetSpeed. The scroller's own mIsPlay stops all layers at once, and each layer's mIsPlay stops
 * only that layer.
 */
using UnityEngine;
using System.Collections.Generic;

//전투 배경 스크롤 : 진행중(mIsPlay)인 배경의 텍스쳐 오프셋을 속도만큼 옮긴다
public class csBackGroundScrolling : MonoBehaviour {

	public csBattleGameController mGameController;
	public bool mIsPlay = true;
	public List<csBackGroundLayer> mBgControllerList = new List<csBackGroundLayer>();

	float mSpeed = 0;

	public void SetSpeed(float _speed){

		mSpeed = _speed;
	}

	void Update(){

		if(mIsPlay == false)
			return;

		for(int i = 0; i < mBgControllerList.Count; ++i)
		{
			if(mBgControllerList[i].mIsPlay)
			{
				Material _mat = mBgControllerList[i].GetComponent<Renderer>().material;
				// The x offset keeps growing and y is always reset to 0. For example, a speed of
				// 0.5 at 60 fps adds about 0.0083 each frame.
				_mat.mainTextureOffset = new Vector2(_mat.mainTextureOffset.x + mSpeed * Time.deltaTime, 0);
			}
		}
	}
}
