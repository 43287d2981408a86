using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Client of the game's backend. It lives from the first scene on. Every call posts a form with the
/// session ticket to SERVER/Service/method and hands the parsed reply to its callback, whatever the
/// status: the callers check it. The server is the one the GAME_SERVER_URL setting names.
/// </summary>
public class Services : MonoBehaviour {
    public static Services instance;

    /// <summary>
    /// Session ticket; null until the player has a session.
    /// </summary>
    public static string userTicket;

    public enum Events {
        RegisterNewUser,
        SessionLost,
        RestoreSession
    }

    public const int STATUS_OK = 200;
    public const int STATUS_SESSION_LOST = 401;

    const string DEFAULT_SERVER_URL = "http://127.0.0.1:8085/";
    const string PREF_USER_ID = "user_id";
    const string PREF_SECRET = "user_secret";

    /// <summary>
    /// The club edition of this build.
    /// </summary>
    public Franchises currentFranchise = Franchises.Borussia;

    string serverURL;
    Dictionary<Events, List<Action>> observer = new Dictionary<Events, List<Action>>();

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public int gameVersion {
        get { return TrackedBundleVersion.CurrentAndroidBundleVersionCode; }
    }

    public static bool IsCorrectStatus(int status) {
        return status == STATUS_OK;
    }

    #region Observers
    /// <summary>
    /// Observers are called once: each is removed when its event fires.
    /// </summary>
    public void AddObserver(Events action, Action callback) {
        if (!observer.ContainsKey(action)) {
            observer[action] = new List<Action>();
        }
        observer[action].Add(callback);
    }

    void ProcessEvent(Events eventFired) {
        if (!observer.ContainsKey(eventFired)) {
            return;
        }
        foreach (Action c in new List<Action>(observer[eventFired])) {
            observer[eventFired].Remove(c);
            // A callback whose object was destroyed with its scene is dropped.
            if (c == null || (c.Target is UnityEngine.Object && c.Target.Equals(null))) {
                continue;
            }
            c.Invoke();
        }
    }
    #endregion

    #region Calls
    public void GetService(string service, string method, WWWForm form, Action<JSONNode> callback) {
        StartCoroutine(CallService(service, method, form, callback));
    }

    IEnumerator CallService(string service, string method, WWWForm form, Action<JSONNode> callback) {
        bool inSession = userTicket != null;
        if (inSession) {
            form.AddField("ticket", userTicket);
        }
        WWW www = new WWW(serverURL + service + "/" + method, form);
        yield return www;

        JSONNode response = null;
        if (string.IsNullOrEmpty(www.text)) {
            Debug.LogError(service + "/" + method + ": " + www.error);
        } else {
            response = JSON.Parse(www.text);
        }
        if (response == null) {
            // An unreachable server reads as a failed status, so the callers still clear their spinners.
            response = new JSONObject();
            response["status"] = 0;
        }

        // Only a call made in a session can find it lost.
        if (inSession && response["status"].AsInt == STATUS_SESSION_LOST) {
            ProcessEvent(Events.SessionLost);
            RestoreSession();
        }
        if (callback != null) {
            callback(response);
        }
    }

