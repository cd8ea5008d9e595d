// Stands in for NGUI's UIPanel and UIScrollView: the panel's clip offset and view size, a finger
// drag that moves the scroll view along its list within the list's rows, and the scroll view
// moving its panel back to where it started.
using UnityEngine;

public class UIPanel : UIRect {
	public Vector2 clipOffset;
	// The size of the region the panel clips to, about its own place; zero when it doesn't clip.
	public Vector2 clipSize;

	// An unclipped panel sees the whole screen.
	public Vector2 GetViewSize () {
		return clipSize.y > 0f ? clipSize : new Vector2(Screen.width, Screen.height);
	}
}

public class UIScrollView : MonoBehaviour {
	Vector3 mStartPos;

	void Awake () {
		mStartPos = transform.localPosition;
	}

	// Dragging moves the panel and shifts its clip offset the other way, as NGUI does. Only the
	// start (0, 0) is asked for, so it scrolls back to where the panel started.
	public void SetDragAmount (float x, float y, bool updateScrollbars) {
		Vector3 pos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(panel.clipOffset.x + pos.x - mStartPos.x, panel.clipOffset.y + pos.y - mStartPos.y);
		transform.localPosition = mStartPos;
	}

	// A finger drag: the scroll view moves by it along its list, and its panel's clip offset the
	// other way, so the view keeps its place on screen and the rows slide under it. The view stops
	// at either end of the rows the list can show (0 down to minIndex), and at the first when they
	// all fit. A disabled scroll view, or one whose list is not shown, doesn't move.
	public void Drag (Vector2 delta) {
		UIWrapContent wrap = null;
		foreach (Transform child in transform) {
			foreach (UIWrapContent w in child.gameObject.GetComponents<UIWrapContent>()) {
				wrap = child.gameObject.activeSelf ? w : wrap;
			}
		}
		if (!enabled || wrap == null) {
			return;
		}
		bool horizontal = wrap.Horizontal();
		UIPanel panel = GetComponent<UIPanel>();
		float half = (horizontal ? panel.clipSize.x : panel.clipSize.y) / 2f;
		float center = wrap.ViewCenter(panel, horizontal);
		float first = wrap.itemSize / 2f - half;
		float last = (wrap.minIndex - 0.5f) * wrap.itemSize + half;
		float move = center - Mathf.Min(Mathf.Max(center - (horizontal ? delta.x : delta.y), last), first);
		Vector2 by = horizontal ? new Vector2(move, 0f) : new Vector2(0f, move);
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x + by.x, pos.y + by.y, pos.z);
		panel.clipOffset = new Vector2(panel.clipOffset.x - by.x, panel.clipOffset.y - by.y);
	}
}
