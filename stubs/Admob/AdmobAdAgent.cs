// Stand-in for the AdMob ad plugin: the events it raises and the listener object it keeps.
using System;
using UnityEngine;

public static class AdmobAdAgent
{
    public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
    public static Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;
    public static Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;
    public static Action OnAdShown, OnAdHidden;

    /// <summary>Keeps the first object handed to it across scene loads and destroys any later one.</summary>
    public static void RetainGameObject(ref bool found, GameObject gameObject, object unused)
    {
        if (found) UnityEngine.Object.Destroy(gameObject);
        else
        {
            found = true;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
    }
}
