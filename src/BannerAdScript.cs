using UnityEngine;
using AdNetwork;

/// <summary>
/// The banner, shown from the start. It persists across scenes like MusicController, which hides and shows it.
/// </summary>
public class BannerAdScript : MonoBehaviour {

	public static BannerAdScript instance;

	Banner banner;

	void Awake ()
	{
		MakeSingletone ();
	}

	void Start ()
	{
		banner = new Banner ("menu-banner");
		ShowBanner ();
	}

	void MakeSingletone ()
	{
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public void ShowBanner ()
	{
		banner.Show ();
	}

	public void HideBanner ()
	{
		banner.Hide ();
	}
}
