// A plain stand-in for the ad network's SDK: no ad is fetched or shown. An interstitial logs and at once reports that
// it closed; a banner logs and remembers whether it shows.
using System;
using UnityEngine;

namespace AdNetwork {

	public class Interstitial {
		readonly string adUnitId;

		public event Action Closed;

		public Interstitial (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void Show ()
		{
			Debug.Log ("Interstitial " + adUnitId + " shown and closed");
			Closed?.Invoke ();
		}
	}

	public class Banner {
		// The banner on the screen, if any.
		public static Banner showing;
		readonly string adUnitId;

		public Banner (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void Show ()
		{
			showing = this;
			Debug.Log ("Banner " + adUnitId + " shown");
		}

		public void Hide ()
		{
			if (showing == this) {
				showing = null;
			}
			Debug.Log ("Banner " + adUnitId + " hidden");
		}
	}
}
