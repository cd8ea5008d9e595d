/*
 * Makes a character wander along local x between mMinPosx and mMaxPosx. Each Move call either
 * walks to a random x at speed 50 and calls Move again when the tween completes, or marks
 * mChildCom stopped and calls Move again after one second.
 */
using UnityEngine;

public class csMainCharacterMoveController : MonoBehaviour 
{
		public csMainCharaterAnimation mChildCom;
		public float mMinPosx = 0;
		public float mMaxPosx = 0;

		private float mCurrentPosX = 0;
	
		// Use this for initialization
		void Start () 
		{
				mCurrentPosX = this.transform.localPosition.x;
				Move();
		}
		
		public void Move()
		{
				// The integer Range excludes 4, giving 0 to 3, so walking is chosen three times in
				// four.
				int _rd = Random.Range(0, 4);

				if( _rd < 3 )
				{
						float _rdX = Random.Range(mMinPosx, mMaxPosx);

						if( _rdX < mCurrentPosX )
						{
								// Faces left when the new x is less than the current one,
								// otherwise resets rotation.
								this.gameObject.transform.localRotation = new Quaternion(0, 180, 0, 0);	
						}
						else
						{
								this.gameObject.transform.localRotation = Quaternion.identity;	
						}
						
						mCurrentPosX = _rdX;

						float _y = this.gameObject.transform.localPosition.y;
				
						iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "position", new Vector3(_rdX, _y, 0), "oncomplete", "Move", "speed", 50f, "easetype", iTween.EaseType.linear));
				
						mChildCom.mIsStop = false;
				}
				else
				{
						mChildCom.mIsStop = true;
						this.Invoke( "Move", 1);
				}
		}
}
