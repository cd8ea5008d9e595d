/*
 * Drives the Google Play purchase flow from billing events through to granting items. A successful
 * purchase triggers an inventory query over a fixed SKU list. The inventory result consumes every
 * owned product. Each consumed purchase is then queued in mWaitItemContainer and posted to a
 * verification server by the CheckSolrofenServer coroutine. An XML reply with error 0 leads to
 * DisPatchPurchase, which credits gems or calls the package and premium handlers on the
 * MainGameController object. Any other reply stores the order ID with csInAppItemManager so it can
 * be checked again later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Prime31;

public class GoogleIABEventListener : MonoBehaviour
{
	//-- Dictionary 에 받아온 Value 값을 이용해서 solrofen server를 처리 --//
	public List<Dictionary<string, string>> mWaitItemContainer = new List<Dictionary<string, string>>();

   #region event registration

   /// <summary>
   /// The GoogleIABManager events are static, so every subscription here has a matching removal in
   /// OnDisable; that way a disabled or destroyed component stops receiving billing callbacks.
   /// </summary>
   void OnEnable()
	{
		// Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	#endregion

	void billingSupportedEvent()
	{
		LogToast( " billingSupportedEvent" );
		Debug.Log( "Alex : billingSupportedEvent" );
	}


	void billingNotSupportedEvent( string error )
	{
		LogToast( " billingNotSupportedEvent"+error );
		Debug.Log( "Alex : billingNotSupportedEvent: " + error );
	}


	/// <summary>
	/// Collects the productId of every returned purchase and consumes them all so they can be
	/// bought again; the success of that call comes back through consumePurchaseSucceededEvent.
	/// With no purchases, an empty array is passed.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		LogToast( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Debug.Log( string.Format( "Alex : queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		//-- 소비 할 아이템 => 이것들은 다시 구매 가능해야 함--//
		string[] itemContainer = new string[ purchases.Count ];


		for( int i = 0; i < purchases.Count; ++i )
		{
			GooglePurchase temp = purchases[i];
			itemContainer[ i ] = temp.productId;
		}
		Debug.Log( "this is Test Alex " + itemContainer );


			// 8. 을 위해서 여기에 추가
		GoogleIAB.consumeProducts( itemContainer );		//-- 이후 consumePurchaseSucceededEvent 와 연결됨.

	}


	void queryInventoryFailedEvent( string error )
	{
		LogToast( " queryInventoryFailedEvent" );
		Debug.Log( "Alex : queryInventoryFailedEvent: " + error );
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		LogToast( " purchaseCompleteAwaitingVerificationEvent" );
		Debug.Log( "Alex : purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}


	/// <summary>
	/// Grants nothing itself: it only logs the purchase and queries inventory for the full SKU
	/// list, and granting continues through queryInventorySucceededEvent. A new product needs an
	/// entry in this list as well as a branch in DisPatchPurchase.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{

		Debug.Log( "Alex : purchaseSucceededEvent  purchase: " + purchase );	//-- JSON 문자열이 표시됨..
		Debug.Log( "Alex : purchaseSucceededEvent   developerPayload: " + purchase.developerPayload );
		Debug.Log( "Alex : purchaseSucceededEvent: orderId" + purchase.orderId );
		Debug.Log( "Alex : purchaseSucceededEvent: productId" + purchase.productId );
		Debug.Log( "Alex : purchaseSucceededEvent: purchaseToken" + purchase.purchaseToken );
	
		// 8. 총 상품 갯수 => 상품 명을 넣어둔다... 
		string[] skus = new string[]{
			 "inapp_3000"			// 크리스탈 x 150 ( 3000 원 )
			,"inapp_12000"			// 크리스탈 x 720 ( 12000 원 )
			,"inapp_29000"			// 크리스탈 x 2000 ( 29000 원 )
			,"package_1"
			,"package_2"
			,"package_3"
			,"package_4"
			,"premium_1"
			,"premium_2"
			,"premium_3"
			,"premium_4"
		};
		GoogleIAB.queryInventory( skus );
	
	}

	void purchaseFailedEvent( string error )
	{
		LogToast( "Alex : purchaseFailedEvent: " + error );
		Debug.Log( "Alex : purchaseFailedEvent: " + error );
	}




		
	/// <summary>
	/// Copies the four purchase fields into a dictionary, appends it to the queue and starts one
	/// CheckSolrofenServer run for it.
	/// </summary>
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log ( "Alex : consumePurchaseSucceededEvent purchase: " + purchase );
		Debug.Log ( "Alex : consumePurchaseSucceededEvent developerPayload: " + purchase.developerPayload );
		Debug.Log ( "Alex : consumePurchaseSucceededEvent orderId: " + purchase.orderId );
		Debug.Log ( "Alex : consumePurchaseSucceededEvent productId: " + purchase.productId );
		Debug.Log ( "Alex : consumePurchaseSucceededEvent purchaseToken : " + purchase.purchaseToken );
		Debug.Log ( "Alex : consumePurchaseSucceededEvent purchase : " + purchase );

		//-- 이 부분에서 solrofen server 로 부터 가져오는 부분을 Wait 했다가 처리해야 함.
		Dictionary<string, string> createData = new Dictionary<string, string>();
		// The dictionary keys must match the names CheckSolrofenServer reads back, or that field
		// is posted as an empty string.
		createData.Add ("packageName", purchase.packageName.ToString ());
		createData.Add ("orderId", purchase.orderId.ToString ());
		createData.Add ("productId", purchase.productId.ToString ());
		createData.Add ("purchaseToken", purchase.purchaseToken.ToString ());

		mWaitItemContainer.Add (createData);


		// Unity runs a coroutine synchronously up to its first yield, so the entry added just
		// above is removed from the queue before StartCoroutine returns.
		StartCoroutine( "CheckSolrofenServer" );

	}



	void consumePurchaseFailedEvent( string error )
	{
		LogToast( "consumePurchaseFailedEvent" +error );
		Debug.Log( "Alex : consumePurchaseFailedEvent: " + error );
	}

	/// <summary>
	/// The body is empty, so every LogToast call in the handlers has no effect and only the
	/// Debug.Log lines produce output.
	/// </summary>
	public void LogToast( string _message )
	{
	}
		
	// ----------------------------------------------------------------------------------
	// 8. solrofen 서버에 구매 정보 보내기.... 
	// ----------------------------------------------------------------------------------


	public IEnumerator CheckSolrofenServer()
	{
		// Handles one queued purchase per run: it returns at once when the queue is empty,
		// otherwise it posts the oldest entry as a form and waits for the reply.
		Debug.Log ("Alex CheckSolrofenServer");

		if (mWaitItemContainer.Count <= 0) 
		{
			yield break;
		}


		// 큐방식으로 하나씩 꺼낸다... 
		Dictionary<string, string> container = mWaitItemContainer [0]; 

		mWaitItemContainer.RemoveAt (0); 



		// A missing key yields an empty string, so the form always carries all four fields.
		string packageName = container.ContainsKey("packageName")? container["packageName"] : string.Empty;
		string productId = container.ContainsKey("productId")? container["productId"] : string.Empty;
		string purchaseToken = container.ContainsKey("purchaseToken")? container["purchaseToken"] : string.Empty;
		string orderId = container.ContainsKey("orderId")? container["orderId"] : string.Empty;



		WWWForm form = new WWWForm ();

		//--서버로 패킷 전송26--/
		form.AddField ("packageName", packageName );
		form.AddField ("productId", productId );
		form.AddField ("purchaseToken",  purchaseToken);
		form.AddField ("orderId", orderId); 
		//--------------------------|

		WWW mincached = new WWW ("http://inapp.example/android/inapp_verification_regist.php", form);
		// Suspends the coroutine until the request finishes; the reply text is then parsed as XML.
		yield return mincached;

		Debug.Log("Alex==================================== " + mincached.text.ToString());
		//--결과값 처리부--37--/

		string xmlString = mincached.text.ToString();
		XmlDocument xmlDoc = new XmlDocument(); 
		// With XmlResolver set to null, LoadXml does not fetch external resources such as a DTD
		// referenced by the reply.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlString);

		XmlNode rootNode = xmlDoc.DocumentElement;

		Dictionary<string, string> resultContainer = new Dictionary<string, string>();


		// Each direct child of the root becomes an entry named after the element, with its inner
		// XML as the value. For example, <r><error>0</error><productId>inapp_3000</productId></r>
		// gives error=0 and productId=inapp_3000. Element names must be unique, since
		// Dictionary.Add throws on a repeated key.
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
		// 서버에서 넘어오는 값은 string 값들을 담아서 일괄적으로 다운로드 해주면 된다. 이후 강제로 다운로드 후 처리 작업들은 resultContainer에서 가져온다 


		// 우선 error 값이 0 값이 들어왔으므로 결과를 처리해 준다.

			
		string errorState =  resultContainer ["error"];
		// The reply must contain error. On 0, the productId returned by the server, not the one
		// sent, decides the reward. Any other value saves the returned orderId in
		// csInAppItemManager's pending list, which CheckServerInAppItem later resends.
		if (errorState == "0") 
		{
			string result_productId = resultContainer ["productId"];
			DisPatchPurchase (result_productId);

		} 
		else 
		{
			// 결과 처리가 되지 않은 것은 목록에 추가해 놓는다...

			string result_orderId =  resultContainer ["orderId"];
			csInAppItemManager.GetInstance().AddItemKey( result_orderId );
		}

	}

	/// <summary>
	/// Maps a product ID to its reward: the three inapp_ IDs add 150, 720 or 2000 to CurrentGem.
	/// The package_N and premium_N IDs go to the package receiver or the premium popup of the
	/// MainGameController object. An unknown ID grants nothing, but the charge display is still
	/// refreshed at the end.
	/// </summary>
	void DisPatchPurchase( string _productKey )
	{
		Debug.Log( "Alex DisPatchPurchase   == > " + _productKey );

		// Looked up once by name; the package and premium branches and the final refresh are all
		// skipped when no object with that name exists.
		GameObject mainControllerObj = GameObject.Find ("MainGameController");

		if (_productKey == "inapp_3000") //  크리스탈 x 150 ( 3000원 )
		{
			csCashItemInfoManager.GetInstance ().AddItemCount ("CurrentGem", "150",true);				
		}
		else if (_productKey == "inapp_12000") // 크리스탈 x 720 ( 12000 원 )
		{
			csCashItemInfoManager.GetInstance ().AddItemCount ("CurrentGem", "720",true);				
		}
		else if (_productKey == "inapp_29000") // 크리스탈 x 2000 (29000 원 )
		{
			csCashItemInfoManager.GetInstance ().AddItemCount ("CurrentGem", "2000",true);				
		}
		else if (_productKey == "package_1") 
		{

			if (mainControllerObj != null) {

				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();
				mainController.mPackageReceiver.Listener ("Package_1");
			}	

		} 
		else if (_productKey == "package_2") 
		{
			if (mainControllerObj != null) {

				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();
				mainController.mPackageReceiver.Listener ("Package_2");
			}	


		} 
		else if (_productKey == "package_3") 
		{

			if (mainControllerObj != null) {

				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();
				mainController.mPackageReceiver.Listener ("Package_3");
			}	

		} 
		else if (_productKey == "package_4") 
		{

			if (mainControllerObj != null) {

				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();
				mainController.mPackageReceiver.Listener ("Package_4");
			}	

		} 
		else if (_productKey == "premium_1")
		{
			if (mainControllerObj != null) 
			{

				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();

				// The premium branches also skip the call when the popup controller is not set,
				// while the package branches call the receiver without such a check.
				if (mainController.mPremiumPopupController != null) 
				{
					mainController.mPremiumPopupController.Premium_1 ();
				}
			}	

		}  
		else if (_productKey == "premium_2")
		{
			if (mainControllerObj != null) 
			{

				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();

				if (mainController.mPremiumPopupController != null) 
				{
					mainController.mPremiumPopupController.Premium_2 ();
				}
			}	


		} 
		else if (_productKey == "premium_3")
		{
			if (mainControllerObj != null) 
			{

				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();

				if (mainController.mPremiumPopupController != null) 
				{
					mainController.mPremiumPopupController.Premium_3 ();
				}
			}	


		} 
		else if (_productKey == "premium_4")
		{
			if (mainControllerObj != null) 
			{
				
				csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();

				if (mainController.mPremiumPopupController != null) 
				{
					mainController.mPremiumPopupController.Premium_4 ();
				}
			}	
	
		}


		// 구매시에 보여줄 내용이 있는지 확인....  
		if (mainControllerObj != null) 
		{

			csMainGameController mainController = mainControllerObj.GetComponent<csMainGameController> ();
			// Runs for every product key, matched or not, so the charge view is refreshed after
			// each dispatch.
			mainController.RefreshCharge ();

		}	
	}
}
