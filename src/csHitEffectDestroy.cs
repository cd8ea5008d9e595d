using UnityEngine;

public class csHitEffectDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes the whole object, not just this script, at frame end.
	/// </summary>
	public void DestroyGameObject()
	{
		Destroy (this.gameObject);
	}
}
