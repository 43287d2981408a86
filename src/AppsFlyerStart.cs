/*
 * Configures AppsFlyer at startup. It sets the developer key and picks the app ID that matches the
 * current franchise from Services. It then asks for conversion data, delivered to the named
 * callbacks on AppsFlyerTrackerCallbacks for deferred deep links, and reports the app launch.
 */
using UnityEngine;

public class AppsFlyerStart
{
    
	
	public static void Setup()
	{
		//primero configuramos los id
		AppsFlyer.setAppsFlyerKey( "YOUR_APPSFLYER_DEV_KEY" );
		// Any franchise without a branch here, Mitafen for example, gets the app ID "ERROR".
		if (Services.instance.currentFranchise == Franchises.Belnotix) {
			AppsFlyer.setAppID( "com.example.flipapp1" );
		}else if (Services.instance.currentFranchise == Franchises.Bralerex) {
			AppsFlyer.setAppID( "com.example.flipapp2" );
		}else if (Services.instance.currentFranchise == Franchises.Branerex) {
			AppsFlyer.setAppID( "com.example.flipapp3" );
		}else if (Services.instance.currentFranchise == Franchises.Quarora04) {
			AppsFlyer.setAppID( "com.example.flipapp4" );
		}else if (Services.instance.currentFranchise == Franchises.VelvaZa) {
			AppsFlyer.setAppID( "com.example.flipapp5" );
		}else if (Services.instance.currentFranchise == Franchises.Elletra) {
			AppsFlyer.setAppID( "com.example.flipapp6" );
		}else if (Services.instance.currentFranchise == Franchises.Talravo) {
			AppsFlyer.setAppID( "com.example.flipapp7" );
		}else if (Services.instance.currentFranchise == Franchises.Alrito) {
			AppsFlyer.setAppID( "com.example.flipapp8" );
		} else {
			AppsFlyer.setAppID( "ERROR" );
		}
		
		// call this function, for deffered deep linking support
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");

		// The launch is reported last, after the key, the app ID and the conversion callbacks are
		// in place.
		AppsFlyer.trackAppLaunch();
	}

}
