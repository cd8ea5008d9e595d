/*
 * Moves the camera toward a target object each frame, with Z held at -10. After ChangeTarget it
 * glides at mSpeed units per second until within 0.1 units. Otherwise it eases a tenth of the
 * remaining gap per frame. ChangeCameraSize separately eases the orthographic size toward
 * mMoveToSize. Both transitions share one listener and tag, so starting one replaces any pending
 * callback of the other. On finishing, a transition clears these fields and then notifies the
 * listener. LateUpdate keeps the mask object centred on the camera at Z -30.
 */
using UnityEngine;

public class csCameraTracking : MonoBehaviour
{

	public GameObject	mTargetObject;
	public GameObject	mCamera;
	public Camera		mTargetCamera;
	public Animator		mAnimator;
	public bool			mIsChanging		= false;
	public bool 		mIsSizeChanging	= false;
	public float		mSpeed			= 1.0f;
	public float 		mSizeSpeed		= 1.0f;
	public csEventReceiver mListener	= null;
	public string		mTag		 	= string.Empty;
	public float 		mTimeSizeOffset	= 1.0f;

	public float		mCurrentCameraSize  = 2.0f;
	public float 		mMoveToSize			= 2.0f;

	public GameObject	mMaskBaseObject;
	// Use this for initialization
	void Start()
	{
		mAnimator.SetTrigger( "default" );
		// Start needs mAnimator and mCamera assigned; the camera found here replaces whatever
		// mTargetCamera held.
		mTargetCamera	= mCamera.GetComponent<Camera>();
		// 초기 사이즈
		mCurrentCameraSize	= mTargetCamera.orthographicSize;
	}

	// Update is called once per frame
	void Update()
	{
		if( mTargetObject != null )
		{
			// 호버링 비행 중인 경우
			if( mIsChanging )
			{
				Vector2 lPos	= Vector2.MoveTowards(
					new Vector3( transform.position.x, transform.position.y ),
					new Vector3( mTargetObject.transform.position.x, mTargetObject.transform.position.y ),
					Time.deltaTime * mSpeed );

				// 방해물, 카메라 Z 고정
				transform.position	= new Vector3( lPos.x, lPos.y, -10.0f );
				// 도착 조건
				float lDistance		= Vector2.Distance( transform.position, mTargetObject.transform.position );

				if( lDistance < 0.1f)
				{
					mIsChanging	= false;

					// Event Send
					if( mListener != null )
					{
						// Listener and tag are copied and cleared before the call, so the callback
						// can start a new transition without having its new listener wiped
						// afterwards.
						var lTargeted	= mListener;
						var lTag		= mTag;
						mListener		= null;
						mTag			= string.Empty;
						
						lTargeted.Listener( lTag );
					}
				}
			}
			// 카메라의 위치를 따라간다.
			else
			{
				// A fixed factor of 0.1 moves a tenth of the gap per frame: 5 units away gives a
				// 0.5 step, so the speed depends on frame rate.
				Vector2 lPos	= Vector2.Lerp(
					new Vector3( transform.position.x, transform.position.y ),
					new Vector3( mTargetObject.transform.position.x, mTargetObject.transform.position.y ),
					0.1f );
				transform.position	= new Vector3( lPos.x, lPos.y, -10.0f );
			}

			if( mIsSizeChanging )
			{
				float lCheckValue	= Mathf.Abs( Mathf.Abs( mCurrentCameraSize ) - Mathf.Abs( mMoveToSize ) );

				if( lCheckValue < 0.01f )
				{
					if( mListener != null )
					{
						var lTargeted	= mListener;
						var lTag		= mTag;
						mListener		= null;
						mTag			= string.Empty;
						mIsSizeChanging = false;
						
						lTargeted.Listener( lTag );
						
						return;
					}
				}

				// With t = deltaTime * mSizeSpeed, e.g. 0.016 * 1, each frame covers about 1.6% of
				// the remaining difference, so the size only approaches the goal, hence the 0.01
				// tolerance.
				float lChangeSize	= Mathf.Lerp( mCurrentCameraSize, mMoveToSize, Time.deltaTime * mSizeSpeed );
				mCurrentCameraSize	= lChangeSize;
				mTargetCamera.orthographicSize	= mCurrentCameraSize;
			}
		}
	}

	void LateUpdate()
	{
		if( mMaskBaseObject.activeSelf )
		{
			mMaskBaseObject.transform.position = new Vector3( transform.position.x, transform.position.y, -30.0f );
		}
	}

	public void CameraPositionToTarget()
	{
		// 카메라는 2차원 Perspective / Z 값은 -10으로 고정
		if( mTargetObject != null )
			transform.position	= new Vector3(
				mTargetObject.transform.position.x, 
				mTargetObject.transform.position.y,
				-10.0f );
	}

	public void ShakeAnimation()
	{
		mAnimator.SetTrigger( "shake" );
	}
	
	public void ShakeAnimationWeak()
	{
		mAnimator.SetTrigger( "shake_weak" );
	}

	// 카메라 변경
	public void ChangeTarget( GameObject _target, float _speed = 20.0f, csEventReceiver _listener = null, string _tag = null, int _size = 2 )
	{
		mSpeed 			= _speed;
		mTargetObject	= _target;
		mIsChanging		= true;
		mListener		= _listener;
		mTag			= _tag;
	}

	public void ChangeCameraSize( float _size, float _speed, csEventReceiver _listener = null, string _tag = "" )
	{
		mIsSizeChanging	= true;
		mMoveToSize		= _size;
		mSizeSpeed		= _speed;
		mListener		= _listener;
		mTag			= _tag;
	}

	public void SetOldMode( bool _enable )
	{
	}
}
