using UnityEngine;
using System.Collections.Generic;

//튜토리얼 메세지 패널 (TutorialMessagePanel 프리팹)
public class csTutorialController : csEventReceiver {

	public csMainGameController mMainController;
	public UILabel mMessageLabel;

	string mTag = string.Empty;

	//_tag 에 해당하는 튜토리얼 문구를 보여준다
	public override void Listener(string _tag = "", Dictionary<string, string> _info = null, Transform _transform = null)
	{
		mTag = _tag;

		string _lan = csPlayerSecure.GetInstance().GetString("CURRENT_PLAYER_LANGUAGE");
		if(_lan == "en")
		{
			_lan = "us";
		}

		this.gameObject.SetActive(true);
		mMessageLabel.text = LO.String(_tag)["Value_" + _lan];

		//전투 튜토리얼 끝 : GoMain 이 메인씬으로 넘어가고 메인에서 Tutorial_7 을 보여준다
		if(_tag == "Tutorial_6")
		{
			csPlayerSecure.GetInstance().SetString("TutorialState", "BattleEnd");
		}
		//말 업그레이드 끝 : 다음은 스킬 버튼
		else if(_tag == "Tutorial_11")
		{
			csPlayerSecure.GetInstance().SetString("TutorialState", "OepnTapHorseEnd");
		}
	}

	//패널을 누르면 닫는다. 전투중 멈춘 단계(Tutorial_3, Tutorial_4)는 다시 진행시킨다
	public void ButtonActionClose()
	{
		csBGMManager.PlayEffect("sound_0_09_ui_click");
		this.gameObject.SetActive(false);

		if(mTag == "Tutorial_3" || mTag == "Tutorial_4")
		{
			csBattleGameController _battle = FindObjectOfType(typeof(csBattleGameController)) as csBattleGameController;
			_battle.UpdatePlay();
		}
	}
}
