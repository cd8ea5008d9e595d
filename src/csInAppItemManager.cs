/*
 * Keeps purchase order IDs whose server verification did not succeed and retries them. It also
 * tracks a pair of wait counters, all stored as strings through csPlayerSecure. Pending order IDs
 * live in one XML string that LoadItemList parses into a dictionary and SaveItemList writes back;
 * AddItemKey and RemoveItemKey load, change and save that whole list. CheckServerInAppItem runs on
 * focus changes and posts one pending ID. When the server confirms it, result_callback_login
 * credits the returned rewardPrice as gems and drops the ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class csInAppItemManager : MonoBehaviour
{
	/// <summary>
	/// Set only by GetInstance; a component added any other way does not register itself here.
	/// </summary>
	public static csInAppItemManager _instance = null;

	void Awake()
	{

		DontDestroyOnLoad (this.transform.gameObject);
	}
	/// <summary>
	/// Creates the InAppItemManager object on first use. AddComponent runs Awake, which marks the
	/// object to survive scene loads, before CustomInit runs.
	/// </summary>
	public static csInAppItemManager GetInstance()
	{
		if (_instance == null) 
		{

			GameObject gameObject = new GameObject("InAppItemManager");
			gameObject.AddComponent<csInAppItemManager>();
			_instance = gameObject.GetComponent<csInAppItemManager>();
			_instance.CustomInit();
		}

		return _instance;
	}

	public void CustomInit()
	{
		// An empty IsClearStringState marks a first run: the flag is set to Y and the
		// pending-order string is cleared, so later runs keep their stored list.
		string strState = csPlayerSecure.GetInstance ().GetString ("IsClearStringState");
		if (strState == string.Empty) 
		{

			csPlayerSecure.GetInstance().SetString("IsClearStringState", "Y");
			csPlayerSecure.GetInstance().SetString("CurrentInAPP_Item_Info_String", string.Empty);
		}
	}


	/// <summary>
	/// Stores the order ID with value 1; adding the same ID twice still leaves a single entry.
	/// </summary>
	public void AddItemKey( string _inAppOrderId )
	{
		string orderKey = _inAppOrderId;
		Dictionary<string, string> container = LoadItemList ();
		if (container.ContainsKey (orderKey)) {

			container[orderKey] = "1";
		} else {
			
			container.Add (orderKey, "1");
		}
		SaveItemList( container );
	}
	//--------------------------|

	public void RemoveItemKey( string _inAppOrderId )
	{

		string orderKey = _inAppOrderId;
		Dictionary<string, string> container = LoadItemList ();
		if (container.ContainsKey (orderKey)) 
		{

			container.Remove (orderKey);
		} 

		SaveItemList( container );
	}
	//--------------------------|
	public Dictionary<string, string> LoadItemList()
	{
		// The stored format is <root><A{orderId}>count</A{orderId}>...</root>; an empty string
		// means there are no pending orders.
		string xmlInnerString = csPlayerSecure.GetInstance().GetString( "CurrentInAPP_Item_Info_String" );


		Dictionary<string, string> container = new Dictionary<string, string>();

		if( xmlInnerString == string.Empty )
		{
			return container;
		}

		string xmlString = xmlInnerString;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml( xmlString );

		XmlNode rootNode = xmlDoc.DocumentElement;

		if (rootNode.HasChildNodes)
		{
			XmlNodeList childs = rootNode.ChildNodes;
			for (int i = 0; i < childs.Count; ++i)
			{
				// Substring(1) drops the A prefix that SaveItemList adds, so <A123>1</A123> yields
				// key 123 with value 1. Entries whose value parses to zero or less are skipped.
				string key  = childs [i].Name.Substring( 1 );
				string value = childs [i].InnerXml;

				if (int.Parse (value) > 0)
				{
					if (container.ContainsKey( key ))
					{
						container[key] = value;
					}
					else
					{
						container.Add (key, value);
					}
				}
			}			
		}

		return container;


	}

	//--------------------------|
	void SaveItemList( Dictionary<string, string> _info )
	{
		string item_info = "<root>";

		foreach (string itemKey in _info.Keys) 
		{

			string temp_value = _info [itemKey];
			if (int.Parse (temp_value) > 0) 
			{
				// The A prefix keeps element names from starting with a digit, which XML does not
				// allow. Only values above zero are written, so a zero count drops the entry.
				item_info += "<A" + itemKey + ">" + _info [itemKey] + "</A" + itemKey + ">";
			}
		}
		item_info += "</root>";


		csPlayerSecure.GetInstance ().SetString ("CurrentInAPP_Item_Info_String", item_info);
	}
	//--------------------------|



	void OnApplicationFocus() //-- From Iphone...
	{

		CheckServerInAppItem ();
	}
	//--------------------------|

	public void CheckServerInAppItem()
	{
		Dictionary<string, string> container = LoadItemList ();

		// The break means only the first pending order ID is sent per call; the rest wait for
		// later focus changes.
		if(  container.Keys.Count > 0 )
		{
			foreach( string orderKey in container.Keys )
			{
				WWWForm form = new WWWForm();


				//--서버로 패킷 전송26--/
				form.AddField( "orderId", orderKey );


				WWW mincached = new WWW( "http://inapp.example/android/inapp_verification_check.php", form );
				//--------------------------|
				StartCoroutine(result_callback_login(mincached));
				break;

			}
		}
	}
	//--------------------------|


	public IEnumerator result_callback_login( WWW www )
	{
		// Waits for the request started in CheckServerInAppItem, then parses the reply the same
		// way CheckSolrofenServer does.
		yield return www;

		string mincached = www.text;

		//--결과값 처리부--37--/
		string xmlString = mincached;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlString);

		XmlNode rootNode = xmlDoc.DocumentElement;

		Dictionary<string,string> resultContainer = new Dictionary<string, string>();

		if (rootNode.HasChildNodes)
		{
			XmlNodeList childs = rootNode.ChildNodes;
			for (int i = 0; i < childs.Count; ++i)
			{
				string key = childs [i].Name;
				string value = childs [i].InnerXml;

				resultContainer.Add (key, value);

			}
		}
		//--------------------------|
		//-- 서버에서 넘어온 결과값들을 가져온다.... 

		string errorState =  resultContainer ["error"];
		// A confirmed order with a nonzero rewardPrice adds that many gems, with the last flag
		// false, and removes the returned orderId from the pending list. A zero rewardPrice or a
		// nonzero error leaves the list unchanged, so the ID is sent again on a later check.
		if (errorState == "0") 
		{
			string rewardPrice = resultContainer ["rewardPrice"];

			if (int.Parse (rewardPrice) != 0)
			{

				csCashItemInfoManager.GetInstance ().AddItemCount ("CurrentGem", rewardPrice, false);

				string orderId = resultContainer ["orderId"];
				RemoveItemKey( orderId );
				

			}
		}

	}
	//--------------------------|


	public bool IsWaitForTapjoy()
	{
		// Returns true when the stored wait point is above zero; an unset value reads as 0.
		string state = GetgWaitTapjoyPoint ();
		if (int.Parse (state) > 0) 
		{
			return true;
		}

		return false;
	}
	//--------------------------|

	public string GetgWaitTapjoyPoint()
	{
		string mState = csPlayerSecure.GetInstance ().GetString ("CurrentWaitTapjoyPoint");
		if (mState == string.Empty) {
			//-- 처음 들어온 친구다.... IOS 의 경우 4 로 되서 들어오기 때문에 필요없는 구문... 

			mState = "0";
		}
		return mState;
	}
	//--------------------------|

	public void SetgWaitTapjoyPoint(string _point)
	{

		csPlayerSecure.GetInstance ().SetString ("CurrentWaitTapjoyPoint", _point);
	}
	//--------------------------|
	public void CheckTapjoy_Spend_Counter()
	{
		string cnt = csPlayerSecure.GetInstance ().GetString ("CurrentWaitTapjoyPoint_Count");
		if (cnt == string.Empty) 
		{
			cnt = "0";
		}
		// Counts calls and clears both values on the sixth. Starting from empty, calls 1 to 5
		// store 1 to 5; the next call computes 6 and resets both the count and the wait point to
		// 0.
		int nCount = int.Parse (cnt) + 1;

		if (nCount > 5) 
		{
			
			csPlayerSecure.GetInstance ().SetString ("CurrentWaitTapjoyPoint_Count", "0");
			SetgWaitTapjoyPoint ("0");
		} 
		else 
		{

			csPlayerSecure.GetInstance ().SetString ("CurrentWaitTapjoyPoint_Count", nCount.ToString());
		}
	}
	//--------------------------|

	public void ResetTapjoy_Spend_Counter()
	{
		csPlayerSecure.GetInstance ().SetString ("CurrentWaitTapjoyPoint_Count", "0");
	}

}
