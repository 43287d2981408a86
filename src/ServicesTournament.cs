/*
 * Wraps the tournament backend calls: each request method fills a WWWForm and sends it under the
 * "Tournaments" service through Services.instance.GetService, passing one of the callbacks below
 * to handle the JSON reply. The callbacks copy the reply into the static User and Tournament
 * state. The register and data callbacks rebuild User.tournamentLineUpCards from a comma-separated
 * list of card ids, call Tournament.Init, stop Photon message dispatch and load the "Torneo"
 * scene. The instance is a lazily created singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class ServicesTournament
{
	static private ServicesTournament instance;

	/// <summary>
	/// Creates the shared instance on the first call; later calls return the same object.
	/// </summary>
	public static ServicesTournament GetInstance(){
		if (instance==null) {
			instance = new ServicesTournament ();
		}

		return instance;
	}

	/// <summary>
	/// The caller's callback receives the raw reply; this method does no status check or state
	/// change of its own.
	/// </summary>
	public void StartMatch(string matchId, string rivalId, Action <JSONNode> callback){
		WWWForm form = new WWWForm ();
		form.AddField ("id_match", matchId);
		form.AddField ("id_rival", rivalId);

		string method = "Tournaments";
		string methodSpecific = "startMatch";
		Services.instance.GetService (method, methodSpecific, form, callback);
	}

	public void EndMatch(DailyRewardsManager.MatchStatisticsForRewards stats, string rivalID, string backendMatchKey, int hasLeft = 0){
		WWWForm form = new WWWForm ();

		// The stats are serialized to JSON and encrypted by CryptManager before being sent as the
		// "stats" field.
		string rawStats = CryptManager.instance.Encrypt(stats.ToJSON ());
		form.AddField ("stats", rawStats);

		form.AddField ("id_rival", rivalID);

		form.AddField ("id_match", backendMatchKey);
		form.AddField ("has_left", hasLeft.ToString ());

		string method = "Tournaments";
		string methodSpecific = "storeMatchResult";

		// Only a normal finish (hasLeft 0) routes the reply to EndMatchCB. Any other value passes
		// a null callback, so coin flags are not updated and the final screen is not shown from
		// here.
		if (hasLeft == 0) {
			Services.instance.GetService (method, methodSpecific, form, EndMatchCB);
		} else {
			Services.instance.GetService (method, methodSpecific, form, null);
		}
	}

	public void EndMatchCB(JSONNode response){
		if (!Services.IsCorrectStatus(response ["status"].AsInt)) {
			return;
		}

		User.coinsLimitJustReached = response ["Tournaments"] ["coins_limit_just_reached"].AsBool;
		// coinsLimitReached is forced false whenever the limit was just reached, so at most one
		// flag is true. For example, both server values true gives just = true and reached =
		// false.
		User.coinsLimitReached = !User.coinsLimitJustReached && response ["Tournaments"] ["coins_limit_reached"].AsBool;

		// Resets the current round to notPlayed through Tournament.DrawMatch before the final
		// screen appears.
		Tournament.DrawMatch ();
		GameManager.instance.ShowFinalScreenUI ();
	}
	public void Register(){
		WWWForm form = new WWWForm ();
		string method = "Tournaments";
		string methodSpecific = "register";
		// Sends an empty form; the player is identified only by whatever Services adds, and
		// RegisterCB handles the reply.
		Services.instance.GetService (method, methodSpecific, form, RegisterCB);

	}

	/// <summary>
	/// Handles registration that arrives inside a purchase reply. The tournament node is read from
	/// InAPPPurchases.item.tournaments, and coins, the free flag and analytics are left untouched.
	/// </summary>
	public void RegisterWithPaymentCB(JSONNode response){
		User.tournamentLineUpCards = new Dictionary<int, CardData> ();
		string[] stringSeparators = new string[] { "," };
		string list = response ["InAPPPurchases"] ["item"] ["tournaments"] ["players"].Value;
		// RemoveEmptyEntries drops blanks, so "12,,7," yields "12" and "7". int.Parse throws on a
		// non-numeric entry, and Dictionary.Add throws if the same card id appears twice.
		string[] words = list.Split (stringSeparators, StringSplitOptions.RemoveEmptyEntries);
		foreach (string word in words) {
			CardData cardAux = CardRepository.GetCardData (int.Parse (word));
			User.tournamentLineUpCards.Add (cardAux.Id, cardAux);
		}
		Tournament.Init (response ["InAPPPurchases"] ["item"] ["tournaments"]);
		// The "startTournament" flag tells TournamentController.SortLists to play the welcome
		// animation once; SortLists then deletes it.
		PlayerPrefs.SetInt ("startTournament", 1);
		// Photon stops dispatching incoming messages while the scene loads.
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene ("Torneo");
	}

	public void RegisterCB(JSONNode response){
		UIOverlayManager.DestroySpinner();
		// The lineup is cleared before the status check, so a failed reply leaves an empty lineup
		// and the spinner already removed.
		User.tournamentLineUpCards = new Dictionary<int, CardData> ();

		if (!Services.IsCorrectStatus(response ["status"].AsInt)) {
			return;
		}

		string[] stringSeparators = new string[] { "," };
		// A free entry only consumes the FreeTournament flag. A paid entry deducts
		// Config.tournamentRegisterPrice locally and reports league, or legendRank when league is
		// 0 or below.
		if (!User.FreeTournament) {
			User.coins -= Config.tournamentRegisterPrice;
			UserHeaderInfo.instance.UpdateCoins ();
			if(User.league > 0){
				AnalyticsPRINOTRA.Enter_Tournament_Coins (User.league);
			} else{
				AnalyticsPRINOTRA.Enter_Tournament_Coins (User.legendRank);
			}
		} else {
			User.FreeTournament = false;
			AnalyticsPRINOTRA.Enter_Tournament_Free();

		}
		string list = response ["Tournaments"] ["players"].Value;
		string[] words = list.Split (stringSeparators, StringSplitOptions.RemoveEmptyEntries);
		foreach (string word in words) {
			CardData cardAux = CardRepository.GetCardData (int.Parse (word));
			User.tournamentLineUpCards.Add (cardAux.Id, cardAux);
		}
		Tournament.Init (response ["Tournaments"]);
		PlayerPrefs.SetInt ("startTournament", 1);
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene ("Torneo");
	}

	public void ReceiveReward(){
		WWWForm form = new WWWForm ();
		string method = "Tournaments";
		string methodSpecific = "getTournamentReward";
		Services.instance.GetService (method, methodSpecific, form, ReceiveRewardCB);
	}

	public void ReceiveRewardCB(JSONNode response){
		if (!Services.IsCorrectStatus(response ["status"].AsInt)) {
			return;
		}

		// The server's integer type is cast straight to RewardTypes. Only Packs changes local
		// state, adding to pendingPacks; every other type is only shown in the overlay.
		RewardPRINOTRA reward = new RewardPRINOTRA((RewardTypes)response ["Tournaments"]["type"].AsInt,response ["Tournaments"]["quantity"].AsInt);
		if (reward.GetTypeReward () == RewardTypes.Packs) {
			User.pendingPacks += reward.GetQuantity ();
		}
		// Sets the tournament back to unregistered before the reward overlay opens.
		Tournament.CollectReward ();
		TournamentController.instance.RewardOverlay (reward);
	}

	public void GetTournamentData(){
		WWWForm form = new WWWForm ();
		string method = "Tournaments";
		string methodSpecific = "getData";
		Services.instance.GetService (method, methodSpecific, form, GetTournamentDataCB);
	}

	public void GetTournamentDataCB(JSONNode response){
		UIOverlayManager.DestroySpinner ();
		// Only status 501 is special-cased and shows the tournaments popup. Any other status goes
		// on to read the Tournaments node.
		if(int.Parse(response["status"].Value) == 501){
			UIOverlayManager.CrearPopupTorneos ();
			return;
		}

		User.tournamentLineUpCards = new Dictionary<int, CardData> ();
		string[] stringSeparators = new string[] { "," };
		string list = response ["Tournaments"] ["players"].Value;
		string[] words = list.Split (stringSeparators, StringSplitOptions.RemoveEmptyEntries);
		foreach (string word in words) {
			CardData cardAux = CardRepository.GetCardData (int.Parse (word));
			User.tournamentLineUpCards.Add (cardAux.Id, cardAux);
		}
		Tournament.Init (response ["Tournaments"]);
		// Unlike the register callbacks, this does not set "startTournament", so the scene fills
		// the lineup directly without the welcome animation.
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene ("Torneo");
	}
}
