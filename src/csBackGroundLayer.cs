using UnityEngine;

//배경 한 장 (csBackGroundScrolling 의 mBgControllerList)
public class csBackGroundLayer : MonoBehaviour {

	public bool mIsPlay = true;
}
