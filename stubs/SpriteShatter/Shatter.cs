// Stands in for the SpriteShatter asset: shatter() hides the sprite (no pieces fly here) and
// reset() shows it again.
using UnityEngine;

namespace SpriteShatter {
	public class Shatter : MonoBehaviour {
		public void shatter () {
			GetComponent<SpriteRenderer>().enabled = false;
		}

		public void reset () {
			GetComponent<SpriteRenderer>().enabled = true;
		}
	}
}
