using UnityEngine;
using AdNetwork;

/// <summary>
/// The interstitial shown when a level button is clicked. When it closes, the menu starts the level.
/// </summary>
public class InterstitialAdForLevelScript : MonoBehaviour {

	public static InterstitialAdForLevelScript instance;

	Interstitial interstitial;

	void Awake ()
	{
		instance = this;
		interstitial = new Interstitial ("level-select-interstitial");
		interstitial.Closed += HandleAdClosed;
	}

	public void ShowInterstitial ()
	{
		interstitial.Show ();
	}

	void HandleAdClosed ()
	{
		GameMenuController.instance.PerformLevelButtonClick ();
	}
}
