/*
 * Drives the cover's Animator through enable, disable and ending triggers, and calls a
 * csEventReceiver back with a tag once an animation reports it is done. EnableAnimation or
 * DisableAnimation stores the listener and tag. The matching Done method copies them, clears the
 * fields and only then calls the listener, so a listener that starts another animation inside its
 * callback keeps its new values.
 */
using UnityEngine;

public class csBlackCoverUnderUIComponent : MonoBehaviour
{
	public Animator mAnimator = null;
	public csEventReceiver mListener = null;
	public string mListenerEnableTag = string.Empty;
	public string mListenerDisableTag = string.Empty;
    public GameObject mWhiteCover = null;
    public GameObject mLabelObject = null;

	private void Start()
	{
		mAnimator = gameObject.GetComponent<Animator>();
	}

	public void EnableAnimation(csEventReceiver _listener = null, string _listenerTag = "")
	{
		mListener = _listener;
		mListenerEnableTag = _listenerTag;
		// The "enable" trigger fires only when the base layer is not already in the
		// UnderUIBlackCoverEnable state, but the listener and tag are replaced either way.
		if (mAnimator.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.UnderUIBlackCoverEnable"))
		{
			mAnimator.SetTrigger("enable");
		}
	}
	
	public void EanbleAnimationDone()
	{
		// mListener is a Unity object, so this test is false for both null and destroyed
		// listeners.
		if (mListener)
		{
			csEventReceiver l_listener = mListener;
			string l_tag = mListenerEnableTag;		// AnimationDone함수가 EnableAnimation보다 먼저 호출되는 경우를 대비한 코드. Listener의 Listener함수 내에서 this.EnableAnimation을 해서 Animation을 실행시키는 코드가 문제.
			mListener = null;
			mListenerEnableTag = string.Empty;

			l_listener.Listener(l_tag);
		}
	}

	public void DisableAnimation(csEventReceiver _listener = null, string _listenerTag = "")
	{
        mLabelObject.SetActive(false);

		mListenerDisableTag = _listenerTag;
		mListener = _listener;
		mAnimator.SetTrigger("disable");
	}

	public void DisableAnimationDone()
	{
		csEventReceiver l_listener = mListener;
		string l_tag = mListenerDisableTag;
		mListener = null;
		mListenerDisableTag = string.Empty;

		if (l_listener != null)
			l_listener.Listener(l_tag);
	}

    /// <summary>
    /// Sets a listener without setting a tag, and triggers both this cover's "enable_end" and the
    /// white cover's "enable"; mLabelObject and mWhiteCover must be assigned.
    /// </summary>
    public void ShowBrightEndingAnimation(csEventReceiver _listener = null)
    {
        mLabelObject.SetActive(true);
        UILabel l_labelObject = mLabelObject.GetComponent<UILabel>();
        l_labelObject.text = LO.SysString("sys_event_script_type_1");

        mListener = _listener;
        mAnimator.SetTrigger("enable_end");

        Animator l_whiteAnimator = mWhiteCover.GetComponent<Animator>();
        l_whiteAnimator.SetTrigger("enable");
    }

    /// <summary>
    /// Swaps the label text to the second event system string.
    /// </summary>
    public void LabelMentChanage()
    {
        UILabel l_labelObject = mLabelObject.GetComponent<UILabel>();
        l_labelObject.text = LO.SysString("sys_event_script_type_2");
    }

}
