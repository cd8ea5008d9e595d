// Stands in for NGUI's widget containers (UIWidgetContainer, UIButtonColor, UIButton, UIProgressBar,
// UISlider, UIScrollBar, UIGrid). The host skips taps on an object whose UIButton is disabled.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour {
}

public class UIButtonColor : UIWidgetContainer {
}

public class UIButton : UIButtonColor {
	string mNormalSprite = "";

	// As in NGUI, the button's own sprite shows the normal sprite.
	public string normalSprite {
		get { return mNormalSprite; }
		set {
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}
}

public class UIProgressBar : UIWidgetContainer {
	float mValue = 1f;

	public float value {
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar {
}

public class UIScrollBar : UISlider {
	float mSize = 1f;

	public float barSize {
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}

public class UIGrid : UIWidgetContainer {
}
