// Stand-in for the AdMob ad plugin: a loaded interstitial is a flag, and showing one prints it. Nothing goes over the network.
using UnityEngine;

public class AdmobAd
{
    static AdmobAd instance;

    public static AdmobAd Instance()
    {
        if (instance == null) instance = new AdmobAd();
        return instance;
    }

    /// <summary>Loads a stand-in interstitial at once; the caller's flag changes nothing here.</summary>
    public void LoadInterstitialAd(bool flag)
    {
        AdmobAdAgent.OnReceiveAdInterstitial?.Invoke();
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("Interstitial shown");
        AdmobAdAgent.OnPresentScreenInterstitial?.Invoke();
        AdmobAdAgent.OnDismissScreenInterstitial?.Invoke();
    }
}
