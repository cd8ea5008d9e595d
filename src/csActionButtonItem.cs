/*
 * Forwards a button press to mEventReceiver as a "ButtonClickAction" call carrying mCurrentIndex
 * under "INDEX"; does nothing without a receiver.
 */
using System.Collections.Generic;
using UnityEngine;

public class csActionButtonItem : MonoBehaviour
{
	public csEventReceiver mEventReceiver;

	public UILabel mDescLabel;

	public string mCurrentIndex = "0";

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ButtonAction()
	{
		if (mEventReceiver != null)
		{
			Dictionary<string, string> info = new Dictionary<string, string>();
			info.Add("INDEX", mCurrentIndex);
			mEventReceiver.Listener("ButtonClickAction", info);
		}
	}
}
