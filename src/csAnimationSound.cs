/*
 * Plays one effect per call from mSoundKey in list order, then stays silent until ResetIndex
 * rewinds it.
 */
using UnityEngine;
using System.Collections.Generic;

public class csAnimationSound : MonoBehaviour {

	public List<string> mSoundKey	= new List<string>();
	private int mIndex				= 0;

	public void ResetIndex()
	{
		mIndex	= 0;
	}

	public void SoundPlayAnimation()
	{
		if( mIndex < mSoundKey.Count )
		{
			csBGMManager.PlayEffect( mSoundKey[ mIndex ] );
			mIndex++;
		}
	}
}
