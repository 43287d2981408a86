/*
 * Shows a Google Mobile Ads interstitial for the current franchise when the scene holding this
 * component starts. This happens only if ads are active and the ganadas count stored in
 * PlayerPrefs has reached 2. The count is reset to 0 when an ad is requested, and a coroutine
 * waits until the ad has loaded before showing it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections;

public class Intersitial : MonoBehaviour  {

    private int ganadas;
    private static bool active = true;
    private InterstitialAd interstitial;

	// Use this for initialization
	private void Start () {
        if (!active)
            return;

        // A stored value of 2 or more triggers a request and writes 0 back, while a stored 1 does
        // nothing; this class never increments the count.
        ganadas = PlayerPrefs.GetInt("ganadas");
        if (ganadas >= 2)
        {
			RequestInterstitial();
            ganadas = 0;
            PlayerPrefs.SetInt("ganadas", ganadas);
        }
            
    }

	IEnumerator ShowInstertitial(){
		// Checks IsLoaded each frame and shows the ad as soon as loading succeeds.
		yield return new WaitUntil(() => interstitial.IsLoaded());
		interstitial.Show();
	}
	
	void RequestInterstitial(){
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(GetIntersitialKey());

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        
        // Load the interstitial with the request.
        interstitial.LoadAd(request);

		StartCoroutine(ShowInstertitial());

	}

	// The ad is released with the scene that showed it.
	void OnDestroy(){
		if (interstitial != null)
			interstitial.Destroy();
	}

	public static void DisableAdvertisement(){
		active = false;
	}

	/// <summary>
	/// Franchises outside this list get "Sin Franquicia" as the ad unit ID.
	/// </summary>
	private string GetIntersitialKey(){
		var franchise = Services.instance.currentFranchise;
		if (franchise == Franchises.Belnotix)
			return "ca-app-pub-0000000000000000/0000000011";
        else if (franchise == Franchises.Branerex)
			return "ca-app-pub-0000000000000000/0000000012";
        else if (franchise == Franchises.Bralerex)
            return "ca-app-pub-0000000000000000/0000000013";
        else if (franchise == Franchises.VelvaZa)
            return "ca-app-pub-0000000000000000/0000000014";
        else if (franchise == Franchises.Elletra)
            return "ca-app-pub-0000000000000000/0000000015";
        else if (franchise == Franchises.Talravo)
            return "ca-app-pub-0000000000000000/0000000016";
        else if (franchise == Franchises.Mitafen)
            return "ca-app-pub-0000000000000000/0000000017";
        else if (franchise == Franchises.Alrito)
            return "ca-app-pub-0000000000000000/0000000018";
        else if (franchise == Franchises.Quarora04)
            return "ca-app-pub-0000000000000000/0000000019";
        else
			return "Sin Franquicia";
	}

}
