using UnityEngine;
using System.Collections;
using Facebook.Unity;	
using System.Collections.Generic;

public class Loading : MonoBehaviour {

	// Use this for initialization
	protected virtual void Start () {

		I18NDictionary.InitXML ();

		// Keeps the screen on during loading.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Services.instance.getURL ();
		PushServiceManager.instance.InitPushes ();
		PlayerPrefs.SetInt ("initiateAnimCofre",0);
		PreparePhoton ();
		PrepareFacebook ();
		PrepareAds ();

		PrepareScenes ();
	}

	protected virtual void PrepareScenes(){
		StartCoroutine ("CargaEscenas");
		// Incoming Photon messages stay queued until this is set back to true elsewhere.
		PhotonNetwork.isMessageQueueRunning = false;
	}

	protected virtual void PreparePhoton(){
		Instantiate (Resources.Load ("Networking/PhotonManager"));
	}

	protected virtual void PrepareFacebook(){
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}

	protected virtual void PrepareAds(){
		AppsFlyerStart.Setup ();
		ChartboostPRINOTRA.ResetInterstitial ();
		AdsUUIDGet.RequestAdsUUID ();
		AppsFlyerPRINOTRA.RegistrationEvent ();
	}

	private IEnumerator CargaEscenas(){
		AsyncOperation async1 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game"); 
		// With activation held, the operation never reports done, so this coroutine waits until
		// activation is allowed elsewhere.
		async1.allowSceneActivation = false; 
		yield return async1;
	
	}
	
	private void InitCallback () {
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// Freezes game time while the Facebook UI covers the game.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
}
