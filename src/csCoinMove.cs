/*
 * Moves the object toward a fixed point at 10 units per second, starting 0.3 seconds after Start.
 * It destroys the object once it is within 0.05 units of that point.
 */
using UnityEngine;

public class csCoinMove : MonoBehaviour
{

	private bool mIsPlay	= false;
	private Vector3 mGoalPos	= new Vector3( -2.89f, 1.73f, 0.0f );
	// Use this for initialization
	void Start()
	{
		// Invoke finds Move by its name string, so renaming Move would silently stop the coin from
		// moving.
		Invoke( "Move", 0.3f);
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
	}

	private void Move()
	{
		mIsPlay	= true;
	}
}
