using UnityEngine;

//스테이지 클리어 화면의 아이템 한 칸 (Cleal_Item_List 프리팹)
public class csStageClealItemList : MonoBehaviour {

	public UISprite mItemImage;
	public UISprite mClassSprite;
	public UILabel mNameLabel;

	//_type 은 Weapon, Armor, Helmet, Horse, Pet, Sub (이미지 이름에 이미 들어있다)
	public void SetItemList(string _image, string _class, string _type, string _name){

		mItemImage.spriteName = _image;
		mClassSprite.spriteName = "rank_" + _class.ToLower();
		mNameLabel.text = _name;
	}
}
