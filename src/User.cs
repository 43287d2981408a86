/*
 * Holds the signed-in player's profile, mostly in static fields filled by the constructor from a
 * server JSON node, plus the card collection and line-up keyed by card id. The constructor reads
 * the profile and season data, builds the collection and line-up, tops up the line-up, then builds
 * daily rewards and passes on the offer node. Static helpers handle star and division progress,
 * where a lower league number is a higher division. They also keep small flags in PlayerPrefs:
 * franchise, tutorial and new-card ids. The instance field points at the latest User, and Remove
 * clears it.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.Networking;
using System.Linq;
using UnityEngine.SocialPlatforms;

public class User {

	public static int id;
	public static string name;
	public static int league;
	public static int maxLeague;
	public static int stars;
	public static int coins;
	public static string idFB;
	public static int pendingPacks;
	public int pendingPacksPremium;
	public static int legendRank;
	public static int previousLegendRank;
	public static string deviceToken;
	public static string seasonReward;
	public static double season_start;
	public static double season_end;
	public static double season_next;
	public static double registerDate;
	public static string pais;
	public static bool coinsLimitReached;
	public static bool coinsLimitJustReached;
	private static int freeTournament;
	private static bool lastPayment;
	private static int previousDivisionLeague;
	public static int season_id;
	public static Dictionary<int, CardData> collection;
	public static Dictionary<int, CardData> lineUpCards;

	static public User instance = null;

	public DailyRewardsManager dailyRewardsData;
	public static Dictionary<int, CardData> tournamentLineUpCards;

	static bool hasCollectionCompleted;

	public User(JSONNode data){
		instance = this;
		// int.Parse makes these fields required: a missing or non-numeric value throws
		// FormatException and stops the constructor partway.
		id = int.Parse(data["id"].Value);
		name = data["nombre"].Value;
		league = int.Parse(data["league"].Value);
		maxLeague = data["max_league"].AsInt;
		stars = int.Parse(data["stars"].Value);
		coins = int.Parse(data["coins"].Value);
		pendingPacks = int.Parse(data["pending_packs"].Value);
		pendingPacksPremium = int.Parse(data["pending_packs_premium"].Value);
		idFB = data ["id_fb"].Value;
		pais = data ["pais"].Value;
		legendRank = int.Parse (data ["legend_rank"].Value);
		seasonReward = data ["rewards"].Value;
		freeTournament = int.Parse (data ["tournament"].Value);
		
		// Only ever sets the flag, so a zero or missing value leaves the static lastPayment as it
		// was.
		if (data ["ultimo_pago"].AsInt > 0) {
			lastPayment = true;
		}

		season_start = double.Parse (data ["season_data"] ["season_start"].Value);
		season_end = double.Parse (data ["season_data"] ["season_end"].Value);
		season_next = double.Parse (data ["season_data"] ["next_season_start"].Value);
		season_id = int.Parse ((string)data ["season_data"] ["season_id"]);
		// Seconds between the parsed registration time and 1970-01-01, with no time-zone
		// conversion.
		registerDate = System.DateTime.Parse ((string)data ["fecha_alta"]).Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds;
		// When the key is present, the stored id is Services' current franchise, not the JSON
		// value.
		if (data ["franchise_id"] != null) {
			SetFrachiseID((int)Services.instance.currentFranchise);
		}

		// Both dictionaries must exist before fillUserPlayers adds to them, and CheckLineUp must
		// run after it.
		collection = new Dictionary<int, CardData> ();
		lineUpCards = new Dictionary<int, CardData> ();

		fillUserPlayers (data["coleccion"]);
		CheckLineUp ();

		dailyRewardsData = new DailyRewardsManager(data["daily_rewards"]);

		OfferManager.LoadOffer(data["offer"]);
	}

	public static void SetCardAsMinimalQuantity(){

		foreach (CardData card in collection.Values) {	
			card.setCounter (1);
		}

	}


	/// <summary>
	/// Each entry takes its card from the repository and sets its quantity and shine. A non-zero
	/// status also puts it in the line-up. A repeated id makes Dictionary.Add throw.
	/// </summary>
	void fillUserPlayers(JSONNode userRawCollection){
		foreach (JSONNode card in userRawCollection.Childs) {
			CardData cardForUser = CardRepository.GetCardData (card ["id"].AsInt);
			cardForUser.setCounter (card ["quantity"].AsInt);
			if (card ["shiny"].AsInt == 1) {
				cardForUser.SetAsShiny();
			}
			collection.Add (cardForUser.Id, cardForUser);

			if (card ["status"].AsInt == 0)
				continue;

			lineUpCards.Add (cardForUser.Id, cardForUser);
		}
	}

	/// <summary>
	/// Tops the line-up up to 16 with collection cards not in it yet, in the collection's enumeration
	/// order. It needs a non-empty collection; a smaller one leaves the line-up short.
	/// </summary>
	void CheckLineUp(){
		if (lineUpCards.Count >= 16)
			return;

		if (collection.Count <= 0) {
			UnityEngine.Debug.LogError ("User collection empty!");
			return;
		}

		// With 10 line-up cards and 20 owned, this adds the first 6 owned cards not yet in the
		// line-up.
		Dictionary<int, CardData>.Enumerator it = collection.GetEnumerator();
		while (lineUpCards.Count < 16 && it.MoveNext()){
			KeyValuePair<int, CardData> card = it.Current;
			if (!lineUpCards.ContainsKey (card.Key))
				lineUpCards.Add (card.Key, card.Value);
		}
	}

	/// <summary>
	/// Parses "id:count" pairs split by commas, so "5:2,9:1" gives card 5 with 2 copies and card 9
	/// with 1. The line-up is not touched. A pair without a count, or a repeated id, throws,
	/// leaving collection as the empty dictionary.
	/// </summary>
	public static void UpdateUserCollection(JSONNode col){
		collection = new Dictionary<int, CardData> ();
		Dictionary<int, CardData> unsortCollection = new Dictionary <int, CardData>();
		string[] splitter = new string[]{ "," };
		string[] splitter2 = new string[]{ ":" };
		string[] parte1 = col.Value.Split (splitter, StringSplitOptions.RemoveEmptyEntries); //ids:counters
		string[] parte2;
		foreach (string current in parte1) {
			parte2 = current.Split (splitter2, StringSplitOptions.RemoveEmptyEntries); //0=id 1=counter
			CardData temp_card = CardRepository.GetCardData (int.Parse (parte2 [0]));
			temp_card.setCounter (int.Parse (parte2 [1]));
			unsortCollection.Add (temp_card.Id, temp_card);
		}
		collection = unsortCollection;
	}

    /// <summary>
    /// Tutorial collection is ids 1 to 17, skipping ids the repository lacks. The line-up is ids 1
    /// to 16, skipping them too.
    /// </summary>
    public static void InitForTutorial()
    {
        collection = new Dictionary<int, CardData>();
        lineUpCards = new Dictionary<int, CardData>();
        int initialCollectionSize = 17;
        int[] initialCollection = new int[initialCollectionSize];
        for (int i = 0; i < initialCollection.Length; i++){
            initialCollection[i]=i+1;
        }
        for (int i = 0; i < initialCollection.Length; i++){
            CardData card = CardRepository.GetCardData(initialCollection[i]);
            if(card == null)
                continue;
            if(!collection.ContainsKey(card.Id))
                collection.Add(card.Id, card);
        }

        for (int i = 1; i < 17; i++){
            CardData card = CardRepository.GetCardData(initialCollection[i-1]);
            if(card == null)
                continue;
            if(!lineUpCards.ContainsKey(card.Id))
                lineUpCards.Add(card.Id, card);
        }
    }

    /// <summary>
    /// A first copy gets counter 1 and is marked as new in PlayerPrefs; a repeat copy increments
    /// the counter. Shine is applied on either path and never removed here.
    /// </summary>
    public CardData AddPlayer(int playerID, bool shiny = false){
		CardData card;
		if (!hasCard (playerID)) {
			card = CardRepository.GetCardData (playerID);
			card.setCounter (1);
			collection.Add (card.Id, card);
            AddNewCard(card.Id);
		} else {
			card = collection [playerID];
			card.IncreaseCounter ();
		}
		if (shiny) {
			card.SetAsShiny ();
		}

        return card;
	}

	public static bool hasCard(int id){
		if (collection.ContainsKey (id))
			return true;
		return false;
	}

	public static CardData GetCard(int id){
		if (hasCard (id)) {
			return collection [id];
		} 

		return null;
	}

	public static bool HasSeasonReward(){
		return !String.IsNullOrEmpty (seasonReward) && seasonReward != "0";
	}

	/// <summary>
	/// Rarity 5 and above counts as special: 12 in the repository with 4 owned returns 8.
	/// </summary>
	public static int CartasRosaNoEnColeccion(){
		int cartasRosa = 0;
		int cartasRosaEnLaColeccion = 0;
		foreach (KeyValuePair<int, CardData> entry in collection){
			if (entry.Value.Rarity >= 5){
				cartasRosaEnLaColeccion++;
			}
		}
		foreach (KeyValuePair<int, CardData> entry in CardRepository.cards){
			if (entry.Value.Rarity >= 5){
				cartasRosa++;
			}
		}
		return (cartasRosa-cartasRosaEnLaColeccion);
	}

	public static int CartasRosaTotales(){
		int cartasRosa = 0;
		foreach (KeyValuePair<int, CardData> entry in CardRepository.cards){
			if (entry.Value.Rarity >= 5){
				cartasRosa++;
			}
		}
		return cartasRosa;
	}

	public static void SetFrachiseID(int franchiseID){
		PlayerPrefs.SetInt ("franchise_id", franchiseID);
	}

	/// <summary>
	/// 0 means no franchise; HasFranchiseSelected treats an unset key and 0 alike.
	/// </summary>
	public static int GetFranchiseID(){
		if (!PlayerPrefs.HasKey ("franchise_id"))
			return 0;
		return PlayerPrefs.GetInt ("franchise_id");
	}

	public static bool HasFranchiseSelected(){
		if (!PlayerPrefs.HasKey ("franchise_id")) {
			return false;
		}
		if (PlayerPrefs.GetInt ("franchise_id") == 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Comma-joined, culture-invariant integers, read back by StrToObject.
	/// </summary>
	private static string ObjectToStr(List<int> _saveMe)
	{
		return string.Join(",", _saveMe.Select(x => x.ToString(CultureInfo.InvariantCulture)).ToArray());
	}

	/// <summary>
	/// Parts that do not parse are dropped, so "3,x,7" gives 3 and 7; null or empty input throws,
	/// which NewCards avoids by checking first.
	/// </summary>
	private static List<int> StrToObject(string _data)
	{
		if (!string.IsNullOrEmpty(_data)){
			List<int> _dataObject = new List<int>();
			foreach (string part in _data.Split(new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries)){
				int value;
				if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)){
					_dataObject.Add(value);
				}
			}
			return _dataObject;
		}

		throw new Exception("_data is null or empty");
	}

	private static List<int> NewCards(){
		if (PlayerPrefs.GetString ("NewCards") != string.Empty) {
			return StrToObject (PlayerPrefs.GetString ("NewCards"));
		}
		return new List<int> ();
	}

    /// <summary>
    /// Rewrites the whole stored list each time; adding an id twice stores it twice, and
    /// RemoveNewCard drops one copy per call.
    /// </summary>
    public static void AddNewCard(int newId) {
        List<int> newCards = NewCards();
        newCards.Add(newId);
        PlayerPrefs.SetString("NewCards", User.ObjectToStr(newCards));
    }

    public static void RemoveNewCard(int id){
        List<int> newCards = NewCards();
        newCards.Remove(id);
        PlayerPrefs.SetString("NewCards",ObjectToStr(newCards));
    }

    public static bool IsNewCard(int cardId){
        return NewCards().Contains(cardId);
    }

    public static void DeleteNewCards (){
        PlayerPrefs.DeleteKey("NewCards");
    }

    /// <summary>
    /// GetInt returns 0 for a missing key, so the tutorial counts as active until
    /// SetHasTutorialFinish stores 1.
    /// </summary>
    public static bool IsTutorialActive(){
        return PlayerPrefs.GetInt("Tutorial") == 0;
    }
    public static void SetHasTutorialFinish (){
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.SetInt("FirstMatchBot", 1);
    }
    public static bool ShouldPlayAgainstBot()
    {
        return false;
    }
    public static void FinishMatchAgainstBot()
    {
        PlayerPrefs.SetInt("FirstMatchBot", 0);
    }

    public static bool HasFacebook(){
		return !String.IsNullOrEmpty (idFB) && idFB != "0";
	}

	/// <summary>
	/// Only a true result is cached; Remove clears it. Owned cards below rarity 5 are compared with
	/// the repository's count.
	/// </summary>
	public static bool BasicCollectionCompleted(){
		if (hasCollectionCompleted) {
			return hasCollectionCompleted;
		}

		int numCartasComunyPlus = CardRepository.CollectionWithoutSpecialCards ();
		int numCartasUsuario = 0;
		foreach (CardData card in collection.Values){
			if (card.Rarity < 5) {
				numCartasUsuario++;
			}
		}
		if (numCartasComunyPlus == numCartasUsuario) {
			hasCollectionCompleted = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stored inverted: 0 means a free tournament is available, so setting true stores 0.
	/// </summary>
	public static bool FreeTournament{
		get { return freeTournament == 0; }
		set { freeTournament = value ? 0 : 1; }
	}

	public static void SetAsPayer(){
		lastPayment = true;
	}
	public static void Remove(){
		hasCollectionCompleted = false;
		idFB = null;
		instance = null;
	}

	/// <summary>
	/// A league number above the minimum is a lower division, so access needs the minimum or
	/// better.
	/// </summary>
	public static bool CanAccessTournament(){
		if (league > Config.tournamentMinLeague) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Promotion lowers the league number and restarts at 1 star unless the new league is the top
	/// division. A new best division is saved, and a popup flag is set when the division has one.
	/// </summary>
	public static void IncreaseDivisionLeague(){
		previousDivisionLeague = User.league;
		User.league--;
		if (!DivisionManager.instance.IsMaxDivision (User.league)) {
			User.stars = 1;
		}

		// The lowest division is the default when no best division is stored yet.
		if (User.league < PlayerPrefs.GetInt ("best_division_achieved", Player.MAX_DIVISION)) {
			PlayerPrefs.SetInt ("best_division_achieved", User.league);
			if (DivisionManager.instance.IsDivisionConPopup (User.league)) {
				PlayerPrefs.SetInt ("show_popup_division_home", 1);
			}
		}
	}

	/// <summary>
	/// Not allowed from league 15 or above. Otherwise the user drops one league and starts one star
	/// below that league's count: 3 stars in league 8 gives 2.
	/// </summary>
	public static void ReduceDivisionLeague(){
		if (!CanDowngradeDivision (User.league)) {
			return;
		}
		previousDivisionLeague = User.league;
		User.league++;
		User.stars = DivisionData.GetNumStarsInLeague (User.league) - 1;
	}

	public static bool CanDowngradeDivision(int division){
		if (division >= 15)
			return false;
		return true;
	}

	/// <summary>
	/// From league 16 stars are never lost; in league 15 they can reach 0, but the relegation step
	/// refuses the drop.
	/// </summary>
	public static bool CanReduceStars(int division){
		if (division >= 16)
			return false;
		return true;
	}

	public static bool ReduceStars(){
		if (!CanReduceStars (User.league))
			return false;

		User.stars--;
		if (User.stars < 0) {
			User.stars = 0;
			ReduceDivisionLeague();
		}
		return true;
	}

	/// <summary>
	/// Above league 0, going past the league's star count promotes; at league 0 the count goes down
	/// instead.
	/// </summary>
	public static void IncreaseStars(){
		if (User.league > 0){
			User.stars++;
			if (User.stars > DivisionData.GetNumStarsInLeague (User.league)) {
				IncreaseDivisionLeague ();
			}
		} else {
			User.stars--;
		}
	}

	public static bool isPayer(){
		return lastPayment; 
	}

	/// <summary>
	/// True only right after a promotion from the league just below the tournament minimum to the
	/// minimum. With a minimum of 10, previous 11 and current 10 gives true. A previous value of 0
	/// means no recorded change.
	/// </summary>
	public static bool JustAllowAccessTournaments(){
		if (!CanAccessTournament()) {
			return false;
		}
		if (User.league == previousDivisionLeague || previousDivisionLeague == 0) {
			return false;
		}
		if (User.league != Config.tournamentMinLeague ||
			previousDivisionLeague != Config.tournamentMinLeague + 1) {
			return false;
		}
		return true;
	}

	public static void ResetPreviousDivision(){
		previousDivisionLeague = 0;
	}
}
