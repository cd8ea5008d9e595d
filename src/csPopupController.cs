using UnityEngine;

/// <summary>
/// Holds the message popup reference; it has no behaviour of its own.
/// </summary>
public class csPopupController : MonoBehaviour {

	public csPopupMessage mMessageController;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
