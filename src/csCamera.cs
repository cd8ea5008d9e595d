/*
 * Fires the strong or weak shake trigger on the assigned Animator.
 */
using UnityEngine;

public class csCamera : MonoBehaviour
{

	public Animator mAnimator;

	public void ShakeAnimation()
	{
		mAnimator.SetTrigger( "shake" );
	}
	
	public void ShakeAnimationWeak()
	{
		mAnimator.SetTrigger( "shake_weak" );
	}
}
