// Stands in for the publisher's web image loader (csSolrofenWebImageLoader): no network; the UITexture on
// this object gets a blank texture at once.
using UnityEngine;

public class csSolrofenWebImageLoader : MonoBehaviour {
	public void AsyncLoadImage(string _url) {
		Debug.Log("csSolrofenWebImageLoader " + _url);
		GetComponent<UITexture>().mainTexture = new Texture2D(1, 1);
	}
}
