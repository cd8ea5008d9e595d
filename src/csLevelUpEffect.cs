/*
 * Resizes the level-up progress sprite to 800 by 40 and places it 70 units below its parent's
 * origin.
 */
using UnityEngine;

public class csLevelUpEffect : MonoBehaviour 
{
	public UISprite mLevelUpProgress;

	public void SetProgressWidth()
	{
		this.mLevelUpProgress.width = 800;
		this.mLevelUpProgress.height = 40;
		mLevelUpProgress.gameObject.transform.localPosition = new Vector3(0.0f, -70.0f, 0.0f);
	}
}
