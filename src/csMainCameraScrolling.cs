/*
 * Drags two scene layers sideways with one finger and eases them toward where the drag puts them.
 * A touch counts only if its ray hits a collider tagged "Camera"; each Moved phase turns the
 * frame's horizontal change into a target for both layers. Update then steps the first layer at 20
 * units per second and the second at 10, keeping each one's y, setting z to 0, and carrying on
 * after the finger lifts until each is within 0.1 of its target.
 */
using UnityEngine;

public class csMainCameraScrolling : MonoBehaviour 
{
		public GameObject mTarget;
		public GameObject mTarget_1;
		public Vector2 mPrePos;
		public Vector2 mNowPos;
		public Vector3 mMovePos;
		public Camera mCam;
		
		private Vector3 mTarget_1_Pos = Vector3.zero;
		private Vector3 mTarget_2_Pos = Vector3.zero;

		private bool mIsMove = false;
		private bool mIsMove_1 = false;
		
		void Update ()
		{
				if (Input.touchCount == 1)
				{
						Vector2 touchPosition = Input.GetTouch(0).position;
						Vector2 touch_delta_position = Input.GetTouch(0).deltaPosition;
						Vector3 touch_position = new Vector3(touchPosition.x, touchPosition.y, 0);
							
						Vector3 startPos = mCam.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, 0));
						// The touch delta is converted as if it were a screen point; mPrePos and
						// mNowPos hold the touch's world point minus this value.
						Vector3 beforePos = mCam.ScreenToWorldPoint(new Vector3(touch_delta_position.x, touch_delta_position.y, 0));
						
						Ray ray = mCam.ScreenPointToRay(touch_position);
						RaycastHit raycastHit;

						// Touches that miss or hit another tag are ignored, but any layer still
						// moving keeps moving below.
						if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity) && raycastHit.collider.tag == "Camera")
						{
								Debug.Log("InTouch =======================================================");
								
								// 터치 시작
								if (Input.GetTouch(0).phase == TouchPhase.Began)
								{
										Debug.Log("TouchPhase.Began =======================================================");
										// Seeding mPrePos on Began makes the first Moved offset
										// measure from the touch start.
										mPrePos = startPos - beforePos;
								}
								// 터치 이동
								else if (Input.GetTouch(0).phase == TouchPhase.Moved)
								{
										Debug.Log("TouchPhase.Moved =======================================================");
										mNowPos = startPos - beforePos;
										
										// The drag's x offset is the change since the previous frame,
										// added to each layer's current position as its target.
										mMovePos = new Vector2(mNowPos.x - mPrePos.x, 0);

										// Targets are built from each layer's current position, so
										// a new drag frame replaces any target not yet reached.
										mTarget_1_Pos = mTarget.transform.position;
										mTarget_1_Pos = mTarget_1_Pos + mMovePos;
										
										mTarget_2_Pos = mTarget_1.transform.position;
										mTarget_2_Pos = mTarget_2_Pos + mMovePos;
										
										mIsMove = true; mIsMove_1 = true;

										mPrePos = startPos - beforePos;
								}
								// 터치 끝
								else if (Input.GetTouch(0).phase == TouchPhase.Ended)
								{
										Debug.Log("TouchPhase.Ended =======================================================");
								}
						}
				}
				
				if( mIsMove == true )
				{
						float _y = mTarget.transform.position.y;
						// Positions pass through Vector2, dropping z; at 60 frames per second each
						// step is 20/60, about 0.33 units.
						Vector2 _move = Vector2.MoveTowards(new Vector3(mTarget.transform.position.x, mTarget.transform.position.y), mTarget_1_Pos, Time.deltaTime * 20);
						mTarget.transform.position = new Vector3(_move.x, _y, 0);

						// Moving stops once within 0.1 of the target.
						float _dis = Vector2.Distance( mTarget.transform.position,  mTarget_1_Pos);

						if( _dis < 0.1f )
						{
								mIsMove = false;
						}
				}
				
				if( mIsMove_1 == true )
				{
						float _y = mTarget_1.transform.position.y;
						// The second layer steps at 10 units per second, half the first, and
						// moves toward mTarget_2_Pos.
						Vector3 _move = Vector2.MoveTowards(new Vector3(mTarget_1.transform.position.x, mTarget_1.transform.position.y), mTarget_2_Pos, Time.deltaTime * 10);
						// The z coordinate is also set to 0 here.
						mTarget_1.transform.position = new Vector3(_move.x, _y, 0);

						float _dis = Vector2.Distance( mTarget_1.transform.position,  mTarget_2_Pos);

						if( _dis < 0.1f )
						{
								mIsMove_1 = false;
						}
				}
		}
}
