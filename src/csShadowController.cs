using UnityEngine;

/// <summary>
/// Holds the sprite on this object, or the one set in the inspector, so its colour can be set from
/// elsewhere.
/// </summary>
public class csShadowController : MonoBehaviour {

	public UISprite mSpriteComponent;

	int count = 0;

	// Use this for initialization
	void Start () {
		// SetSpriteColor needs Start to have run, unless mSpriteComponent was set in the
		// inspector.
		if(mSpriteComponent == null)
			mSpriteComponent = gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetSpriteColor(Color _color){
		mSpriteComponent.color = _color;
	}

}
