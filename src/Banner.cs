/*
 * Shows a Google Mobile Ads banner at the bottom of the screen for the current franchise. Start
 * stores the instance in a static field and requests a banner that loads hidden. MostrarBanner
 * shows it, creating it first if needed, and OcultarBanner hides it. A static active flag, cleared
 * by DisableAdvertisement, stops new requests and hides the banner through the stored instance.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Banner : MonoBehaviour  {
	
	BannerView bannerView;
	/// <summary>
	/// Static so a disable also reaches banners created later; nothing in this class sets it back
	/// to true.
	/// </summary>
	private static bool active = true;
	public static Banner instance;

	[SerializeField] public string AndroidId;
	[SerializeField] public string iOSId;


	// Use this for initialization
	private void Start () {
		instance = this;
		RequestBanner();
	}
	
	private void OnDestroy() {
		if (bannerView != null)
		{
			bannerView.Hide();
			bannerView.Destroy();
		}
	}
	
	void RequestBanner(){
		if (!active) {
			return;
		}

		// Create a 320x50 banner at the bottom of the screen.
		bannerView = new BannerView(GetBannerKey(), AdSize.Banner, AdPosition.Bottom);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		bannerView.LoadAd(request);

        // The banner loads hidden, so nothing is seen until MostrarBanner is called.
        OcultarBanner();
	}

    public void OcultarBanner() {
        if (bannerView == null)
            return;

        bannerView.Hide();
	}
	public void MostrarBanner(){
        // VelvaZa and Belnotix never show a banner, even when ads are active.
        if (Services.instance.currentFranchise == Franchises.VelvaZa || Services.instance.currentFranchise == Franchises.Belnotix){
            return;
        }

        if(!active || Services.instance.currentFranchise == Franchises.VelvaZa)
        {
            return;
		}

		if( bannerView == null ){
			RequestBanner();
		}
		bannerView.Show ();
    }

    public static void DisableAdvertisement() {
        active = false;

        if (instance != null)
            instance.OcultarBanner();
    }

	/// <summary>
	/// Franchises not listed here, Quarora04 among them, get "Sin Franquicia" as the ad unit ID.
	/// </summary>
	private string GetBannerKey(){
		var franchise = Services.instance.currentFranchise;
		if (franchise == Franchises.Belnotix)
			return "ca-app-pub-0000000000000000/0000000001";
		else if (franchise == Franchises.Branerex)
			return "ca-app-pub-0000000000000000/0000000002";
        else if (franchise == Franchises.Bralerex)
            return "ca-app-pub-0000000000000000/0000000003";
        else if (franchise == Franchises.VelvaZa)
            return "ca-app-pub-0000000000000000/0000000004";
        else if (franchise == Franchises.Elletra)
            return "ca-app-pub-0000000000000000/0000000005";
        else if (franchise == Franchises.Talravo)
            return "ca-app-pub-0000000000000000/0000000006";
        else if (franchise == Franchises.Mitafen)
            return "ca-app-pub-0000000000000000/0000000007";
        else if (franchise == Franchises.Alrito)
            return "ca-app-pub-0000000000000000/0000000008";

        else
			return "Sin Franquicia";
	}

}
