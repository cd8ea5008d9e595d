using UnityEngine;

public class Circus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Both buttons need a SpriteShatter.Shatter component on this object; left click shatters,
		// right click restores.
		if(Input.GetMouseButtonDown(0)){
		// left mouse click shatters the sprite
			GetComponent<SpriteShatter.Shatter>().shatter();
		
		} else if(Input.GetMouseButtonDown(1)){
		// right mouse click resets the sprite to normal
			GetComponent<SpriteShatter.Shatter>().reset();
		
		}

	}
}
