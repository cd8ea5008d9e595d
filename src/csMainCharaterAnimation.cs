using UnityEngine;

//메인화면 캐릭터 : 걷기(false)/멈춤(true) 상태. csMainCharacterMoveController 가 바꾼다
public class csMainCharaterAnimation : MonoBehaviour {

	public bool mIsStop = false;
}
