/*
 * Runs one match of the card board game from connection to result. Start connects through
 * PhotonManager and NetworkManager, then InitMatch either joins or creates a room, or falls back
 * to a bot after a timeout; a handshake and a coin flip follow. The coin sets the static turn
 * sign: 0 while undecided, 1 for the user and -1 for the remote player. EndTurn flips that sign
 * and rearms the turn timers and AFK auto-play. The match ends through ShowFinalScreen, QuitMatch,
 * AFK or disconnect, which store the result, log analytics and pick an end screen from the win and
 * abandonado fields.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Many steps are virtual: the coin flip, match start, turn checks, card play, end screens,
/// restart, back-button gating and the tutorial queries. A subclass can change them while keeping
/// matchmaking and scoring.
/// </summary>
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Compared for equality with the stored win count, so NotifyEvensOnWinGame fires only on the
	/// win that brings the count to exactly 2.
	/// </summary>
	private const int AMOUNT_WIN_GAMES_TO_NOTIFY_EVENT = 2;
	/// <summary>
	/// Seconds added after turnTime before the AFK auto-play runs, so with a 20 s turn the user's
	/// move is played for them at 20.5 s.
	/// </summary>
	private const float MIN_TIME_TO_PLAY_AFK_USER_TURN = 0.5f;
	/// <summary>
	/// Result codes held in win; GetResult maps the score comparison onto them, and they are also
	/// passed to the CtrlFinPartida loaders.
	/// </summary>
	private const int MATCH_LOST = 2;
    private const int MATCH_WIN = 1;
    private const int MATCH_DRAW = 0;
	/// <summary>
	/// Seconds given to Invoke("NetworkError") as a watchdog; each path that gets through cancels
	/// it with CancelInvoke first.
	/// </summary>
	private const int MAX_TIME_NETWORK_ERROR = 20;

	/// <summary>
	/// Stored in abandonado and sent with the match result; 0 means the user did not leave.
	/// </summary>
	private const int HAS_LEFT_BY_AFK = 1;
	private const int HAS_LEFT_BY_USER_ACTION = 2;

	//Photon Settings
	private const float maxTimeMatchmaking = 20f;
	/// <summary>
	/// Chosen by MaxTimeToWait for tournament matches in place of the 20 s used otherwise.
	/// </summary>
	private const float maxTimeMatchmakingOnTournament = 40f;

	/// <summary>
	/// Turn length in seconds, shared by the AFK timer, both time bars and the remaining-time
	/// queries.
	/// </summary>
	private const float turnTime = 20f;

    /// <summary>
    /// Set in Awake to the newest instance, so other code always reaches the manager of the current
    /// scene.
    /// </summary>
    public static GameManager instance = null;

    /// <summary>
    /// Only the sign matters: IsPlayerTurn treats any value above 0 as the user's turn and any
    /// value below 0 as the remote player's. It stays 0 until the coin is decided.
    /// </summary>
    public static int turn;
    public Player userPlayer;
    public RemotePlayer remotePlayer;
    public Text scoreHome, scoreRival;

    public PlaysAnimationManager playsAnimationManager;

    public SoundGameManager sound;
    public Transform canvasOverlay;
    public Camera blurCamera;

    public BoardManager board;

    [HideInInspector]
    public bool gameEnded = false;
	[HideInInspector]
	public bool gameStarted = false;
	[HideInInspector]
	public bool conAmigo = false;

	public NetworkUIManager netUIManager;
	public HeaderInfoManager headerManager;
	public VsUIManager vsUIManager;

	public Material tokenMaterial;  
	public Material tokenRivalMaterial;

	public CtrlMoneda moneda_Pref;
	public Transform moneda_pos;

	public TimeBar userTimeBar;
	public TimeBar rivalTimeBar;
	public static int maxAfkTurns = 3;
	/// <summary>
	/// Time.time when the current turn began; ProcessAndStartMatch and EndTurn reset it.
	/// </summary>
	protected float turnTimeStartedAt;

	/// <summary>
	/// Last scores shown on screen, so EndTurn animates a label only when its score changed.
	/// </summary>
	private int lastHomeScore;
	private int lastRivalScore;
	/// <summary>
	/// Makes StartHandShake run once, though InitMatch, OnJoinRoom and OnRemotePlayerJoined can all
	/// reach it.
	/// </summary>
	private bool handShakeStarted = false;

	/// <summary>
	/// Cleared once the match switches to a bot, after which ExecuteLocalPlayerDisconnect ignores
	/// disconnects.
	/// </summary>
	private bool isOnlineGame = true;

	/// <summary>
	/// The field initializer reads User.league when the component is created, so this keeps the
	/// league at match start even after IncreaseDivisionLeague changes it.
	/// </summary>
	private int rangoInicial = User.league;
	/// <summary>
	/// Set only by CheckWhoStart; when the turn comes from SetInitialTurnFromRemote it keeps its
	/// default false.
	/// </summary>
	private bool empiezaPrimero;

    /// <summary>
    /// Filled by InitMatchCallback and sent with the stored result; it stays null if that reply has
    /// not arrived or carried a bad status.
    /// </summary>
    private string backendMatchKey;

    AsyncOperation async;
    /// <summary>
    /// Holds a MATCH_* code; its default 0 equals MATCH_DRAW until a result is set.
    /// </summary>
    private int win = 0;
    private int partidosJugados;
    private int partidosJugadosAmigos;
    private int partidosGanados;

	/// <summary>
	/// Set by ConfigureInitialTurn; CheckCoinFailed reads it to find that no coin was received in
	/// time.
	/// </summary>
	private bool coinWasFlipped = false;
	/// <summary>
	/// Collects double and triple flips from the user's turns, plus both scores at the end, for the
	/// backend and the daily missions.
	/// </summary>
	private DailyRewardsManager.MatchStatisticsForRewards matchStats = new DailyRewardsManager.MatchStatisticsForRewards();
	/// <summary>
	/// Lets OnFailedJoinRoom retry the random join once before it creates its own room.
	/// </summary>
	private bool firstTry = true;

	[HideInInspector]
	private int abandonado = 0;
	public GameObject congratulationsPrefab;

	/// <summary>
	/// turn is static and outlives a scene reload, so it is reset here. Otherwise a new match would
	/// keep the last sign, and ShowCoinAndHeader would stop waiting at once.
	/// </summary>
	void Awake(){
		instance = this;
		turn = 0;
	}

	/// <summary>
	/// Registers itself with NetworkManager before NetworkStart so that network callbacks reach
	/// this instance. The match is counted as played here, before matchmaking has succeeded.
	/// </summary>
	void Start () {
		NetworkManager.instance.gm = this;

		SetUserLocalData ();
		NetworkStart ();
		FyberPRINOTRA.instance.RequestVideo (true);
		IncreaseMatchesPlayed ();
	}

	private bool ShouldPlayAgainstBot(){
		// Tournament matches never use a bot, whatever User.ShouldPlayAgainstBot says.
		return User.ShouldPlayAgainstBot() && !PhotonManager.IsTournamentMatch();
	}

	/// <summary>
	/// The counter is read, incremented and written back on each match. The achievements are
	/// reported on every match at or above 25 and 250, not only on reaching those counts.
	/// </summary>
	private void IncreaseMatchesPlayed() {
		partidosJugados = PlayerPrefs.GetInt ("partidosJugados");
		partidosJugados++;
		PlayerPrefs.SetInt ("partidosJugados", partidosJugados);

		if (partidosJugados >= 25) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Jugon);
		}

		if (partidosJugados >= 250) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Jugon2);
		}
	}

	/// <summary>
	/// Same pattern for friend matches, with thresholds 5 and 50; it is reached only from the
	/// private-match branch of InitMatch.
	/// </summary>
	private void IncreaseFriendMatchesPlayed() {
		partidosJugadosAmigos = PlayerPrefs.GetInt ("partidosJugadosAmigos");
		partidosJugadosAmigos++;
		PlayerPrefs.SetInt ("partidosJugadosAmigos", partidosJugadosAmigos);

		if (partidosJugadosAmigos >= 5) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Amistad);
		}

		if (partidosJugadosAmigos >= 50) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Amistad2);
		}
	}


    /// <summary>
    /// Backend reply to GetRivalData, which supplies a name and lineup for a possible bot opponent.
    /// It writes only while the remote user ID is null or empty, and it sets that ID to "0", so
    /// later replies leave the remote player unchanged.
    /// </summary>
    private void GetRivalDataCB(JSONNode response)
    {
        if (!string.IsNullOrEmpty(remotePlayer.GetUserID()))
        {
            return;
        }

        remotePlayer.SetLineUp(response["Matches"]["players"].Value);
        remotePlayer.SetUsername(response["Matches"]["name"].Value);
        remotePlayer.SetUserID("0");
        remotePlayer.SetTeamID(FranchiseUtil.GetRandomTeamID());
        // The random division is drawn from Player.MAX_DIVISION (20) up to the user's division,
        // and that upper bound is exclusive for ints. The same expression appears in
        // ConfigureEasyBot.
        remotePlayer.SetDivision(UnityEngine.Random.Range(Player.MAX_DIVISION, userPlayer.GetDivision()));
    }

    #region Configuration
    protected void SetUserLocalData()
    {
        // Copies the static User profile into the local Player before networking begins, so the
        // handshake and the VS overlay have data to show.
        userPlayer.SetUsername(User.name);
        userPlayer.SetDivision(User.league);
        userPlayer.SetTeamID(User.GetFranchiseID());
        userPlayer.SetUserID("" + User.id);
		userPlayer.SetFacebookID(FacebookFacade.userFBId);
    }
    #endregion

	/// <summary>
	/// Observer target once the connection is up. It cancels the watchdog so NetworkError cannot
	/// fire later in the match, and it clears the spinner used for private matches.
	/// </summary>
	private void NetworkRestart () {
		if (PhotonManager.isPrivateMatch) {
			UIOverlayManager.DestroySpinner();
		}
		CancelInvoke ("NetworkError");
		InitMatch ();
	}    

    private void NetworkError()
    {
		// Watchdog and ConnectionError target, called by name through Invoke; it reports the error
		// and leaves through RestartGame.
		FabricReporting.ReportarError ("NetworkError", "Network error photon");
        Debug.Log("Network error photon");
        RestartGame();
    }

	private void Reconnect () {
		// Observers and the watchdog are set up before Connect, so a fast connection event cannot
		// be missed.
		WaitToConnectionReady();

		PhotonManager ph = PhotonManager.instance;
		ph.Connect ();
	}

	/// <summary>
	/// Private matches wait only for Connected, and public ones for ConnectedAndReady, which
	/// matches the readiness check in NetworkStart. Either way the match is abandoned if nothing
	/// arrives within 20 s.
	/// </summary>
	private void WaitToConnectionReady () {
		PhotonManager ph = PhotonManager.instance;

		if (PhotonManager.isPrivateMatch) {
			UIOverlayManager.CreateTimedSpinner ();
			ph.AddObserver (PhotonManager.Events.Connected, NetworkRestart);
		} else {
			netUIManager.LookingForOpponent ();
			ph.AddObserver (PhotonManager.Events.ConnectedAndReady, NetworkRestart);
		}

		ph.AddObserver (PhotonManager.Events.ConnectionError, NetworkError);
		Invoke ("NetworkError", MAX_TIME_NETWORK_ERROR);
	}

	/// <summary>
	/// In a private match both players are already in the room, so the handshake starts at once and
	/// the VS overlay is shown here; ConfigureInitialTurn skips the overlay in that case. Public
	/// matches go either to a bot or to a random room.
	/// </summary>
	private void InitMatch () {
		NetworkManager net = NetworkManager.instance;
		if (PhotonManager.isPrivateMatch) {
			conAmigo = true;
			AnalyticsPRINOTRA.Event_Begin_Game_Friend ();
			IncreaseFriendMatchesPlayed ();
			StartHandShake ();
            vsUIManager.Show(userPlayer, remotePlayer);
            headerManager.SetHeaderInfo(userPlayer, remotePlayer);
		} else {
			netUIManager.LookingForOpponent ();
			net.ResetStatus ();

			if (ShouldPlayAgainstBot()) {
				ConfigureEasyBot ();
            }
            else {
				// Requested alongside matchmaking so the remote player has a name and lineup if
				// the search ends in a bot.
				Services.instance.GetRivalData(
                    User.league,
					GetRivalDataCB
                );
				// Observers are added before the join call; if JoinRandomRoom returns false they
				// are removed, so stale handlers cannot fire later.
				net.AddObserver (PhotonManager.Events.JoinedRoom, OnJoinRoom);
				net.AddObserver (PhotonManager.Events.FailedJoinRoom, OnFailedJoinRoom);
            
                if(!net.JoinRandomRoom()) {
					net.CancelObserver (PhotonManager.Events.JoinedRoom);
					net.CancelObserver (PhotonManager.Events.FailedJoinRoom);
                }
            }
		}
	}

	/// <summary>
	/// The first failure retries JoinRandomRoom(true) once. A second failure, or a retry call that
	/// returns false, makes this client create its own room. It then waits for PlayerConnected and
	/// arms CambiarABot after MaxTimeToWait, for example 20 s outside tournaments.
	/// </summary>
	private void OnFailedJoinRoom(){
		NetworkManager net = NetworkManager.instance;

		bool tryFailed = false;
		if (firstTry) {
			firstTry = false;
			net.AddObserver(PhotonManager.Events.FailedJoinRoom, OnFailedJoinRoom);
			if(!net.JoinRandomRoom(true))
			{
				net.CancelObserver(PhotonManager.Events.FailedJoinRoom);
				tryFailed = true;
			}
		} else {
			tryFailed = true;
		}

		if (tryFailed) {
			// JoinedRoom is no longer expected because this client now creates the room;
			// PlayerConnected reuses OnJoinRoom for the opponent's arrival.
			net.CancelObserver(PhotonManager.Events.JoinedRoom);
			net.AddObserver(PhotonManager.Events.PlayerConnected, OnJoinRoom);
			Invoke ("CambiarABot", MaxTimeToWait ());
			net.CreateTurnbasedRoom();
		}
	}

	private void OnRemotePlayerJoined () {
		StartHandShake ();
	}

	/// <summary>
	/// Handles both joining a room and a player joining later. When the room is ready, the bot
	/// timer is cancelled and the handshake starts. A full room sends the user home. A client alone
	/// in the room takes ownership, arms the bot timer and waits for PlayerConnected.
	/// </summary>
	private void OnJoinRoom () {
		NetworkManager net = NetworkManager.instance;
		if(net.IsReadyToStartMatch()) {
			CancelInvoke ("CambiarABot");
			StartHandShake ();
		}else
        if (net.IsOnAFullRoom())
        {
			FabricReporting.ReportarError ("OnJoinRoom", "IsOnAFullRoom");
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            // Pausing the Photon message queue before the scene load holds incoming messages
            // instead of dispatching them while this scene unloads.
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene ("Home");
        }
  		else if (net.IsAloneAtRoom()) {
			net.SetAsRoomOwner ();
			Invoke ("CambiarABot", MaxTimeToWait ());
			net.AddObserver (PhotonManager.Events.PlayerConnected, OnJoinRoom);
		}
	}

	/// <summary>
	/// Bot path with no matchmaking at all. Random.Range on ints excludes its upper bound, so every
	/// index from 0 to names.Length - 1 can be drawn.
	/// </summary>
	private void ConfigureEasyBot () {
		User.FinishMatchAgainstBot ();
        
        string[] names = new [] {"Aaron", "Abel", "Abigail", "Abraham", "Albert", "Ada", "Christopher", "Ryan", "Ethan", "John", "Zoey", "Sarah", "Michelle", "Samantha", "Adam", "Peter", "James", "Robert", "Michael", "David", "Richard", "Charles", "Joseph", "Josh", "Daniel", "Mark", "Steven", "Kevin", "Dennis", "Larry", "Terry", "Samuel", "Steve", "Lou", "Ben", "Sam", "Matt", "Nick", "Mike", "Brian", "Isabella", "Francesco", "Giovanni", "Adriano", "Luca", "Gian", "GianMarco", "Giancarlo", "Angelo", "Gino", "Gio", "Pietro", "Andrea", "Enzo", "Leonardo", "Gianluigi", "Marcello", "Salvatore", "Matteo", "Rocco", "Alessandro", "Valentina", "Enrico", "Dino", "Abdullah", "Ahmet", "Arda", "Ayberk", "Berkant", "Bulut", "Can", "Cemal", "Demir", "Ekrem", "Fahri", "Fatih", "Galip", "Hakan", "Haluk", "Hasan", "Ibrahim", "Kasim", "Mahmut", "Mesut", "Nur", "Osman", "Ozan", "Sabah", "Sahin", "Sekan", "Umut", "Antonio", "Juanjo", "Raúl", "Fernando", "Carmen", "Merce", "Carlos", "Jorge", "Enrique", "Manuel", "Pepe", "Vicente", "Alex", "Fran", "David", "Victoria", "Héctor", "Laura", "Diego", "Santi", "Javi", "Ruben", "Samuel", "Fede"};
		
		int random = UnityEngine.Random.Range(0, names.Length);

		remotePlayer.SetLineUp(CardRepository.GetBotLineUpAsString());
		remotePlayer.SetUsername(names[random]);
		remotePlayer.SetUserID("0");
        remotePlayer.SetTeamID(FranchiseUtil.GetRandomTeamID());
        remotePlayer.SetDivision(UnityEngine.Random.Range(Player.MAX_DIVISION, userPlayer.GetDivision()));

		// CambiarABot also flips the coin, so a bot match goes straight to the coin sequence.
		CambiarABot ();
	}

	private void ConfigureBot () {
        CambiarABotInGame();
	}

	/// <summary>
	/// Used when the opponent leaves mid-match. Unlike CambiarABot it does not flip a coin, because
	/// turn is already set.
	/// </summary>
	private void CambiarABotInGame () {
		NetworkManager net = NetworkManager.instance;
		net.LeaveRoom ();
		net.LeaveLobby ();
		net.JoinLobby();
		remotePlayer.StartBot();
		isOnlineGame = false;
		// If the opponent left during the match, the bot continues from the current board. On its
		// own move it plays immediately; on the user's, PlayCard plays nothing and the bot plays
		// once the user has played.
		if (!gameEnded) {
			remotePlayer.PlayCard ();
		}
    }

	/// <summary>
	/// A three-stage gate: reconnect if disconnected; outside private matches, wait if connected
	/// but not ready; otherwise start. Both waiting paths reach InitMatch later through
	/// NetworkRestart.
	/// </summary>
	private void NetworkStart () {
		NetworkManager net = NetworkManager.instance;

		if (net == null) {
			return;
		}

		PhotonManager ph = PhotonManager.instance;

		if (!ph.IsConnected ()) {
			Reconnect ();
			return;
		} 
	
		if (!ph.IsConnectedAndReady() && !PhotonManager.isPrivateMatch) {
			WaitToConnectionReady ();
			return;
		}

		InitMatch ();
	}

	/// <summary>
	/// Waits 3 s, recreates PhotonManager from Resources if it is gone and initialises it, then
	/// waits another 3 s before retrying NetworkStart.
	/// </summary>
	IEnumerator ReinitializeNetwork () {
		yield return new WaitForSeconds (3f);
		
		PhotonManager pn = PhotonManager.instance;
		if (pn == null) {
			pn = (PhotonManager)GameObject.Instantiate (Resources.Load ("Networking/PhotonManager"));
			pn.Init ();
		}

		yield return new WaitForSeconds (3f);
		NetworkStart ();
	}

	/// <summary>
	/// Opponent departure: before the match starts this counts as a failed handshake and restarts;
	/// during the match a bot takes over; after the end it is ignored.
	/// </summary>
	public void ExecuteOpponnentLeft () {
		if(gameEnded){
			return;
		}

		if (!gameStarted) {
			SetHasHandShakeFailed ();
		} else {
            
			ConfigureBot ();
		}
    }

    /// <summary>
    /// True for both HAS_LEFT_BY_AFK and HAS_LEFT_BY_USER_ACTION.
    /// </summary>
    public bool playerHasLeft(){
        return abandonado > 0;
    }
    #region Disconnect
    /// <summary>
    /// Ignored for bot matches and once the match has ended. Before the start the user just leaves
    /// the scene; during the match it counts as a 0-1 loss.
    /// </summary>
    public void ExecuteLocalPlayerDisconnect () {
		if (!isOnlineGame) {
			return;
		}

		if (gameEnded) {
			return;
		}

		if(!gameStarted){
			GoBackScene();
		}else{
			gameEnded = true;
			// These forced scores make GetResult in ShowFinalScreen return MATCH_LOST.
			userPlayer.score = 0;
			remotePlayer.score = 1;
			AnalyticsPRINOTRA.Event_Lost_For_Disconnect();
			ShowFinalScreen ();
		}
	}
    #endregion

	/// <summary>
	/// Escape (the Android back key) leaves while the cancel-search button is visible, and opens
	/// the options back action once the match has started. Between those two states it does
	/// nothing.
	/// </summary>
	private void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && CanProcessBackButton()) {
			if (netUIManager.cancelLookingForOpponentButton.activeInHierarchy){
				GoBackScene();
			}else{
				if (gameStarted) {
					var om = OptionsManager.instance;
					om.BotonBack();
				}
			}
		}
	}

	virtual protected bool CanProcessBackButton () {
		return true;
	}

	private float MaxTimeToWait () {
		if (!PhotonManager.IsTournamentMatch ()) {
			return maxTimeMatchmaking;
		}

		return maxTimeMatchmakingOnTournament;
	}

	/// <summary>
	/// Matchmaking-timeout target, also called directly by ConfigureEasyBot. It leaves the room,
	/// rejoins the lobby, starts the bot and flips the coin locally. It then marks the game offline
	/// so local disconnects are ignored.
	/// </summary>
	private void CambiarABot () {
		NetworkManager net = NetworkManager.instance;
		net.LeaveRoom ();
		net.LeaveLobby ();
		net.JoinLobby();
		remotePlayer.StartBot ();
		FlipInitialCoin ();
		isOnlineGame = false;
	}

	/// <summary>
	/// Reads the opponent's info and hides the room so that no other player can join. It also
	/// disables the cancel button, so the user can no longer back out. FinishHandshake then checks
	/// the room 2.5 s later.
	/// </summary>
	public void StartHandShake () {

		if (handShakeStarted) {
			return;
		}

        NetworkManager net = NetworkManager.instance;

        net.FillRemotePlayerInfo(remotePlayer);

        net.HideRoom();

		netUIManager.DisableCancelLookingForOpponentButton();

		handShakeStarted = true;
		Invoke ("FinishHandshake", 2.5f);
	}

	private void SetHasHandShakeFailed () {
		print ("Handshake failed - Restarting game (going home)");
		RestartGame ();
	}

	/// <summary>
	/// If the room is still ready after the delay, a client for which IsRemotePlayer is true waits
	/// for the other client's coin and checks 5.5 s later; any other client flips the coin itself.
	/// Any other room state fails the handshake.
	/// </summary>
	private void FinishHandshake () {
		NetworkManager net = NetworkManager.instance;

		if (net != null && net.IsReadyToStartMatch ()) {
			print ("HandShake ended successfully");
			if (net.IsRemotePlayer ()) {
				Invoke ("CheckCoinFailed", 5.5f);
			} else {
				FlipInitialCoin ();
			}
		} else {
			SetHasHandShakeFailed ();
		}
	}

	private void CheckCoinFailed () {
		// No coin event arrived in time, so the match restarts.
		if (!coinWasFlipped) {
			SetHasHandShakeFailed ();
		}
	}

    virtual protected void FlipInitialCoin()
    {
        ConfigureInitialTurn();
        CheckWhoStart();
    }

	/// <summary>
	/// Receiving side of the coin. The sender's value is from its own view, so SetFirstUserTurn
	/// negates it: a sender that starts sends 1, which becomes -1 here.
	/// </summary>
	public void SetInitialTurnFromRemote(int turn){
		ConfigureInitialTurn ();
		SetFirstUserTurn (turn);
	}

	private void ConfigureInitialTurn () {
        // In private matches InitMatch has already shown the VS overlay, so it is scheduled 2.5 s
        // later only in public matches.
        CancelInvoke("CheckCoinFailed"); //que no salga el mensaje "timeout"
        
        coinWasFlipped = true;
        netUIManager.Playing();

        if (!PhotonManager.isPrivateMatch) {
            Invoke("ConfigureVSOverlayAndHeader", 2.5f);
        }
    }

    void ConfigureVSOverlayAndHeader () {
        vsUIManager.Show(userPlayer, remotePlayer);
        headerManager.SetHeaderInfo(userPlayer, remotePlayer);
    }

    void CheckWhoStart()
    {
        // A value at or below 0.5 gives turn -1, which is the remote player's turn under
        // IsPlayerTurn, so empiezaPrimero (the local user moves first) is false on this branch.
        if (UnityEngine.Random.value <= 0.5)
        {
			turn = -1;
			empiezaPrimero = false;
        }
        else
        {
            turn = 1;
			empiezaPrimero = true;
        }

		// The turn is sent from this client's point of view; the receiver negates it in
		// SetInitialTurnFromRemote.
		NetworkManager.instance.SendFlippedCoinEv (turn);
    }

    public void FinishVSOverlay()
    {
		StartCoroutine(ShowCoinAndHeader());
    }

	/// <summary>
	/// A 20 s watchdog covers the wait for a non-zero turn; if the coin never arrives, NetworkError
	/// leaves the match. Once the coin is set, it is shown, and the match starts 7 s later.
	/// </summary>
	IEnumerator ShowCoinAndHeader () {
		yield return new WaitForSeconds (0.25f);

		Invoke ("NetworkError", MAX_TIME_NETWORK_ERROR);

		yield return new WaitUntil (() => turn != 0); // wait until all clients have the right value

		CancelInvoke ("NetworkError");
		InstanciarMoneda ();
		headerManager.ActiveHeader ();

		Invoke("ProcessAndStartMatch",7);
	}

	/// <summary>
	/// gameStarted is set before InitializeMatch so that IsPlayerTurn returns true inside its turn
	/// checks and the timers start.
	/// </summary>
	private void ProcessAndStartMatch () {
		board.SetInitialBorder (turn == 1);
		turnTimeStartedAt = Time.time;
		gameStarted = true;

		InitializeMatch ();
	}

	private void SetFirstUserTurn(int turn)
	{
		// The parameter hides the static field, so the field is named through the class.
		GameManager.turn = turn * -1;
	}

    private void InstanciarMoneda(){
		CtrlMoneda moneda = Instantiate (moneda_Pref);
        // The coin gets the turn sign, so it shows which side moves first.
        moneda.valor = turn;
        moneda.transform.SetParent(moneda_pos);

        moneda.SetupMoneda(userPlayer.GetTeamID(), remotePlayer.GetTeamID());
    }

	private void InitMatchCallback(JSONNode response)
    {
        // Replies with a status that Services rejects are dropped, and backendMatchKey stays
        // unset.
        if(!Services.IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }

        backendMatchKey = (string)response["key"];
    }

    /// <summary>
    /// The backend request goes to the tournament service or the normal one. It is asynchronous and
    /// the match continues without waiting: token colours, pending cards, analytics, then the turn
    /// checks that start the first timer.
    /// </summary>
    virtual public void InitializeMatch()
    {
        if (!PhotonManager.isTournamentMatch)
        {
			Services.instance.InitializeMatch(GenerateMatchID(), remotePlayer.GetUserID(), InitMatchCallback);
        }
        else {
			var tournamentService = ServicesTournament.GetInstance();
			tournamentService.StartMatch(GenerateMatchID(), remotePlayer.GetUserID(), InitMatchCallback);
        }

		SetupColoresToken ();

        board.PlayPendingCards();

		LogInitialEvents ();
		CheckLocalUserTurn ();
		CheckBotTurn ();
    }

    void LogInitialEvents()
    {
        AnalyticsPRINOTRA.Log_Board();
        AnalyticsPRINOTRA.Event_Begin_Game(User.league, User.stars, User.coins, User.collection.Count);
        AnalyticsPRINOTRA.First_game_Began();
    }

    #region Turn
    /// <summary>
    /// Goes negative once the turn has run over: a turn that started at 100 s gives -5 at 125 s.
    /// </summary>
    public float GetRemainingTime()
    {
        return turnTimeStartedAt + turnTime - Time.time;
    }

    public float GetTrueRemainingTime()
    {
        return turnTimeStartedAt + turnTime - Time.time;
    }

    /// <summary>
    /// Clamped to 0..1: 10 s into a 20 s turn gives 0.5, and 0 once the turn has expired.
    /// </summary>
    public float GetRemainingTimePercent()
    {
        if (turnTimeStartedAt + turnTime > Time.time)
        {
            return (turnTimeStartedAt + turnTime - Time.time) / turnTime;
        }
        else
        {
            return 0;
        }
    }

    public bool IsPlayerTurn(Player p)
    {
		// Outside a running match it is nobody's turn, which stops the turn checks, bot play and
		// stat counting.
		if (gameEnded || !gameStarted) {
			return false;
		}
        if (GameManager.turn < 0 && p.Equals(remotePlayer)) {
            return true;
        }
        if (GameManager.turn > 0 && p.Equals(userPlayer)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Score labels are animated only when a score changed. After that the turn sign flips and the
    /// turn clock restarts.
    /// </summary>
    public void EndTurn()
    {
        if (lastHomeScore != userPlayer.getScore())
        {
            updateScore(scoreHome, "" + userPlayer.getScore());
            lastHomeScore = userPlayer.getScore();
        }
        if (lastRivalScore != remotePlayer.getScore())
        {
            updateScore(scoreRival, "" + remotePlayer.getScore());
            lastRivalScore = remotePlayer.getScore();
        }

		turn *= -1;
		turnTimeStartedAt = Time.time;

		// With maxAfkTurns at 3, the fourth auto-played turn ends the match as an AFK loss, and
		// the result is stored at once. The later turn checks then see gameEnded and stop the
		// timers.
		if (userPlayer.afkPlayCounter > maxAfkTurns) {
			gameEnded = true;
			userPlayer.score = 0;

			win = MATCH_LOST;
			abandonado = HAS_LEFT_BY_AFK;
			StoreMatchResult ();

			// League 0 gets the legend end screen; higher leagues, friend matches and tournaments
			// get the defeat screen. QuitMatch and ShowFinalScreenUI use the same test.
			if (User.league > 0 || PhotonManager.isPrivateMatch || PhotonManager.isTournamentMatch) {
				StartCoroutine (ShowDefeatScreenRoutine (true));
			} else {
				StartCoroutine (ShowFinalScreenLegend (true));
			}
		}

		CheckLocalUserTurn ();
		CheckBotTurn ();
    }

    /// <summary>
    /// Only a bot whose turn it is prepares its next hand; a human opponent's moves arrive through
    /// RemotelyPlayCard.
    /// </summary>
    virtual protected void CheckBotTurn () {
		if (!remotePlayer.IsBot () || !IsPlayerTurn (remotePlayer)) {
			return;
		}

		remotePlayer.PrepareNextHandToPlay ();
    }

    /// <summary>
    /// On the remote player's turn, or after the end, the pending AFK call and the user's bar are
    /// stopped. A bot then plays after 2 s, and a human opponent gets the rival bar. On the user's
    /// turn the rival bar stops and AFK auto-play is armed for 20.5 s.
    /// </summary>
    virtual protected void CheckLocalUserTurn () {        
		if (IsPlayerTurn (remotePlayer) || gameEnded) {
			CancelInvoke ("ExecuteUsePlayerAFK");
			userTimeBar.FinishTurn ();

			if (IsPlayerTurn (remotePlayer) && !gameEnded) {	
                if (remotePlayer.playAsBot)
                {
                    StartCoroutine(RemotePlayerPlayCard());
                }
                else
                {
                    rivalTimeBar.StartTurn(turnTime);
                }
			}

			return;
		}
		
		rivalTimeBar.FinishTurn();
		Invoke ("ExecuteUsePlayerAFK", turnTime + MIN_TIME_TO_PLAY_AFK_USER_TURN);
		userTimeBar.StartTurn (turnTime);
    }

	IEnumerator RemotePlayerPlayCard () {
		yield return new WaitForSeconds (2);
		remotePlayer.PlayCard ();
	}

    private void ExecuteUsePlayerAFK()
    {
        userPlayer.PlayAFK();
    }
    #endregion

    #region Card
    /// <summary>
    /// The user's own exit counts as a 0-1 loss. abandonado is set before StoreMatchResult so the
    /// backend receives it, and ShowFinalScreenUI later returns early, so the defeat screen started
    /// here is the only one.
    /// </summary>
    public void QuitMatch()
    {
        gameEnded = true;
        userPlayer.score = 0;
        remotePlayer.score = 1;
        win = MATCH_LOST;

		if (User.league > 0 || PhotonManager.isPrivateMatch || PhotonManager.isTournamentMatch) {
			StartCoroutine(ShowDefeatScreenRoutine(true));
        } else {
            
			StartCoroutine(ShowFinalScreenLegend(true));
        }

        AnalyticsPRINOTRA.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.league, User.stars, "Abandoned", 0);
		
        // HAS_LEFT_BY_USER_ACTION marks the user leaving by their own action, and HAS_LEFT_BY_AFK
        // leaving through idling; any value above 0 counts as having left. It is sent along with
        // the stored result.
        abandonado = HAS_LEFT_BY_USER_ACTION;
        StoreMatchResult ();
    }

    /// <summary>
    /// A local play is only sent as a network event here; it is not applied to the board in this
    /// method.
    /// </summary>
    virtual public void PlayCard(CardUI card, Cell cell)
    {
		NetworkManager net = NetworkManager.instance;

		net.SendCardPlayedEv (card, cell);
    }

    public void RemotelyPlayCard(int cardID, int cellI, int cellJ, int top, int left, int bottom, int right, bool shiny)
    {
        remotePlayer.PlayRemotely(cardID, cellI, cellJ, top, left, bottom, right, shiny);
    }

    public void updateScore(Text scoreObj, string score)
    {
        StartCoroutine(UpdateScore(scoreObj, score));
    }

    /// <summary>
    /// After a 1 s delay the label text changes together with its animation.
    /// </summary>
    IEnumerator UpdateScore(Text scoreObj, string score)
    {
        yield return new WaitForSeconds(1f);
        scoreObj.gameObject.GetComponent<Animation>().Play();
        scoreObj.text = score;
    }

	public void UpdateMatchStats(bool doubleFlip, bool tripleFlip){
		// Only flips made on the user's own turn count toward the match stats.
		if (!IsPlayerTurn (userPlayer)) {
			return;
		}

		if (doubleFlip) {
			matchStats.doubleFlips ++;
		}
		if (tripleFlip) {
			matchStats.tripleFlips ++;
		}
    }

    /// <summary>
    /// The flip sound plays 1.5 s later, and only when at least one token flipped.
    /// </summary>
    virtual public void PlayPlayAnimations(int flips, int rarity = 1)
    {
        playsAnimationManager.PlayAnimation(flips, rarity);
		if (flips > 0) {
			StartCoroutine(PlayTokenFlippedSound());
		}
	}
    #endregion

	public void PlayCardMovementSound () {
		sound.PlayFx ("Movement");
	}

	public IEnumerator PlayCardPlayedSound () {
		yield return new WaitForSeconds (0.4f);
		sound.PlayFx ("CardDrop");
	}

	protected IEnumerator PlayTokenFlippedSound () {
		yield return new WaitForSeconds (1.5f);
		sound.PlayFx ("AfterFlip");
	}
	public void DisplayScreenAllowAccessTournament(){
		GameObject congratulationsInstance = Instantiate(congratulationsPrefab);
		// The overlay is found by name rather than through the canvasOverlay field; passing false
		// keeps the prefab's local layout.
		congratulationsInstance.transform.SetParent (GameObject.Find ("CanvasOverlay").transform, false);
		User.ResetPreviousDivision ();

	}
    /// <summary>
    /// A tournament restart stays in this scene, requesting tournament data behind a spinner.
    /// Otherwise the rival's picture is cleared and Home is loaded with the message queue paused.
    /// </summary>
    public virtual void RestartGame()
    {
		if (PhotonManager.IsTournamentMatch ()) {
			ServicesTournament.GetInstance ().GetTournamentData ();
			UIOverlayManager.CreateTimedSpinner ();
		} else {
			ClearFacebookPictureRival ();
			PhotonNetwork.isMessageQueueRunning = false;
			SceneManager.LoadScene ("Home");
		}
    }

	/// <summary>
	/// The RestoreSession observer is added before the request so that the result is sent again if
	/// the session has to be restored. Scores are copied into matchStats when this is called.
	/// </summary>
	private void StoreMatchResult () {
		var service = Services.instance;
		service.AddObserver(Services.Events.RestoreSession, OnRestoreSession);

		matchStats.localScore = userPlayer.getScore();
		matchStats.awayScore = remotePlayer.getScore();

		if (!PhotonManager.isTournamentMatch) {
			matchStats.isFriend = PhotonManager.isPrivateMatch;
			service.storeMatchResult(matchStats, remotePlayer.GetUserID(), backendMatchKey, abandonado);
		} else {
			matchStats.isTorneo = true;
			matchStats.isUltimaRondaTorneo = Tournament.round == TournamentRound.final;

			var tournamentService = ServicesTournament.GetInstance();
			// GenerateMatchID includes the current time in seconds, so this ID differs from the
			// one sent by InitializeMatch.
			tournamentService.EndMatch(matchStats, GenerateMatchID(), backendMatchKey, abandonado);
		}
	}

	/// <summary>
	/// Sends the result again after a restored session, through the same path as the first attempt.
	/// </summary>
	private void OnRestoreSession () {
		StoreMatchResult ();
	}

	/// <summary>
	/// Compares final scores: 5 against 4 gives MATCH_WIN, 4 against 4 gives MATCH_DRAW.
	/// </summary>
	private int GetResult()
	{
		if (userPlayer.getScore() > remotePlayer.getScore())
		{
			return MATCH_WIN;
		}
		else if (userPlayer.getScore() < remotePlayer.getScore())
		{
			return MATCH_LOST;
		}
		else
		{
			return MATCH_DRAW;
		}
	}

	/// <summary>
	/// Builds "userId-remoteId-seconds since the Unix epoch", for example "12-0-" followed by the
	/// seconds, then encrypts it with CryptManager.
	/// </summary>
	private string GenerateMatchID()
	{
		string matchID = User.id + "-" + remotePlayer.GetUserID();
		DateTime dob = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		int timestamp = (int)(DateTime.UtcNow.Subtract(dob).TotalSeconds);
		matchID = matchID + "-" + timestamp;

		return CryptManager.instance.Encrypt(matchID);
	}

    /// <summary>
    /// Normal end of a match: it works out win, logs analytics, stores the result and reports the
    /// coin reward figures. It shows no screen; ShowFinalScreenUI does that.
    /// </summary>
    virtual public void ShowFinalScreen()
    {
        gameEnded = true;

        win = GetResult();
		if (win == MATCH_WIN) {
			if(empiezaPrimero) {
				AnalyticsPRINOTRA.Event_Game_Won_Begin_First ();
			}
		} else if (win == MATCH_LOST) {
			// A bot logs nothing of its own, so a bot that began first and won is logged here.
			if (remotePlayer.playAsBot && !empiezaPrimero) {
				AnalyticsPRINOTRA.Event_Game_Won_Begin_First ();
			}
			if (empiezaPrimero) {
				AnalyticsPRINOTRA.Event_Game_Lost_Begin_First ();
			}
		}

		StoreMatchResult ();

		if (conAmigo) {
			AnalyticsPRINOTRA.Finish_Game_Friend (User.league, Config.coinsDraw + userPlayer.score * Config.coinsFlip, 0, 0);
		}

		// The reward figures: a draw logs coinsDraw + score × coinsFlip, a win coinsWin + score ×
		// coinsFlip, and a loss only score × coinsFlip.
		if (win == MATCH_DRAW) {
			AnalyticsPRINOTRA.Event_Finish_Game (userPlayer.score, remotePlayer.score, User.league, User.stars, "NotAbandoned", Config.coinsDraw + userPlayer.score * Config.coinsFlip);
		} else if ( win == MATCH_WIN) {
			AnalyticsPRINOTRA.Event_Finish_Game (userPlayer.score, remotePlayer.score, User.league, User.stars, "NotAbandoned", Config.coinsWin + userPlayer.score * Config.coinsFlip);
		} else if (!playerHasLeft ()) {
			AnalyticsPRINOTRA.Event_Finish_Game (userPlayer.score, remotePlayer.score, User.league, User.stars, "NotAbandoned", userPlayer.score * Config.coinsFlip);
		} else {
			AnalyticsPRINOTRA.Event_Finish_Game (userPlayer.score, remotePlayer.score, User.league, User.stars, "Abandoned", userPlayer.score * Config.coinsFlip);
		}

		AnalyticsPRINOTRA.First_game_Finished();
    }

	/// <summary>
	/// Returns early after an AFK or user exit, because EndTurn or QuitMatch has already started
	/// the defeat screen. Daily missions advance only here.
	/// </summary>
	public void ShowFinalScreenUI()
	{
		if (abandonado > 0) {
			return;
		}

		gameEnded = true;

		DailyRewardsManager dailyRewards = User.instance.dailyRewardsData;
        dailyRewards.ProgressMissions(matchStats);
		dailyRewards.SendMetricsOnCompletedMissions();


		if (User.league > 0 || PhotonManager.isPrivateMatch || PhotonManager.isTournamentMatch) {
			if (win == MATCH_WIN) {
				StartCoroutine (ShowWinScreenRoutine ());
				AnalyticsPRINOTRA.Log_You_win ();
			} else if (win == MATCH_LOST) {
				StartCoroutine (ShowDefeatScreenRoutine (false));
				AnalyticsPRINOTRA.Log_You_lose ();
			} else if(win == MATCH_DRAW){
				StartCoroutine (ShowDrawScreenRoutine ());
			}
		} else {
			StartCoroutine (ShowFinalScreenLegend(false));
		}
	}

	/// <summary>
	/// Waits 1.7 s, then shows the legend screen with the rank change since the previous rank.
	/// </summary>
	IEnumerator ShowFinalScreenLegend (bool disconnection) {
		yield return new WaitForSeconds (1.7f);

		CtrlFinPartida.LoadLegend(win, userPlayer.score, User.legendRank - User.previousLegendRank, disconnection, canvasOverlay);

		// A loss plays no end sound.
		if (win == MATCH_WIN) {
			sound.PlayFx ("FinalVictoria");
		} else if (win == MATCH_DRAW) {
			sound.PlayFx ("FinalEmpate");
		}

		// rangoInicial holds the league at match start, so this fires only when the user was above
		// league 0 when the match began.
		if (rangoInicial > 0) {
			//idEvento, idSeccion, idPantalla, idElemento, partidasATerminar, cantidadVictoriasNecesarias
			AnalyticsPRINOTRA.Event_Begin_Legend_Division (0, 0, 0, 0, User.collection.Count, 0);
		}
	}

    /// <summary>
    /// Two stored win counters are incremented; only partidosGanados feeds the victory report and
    /// the two-win event. The end screen appears 3 s later.
    /// </summary>
    virtual protected IEnumerator ShowWinScreenRoutine()
    {
		int ganadas = PlayerPrefs.GetInt("ganadas");
        ganadas++;
        PlayerPrefs.SetInt("ganadas", ganadas);
        partidosGanados = PlayerPrefs.GetInt("partidosGanados");
        partidosGanados++;
        PlayerPrefs.SetInt("partidosGanados", partidosGanados);

        GPGServices.SendVictories(partidosGanados);
        NotifyEvensOnWinGame(partidosGanados);

        yield return new WaitForSeconds(3f);

		gameObject.GetComponent<DoubleCoin>().AñadirProbabilidad2x(2);	
        blurCamera.enabled = true;
        if (PhotonManager.isPrivateMatch) {
            CtrlFinPartida.LoadFriend(MATCH_WIN, userPlayer.score, User.league, remotePlayer.GetDivision(), false, canvasOverlay);
		} else if (PhotonManager.isTournamentMatch) {
			CtrlFinPartida.LoadTournament(MATCH_WIN, userPlayer.score, Tournament.round, false, canvasOverlay);
		} else {
            // Promotion test: if a league needs 5 stars and the user has 5, then 5 < 6 and the
            // user moves up. From league 1 the legend screen is started and the league raised; the
            // screen reads the rank after its 1.7 s delay.
            if (DivisionData.GetNumStarsInLeague(User.league) < User.stars + 1)
            {
				AnalyticsPRINOTRA.Log_Division_up ();
                if (User.league == 1)
                {
					StartCoroutine (ShowFinalScreenLegend (false));
                    User.IncreaseDivisionLeague();
                }
                else
                {
                    CtrlFinPartida.LoadNormal(MATCH_WIN, userPlayer.score, false, canvasOverlay);
                }
            }
            else
            {
                CtrlFinPartida.LoadNormal(MATCH_WIN, userPlayer.score, false, canvasOverlay);
            }
        }
    }

    /// <summary>
    /// Fires only when the count equals exactly 2, not on every later win.
    /// </summary>
    private void NotifyEvensOnWinGame(int quantity)
    {
        if (AMOUNT_WIN_GAMES_TO_NOTIFY_EVENT != quantity)
        {
            return;
        }
        AppsFlyerPRINOTRA.WinFirstTwoGames();
    }

    /// <summary>
    /// playerLeft is passed to the loaders so they can mark the loss as a departure; an AFK or user
    /// exit also logs the abandoned event.
    /// </summary>
    virtual protected IEnumerator ShowDefeatScreenRoutine(bool playerLeft)
    {
		yield return new WaitForSeconds(3f);
        blurCamera.enabled = true;
        if (PhotonManager.isPrivateMatch) {
            CtrlFinPartida.LoadFriend (MATCH_LOST, userPlayer.score, User.league, remotePlayer.GetDivision (), playerLeft, canvasOverlay);
		} else if (PhotonManager.isTournamentMatch) {
			CtrlFinPartida.LoadTournament (MATCH_LOST, userPlayer.score, Tournament.round, playerLeft, canvasOverlay);
		} else {
            CtrlFinPartida.LoadNormal (MATCH_LOST, userPlayer.score, playerLeft, canvasOverlay);
        }

        if (playerHasLeft()){
            AnalyticsPRINOTRA.Event_Abandoned_Game();
        }
    }

	virtual protected IEnumerator ShowDrawScreenRoutine () {
		yield return new WaitForSeconds (3f);
		blurCamera.enabled = true;

		if (PhotonManager.isPrivateMatch) {
			CtrlFinPartida.LoadFriend (MATCH_DRAW, userPlayer.score, User.league, remotePlayer.GetDivision (), false, canvasOverlay);
		} else if (PhotonManager.isTournamentMatch) {
			CtrlFinPartida.LoadTournament (MATCH_DRAW, userPlayer.score, Tournament.round, false, canvasOverlay);
		} else {
			CtrlFinPartida.LoadNormal (MATCH_DRAW, userPlayer.score, false, canvasOverlay);
		}
	}

    public void OnApplicationQuit()
    {
        // Disconnects from Photon on quit only while a NetworkManager exists.
        if (NetworkManager.instance != null)
        {
            PhotonNetwork.Disconnect();
        }
    }    

    /// <summary>
    /// Loads Home in the background but keeps it inactive until allowSceneActivation is set.
    /// </summary>
    IEnumerator CargaEscenas()
    {
        async = SceneManager.LoadSceneAsync("Home");
        ////Establece que espere antes de cambiar de escena ya que lo estableo en off
        async.allowSceneActivation = false;
        yield return async;
    }

    public void ActivarSonidoMoneda()
    {
        sound.PlayFx("monedaRotatoria10",0.2f);
    }

	/// <summary>
	/// The user's tokens take their franchise's main colour, and the rival's take the away colour
	/// chosen for this pairing.
	/// </summary>
	protected void SetupColoresToken(){
		tokenMaterial.color = FranchiseUtil.GetColorPrincipalTeam(User.GetFranchiseID(), true);
		tokenRivalMaterial.color = FranchiseUtil.GetColorVisitanteEnfrentamiento(User.GetFranchiseID(), remotePlayer.GetTeamID());
	}

	/// <summary>
	/// Leaves the room, finishes any friend request and clears the rival's picture. It then loads
	/// the tournament scene or Home with the message queue paused.
	/// </summary>
	private void GoBackScene () {
		NetworkManager.instance.LeaveRoom();
		FriendRequestManager.GetInstance().FinishRequest();
		ClearFacebookPictureRival ();

		if (PhotonManager.IsTournamentMatch ()) {
			PhotonNetwork.isMessageQueueRunning = false;
			SceneManager.LoadScene ("Torneo");
		} else {
			PhotonNetwork.isMessageQueueRunning = false;
			SceneManager.LoadScene ("Home");
		}
	}
    
	/// <summary>
	/// Skips the removal when the rival has no Facebook ID.
	/// </summary>
	private void ClearFacebookPictureRival () {
		if (remotePlayer.GetFacebookID () == string.Empty) {
			return;
		}
		FacebookFacade.instance.RemovePicture (remotePlayer.GetFacebookID ());
	}

    public BoardManager GetBoardManager()
    {
        return board;
    }

	/// <summary>
	/// Defaults for a normal match; subclasses can override these to run a tutorial sequence.
	/// </summary>
	virtual public bool IsTutorial () {
		return false;
	}

	virtual public TutorialSequenceManager.TutorialSequences GetTutorialSequence(){
		return TutorialSequenceManager.TutorialSequences.NONE;
	}
}
