/*
 * Until Move is called, drifts the box in local space toward mGoalPosition at mSpeed units per
 * second. Move disables the collider and sends the box toward a fixed world point at 10 units per
 * second, destroying it on arrival. The destroy scheduled 3 seconds after Start still fires in
 * either mode.
 */
using UnityEngine;

public class csItemBoxMove : MonoBehaviour
{

	public CircleCollider2D mCollider;

	private bool mIsPlay	= false;
	public float mSpeed		= 2.0f;
	public Vector3 mGoalPosition = new Vector3( -5.0f, 0.0f, 0.0f );
	private Vector3 mGoalPos	= new Vector3( -2.58f, -0.98f, 0.0f );

	// Use this for initialization
	void Start()
	{
		Invoke( "DestroyObject", 3.0f );
	}
	
	// Update is called once per frame
	void Update()
	{
		if( mIsPlay == true )
		{
			Vector2 lPos	= Vector2.MoveTowards(
				new Vector3( transform.position.x, transform.position.y ),
				mGoalPos,
				Time.deltaTime * 10.0f );

			transform.position	= new Vector3( lPos.x, lPos.y, lPos.y );
			float lDistance		= Vector2.Distance( transform.position, mGoalPos );
			
			if( lDistance < 0.05f)
			{
				Destroy( gameObject );
			}
		}
		else
		{
			Vector2 lPos	= Vector2.MoveTowards(
				new Vector3( transform.localPosition.x, transform.localPosition.y ),
				mGoalPosition,
				Time.deltaTime * mSpeed );

			// The drift path pins local Z to 0, while the collect path sets Z equal to Y.
			transform.localPosition	= new Vector3( lPos.x, lPos.y, 0.0f );
		}
	}

	public void Move()
	{
		mCollider.enabled	= false;
		mIsPlay	= true;
	}

	private void DestroyObject()
	{
		Destroy( gameObject );
	}
}
