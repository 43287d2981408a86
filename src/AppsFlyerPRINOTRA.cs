/*
 * Static wrappers that send analytics events to AppsFlyer. Each one first sets the customer user
 * ID from User.id, so the event is tied to the current player. Purchased also sets the currency
 * code and sends a rich af_purchase event carrying the currency and revenue strings. The other
 * methods send plain named events with a fixed or empty value.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppsFlyerPRINOTRA : MonoBehaviour {
		
	public static void Purchased(float precio, string currency, string revenue){
		AppsFlyer.setCurrencyCode(currency);
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		Dictionary<string, string> parametrosBase = new Dictionary<string, string>();
		parametrosBase.Add("af_currency", currency);
		parametrosBase.Add("af_revenue", revenue);
		AppsFlyer.trackRichEvent("af_purchase", parametrosBase);
	}

	/// <summary>
	/// Finish_Game carries the flip count as its event value, so 12 flips sends "12".
	/// </summary>
	public static void Finish(int flips){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("Finish_Game", flips.ToString());
	}

	public static void first_game_finished(){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("first_game_finished", string.Empty);
	}

	public static void tutorial_finished(){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("tutorial_finished", "0");
	}

	public static void first_pack_opened(){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("first_pack_opened", "0");
	}

	public static void facebook_login(){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("facebook_login", "0");
	}

	public static void FirstTimeDepositor(){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("first_time_depositor", string.Empty);
	}

	public static void WinFirstTwoGames(){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("win_first_two_games", string.Empty);
	}

	public static void RegistrationEvent(){
		AppsFlyer.setCustomerUserID (User.id.ToString ());
		AppsFlyer.trackEvent("registration", string.Empty);
	}
}
