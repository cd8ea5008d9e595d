using UnityEngine;


public class csPopupSolrofenAdListController : MonoBehaviour {

	//스크롤뷰의 원본 y값(처음생성될때)
	float mOriScrollViewPosY;
	//드래그가 진행되면서 변경되는 부분ㅇ2
	float mTempScrollViewPosY;
	//스크롤 뷰의 높이
	float mScrollViewSizeY;

	//현재 활성화 되어있는 노드의 수
	int mCurActivateNodeCnt;

	//0611 현재 항목수
	public int mAdsCnt;
	public int mMaxNodeCnt = 6;

	
	//소속된 타이틀 스프라이트 , 5개부터는 늘려준다.
	public UISprite mTitleSprite;
	public UITexture mFirstGameIcon;



	public UIScrollView mSv;
	
	//스크롤바
	public UIScrollBar mSb;
	
	private UIGrid mGrid;
	
	public GameObject mRoot;
	
	//인포Row당 하나의 게임오브젝트를 가지고 있도록한다.
	public GameObject[] mObjPool;
	
	//Json으로 부터 가져온 정보
	private  System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,string>> mInfoList;

	void Awake () {
		// OnDragging measures drag offsets from this starting y.
		mTempScrollViewPosY = mOriScrollViewPosY = mSv.transform.localPosition.y;

		mScrollViewSizeY  = mSv.GetComponent<UIPanel>().GetViewSize().y;

		Debug.Log(mScrollViewSizeY + "--------------------------------------------------------------------------------");
		mGrid = this.GetComponentInChildren<UIGrid> ();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		OnDragging();
	}
	
	
	
	//JSON정보들을 세팅한다 , List(Dictionary)형식으로 이루어진 정보를 파라미터로 받음
	public void SettingData(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,string>> _infoList){
		
		mInfoList = _infoList;

		

		mAdsCnt = _infoList.Count;

		//생성할 노드의 갯수(매니저에 선언한수보다 많이 생성하지는 않는다)
		
		int iNodeCnt =Mathf.Min(mMaxNodeCnt,mAdsCnt);
		
		for(int i=0;i<iNodeCnt;i++){
			
			//오브젝트의 갯수만 생성함
			mObjPool[i].SetActive(true);
			
			//오브젝트에 JSON정보를 하나씩 파라미터로 세팅함
			mObjPool[i].GetComponent<csPopupSolrofenAdListComponent>().SettingData(mInfoList[i]);
		}

		if(iNodeCnt>0){
		
			//첫번째 게임버튼의 업데이트		
			mFirstGameIcon.GetComponent<csSolrofenWebImageLoader>().AsyncLoadImage(_infoList[0]["icon_path"]);

		}else{
			mFirstGameIcon.gameObject.SetActive(false);
		}




		// The title rises 75 per row, capped at half the view height, e.g. 3 rows -> 225.
		float _fYpos = Mathf.Min(iNodeCnt* 75 , mScrollViewSizeY *0.5f);

		mTitleSprite.transform.localPosition = 
		new Vector3(mTitleSprite.transform.localPosition.x, _fYpos , mTitleSprite.transform.localPosition.z);

		//정보가 5개보다 적은 경우 drag off, scroll bar invisible
		if(mAdsCnt < 5)
		{
			// Below 5 ads the list cannot be dragged, and the bar is hidden.
			mSv.enabled = false;
			mSb.gameObject.SetActive(false);
		}
		else
		{
			mSb.gameObject.SetActive(true);
			// Bar size is the view height over the content height at 150 per row, e.g. view 600
			// with 8 ads -> 0.5.
			mSb.barSize = mScrollViewSizeY/ (mAdsCnt * 150);
		}
	}
	
	//종료버튼
	public void OnExitButton(){

		 
		 Destroy(mRoot);
	}


	//드래그를 하면, 인비져블 ActiveMaxNode 갯수만큼 활성화 시키고, 위치 시키기
	void OnDragging()

	{

		//얼마나 이동하였는지를 체크함
		float _fScrollViewPosY = mSv.transform.localPosition.y-mOriScrollViewPosY;

		// Nothing moved since the last processed frame, so row recycling and the bar update are
		// both skipped.
		if(_fScrollViewPosY == mTempScrollViewPosY)
		{
			return;
		}

		//이우너스테이지에서 맨 처음에 출력될 정점가가됨
		int _iTopNodeIdx = GetTopNodeIdx (_fScrollViewPosY);

		// Rows are rebuilt only when the top index changes, that is, once per 150 units of drag.
		if (GetTopNodeIdx (mTempScrollViewPosY) != _iTopNodeIdx)
		{

			
			for (int _iNodeIdx = 0; _iNodeIdx < mMaxNodeCnt; _iNodeIdx++)
			{		
				

				if(_iTopNodeIdx + _iNodeIdx >= mAdsCnt)
				{
					break;
				}

				

				float _fNodePosY = (_iTopNodeIdx + _iNodeIdx) * -150;
				// Ad n always uses pool slot n % mMaxNodeCnt, so a window of mMaxNodeCnt
				// consecutive ads never shares a slot. e.g. with top 7 and 6 slots, ad 7 goes to
				// slot 1.
				GameObject _obj = mObjPool[(_iTopNodeIdx + _iNodeIdx)%mMaxNodeCnt];
				

				//여기에서 같은지 검사하면됨
				if(_fNodePosY == _obj.transform.localPosition.y)
				{
					continue;
				}

				//오브젝트의 y축의 값을 구해준다 idx*-150 , 0 부터 시작
				_obj.transform.localPosition = new Vector3(_obj.transform.localPosition.x, 
				                                            _fNodePosY
				                                            , _obj.transform.localPosition.z);
				
				csPopupSolrofenAdListComponent _listItem = _obj.GetComponent<csPopupSolrofenAdListComponent>();
				
				_listItem.SettingData(mInfoList[_iTopNodeIdx + _iNodeIdx]);
				
			}
		}
		
		// The offset is divided by the scrollable range (150 * count - view height) and clamped to
		// 0..1, e.g. 8 ads, view 600, offset 300 -> 0.5.
		mSb.value = Mathf.Clamp01(_fScrollViewPosY / (150*mAdsCnt - mScrollViewSizeY));
		mTempScrollViewPosY = _fScrollViewPosY;
	}
	

	

	//인자로 받은 위치(포지션)값에 해당되는 최초 인덱스를 찾는다.
	//인덱스(기본값)= 포지션/커스터마이징사이즈
	int GetTopNodeIdx (float fPosY) 
	{
	
		// Integer division by the 150 row height, floored at 0 for overscroll, e.g. 320 -> 2, -200
		// -> 0.
		int _iOutIndex = (int)fPosY / 150;
		_iOutIndex = Mathf.Max(0,_iOutIndex);
			
	
		return _iOutIndex;
	}

	public void OnScrollBarDrag()
	{

	}
}
