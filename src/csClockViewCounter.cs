using UnityEngine;

public class csClockViewCounter : MonoBehaviour
{
	public UILabel mCountLabel;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    public void ClockCheckRepeater()
    {
    }

    /// <summary>
    /// Cancelling first keeps a re-enable from stacking a second repeat. Ticks every second,
    /// starting at once.
    /// </summary>
    public void OnEnable()
    {
        CancelInvoke("ClockCheckRepeater");
        InvokeRepeating("ClockCheckRepeater", 0.0f, 1.0f);
    }

    public void OnDisable()
    {
        CancelInvoke("ClockCheckRepeater");
    }
}
