// Stands in for NGUI's UIPanel and UIScrollView: the panel's clip offset and view size, and the
// scroll view moving its panel back to where it started.
using UnityEngine;

public class UIPanel : UIRect {
	public Vector2 clipOffset;

	// An unclipped panel sees the whole screen.
	public Vector2 GetViewSize () {
		return new Vector2(Screen.width, Screen.height);
	}
}

public class UIScrollView : MonoBehaviour {
	Vector3 mStartPos;

	void Awake () {
		mStartPos = transform.localPosition;
	}

	// Dragging moves the panel and shifts its clip offset the other way, as NGUI does. The content
	// bounds are not known here, so any amount scrolls back to the start.
	public void SetDragAmount (float x, float y, bool updateScrollbars) {
		Vector3 pos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(panel.clipOffset.x + pos.x - mStartPos.x, panel.clipOffset.y + pos.y - mStartPos.y);
		transform.localPosition = mStartPos;
	}
}
