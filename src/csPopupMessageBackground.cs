using UnityEngine;

/// <summary>
/// Forwards an animation-end event from the background object to the popup so typing begins after
/// the popup appears.
/// </summary>
public class csPopupMessageBackground : MonoBehaviour {
	public csPopupMessage mMessageController;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	//메시지 출력 시작
	public void StartAnimationDone(){
		mMessageController.StartAnimationDone();
	}



}
