/*
 * Counts down a drink timer once per second and saves the remaining seconds as Time_n under
 * CURRETN_DRINK_TIME. CustomInit resumes the countdown only when DrinkItemState is Y, and
 * StartTimer starts it unless it is already running. At zero, Timer sets DrinkItemState to N and
 * ResetTime stops the countdown and stores 7200 again.
 */
using UnityEngine;
public class csSoulTimerController : MonoBehaviour
{
	int mTime =7200;
	
	
	public static csSoulTimerController _instance = null;
	void Awake()
	{
	    DontDestroyOnLoad(transform.gameObject);
	}
	public static csSoulTimerController GetInstance()
	{		
		if(_instance == null)
	    {
	        GameObject go = new GameObject("DrinkTimerController");
	        go.AddComponent<csSoulTimerController>();
	        _instance = go.GetComponent<csSoulTimerController>();
	        _instance.CustomInit();
	    }
		
		return _instance;
	}
	
	// Use this for initialization
	public void CustomInit ()
	{
		
		string strComp =csPlayerSecure.GetInstance().GetString("DrinkItemState");
		/// 어떤 경우에도 재기동은 이걸 실행한다
		if(strComp == "Y")
		{
			
			string strTime = csPlayerSecure.GetInstance().GetString("CURRETN_DRINK_TIME");
			if(strTime == string.Empty)
			{
				strTime = "Time_7200";	
			}
			// Example: a stored value of Time_300 becomes 300 remaining ticks.
			strTime = strTime.Replace("Time_",string.Empty);
			mTime =int.Parse(strTime);
			// The first tick comes after one second, and later ticks follow every second.
			InvokeRepeating("Timer",1f,1.0f);
		}
	}
	public void StartTimer()
	{
		// Prevents a second repeating invoke, which would count down twice per second.
		if(IsInvoking("Timer"))
		{
			return;	
		}
		/// 어떤 경우에도 재기동은 이걸 실행한다
		string strTime = csPlayerSecure.GetInstance().GetString("CURRETN_DRINK_TIME");
		if(strTime == string.Empty)
		{
			strTime = "Time_7200";	
		}
			
		strTime = strTime.Replace("Time_",string.Empty);
		mTime =int.Parse(strTime);
		
		InvokeRepeating("Timer",1f,1.0f);
		
	}
	public void Timer()
	{
		mTime = mTime-1 ;
		csPlayerSecure.GetInstance().SetString("CURRETN_DRINK_TIME","Time_"+mTime.ToString());
		// After this, GetTime reports 0 because the state is N.
		if(mTime<=0)
		{
			csPlayerSecure.GetInstance().SetString("DrinkItemState","N");
			ResetTime();
		}
		
	}
	
	public int GetTime()
	{
		string strComp =csPlayerSecure.GetInstance().GetString("DrinkItemState");
		if(strComp=="N")
		{
			return 0;	
		}
		
		return mTime;
	}
	
	public void ResetTime()
	{
		if(IsInvoking("Timer"))
		{
			CancelInvoke("Timer");
		}
		mTime = 7200;	
		csPlayerSecure.GetInstance().SetString("CURRETN_DRINK_TIME","Time_"+mTime.ToString());
	}
}
