// Stands in for NGUI's UIFollowTarget in the changed shape the game uses: Awake and Update are
// public virtual (csFollowHpBar overrides them), mTrans and mIsVisible are protected, and
// mOnecFollow places the widget once and then turns the component off.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour {
	public delegate void OnVisibilityChange (bool isVisible);

	public OnVisibilityChange onChange;
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public bool disableIfInvisible = true;
	public bool mOnecFollow = false;

	protected Transform mTrans;
	protected int mIsVisible = -1;

	public virtual void Awake () {
		mTrans = transform;
	}

	// Puts the widget over the target's place on screen while the target is in view.
	public virtual void Update () {
		if (target && uiCamera != null) {
			Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
			bool isVisible = (gameCamera.orthographic || pos.z > 0f) && (pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f);
			int visibleState = isVisible ? 1 : 0;

			if (isVisible) {
				pos = uiCamera.ViewportToWorldPoint(pos);
				pos = mTrans.parent.InverseTransformPoint(pos);
				pos.z = 0f;
				mTrans.localPosition = pos;
				if (mOnecFollow)
					enabled = false;
			}

			if (mIsVisible != visibleState) {
				mIsVisible = visibleState;
				if (disableIfInvisible) {
					for (int i = 0, imax = mTrans.childCount; i < imax; ++i)
						NGUITools.SetActive(mTrans.GetChild(i).gameObject, isVisible);
				}
				if (onChange != null)
					onChange(isVisible);
			}
		}
	}
}
