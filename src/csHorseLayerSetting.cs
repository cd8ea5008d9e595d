using UnityEngine;

//말 프리팹 : 말 키와 등급으로 이미지를 바꾼다. mChargeEffectObj 는 돌진 이펙트 위치
public class csHorseLayerSetting : MonoBehaviour {

	public SpriteRenderer mRenderer_Body;
	public GameObject mChargeEffectObj;

	//전투씬
	public void HorseEquipSetting(string _key, string _class){

		mRenderer_Body.sprite = Resources.Load("images/HeroImage/Horse/" + _key + "_" + _class, typeof(Sprite)) as Sprite;
	}

	//영웅의집 : UI 위에 보이도록 영웅(9, 무기 10) 바로 뒤 순서로 그린다
	public void HeroHouseSetting(string _key, string _class){

		HorseEquipSetting(_key, _class);
		mRenderer_Body.sortingLayerID = 0;
		mRenderer_Body.sortingOrder = 8;
	}
}
