using UnityEngine;

public class csWaterViewCounter : MonoBehaviour {
	
	public UILabel mCountLabel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ClockCheckRepeater() {

	}
	
	public void OnEnable() {
		// Cancelling first keeps re-enabling from stacking a second one-second repeater.
		CancelInvoke("ClockCheckRepeater");
		
		InvokeRepeating("ClockCheckRepeater", 0.0f, 1f);
	}
	
	public void OnDisable() {
		CancelInvoke("ClockCheckRepeater");
	}
}
