using UnityEngine;

public class csAnimateUVs : MonoBehaviour
{
	public float	mSpeed;

	// Use this for initialization
	void Start ()
	{
		GetComponent<Renderer>().sortingLayerName = "Foreground";
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Offset grows with elapsed time, so the texture scrolls diagonally at mSpeed per second.
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2( Time.time * mSpeed, Time.time * mSpeed );	
	}
}
