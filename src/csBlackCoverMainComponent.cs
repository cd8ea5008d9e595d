/*
 * Switches the assigned BoxCollider on or off; mCollider must be assigned before either blocking
 * call, or the call throws.
 */
using UnityEngine;

public class csBlackCoverMainComponent : MonoBehaviour
{
	public BoxCollider mCollider = null;
	
	private void Start()
	{
	}

	private void Update()
	{
	}

    public void HideAction()
    { 
    }

	public void EnableBlockingBox()
	{
		mCollider.enabled = true;
	}

	public void DisableBlockingBox()
	{
		mCollider.enabled = false;
	}
}
