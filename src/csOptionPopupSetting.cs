/*
 * Shows and toggles the music and effect settings, stored as "Y" or "N" under BGM_AudioOption and
 * Effect_AudioOption. Setting opens the popup and paints each button from the stored value. Each
 * button flips its value, stores it, sets the matching AudioController category volume to 1 or 0,
 * and repaints.
 */
using UnityEngine;

//옵션 팝업 : 저장된 배경음/효과음 설정을 보여주고, 버튼으로 켜고 끈다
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

	//배경음 버튼 : 저장하고 바로 적용한다 (메인/배틀 시작에서 이 값을 읽는다)
	public void ButtonActionBGM(){

		mBGMSprite.spriteName = OnOffSprite(Change("BGM_AudioOption", "BGM"));
	}

	public void ButtonActionEffect(){

		mEffectSprite.spriteName = OnOffSprite(Change("Effect_AudioOption", "Effect"));
	}

	public void ButtonActionClose(){

		csBGMManager.PlayEffect("sound_0_06_inventory_off");
		this.gameObject.SetActive(false);
	}

	string Change(string _key, string _category){

		csBGMManager.PlayEffect("sound_0_09_ui_click");

		// Any value other than "Y" counts as off, including an empty value for a key never set, so
		// the first press turns it on.
		string _state = "Y";
		// A stored "Value_Y" is read as "Y" and becomes "N". The new value is written back plain,
		// without the prefix.
		if(csPlayerSecure.GetInstance().GetString(_key).Replace("Value_", string.Empty) == "Y")
			_state = "N";

		csPlayerSecure.GetInstance().SetString(_key, _state);
		AudioController.SetCategoryVolume(_category, _state == "Y" ? 1 : 0);

		return _state;
	}

	string OnOffSprite(string _state){

		// Only an exact "Y" shows the on sprite; an empty string or "N" shows off.
		if(_state == "Y")
			return "Ui_Button_Option_on";

		return "Ui_Button_Option_off";
	}
}
