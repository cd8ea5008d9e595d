/*
 * Slides the object along world x by mPosX every physics step while mIsPlay is true.
 */
using UnityEngine;

public class csMonsterMovePosX : MonoBehaviour {

    public bool mIsPlay = false;
    public float mPosX = 0.01f;

	void Start () {
	
	}
	
	void FixedUpdate () {
	    if ( mIsPlay == true)
        {
            Vector3 tempPos = this.transform.position;
            // The step is per FixedUpdate, not per second, so the speed depends on the physics
            // timestep.
            tempPos.x += this.mPosX;
            this.transform.position = tempPos;
        }
	}
}
