/*
 * Runs the home screen. Awake sets up the overlay canvas, purchases and PhotonManager, the last
 * only once per app run through a static flag. Start shows prompts, picks the friends button
 * state, logs first-run analytics, shows at most one onboarding popup, applies the legend skin and
 * checks the season reward and offer. Every scene button plays a click, pauses the Photon message
 * queue and hands the scene name to CargaInterescena. The account panel opens and closes through
 * four staggered coroutines, and while the user is logged in a five-second loop keeps the friends
 * button up to date.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using LeTai.Asset.TranslucentImage;
using Cross.Assertion;

public class Home : MonoBehaviour {
	public Transform mainCanvasOverlay;
	public GameObject plusImg;
	public GameObject accButton;
	public GameObject accountParent;
	public GameObject homeParent;
	public GameObject popupObject;
	public Text popupText;
	public GameObject popupFacebook;
	public GameObject barraCoinsPrefab;
	public GameObject backButton;
	public Image facebookFace;
	public AccountManager AccountManager;
	public Text UserID;
	public GameObject LogoFlip;
	public Image background;

	[Header("Buttons")]
	public Button btCollection;
	public Button btShop;
	public Button btLineup;
	public Button btPlay;
	public Button btTorneo;

	public HomeLegendReferences homeLegendReferences;
	public HomeButtonTextRefs homeButtonTextRefs;

	[Serializable]
	public struct HomeButtonTextRefs {
		public Text txtPlay;
		public Text txtShop;
		public Text txtLineup;
		public Text txtCollection;
		public Text txtTorneo;
	}

	[Serializable]
	public struct HomeLegendReferences {
		public GameObject ContainerLogoLegend;
		public TeamLogoAdapter TeamLogoLegend;

		public Color colorText;
		public Color backgroundColor;

		public Sprite backgroundLegend;
		public Sprite legendBtPlay;
		public Sprite legendBtShop;
		public Sprite legendBtLineup;
		public Sprite legendBtCollection;
		public Sprite legendBtTorneo;
		public Sprite legendBtPlayON;
		public Sprite legendBtShopON;
		public Sprite legendBtLineupON;
		public Sprite legendBtCollectionON;
		public Sprite legendBtTorneoON;
	}

	[Header("Friends")]
	public Image amigosImage;
	public GameObject sinFacebook;
	public Text totalAmigos;
	public Animator animacionAmigos;
	public GameObject grupoAnimacionAmigos;
	int numeroAmigosConectados;

	[Header("Offer")]
	public Button offerButton;
	public GameObject offerCofre;
	public GameObject buttonOfferCofre;

	/// <summary>
	/// Static, so the last friends state is still there when Home is loaded again.
	/// </summary>
	public static int estadoBotonAmigos = 0; //0: Sin facebook; 1: Amigos con conexión; 2: Conectando;
	int ligaAntes;
	SoundManager sound;
	AsyncOperation async;
	bool isAccountOpen;
	PhotonManager photonManager;
	private bool refreshFriendsStarted;
	/// <summary>
	/// Both flags are static and survive reloads of this scene, so Photon setup and the first
	/// friends load happen once per app run.
	/// </summary>
	private static bool photonLoaded = false;
	private static bool facebookLoaded = false;
	private bool mostrarBanner = true;

	void Awake() {
		UIOverlayManager.SetMainCanvasOverlay(mainCanvasOverlay.transform);
		FriendRequestManager.GetInstance().FinishRequest ();
		Payments.instance.RestorePurchase ();
		photonManager = PhotonManager.instance;
		CheckPhoton ();
	}

	void CheckPhoton() {
		if (photonLoaded) {
			return;
		}
		// isInitialized is cleared before Init, the same order InitFacebook uses.
		photonManager.isInitialized = false;
		photonManager.Init ();
		photonLoaded = true;
	}

	void Start() {
		//Chartboost
		ChartboostPRINOTRA.ShowIntersitial ();
		PRINOTRARateMyAppWrapper.instance.SetPlacement ("Iniciar");
		PRINOTRARateMyAppWrapper.instance.AskForReview ();

		// Paints the friends button from the cached state right away, before any Facebook data has
		// arrived.
		EstadoAnteriorBotonAmigos ();
		if (User.HasFacebook ()) {
			FacebookFacade facade = FacebookFacade.instance;
			// Logged in before Home (in Register, or at launch): the friends are loaded at once, once a run.
			if (!FacebookFacade.IsLoggedIn ()) {
				facade.AddObserver(FacebookFacade.Events.DoLogin, InitFacebook);
			} else if (!facebookLoaded) {
				facebookLoaded = true;
				InitFacebook ();
			}
		}
		isAccountOpen = false;
		AnalyticsPRINOTRA.Log_Home();

		// A missing key reads as 0, so the initial coin and player events go out once per install;
		// the same value is passed as both arguments.
		if (PlayerPrefs.GetInt("EventosIniciales") == 0) {
			AnalyticsPRINOTRA.Event_Initial_Coins (User.coins, User.coins);
			AnalyticsPRINOTRA.Event_Initial_Players (User.collection.Count, User.collection.Count);
			PlayerPrefs.SetInt("EventosIniciales",1);
		}

		// CheckPopUpMessage runs before CheckLegend, which adds the coin bar under homeParent.
		CheckPopUpMessage ();
		CheckLegend ();
		UserID.text = TrackedBundleVersion.Current.ToString() + ":" + User.id;
		AnalyticsPRINOTRA.userID();
		sound = SoundManager.instance;
		CheckSeasonReward ();
		CheckCurrentOffer ();

		Banner.instance.MostrarBanner();

		PushServiceManager pushManager = PushServiceManager.instance;
		if (pushManager) {
			pushManager.LocalPushesSchedeule ();
		}

		//Cargar la carga intescena
		StartCoroutine( CargaInterescena.instance.escenaCarga() );
	}

	void StartRefreshFriendStatus() {
		// The flag stops a second polling loop from starting when this method is reached again
		// through the LoadFriends callback.
		if(refreshFriendsStarted || !FacebookFacade.IsLoggedIn()) {
			return;
		}
		refreshFriendsStarted = true;
		StartCoroutine(RefreshFriendStatus());
	}

	IEnumerator RefreshFriendStatus() {
		// Each pass asks Photon for the friends' status and registers EstadoAnteriorBotonAmigos
		// for the reply, then waits 5 seconds; logging out ends the loop and clears the flag so it
		// can start again.
		while(FacebookFacade.IsLoggedIn()) {
			photonManager.AddObserver(PhotonManager.Events.LoadFriends, EstadoAnteriorBotonAmigos);
			photonManager.FindFriendsData (FacebookFacade.GetFriendsID ());
			yield return new WaitForSeconds(5);
		}
		refreshFriendsStarted = false;
	}

	void SetupFacebookFriends() {
		EstadoAnteriorBotonAmigos();
		FacebookFacade facade = FacebookFacade.instance;
		facade.AddObserver(FacebookFacade.Events.LoadFriends, EstadoAnteriorBotonAmigos);
		FacebookFacade.GetFriends();
	}

	void SetupFacebookImage() {
		// Nothing changes if the logged-in user does not match, or if the image is not ready yet.
		if(!FacebookFacade.IsCorrectFacebookUser()) {
			return;
		}
		Sprite sprite = FacebookFacade.instance.GetImage(FacebookFacade.userFBId);
		if(sprite == null) {
			return;
		}
		facebookFace.sprite = sprite;
	}

	void Update() {
		// Escape handles the first case that applies: close the account panel, else the popup
		// overlay, else reject a pending challenge, else ask to quit, but only when no cancelable
		// overlay is open.
		if (Input.GetKeyDown(KeyCode.Escape) && CanProcessEscapeButton()) {
			if (isAccountOpen) {
				CloseAccount();
			} else if (PopupOverlay.instance != null){
				PopupOverlay.instance.CerrarOverlay();
			} else if (UIOverlayHasSidoRetado.instance != null) {
				UIOverlayHasSidoRetado.instance.RechazarReto();
			} else if (UIOverlayWithCancel.instance == null) {
				UIOverlayManager.CreateTextOverlayWithYesNo (I18NDictionary.Get ("title_confirmation_close_app"),
					I18NDictionary.Get ("message_confirmation_close_app"), CloseApplication);
			}
		}
	}

	bool CanProcessEscapeButton() {
		// Escape is ignored while a payment is running or while the season reward screen is
		// present.
		if(Payments.instance.IsPaying()) {
			return false;
		}
		if(SeasonRewardCtrl.instance != null) {
			return false;
		}
		return true;
	}

	void CloseApplication() {
		Application.Quit();
	}

	public void CheckSeasonReward() {
		// The reward is shown once and then cleared to "0"; the league before it is saved for the
		// analytics event.
		if(User.HasSeasonReward()) {
			ligaAntes = User.league;
			ShowRewardMessage(User.seasonReward);
			User.seasonReward = "0";
		} else if(PlayerPrefs.GetInt("show_popup_division_home",0) != 0){
			PlayerPrefs.DeleteKey ("show_popup_division_home");
			//Mostrar aviso de mejora
			UIOverlayManager.CreatePopupMejorDivision();
		}
	}

	void CheckCurrentOffer() {
		// Any remaining offer time above zero shows all three offer objects; zero or less hides
		// them.
		if (OfferManager.GetRemainingTime () > 0) {
			offerButton.gameObject.SetActive (true);
			offerCofre.gameObject.SetActive (true);
			buttonOfferCofre.SetActive (true);
		} else {
			offerButton.gameObject.SetActive (false);
			offerCofre.gameObject.SetActive (false);
			buttonOfferCofre.SetActive (false);
		}
	}

	public void ShowRewardMessage(string reward) {
		string[] separators = {";"};
		string[] separators2 = {"="};
		// The reward has the form "kind=amount;...", e.g. "1=10;2=500" gives g=10, c=500 and t=0.
		// Kinds other than 1, 2 or 3 are ignored, an entry without "=" makes parts2[1] throw, and
		// a non-number amount makes int.Parse throw.
		string[] parts = reward.Split(separators, StringSplitOptions.RemoveEmptyEntries);
		int c = 0;
		int g = 0;
		int t = 0;

		foreach(var reward_part in parts) {
			string[] parts2 = reward_part.Split (separators2, StringSplitOptions.RemoveEmptyEntries);
			switch(parts2 [0]) {
				case "1":
				g = int.Parse (parts2[1]);
					break;
				case "2":
					c = int.Parse (parts2[1]);
					break;
				case "3":
					t = int.Parse (parts2[1]);
					break;
			}
		}
		// Arguments go in the order c, g, t, not the order of the case labels.
		UIOverlayManager.SeasonRewardMessage (c,g,t);
		if (User.league > 0) {
			AnalyticsPRINOTRA.Event_Begin_Season_Message(ligaAntes,g,User.coins,User.collection.Count,1);
		} else {
			AnalyticsPRINOTRA.Event_Begin_Season_Message(ligaAntes,g,User.coins,User.collection.Count,1);
		}

	}

	

	public void CheckLegend() {
		// League 0 uses the legend skin: the background, the five buttons' normal and pressed
		// sprites, the text colors and the team logo in place of LogoFlip.
		if (User.league == 0) {
			// SpriteState is a struct, so the one local is copied into each button as it is
			// assigned and can be reused; only the pressed sprite is set.
			SpriteState sprtState = new SpriteState ();
			background.sprite = homeLegendReferences.backgroundLegend;
			background.color = homeLegendReferences.backgroundColor;
			btPlay.image.sprite = homeLegendReferences.legendBtPlay;
			sprtState.pressedSprite = homeLegendReferences.legendBtPlayON;
			btPlay.spriteState = sprtState;
			btShop.image.sprite = homeLegendReferences.legendBtShop;
			sprtState.pressedSprite = homeLegendReferences.legendBtShopON;
			btShop.spriteState = sprtState;
			btLineup.image.sprite = homeLegendReferences.legendBtLineup;
			sprtState.pressedSprite = homeLegendReferences.legendBtLineupON;
			btLineup.spriteState = sprtState;
			btCollection.image.sprite = homeLegendReferences.legendBtCollection;
			sprtState.pressedSprite = homeLegendReferences.legendBtCollectionON;
			btCollection.spriteState = sprtState;
			btTorneo.image.sprite = homeLegendReferences.legendBtTorneo;
			sprtState.pressedSprite = homeLegendReferences.legendBtTorneoON;
			btTorneo.spriteState = sprtState;
			homeButtonTextRefs.txtPlay.color = homeLegendReferences.colorText;
			homeButtonTextRefs.txtLineup.color = homeLegendReferences.colorText;
			homeButtonTextRefs.txtShop.color = homeLegendReferences.colorText;
			homeButtonTextRefs.txtCollection.color = homeLegendReferences.colorText;
			homeButtonTextRefs.txtTorneo.color = homeLegendReferences.colorText;
			LogoFlip.gameObject.SetActive (false);
			homeLegendReferences.ContainerLogoLegend.SetActive (true);
			homeLegendReferences.TeamLogoLegend.Setup(User.GetFranchiseID ());
		} else {
			LogoFlip.gameObject.SetActive (true);
			homeLegendReferences.ContainerLogoLegend.SetActive (false);
			background.color = new Color (255, 255, 255);
		}

		// The coin bar is made in both branches; with worldPositionStays false it keeps its local
		// layout under homeParent.
		GameObject barraScene = Instantiate(barraCoinsPrefab);
		barraScene.transform.SetParent (homeParent.transform, false);
	}

	public void LoadGame() {
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		// Both match-type flags are cleared so Play starts a normal match.
		PhotonManager.isPrivateMatch = false;
		PhotonManager.isTournamentMatch = false;
		PhotonNetwork.isMessageQueueRunning = false;
		CargaInterescena.instance.cargaEscena ("Game");
	}

	public void LoadSelection() {
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		PhotonNetwork.isMessageQueueRunning = false;
		CargaInterescena.instance.cargaEscena ("Selection");
	}

	public void LoadTutorial() {
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		PhotonNetwork.isMessageQueueRunning = false;
		CargaInterescena.instance.cargaEscena ("Tutorial");
	}

	public void LoadPacks() {
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		PhotonNetwork.isMessageQueueRunning = false;
		CargaInterescena.instance.cargaEscena ("Packs");
	}

	public void LoadCollection() {
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		PhotonNetwork.isMessageQueueRunning = false;
		CargaInterescena.instance.cargaEscena ("Collection");
	}


	public void LoadOffer() {
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		PhotonNetwork.isMessageQueueRunning = false;
		Banner.instance.OcultarBanner ();
		CargaInterescena.instance.cargaEscena ("Offer");
	}

	public void LoadTorneo() {
		// Users without access get the tournaments popup and nothing is requested.
		if(!User.CanAccessTournament()) {
			UIOverlayManager.CrearPopupTorneos();
			return;
		}
		// Here only the tournament data request and a spinner start; the scene change is in
		// LoadTorneoScene.
		ServicesTournament.GetInstance().GetTournamentData();

		UIOverlayManager.CreateTimedSpinner(0);

		//Sonido
		sound.PlayFx(SoundManager.SFX.ButtonClick);
	}

	public void LoadTorneoScene() {
		PhotonNetwork.isMessageQueueRunning = false;
		CargaInterescena.instance.cargaEscena ("Torneo");
	}

	public void LoadFriends() {
		//parar animación del botón listado de amigos
		StopAllCoroutines();
		grupoAnimacionAmigos.transform.SetSiblingIndex(-1);
		Animator anim = homeParent.GetComponent<Animator>();
		anim.enabled = true;
		//Animación al cambiar de ventana
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		animacionAmigos.Play("Animacion_Amigos");
		// The home Animator plays its out animation at double speed.
		anim.speed = 2;
		anim.Play("HomeOutAnimation");
	}

	public void FacebookButton() {
		// With Facebook linked the button logs out of Facebook and the server; without it, it
		// starts a login that calls InitFacebook after the server login, and the first connect is
		// tracked once through the "Conectado" key.
		if(User.HasFacebook()) {
			FacebookFacade.LogOut();
			Services.instance.logout();
			AccountManager.UpdateFacebookButtons();
		} else {
			FacebookFacade facade = FacebookFacade.instance;
			facade.AddObserver(FacebookFacade.Events.DoServerLogin, InitFacebook);
			facade.DoLogin();
			if (PlayerPrefs.GetInt("Conectado") == 0) {
				AnalyticsPRINOTRA.Event_FB_Connect(0);
				PlayerPrefs.SetInt("Conectado", 1);
				AppsFlyerPRINOTRA.facebook_login();
			}
		}
	}

	void InitFacebook() {
		// Refreshes the account buttons, starts the friends load, waits for the profile image and
		// sets up Photon again.
		AccountManager.UpdateFacebookButtons();
		SetupFacebookFriends();
		FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, SetupFacebookImage);
		var photon = PhotonManager.instance;
		photon.isInitialized = false;
		photon.Init();
	}

	public void FacebookLogin() {
		sound.PlayFx(SoundManager.SFX.ButtonClick);
		FacebookFacade facade = FacebookFacade.instance;
		facade.AddObserver(FacebookFacade.Events.DoServerLogin, InitFacebook);
		facade.DoLogin();
	}

	public void OpenAccount() {
		// Calls made while the panel is already open start no animations, but the banner is still
		// hidden.
		if (!isAccountOpen) {
			StartCoroutine (PlayPlusImgCoroutine ());
			StartCoroutine (PlayAccountButtonCoroutine ());
			StartCoroutine (PlayAccountCoroutine ());
			StartCoroutine (PlayHomeCoroutine ());
			// The Facebook prompt is hidden so it does not sit over the account panel.
			if (popupFacebook.GetActive ()) {
				popupFacebook.SetActive (false);
			}
			backButton.SetActive (true);
			isAccountOpen = true;
		}
		Banner.instance.OcultarBanner ();
	}

	public void CloseAccount() {
		// When the account manager asks for a reset, the dictionary is reloaded and Home is loaded
		// again; the close animations still start after that.
		if(AccountManager.ShouldResetHome()) {
			I18NDictionary.InitXML();
			PhotonNetwork.isMessageQueueRunning = false;
			CargaInterescena.instance.cargaEscena("Home");
		}
		StartCoroutine (PlayPlusImgCoroutine (true));
		StartCoroutine (PlayAccountButtonCoroutine (true));
		StartCoroutine (PlayAccountCoroutine (true));
		StartCoroutine (PlayHomeCoroutine (true));
		backButton.SetActive (false);
		isAccountOpen = false;
		if(mostrarBanner){
			Banner.instance.MostrarBanner();
		}
	}

	public void CheckPopUpMessage() {
		// No onboarding check runs while the shared popup is already up. The checks then go in a
		// fixed order and each one bails if a popup is already showing, so the first one that
		// applies wins.
		if(popupObject.GetActive()) {
			return;
		}
		CheckPopupFacebook();
		CheckPendingPacks();
		CheckCoinsToBuy();
		CheckLineup();
	}

	int UnixTimeNow() {
		// Seconds since the Unix epoch in UTC, cut to int to fit PlayerPrefs.
		return (int) (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
	}

	void CheckPopupFacebook() {
		if(User.HasFacebook()) {
			return;
		}
		int nextFBNotice = PlayerPrefs.GetInt("next_facebook_notice",0);
		int now = UnixTimeNow();
		// The stored time defaults to 0, so the first visit shows the prompt; after that it waits
		// 604800 seconds (7 days), e.g. shown at now=1000, next at 605800.
		if(nextFBNotice-now>0){
			return;
		}
		popupFacebook.SetActive(true);
		PlayerPrefs.SetInt("next_facebook_notice",now+604800);
	}

	void CheckPendingPacks() {
		// Shown once per install: the "popPacks" flag is set before the popup, and only when at
		// least one pack is pending.
		if(popupFacebook.GetActive() || popupObject.GetActive() || PlayerPrefs.GetInt("popPacks") != 0 || User.pendingPacks <= 0) {
			return;
		}
		PlayerPrefs.SetInt("popPacks", 1);
		popupText.text = I18NDictionary.Get("pop_packs");
		popupObject.SetActive(true);
	}

	void CheckCoinsToBuy() {
		// Shown once, when the user has at least the price of one pack in coins.
		if(popupFacebook.GetActive() || popupObject.GetActive() || PlayerPrefs.GetInt("popCoins") != 0 || User.coins < Config.packPrice) {
			return;
		}
		PlayerPrefs.SetInt("popCoins", 1);
		popupText.text = I18NDictionary.Get("pop_coins");
		popupObject.SetActive(true);
	}

	void CheckLineup() {
		// Needs "openPackRecently" to be exactly 1 and the lineup popup not shown before.
		if(popupFacebook.GetActive() || popupObject.GetActive() || PlayerPrefs.GetInt("openPackRecently") != 1 || PlayerPrefs.GetInt("popLineup") != 0) {
			return;
		}
		PlayerPrefs.SetInt("popLineup", 1);
		popupText.text = I18NDictionary.Get("pop_lineup");
		popupObject.SetActive(true);
	}

	public void ClosePopup() {
		sound.PlayFx(2);
		StartCoroutine(PlayPopup(true));
	}

	/// <summary>
	/// The popup is hidden 0.5 seconds after its animation starts.
	/// </summary>
	IEnumerator PlayPopup(bool close=false) {
		Animator home = homeParent.GetComponent<Animator>();
		home.enabled = true;
		home.Play("popupanimation");
		yield return new WaitForSeconds(0.5f);
		popupObject.SetActive(false);
	}

	/// <summary>
	/// In both directions the home animation starts 0.5 seconds after the call.
	/// </summary>
	IEnumerator PlayHomeCoroutine(bool backwards=false) {
		Animator home = homeParent.GetComponent<Animator>();
		home.enabled = true;

		if (backwards) {
			yield return new WaitForSeconds(0.5f);
			home.Play ("HomeOutAnimationBackwards");
		} else {
			yield return new WaitForSeconds(0.5f);
			home.Play ("HomeOutAnimation");
		}

		yield return null;
	}

	IEnumerator PlayAccountCoroutine(bool backwards=false) {
		// Closing re-enables the panel so the reverse animation can play; opening waits 0.3
		// seconds, then moves the panel 400 units down along its own axes before playing.
		if(backwards) {
			accountParent.SetActive(true);
			Animator account = accountParent.GetComponent<Animator>();
			account.enabled = true;
			yield return null;
			account.Play("ButtonParentAnimBackwards");
		} else {
			yield return new WaitForSeconds(0.3f);
			accountParent.SetActive(true);
			accountParent.transform.Translate(new Vector3(0, -400, 0));
			Animator account = accountParent.GetComponent<Animator>();
			account.enabled = true;
			yield return null;
			account.Play("ButtonParentAnim");
		}
	}

	IEnumerator PlayPlusImgCoroutine(bool backwards=false) {
		Animator plus = plusImg.GetComponent<Animator>();
		plus.enabled = true;
		yield return null;
		// Closing waits a frame plus 1 second, plays the reverse animation and then turns
		// accountParent off, which ends the close sequence.
		if(backwards){
			yield return new WaitForSeconds(1f);
			plus.Play("plusButnAnimBackwards");
			accountParent.SetActive(false);
		} else {
			plus.Play("plusButnAnim");
		}
		yield return null;
	}

	IEnumerator PlayAccountButtonCoroutine(bool backwards=false) {
		Animator acc = accButton.GetComponent<Animator>();
		acc.enabled = true;

		// Opening waits 1 second before the profile picture animation; closing plays its reverse
		// at once.
		if(backwards) {
			acc.Play("homeProfilePicBackwards");
		} else {
			yield return new WaitForSeconds(1f);
			acc.Play("homeProfilePic");
		}
		yield return null;
	}

	public void GoToSupport() {
		Application.OpenURL(SupportURL());
	}

	/// <summary>
	/// The support page in the player's language; the rate window sends players there too.
	/// </summary>
	public static string SupportURL() {
		// The "Language" preference picks the culture code put into the address, e.g. "Italian"
		// gives "it"; any other value, empty included, gives "en-us".
		string culture = String.Empty;

		string url = "https://support.studio.example/hc/{0}/requests/new";

		switch (PlayerPrefs.GetString("Language"))
		{
			case "Spanish":
				culture = "es";
				break;
			case "Italian":
				culture = "it";
				break;
			case "German":
				culture = "de";
				break;
			default:
				culture = "en-us";
				break;
		}

		return string.Format(url, culture);
	}

	public void GoToWebPRINOTRA() {
		string webAddress = "http://www.studio.example/";
		Application.OpenURL(webAddress);
	}

	public void InviteFriendsTEMPORAL()
	{
		FacebookFacade.InviteFriends();
	}

	public void CompruebaAmigos() {
		numeroAmigosConectados = 0;
		// A friend counts as connected when status is above 0, e.g. statuses 0, 2 and 1 count 2,
		// turn the button yellow and set state 1.
		foreach(FacebookFriendData amigo in FacebookFacade.GetFriendsList()) {
			if (amigo.status > 0) {
				numeroAmigosConectados += 1;
			}
		}

		if (numeroAmigosConectados > 0) {
			SetAmigosOn();
			totalAmigos.text = numeroAmigosConectados.ToString();
			sinFacebook.SetActive(false);
			estadoBotonAmigos = 1;
		} else {
			// With no one connected the button stays grey with a count of "0" and state 2.
			SetAmigosOff();
			sinFacebook.SetActive(false);
			estadoBotonAmigos = 2;	// Conectando. Buscando en Photon...
			totalAmigos.text = "0"; // Genera el mismo comportamiento q seria si los amigos estarían sin conexión.
		}
	}

	public void IrAoferta()
	{
		LoadOffer ();
	}

	void CheckFriendsStatus() {
		// respuesta 01
		if (FacebookFacade.IsLoggedIn() && FacebookFacade.IsCorrectFacebookUser ()) {
			// ha de actualizar la info de lo amigos con Photon
			if (PhotonManager.isFriendsLoaded) {
				CompruebaAmigos();
			} else {
				estadoBotonAmigos = 2;	// Conectando. Buscando en Photon...
			}
		} else {
			sinFacebook.SetActive (true);
			estadoBotonAmigos = 0;
			SetAmigosOff();
		}
	}

	void EstadoAnteriorBotonAmigos() {
		// de primeras ponemos o con conexion o sin conexion, pero nada con signo interrogación de momento.
		CheckFriendsStatus();
		if (estadoBotonAmigos == 0) {
			// Sin login fb.
			sinFacebook.SetActive(true);
			amigosImage.gameObject.SetActive(false);
			SetAmigosOff();
		} else if (estadoBotonAmigos == 1) {
			// Amigos con conexión
			sinFacebook.SetActive(false);
			amigosImage.gameObject.SetActive(true);
			SetAmigosOn();
		} else {
			sinFacebook.SetActive(false);
			amigosImage.gameObject.SetActive(true);
			SetAmigosOff();
		}
		StartRefreshFriendStatus();
	}

	void SetAmigosOn() {
		amigosImage.color = new Color(1f, 0.76f, 0.01f); //Amarillo
	}

	void SetAmigosOff() {
		amigosImage.color = new Color(0.61f, 0.61f, 0.61f); //Gris claro
	}
}
