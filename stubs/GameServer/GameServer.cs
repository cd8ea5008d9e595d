// Stands in for the game's web server (the PHP endpoints called through WWW), answered in process and never
// over the network: the server clock and date, the login-state check, and the in-app verification of orders,
// which passes only for an order that the billing stand-in (GoogleIAB) made for a paid product.
using System;
using System.Collections.Generic;
using System.IO;

public static class GameServer {
	//-- a test sets it: the next verification request answers an error --//
	public static bool mFailNextVerification = false;
	static List<string> mRewardedList = new List<string>();
	//-- gems the retry endpoint grants per product --//
	static Dictionary<string, string> mRewardPrice = new Dictionary<string, string>() {
		{"inapp_3000", "150"}, {"inapp_12000", "720"}, {"inapp_29000", "2000"}
	};

	//-- form is null for GET; error is null on success --//
	public static string Request(string _url, Dictionary<string, string> _form, out string _error) {
		_error = null;
		switch (Path.GetFileName(new Uri(_url).AbsolutePath)) {
			case "checkusertime.php":
				return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
			case "checkuserdate.php":
				return "<result>" + DateTime.Now.ToString("yyyy-MM-dd") + "</result>";
			case "CheckLoginState.php":
				return "<result><error>0</error></result>";
			case "inapp_verification_regist.php":
				return Verify(_form["orderId"], _form["productId"], _form["purchaseToken"], false);
			case "inapp_verification_check.php":
				return Verify(_form["orderId"], null, null, true);
		}
		_error = "404 Not Found";
		return string.Empty;
	}

	//-- regist checks the product and token of the order; check (the retry) tells the gems to grant --//
	static string Verify(string _orderId, string _productId, string _purchaseToken, bool _check) {
		GooglePurchase purchase = GoogleIAB.GetOrder(_orderId);
		bool valid = !mFailNextVerification && purchase != null && !mRewardedList.Contains(_orderId)
			&& (_check || (purchase.productId == _productId && purchase.purchaseToken == _purchaseToken));
		mFailNextVerification = false;
		if (!valid) {
			return "<result><error>1</error><orderId>" + _orderId + "</orderId></result>";
		}
		mRewardedList.Add(_orderId);
		string reward = mRewardPrice.ContainsKey(purchase.productId) ? mRewardPrice[purchase.productId] : "0";
		return "<result><error>0</error><productId>" + purchase.productId + "</productId><orderId>" + _orderId + "</orderId><rewardPrice>" + reward + "</rewardPrice></result>";
	}
}
