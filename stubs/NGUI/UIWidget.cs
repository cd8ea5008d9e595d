// Stands in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel):
// plain holders of what the game sets; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
}

public class UIWidget : UIRect {
	public int depth;
	public int width = 100;
	public int height = 100;
	public Color color;
}

public abstract class UIBasicSprite : UIWidget {
}

public class UISprite : UIBasicSprite {
	public string spriteName = "";
}

public class UITexture : UIBasicSprite {
	public Texture mainTexture;
}

public class UILabel : UIWidget {
	public string text = "";
	public int fontSize = 16;
}
