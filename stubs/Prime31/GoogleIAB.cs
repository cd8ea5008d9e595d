// Stands in for the Prime31 Google in-app billing plugin (GoogleIAB, GoogleIABManager events, GooglePurchase,
// GoogleSkuInfo, Prime31.Utils): no store and no money. A purchase is unpaid: the store's dialog ends it
// and the plugin raises purchaseFailedEvent, unless a test paid for that product first with
// GoogleIAB.TestMarkPaid; then it goes through the same events as on a phone, and the game-server stand-in
// verifies its order through GoogleIAB.GetOrder.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB {
	static List<string> mPaidList = new List<string>();						//-- one product id per payment a test made
	static List<GooglePurchase> mOwnedList = new List<GooglePurchase>();	//-- bought, not consumed yet
	static Dictionary<string, GooglePurchase> mOrderList = new Dictionary<string, GooglePurchase>();

	public static void TestMarkPaid(string _productId) {
		mPaidList.Add(_productId);
	}

	//-- null for an order the store never made --//
	public static GooglePurchase GetOrder(string _orderId) {
		return mOrderList.ContainsKey(_orderId) ? mOrderList[_orderId] : null;
	}

	public static void purchaseProduct(string _sku) {
		if (!mPaidList.Remove(_sku)) {
			Debug.Log("GoogleIAB purchaseProduct " + _sku + " : not paid, no purchase");
			if (GoogleIABManager.purchaseFailedEvent != null) {
				GoogleIABManager.purchaseFailedEvent(_sku + " : not paid");
			}
			return;
		}
		GooglePurchase purchase = new GooglePurchase();
		// A fixed package name, unlike the plugin, which reports the app's own package.
		purchase.packageName = "com.example.game";
		purchase.orderId = "GPA." + DateTime.Now.Ticks.ToString();
		purchase.productId = _sku;
		purchase.developerPayload = string.Empty;
		purchase.purchaseToken = Guid.NewGuid().ToString("N");
		mOwnedList.Add(purchase);
		mOrderList.Add(purchase.orderId, purchase);

		if (GoogleIABManager.purchaseCompleteAwaitingVerificationEvent != null) {
			string purchaseData = "{\"orderId\":\"" + purchase.orderId + "\",\"packageName\":\"" + purchase.packageName + "\",\"productId\":\"" + _sku + "\",\"purchaseState\":0,\"purchaseToken\":\"" + purchase.purchaseToken + "\"}";
			// Empty signature here; the plugin passes the store's signature of this purchase data.
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent(purchaseData, string.Empty);
		}
		if (GoogleIABManager.purchaseSucceededEvent != null) {
			GoogleIABManager.purchaseSucceededEvent(purchase);
		}
	}

	public static void queryInventory(string[] _skus) {
		List<GoogleSkuInfo> skuList = new List<GoogleSkuInfo>();
		foreach (string sku in _skus) {
			// Only productId is filled; the store's price, title and description stay unset.
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = sku;
			skuList.Add(info);
		}
		if (GoogleIABManager.queryInventorySucceededEvent != null) {
			GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(mOwnedList), skuList);
		}
	}

	public static void consumeProducts(string[] _skus) {
		foreach (string sku in _skus) {
			GooglePurchase purchase = mOwnedList.Find(delegate(GooglePurchase _p) { return _p.productId == sku; });
			if (purchase == null) {
				if (GoogleIABManager.consumePurchaseFailedEvent != null) {
					GoogleIABManager.consumePurchaseFailedEvent(sku + " is not owned");
				}
				continue;
			}
			mOwnedList.Remove(purchase);
			if (GoogleIABManager.consumePurchaseSucceededEvent != null) {
				GoogleIABManager.consumePurchaseSucceededEvent(purchase);
			}
		}
	}
}

//-- the plugin's event sink: the events are static delegates that GoogleIAB raises --//
public class GoogleIABManager : MonoBehaviour {
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public class GooglePurchase {
	public string packageName { get; set; }
	public string orderId { get; set; }
	public string productId { get; set; }
	public string developerPayload { get; set; }
	public string purchaseToken { get; set; }

	public override string ToString() {
		return string.Format("<GooglePurchase> packageName: {0}, orderId: {1}, productId: {2}, developerPayload: {3}, purchaseToken: {4}", packageName, orderId, productId, developerPayload, purchaseToken);
	}
}

public class GoogleSkuInfo {
	public string productId { get; set; }

	public override string ToString() {
		return "<GoogleSkuInfo> productId: " + productId;
	}
}

namespace Prime31 {
	public class Utils {
		public static void logObject(object _obj) {
			List<string> list = new List<string>();
			foreach (object item in (IEnumerable)_obj) {
				list.Add(item.ToString());
			}
			Debug.Log("[" + string.Join(", ", list.ToArray()) + "]");
		}
	}
}
