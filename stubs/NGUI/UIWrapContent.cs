// Stands in for NGUI's UIWrapContent: when it is enabled, and whenever one of its children moves,
// it hands every child to UpdateItem with the index its position gives (localPosition / itemSize
// along the axis the children are laid out on). Nothing drags here, so children are never wrapped
// round; minIndex is kept for the callers.
using UnityEngine;
using System.Collections.Generic;

public class UIWrapContent : MonoBehaviour {
	public int itemSize = 100;
	public int minIndex = 0;

	List<Vector3> mPositions = new List<Vector3>();

	protected virtual void OnEnable () {
		WrapContent();
	}

	protected virtual void Update () {
		bool moved = mPositions.Count != transform.childCount;
		for (int i = 0; !moved && i < mPositions.Count; i++) {
			Vector3 pos = transform.GetChild(i).localPosition;
			moved = pos.x != mPositions[i].x || pos.y != mPositions[i].y;
		}
		if (moved)
			WrapContent();
	}

	void WrapContent () {
		mPositions.Clear();
		foreach (Transform child in transform)
			mPositions.Add(child.localPosition);
		for (int i = 0; i < mPositions.Count; i++) {
			Vector3 pos = mPositions[i];
			UpdateItem(transform.GetChild(i), Mathf.RoundToInt((pos.x != 0f ? pos.x : pos.y) / itemSize));
		}
	}

	protected virtual void UpdateItem (Transform item, int index) {
	}
}
