/*
 * Destroys the assigned parent object if one is set, otherwise this object.
 */
using UnityEngine;

public class csAnimationDestroy : MonoBehaviour
{

	public GameObject mParentObj;

	public void DestoryGameObject()
	{
		if( mParentObj != null )
			Destroy( mParentObj );
		else
			Destroy( gameObject );
	}
}
