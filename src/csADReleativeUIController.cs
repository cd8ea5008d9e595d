using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 광고 와 연관되어서 위아래로 이동되는 UI 를 관리하기 위해.
/// </summary>


public class csADReleativeUIController : MonoBehaviour {

    /// <summary>
    /// Reference object that the banner-related UI is positioned against.
    /// </summary>
    public GameObject       mAdBaseObject;

    public List<GameObject> mTopUIContainer = new List<GameObject>();           // 라이브옵스 팝업창같은것
    public List<GameObject> mCenterUIContainer = new List<GameObject>();        // 라이브옵스로 인해서 아래로 쳐져야 하는 아이템
    public List<GameObject> mCenterUIContainer_half = new List<GameObject>();   // 배너가 아래로 쳐져야 해서 하단의 건물을 위로 올려야 하는 것

    // Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Runs every time the object is enabled, so the layout is refreshed again whenever this screen
    /// reappears.
    /// </summary>
    void OnEnable()
    {
        RefreshUIState();
    }

    public static void RefreshUIState()
    {
    }
}
