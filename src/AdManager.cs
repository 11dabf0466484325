/*
 * Keeps one persistent instance that preloads an interstitial ad and limits how often
 * ShowInterstitial actually displays it.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

	static int counter = 3;

	private static AdManager Instance;

	public void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);

			AdmobAd.Instance().LoadInterstitialAd(true);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public static void ShowInterstitial()
	{
		// The counter drops even when no ad is ready, so the next call that finds one shows it at
		// once.
		counter--;

		if (AdmobAdListener.HasInterstitial)
		{
			if (counter <= 0)
			{
				counter = 3;

				AdmobAd.Instance().ShowInterstitialAd();
			}
		}
		else AdmobAd.Instance().LoadInterstitialAd(true);
	}
}