    /// <summary>
    /// Reads the server setting, applies the server's configuration and restores the saved session:
    /// Home when there is one, Register when there is no account.
    /// </summary>
    public void getURL() {
        userTicket = null;
        serverURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(serverURL)) {
            serverURL = DEFAULT_SERVER_URL;
        }
        if (!serverURL.EndsWith("/")) {
            serverURL += "/";
        }
        GetService("Config", "getConfig", new WWWForm(), GetConfigCB);
    }

    void GetConfigCB(JSONNode response) {
        if (!IsCorrectStatus(response["status"].AsInt)) {
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            return;
        }
        JSONNode config = response["config"];
        AdvertisementManager.ConfigAdvertisement(config);
        // A setting the server sends replaces the default of the Config field with its name.
        foreach (FieldInfo field in typeof(Config).GetFields()) {
            JSONNode value = config[field.Name];
            if (value == null) {
                continue;
            }
            field.SetValue(null, field.FieldType == typeof(bool) ? (object)value.AsBool : field.FieldType == typeof(int) ? (object)value.AsInt : value.Value);
        }
        foreach (JSONNode reward in config["tournament_rewards"].Childs) {
            Tournament.AddReward((RewardTypes)reward["type"].AsInt, reward["quantity"].AsInt);
        }
        Payments.instance.LoadProducts(config["products"]);

        if (!PlayerPrefs.HasKey(PREF_SECRET)) {
            LoadScene("Register");
            return;
        }
        Login(LoginCB);
    }

    void Login(Action<JSONNode> callback) {
        WWWForm form = new WWWForm();
        form.AddField("id_user", PlayerPrefs.GetInt(PREF_USER_ID));
        form.AddField("secret", PlayerPrefs.GetString(PREF_SECRET));
        userTicket = null;
        GetService("Users", "login", form, callback);
    }

    void LoginCB(JSONNode response) {
        if (!IsCorrectStatus(response["status"].AsInt)) {
            // The account is not on the server any more: a new one has to be made.
            PlayerPrefs.DeleteKey(PREF_SECRET);
            LoadScene("Register");
            return;
        }
        StartSession(response);
        if (User.HasFacebook()) {
            FacebookFacade.instance.DoLogin();
        }
        LoadScene("Home");
    }

    void RestoreSession() {
        if (!PlayerPrefs.HasKey(PREF_SECRET)) {
            return;
        }
        Login((JSONNode response) => {
            if (!IsCorrectStatus(response["status"].AsInt)) {
                return;
            }
            StartSession(response);
            ProcessEvent(Events.RestoreSession);
        });
    }

    /// <summary>
    /// Keeps the session and the credentials for the next start, and builds the player's profile.
    /// </summary>
    void StartSession(JSONNode response) {
        userTicket = response["ticket"].Value;
        PlayerPrefs.SetInt(PREF_USER_ID, response["Users"]["id"].AsInt);
        PlayerPrefs.SetString(PREF_SECRET, response["secret"].Value);
        new User(response["Users"]);
    }

    void LoadScene(string scene) {
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene(scene);
    }
    #endregion

    #region Account
    public void registerNewUser(string name, string language, string idFB, string email, string pais) {
        WWWForm form = new WWWForm();
        form.AddField("nombre", name);
        form.AddField("idioma", language);
        form.AddField("id_fb", idFB);
        form.AddField("email", email);
        form.AddField("pais", pais);
        form.AddField("franchise_id", (int)currentFranchise);
        // The push token arrived before there was a session to store it with.
        form.AddField("device_token", User.deviceToken ?? "");
        GetService("Users", "register", form, RegisterNewUserCB);
    }

    void RegisterNewUserCB(JSONNode response) {
        bool registered = IsCorrectStatus(response["status"].AsInt);
        if (registered) {
            StartSession(response);
        } else {
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
        }
        ProcessEvent(Events.RegisterNewUser);
        if (registered) {
            LoadScene("Home");
        }
    }

    /// <summary>
    /// Signs in on the server with the Facebook account: the account linked to it, or the current
    /// one, which it is linked to, or a new one.
    /// </summary>
    public void LoginFacebook(string idFB, string name, Action<bool> callback) {
        WWWForm form = new WWWForm();
        form.AddField("id_fb", idFB);
        form.AddField("nombre", name);
        form.AddField("franchise_id", (int)currentFranchise);
        form.AddField("device_token", User.deviceToken ?? "");
        GetService("Users", "loginFacebook", form, (JSONNode response) => {
            bool logged = IsCorrectStatus(response["status"].AsInt);
            if (logged) {
                StartSession(response);
            }
            callback(logged);
        });
    }

    /// <summary>
    /// Unlinks Facebook from the account, which stays as a guest.
    /// </summary>
    public void logout() {
        User.idFB = "";
        GetService("Users", "logout", new WWWForm(), null);
    }

    public void SendEmail(string email) {
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        GetService("Users", "storeEmail", form, null);
    }

    public void StoreDeviceToken(string token) {
        WWWForm form = new WWWForm();
        form.AddField("token", token);
        GetService("Users", "storeDeviceToken", form, null);
    }

    /// <summary>
    /// A rewarded video was watched: once the server has paid the coins, they are added here too,
    /// as the end screens add the match's coins.
    /// </summary>
    public void SendVideoSeen(int coins) {
        WWWForm form = new WWWForm();
        form.AddField("coins", coins);
        GetService("Users", "videoSeen", form, (JSONNode response) => {
            if (!IsCorrectStatus(response["status"].AsInt)) {
                return;
            }
            User.coins += coins;
            if (UserHeaderInfo.instance != null) {
                UserHeaderInfo.instance.UpdateCoins();
            }
        });
    }

    public void StoreSelection(Dictionary<int, CardData> lineUp) {
        WWWForm form = new WWWForm();
        form.AddField("players", string.Join(",", lineUp.Keys.Select(id => id.ToString()).ToArray()));
        GetService("Users", "storeSelection", form, null);
    }
    #endregion

    #region Matches
    /// <summary>
    /// Asks the server to tell the friend (a push of type "1") that this player challenges them.
    /// </summary>
    public void SendMatchRequest(string friendFbId) {
        WWWForm form = new WWWForm();
        form.AddField("id_fb", friendFbId);
        GetService("Matches", "sendMatchRequest", form, null);
    }

    /// <summary>
    /// A rival of the league for when no player is found: its name and line-up.
    /// </summary>
    public void GetRivalData(int league, Action<JSONNode> callback) {
        WWWForm form = new WWWForm();
        form.AddField("league", league);
        GetService("Matches", "getRival", form, callback);
    }

    public void InitializeMatch(string matchId, string rivalId, Action<JSONNode> callback) {
        WWWForm form = new WWWForm();
        form.AddField("id_match", matchId);
        form.AddField("id_rival", rivalId);
        GetService("Matches", "startMatch", form, callback);
    }

    /// <summary>
    /// The twin of ServicesTournament.EndMatch for league and friend matches.
    /// </summary>
    public void storeMatchResult(DailyRewardsManager.MatchStatisticsForRewards stats, string rivalID, string backendMatchKey, int hasLeft = 0) {
        WWWForm form = new WWWForm();
        form.AddField("stats", CryptManager.instance.Encrypt(stats.ToJSON()));
        form.AddField("id_rival", rivalID);
        form.AddField("id_match", backendMatchKey);
        form.AddField("has_left", hasLeft.ToString());
        GetService("Matches", "storeMatchResult", form, hasLeft == 0 ? (Action<JSONNode>)StoreMatchResultCB : null);
    }

    void StoreMatchResultCB(JSONNode response) {
        if (!IsCorrectStatus(response["status"].AsInt)) {
            return;
        }
        User.coinsLimitJustReached = response["Matches"]["coins_limit_just_reached"].AsBool;
        User.coinsLimitReached = !User.coinsLimitJustReached && response["Matches"]["coins_limit_reached"].AsBool;
        // The legend division's end screen counts from the place before the match to the one after it.
        User.previousLegendRank = User.legendRank;
        User.legendRank = response["Matches"]["legend_rank"].AsInt;
        GameManager.instance.ShowFinalScreenUI();
    }
    #endregion

    #region Packs
    public void buyPack() {
        GetService("Packs", "buyPack", new WWWForm(), BuyPackCB);
    }

    public void BuyPremiumPack() {
        GetService("Packs", "buyPremiumPack", new WWWForm(), BuyPackCB);
    }

    void BuyPackCB(JSONNode response) {
        if (!IsCorrectStatus(response["status"].AsInt)) {
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error_not_enough_coins"), null);
            return;
        }
        UpdatePacks(response["Packs"]);
    }

    public void OpenPack() {
        GetService("Packs", "openPack", new WWWForm(), OpenPackCB);
    }

    public void OpenPackPremium() {
        GetService("Packs", "openPackPremium", new WWWForm(), OpenPackCB);
    }

    /// <summary>
    /// The cards of the pack go into the collection and, one by one, to the reveal, which the doors
    /// opening start.
    /// </summary>
    void OpenPackCB(JSONNode response) {
        if (!IsCorrectStatus(response["status"].AsInt)) {
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            return;
        }
        foreach (JSONNode card in response["Packs"]["cards"].Childs) {
            CardData data = User.instance.AddPlayer(card["id"].AsInt, card["shiny"].AsBool);
            VisionFichas.instance.SetPlayerData(data);
        }
        UpdatePacks(response["Packs"]);
        Packs.instance.OpenDoors();
    }

    void UpdatePacks(JSONNode packs) {
        User.coins = packs["coins"].AsInt;
        User.pendingPacks = packs["pending_packs"].AsInt;
        User.instance.pendingPacksPremium = packs["pending_packs_premium"].AsInt;
        Packs.instance.UpdatePendingPacks();
        if (UserHeaderInfo.instance != null) {
            UserHeaderInfo.instance.UpdateCoins();
        }
    }
    #endregion

    #region Franchise
    /// <summary>
    /// The club's code in resource names, such as "BVB"; the enum name for an edition with no code.
    /// </summary>
    public string GetSiglasFranquicia(Franchises franchise) {
        return FranchiseUtil.getTeamAcronymById((int)franchise) ?? franchise.ToString();
    }

    /// <summary>
    /// The app's name, which titles the notifications.
    /// </summary>
    public string GetFranquiciaNameFlip() {
        return GetSiglasFranquicia(currentFranchise) + " Flip";
    }

    /// <summary>
    /// The legend card: the best card of the edition's club.
    /// </summary>
    public int GetLegendID() {
        return CardRepository.cards.Values.Where(c => c.TeamID == (int)currentFranchise)
            .OrderByDescending(c => c.Rarity).ThenByDescending(c => c.Power).ThenBy(c => c.Id).First().Id;
    }
    #endregion
}
