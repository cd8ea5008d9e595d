/*
 * Keeps a UI element horizontally over a world target each frame. The target is projected through
 * the game camera into the viewport and then through the UI camera into the parent's local space,
 * shifted left by mPlusPosX, while the element keeps its own local y.
 */
using UnityEngine;

public class csFollowHpBar : UIFollowTarget {
	public GameObject mObject;
	public float mPlusPosX;
	public override void Awake ()
	{
		mTrans = transform;
	}

	public override void Update ()
	{
		if (target && uiCamera != null)
		{
			Vector3 worldPos = gameCamera.WorldToViewportPoint(target.position);

			// Visible means in front of a perspective camera (any depth for orthographic) and
			// strictly inside the viewport, so an x of exactly 0 or 1 counts as off-screen.
			bool isVisible = (gameCamera.orthographic || worldPos.z > 0f) && (worldPos.x > 0f && worldPos.x < 1f && worldPos.y > 0f && worldPos.y < 1f);
			int visibleState = isVisible ? 1 : 0;

			if (mTrans == null)
				mTrans = transform;

			if (isVisible)
			{
				worldPos = uiCamera.ViewportToWorldPoint(worldPos);
				worldPos = mTrans.parent.InverseTransformPoint(worldPos);
				worldPos.z = 0.0f;
                worldPos.y = mTrans.localPosition.y;
				worldPos.x = worldPos.x -mPlusPosX;
				mTrans.localPosition = worldPos;

				if(mObject != null && !mObject.activeSelf)
				{
					mObject.SetActive(true);
				}

				// With mOnecFollow set, the component disables itself after the first visible
				// placement, which freezes the position.
				if(mOnecFollow)
				{
					this.enabled = false;
				}
			}
			else if(mObject != null)
			{
				mObject.SetActive(false);
			}
			
			if (mIsVisible != visibleState)
			{
				mIsVisible = visibleState;

				if (disableIfInvisible)
				{
					for (int i = 0, imax = mTrans.childCount; i < imax; ++i)
						NGUITools.SetActive(mTrans.GetChild(i).gameObject, isVisible);
				}

				if (onChange != null)
					onChange(isVisible);
			}
		}
	}
}
