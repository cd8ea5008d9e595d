using UnityEngine;

//옵션 팝업 : 저장된 배경음/효과음 설정을 보여준다
public class csOptionPopupSetting : MonoBehaviour {

	public UISprite mBGMSprite;
	public UISprite mEffectSprite;

	public void Setting(){

		this.gameObject.SetActive(true);

		string _bgm = csPlayerSecure.GetInstance().GetString("BGM_AudioOption");
		string _effect = csPlayerSecure.GetInstance().GetString("Effect_AudioOption");
		//효과음은 "Value_" 가 붙어있을 수 있다
		_effect = _effect.Replace("Value_", string.Empty);

		mBGMSprite.spriteName = OnOffSprite(_bgm);
		mEffectSprite.spriteName = OnOffSprite(_effect);
	}

	string OnOffSprite(string _state){

		if(_state == "Y")
			return "Ui_Button_Option_on";

		return "Ui_Button_Option_off";
	}
}
