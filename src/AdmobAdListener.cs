/*
 * Subscribes one listener component to the static ad events of AdmobAdAgent and logs each event to
 * the console when debug is set. Awake passes this GameObject and the static _instanceFound flag
 * to AdmobAdAgent.RetainGameObject, then calls AdmobAd.Instance(). Handlers attach in OnEnable and
 * detach in OnDisable, so a listener gets callbacks only while it is enabled. The two interstitial
 * events for receiving and presenting an ad set the static HasInterstitial flag, which other code
 * can read without holding a reference to this component.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour {
	/// <summary>
	/// Static, so every listener instance shares it; it is passed by reference, which lets the
	/// agent's call change it.
	/// </summary>
	private static bool	_instanceFound = false;
	public bool 				debug = true;

    /// <summary>
    /// Becomes true when an interstitial is received and false once one is presented; failure,
    /// dismissal and leaving the application leave it unchanged.
    /// </summary>
    public static bool HasInterstitial = false;

	private void Awake() {
		AdmobAdAgent.RetainGameObject( ref _instanceFound, this.gameObject, null );	
		AdmobAd.Instance(); // instantiate AdmobAd on to the game
	}

	private void OnEnable() {
		//ADS Listeners
		AdmobAdAgent.OnReceiveAd +=					OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd +=			OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen +=				OnPresentScreen;
		AdmobAdAgent.OnDismissScreen +=				OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication +=			OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial +=		OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial+= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial +=	OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial +=	OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial +=OnLeaveApplicationInterstitial;
		
		AdmobAdAgent.OnAdShown +=					OnAdShown;
		AdmobAdAgent.OnAdHidden +=					OnAdHidden;
	}

	/// <summary>
	/// Each += in OnEnable has a matching -= here; without it the static events would keep calling
	/// into this component after it is disabled or destroyed.
	/// </summary>
	private void OnDisable() {
		//ADS Listeners
		AdmobAdAgent.OnReceiveAd -=					OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -=			OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -=				OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -=				OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -=			OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial -=		OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial-= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -=	OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -=	OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial-=OnLeaveApplicationInterstitial;
		
		AdmobAdAgent.OnAdShown -=					OnAdShown;
		AdmobAdAgent.OnAdHidden -=					OnAdHidden;
	}
	
	// ADS CALLBACKS BELOW:
	
	private void OnReceiveAd() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnReceiveAd() Fired.");
	}
	
	private void OnFailedToReceiveAd(string err) {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
	}
	
	private void OnPresentScreen() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnPresentScreen() Fired.");
	}
	
	private void OnDismissScreen() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnDismissScreen() Fired.");
	}
	
	private void OnLeaveApplication() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnLeaveApplication() Fired.");
	}
	
	private void OnReceiveAdInterstitial() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
        // Marks that a loaded interstitial is ready to show.
        HasInterstitial = true;
	}
	
	private void OnFailedToReceiveAdInterstitial(string err){
		if(debug) Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
	}
	
	private void OnPresentScreenInterstitial() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
        // Cleared on presentation, so the same loaded ad is not treated as still available.
        HasInterstitial = false;
	}
	
	private void OnDismissScreenInterstitial() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
	}
	
	private void OnLeaveApplicationInterstitial() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
	}

	private void OnAdShown() {
		if(debug) Debug.Log(this.GetType().ToString() + " - OnAdShown() Fired.");
	}
	
	private void OnAdHidden(){
		if(debug) Debug.Log(this.GetType().ToString() + " - OnAdHidden() Fired.");
	}

}
