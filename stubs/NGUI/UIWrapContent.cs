// Stands in for NGUI's UIWrapContent, a list that shows many rows with a few children: the
// children sit itemSize apart, from 0 down to the row minIndex (along y, or along x when they are
// laid out along x). When it is enabled, and whenever one of its children or its scroll view's
// panel moves, a child that has left the panel's view by more than half the children's length
// moves to the other end, by the number of children times itemSize, as long as its index stays
// within minIndex..0; then it hands every child to UpdateItem with the index its position gives
// (localPosition / itemSize).
using UnityEngine;
using System.Collections.Generic;

public class UIWrapContent : MonoBehaviour {
	public int itemSize = 100;
	public int minIndex = 0;

	List<Vector3> mPositions = new List<Vector3>();
	Vector2 mClipOffset;

	protected virtual void OnEnable () {
		WrapContent();
	}

	protected virtual void Update () {
		UIPanel panel = Panel();
		bool moved = mPositions.Count != transform.childCount || (panel != null && (panel.clipOffset.x != mClipOffset.x || panel.clipOffset.y != mClipOffset.y));
		for (int i = 0; !moved && i < mPositions.Count; i++) {
			Vector3 pos = transform.GetChild(i).localPosition;
			moved = pos.x != mPositions[i].x || pos.y != mPositions[i].y;
		}
		if (moved)
			WrapContent();
	}

	// The list runs along x when its children are laid out along x.
	public bool Horizontal () {
		foreach (Transform child in transform) {
			if (child.localPosition.x != 0f)
				return true;
		}
		return false;
	}

	// The centre of the panel's view along the list, in the list's own space.
	public float ViewCenter (UIPanel panel, bool horizontal) {
		return horizontal ? panel.clipOffset.x - transform.localPosition.x : panel.clipOffset.y - transform.localPosition.y;
	}

	// The clipping panel of the scroll view that holds the list, if it has one.
	UIPanel Panel () {
		UIPanel[] panels = transform.parent == null ? new UIPanel[0] : transform.parent.gameObject.GetComponents<UIPanel>();
		return panels.Length > 0 && panels[0].clipSize.y > 0f ? panels[0] : null;
	}

	void WrapContent () {
		bool horizontal = Horizontal();
		UIPanel panel = Panel();
		if (panel != null) {
			mClipOffset = panel.clipOffset;
			float center = ViewCenter(panel, horizontal);
			float extents = itemSize * transform.childCount / 2f;
			foreach (Transform child in transform) {
				Vector3 pos = child.localPosition;
				float at = horizontal ? pos.x : pos.y;
				float step = at > center ? -2f * extents : 2f * extents;
				while (Mathf.Abs(at - center) > extents && Mathf.RoundToInt((at + step) / itemSize) >= minIndex && Mathf.RoundToInt((at + step) / itemSize) <= 0)
					at += step;
				child.localPosition = horizontal ? new Vector3(at, pos.y, pos.z) : new Vector3(pos.x, at, pos.z);
			}
		}
		mPositions.Clear();
		foreach (Transform child in transform)
			mPositions.Add(child.localPosition);
		for (int i = 0; i < mPositions.Count; i++) {
			Vector3 pos = mPositions[i];
			UpdateItem(transform.GetChild(i), Mathf.RoundToInt((horizontal ? pos.x : pos.y) / itemSize));
		}
	}

	protected virtual void UpdateItem (Transform item, int index) {
	}
}
