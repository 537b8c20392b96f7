using UnityEngine;
using AdNetwork;

/// <summary>
/// The interstitial shown by Next on the result panel. When it closes after a cleared level, the next level loads.
/// </summary>
public class NextLevelInterstitialAdScript : MonoBehaviour {

	public static NextLevelInterstitialAdScript instance;
	public bool isLevelCompleted;

	Interstitial interstitial;

	void Awake ()
	{
		instance = this;
		interstitial = new Interstitial ("next-level-interstitial");
		interstitial.Closed += HandleAdClosed;
	}

	public void ShowInterstitial ()
	{
		interstitial.Show ();
	}

	void HandleAdClosed ()
	{
		if (isLevelCompleted) {
			isLevelCompleted = false;
			GamePlayController.instance.GoToNextLevel ();
		}
	}
}
