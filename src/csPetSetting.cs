using UnityEngine;

//펫 프리팹(PetBase) : 펫 종류와 등급으로 이미지를 바꾼다
public class csPetSetting : MonoBehaviour {

	public SpriteRenderer mRenderer_Body;

	public void PetSetting(string _type, string _class){

		mRenderer_Body.sprite = Resources.Load("images/HeroImage/Pet/" + _type + "_" + _class, typeof(Sprite)) as Sprite;
	}
}
