/*
 * Drives the tournament bracket scene. Start sorts the tournament lineup, then either hands it to
 * the welcome animation or fills the lineup slots directly, and paints the three bracket stages
 * from Tournament.round and roundStatus. SetQuarterFinalsStatus, SetSemifinalStatus and
 * SetFinalStatus each own one stage (left, centre, right) and the reward slot at index 0, 1 or 2.
 * Buttons call PlayMatch and GetReward, and the reward reply returns through ServicesTournament
 * into RewardOverlay. Rival photos arrive through FacebookFacade observers and are matched to
 * stages by their index in Tournament.rivalImages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public class TournamentController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so that ServicesTournament.ReceiveRewardCB can reach RewardOverlay.
	/// </summary>
	public static TournamentController instance;
	public Transform mainCanvasOverlay;
	public ImagenesTorneo imagesContainer;
	public LineUpCardUI[] lineUpCards;
	/// <summary>
	/// Sorted lineup; entry i fills lineUpCards[i].
	/// </summary>
	private List<KeyValuePair<int, CardData>> localLineUp;
	private List<KeyValuePair<int, CardData>> localCollection;
	public Image MatchPathIzquierda;
	public Image MatchIzquierda;
	public Image PathIzquierda;
	public Image MatchPathCentral;
	public Image MatchCentral;
	public Image MatchPathDerecha;
	public Image MatchDerecha;
	public Image PathDerecha;
	public GameObject ticDerecho;
	public GameObject crossDerecho;
	public GameObject ticCentral;
	public GameObject crossCentral;
	public GameObject ticIzquierdo;
	public GameObject crossIzquierdo;
	public Image matchPathIzqPhoto;
	public Image matchPathCenPhoto;
	public Image matchPathDerPhoto;
	public Image matchIzqPhoto;
	public Image matchCenPhoto;
	public Image matchDerPhoto;
	public Button jugarPartido;
	public Button recogerRecompensa;
	public Text phaseText;
	public ServicesTournament servicesTournament;
	public bool torneoGanado = false;
	public Transform rewardsParent;
	public WelcomeToTheTournament welcomeAnimationRoot;
	public List<RewardUIController> rewardUIList;
	public OverlayFinalTorneo OFT;

	private void Awake(){
		instance = this;
		UIOverlayManager.SetMainCanvasOverlay (mainCanvasOverlay.transform);
	}

	void Start(){
		localCollection = new List<KeyValuePair<int, CardData>> (User.collection.ToList());
		SortLists ();
		// Runs after SortLists, so the lineup is placed before the bracket is painted.
		CambiarEstadoMatch (Tournament.round, Tournament.roundStatus);
		servicesTournament = ServicesTournament.GetInstance ();

		// Puts the player's own photo on all three stages; a slot keeps its current sprite if
		// FacebookFacade has no cached image.
		LoadImage (FacebookFacade.userFBId, matchIzqPhoto);
		LoadImage (FacebookFacade.userFBId, matchCenPhoto);
		LoadImage (FacebookFacade.userFBId, matchDerPhoto);

		LoadImgEnemyTorneos ();

		SetupRewards ();
	}

	private void SetupRewards ()
	{
		// Requires at least three rewards already added through Tournament.AddReward, otherwise
		// GetReward throws.
		rewardUIList[0].SetReward(Tournament.GetReward(0));
		rewardUIList[1].SetReward(Tournament.GetReward(1));
		rewardUIList[2].SetReward(Tournament.GetReward(2));
	}

	private void Update(){
		// Escape first rejects a pending challenge overlay if one exists; otherwise it leaves for
		// the Home scene.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (UIOverlayHasSidoRetado.instance != null) {
				UIOverlayHasSidoRetado.instance.RechazarReto ();
			} else {
				GoHome ();
			}
		}
	}

	public void FillLineUp(){
		for (int i = 0; i < lineUpCards.Count (); i++) {
			// Slots beyond the lineup size get Init(null). For example, five slots and three cards
			// leave slots 3 and 4 empty.
			if (i < localLineUp.Count) {
				lineUpCards[i].Init(localLineUp.ElementAt(i).Value);
			} else {
				lineUpCards [i].Init (null);
			}
			lineUpCards [i].UpdateInterfaceData ();
		}
	}

	/// <summary>
	/// Fills one slot at a time with its Animator enabled, as called through
	/// WelcomeToTheTournament.CreateLineUp; ElementAt throws if i is not below the lineup count.
	/// </summary>
	public void FillSpecificLineUp(int i){
		lineUpCards[i].GetComponent<Animator>().enabled = true;
		lineUpCards[i].Init(localLineUp.ElementAt(i).Value);
	}

	private void SortLists(){
		// Orders cards by rarity descending, then power descending, then name ascending;
		// WelcomeToTheTournament uses the same ordering.
		localCollection = localCollection.OrderByDescending(x => x.Value.Rarity).ThenByDescending(x => x.Value.Power).ThenBy(x => x.Value.Name).ToList();
		localLineUp = new List<KeyValuePair<int, CardData>> (User.tournamentLineUpCards.ToList());
		localLineUp = localLineUp.OrderByDescending(x => x.Value.Rarity).ThenByDescending(x => x.Value.Power).ThenBy(x => x.Value.Name).ToList();
		// The flag is set only by the register callbacks and is deleted here, so later visits skip
		// the animation and fill slots immediately.
		if (PlayerPrefs.HasKey ("startTournament")) {
			welcomeAnimationRoot.gameObject.SetActive (true);
			welcomeAnimationRoot.Init (localLineUp);
			PlayerPrefs.DeleteKey ("startTournament");
		} else  {
			FillLineUp ();
		}
	}

	public void GoHome(){
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene ("Home");
	}

	/// <summary>
	/// Reaching a later round implies the earlier stages were won, so those are painted won first.
	/// Only the final handles a won result; at earlier rounds a win has already advanced
	/// Tournament.round.
	/// </summary>
	public void CambiarEstadoMatch(TournamentRound partido, TournamentRoundStatus resultado){
		SetPhaseText (partido);
		if(partido == TournamentRound.quarterFinals){
			if(resultado == TournamentRoundStatus.notPlayed){
				SetQuarterFinalsStatus (TournamentRoundStatus.notPlayed);
			}else if(resultado == TournamentRoundStatus.lost){
				SetButtonGetReward ();
				SetQuarterFinalsStatus (TournamentRoundStatus.lost);
				MandarEventoFinish(TournamentRound.quarterFinals, TournamentRoundStatus.lost);
			}
		}else if(partido == TournamentRound.semiFinals){
			SetQuarterFinalsStatus (TournamentRoundStatus.won);
			if(resultado == TournamentRoundStatus.notPlayed){
				SetSemifinalStatus (TournamentRoundStatus.notPlayed);
			}else if(resultado == TournamentRoundStatus.lost){
				SetButtonGetReward ();
				SetSemifinalStatus (TournamentRoundStatus.lost);
				MandarEventoFinish(TournamentRound.semiFinals, TournamentRoundStatus.lost);
			}
		}else if(partido == TournamentRound.final){
			
			SetQuarterFinalsStatus (TournamentRoundStatus.won);
			SetSemifinalStatus (TournamentRoundStatus.won);

			if(resultado == TournamentRoundStatus.won){
				SetButtonGetReward ();
				SetFinalStatus (TournamentRoundStatus.won);
				MandarEventoFinish(TournamentRound.final, TournamentRoundStatus.won);
				torneoGanado = true;
			}else if(resultado == TournamentRoundStatus.lost){
				SetButtonGetReward ();
				SetFinalStatus (TournamentRoundStatus.lost);
				MandarEventoFinish(TournamentRound.final, TournamentRoundStatus.lost);
			}else if (resultado == TournamentRoundStatus.notPlayed){
				SetFinalStatus (TournamentRoundStatus.notPlayed);
			}
		}
	}

	/// <summary>
	/// Hides Play and shows the collect button. Its label becomes "bt_continue" when nothing was
	/// won.
	/// </summary>
	public void SetButtonGetReward(){
		jugarPartido.gameObject.SetActive (false);
		//Si no ha ganado nigún match mostramos el botón de Continue
		if(!HasWonAnyReward())
			recogerRecompensa.GetComponentInChildren<I18N>(true).key = "bt_continue";

		recogerRecompensa.gameObject.SetActive (true);
	}

	private bool HasWonAnyReward()
	{
		// Being past the quarter-finals means the quarter-final was won and earned its reward.
		return Tournament.round != TournamentRound.quarterFinals;
	}

	/// <summary>
	/// notPlayed shows current sprites, a padlock animation and the player's photo. won shows a
	/// tick, hides the player's photo (alpha 0) and shows the rival's. lost shows a cross and both
	/// photos.
	/// </summary>
	public void SetQuarterFinalsStatus(TournamentRoundStatus status){
		RewardUIController reward = rewardUIList[0];
		if (status == TournamentRoundStatus.notPlayed) {
			MatchIzquierda.sprite = imagesContainer.path_current;
			MatchPathIzquierda.sprite = imagesContainer.match_current;
			reward.ActivatePadlockAnimation();
			matchIzqPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
		if (status == TournamentRoundStatus.won) {
			MatchIzquierda.sprite = imagesContainer.path_won;
			MatchPathIzquierda.sprite = imagesContainer.match_won;
			reward.SetAsWon();
			ticIzquierdo.SetActive (true);
			matchIzqPhoto.color = new Color (1f, 1f, 1f, 0f);
			matchPathIzqPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
		if (status == TournamentRoundStatus.lost) {
			MatchIzquierda.sprite = imagesContainer.path_current;
			MatchPathIzquierda.sprite = imagesContainer.match_lost;
			reward.SetAsLost();
			crossIzquierdo.SetActive (true);
			matchIzqPhoto.color = new Color (1f, 1f, 1f, 1f);
			matchPathIzqPhoto.color = new Color (1f, 1f, 1f, 1f);
		}

	}

	public void SetSemifinalStatus(TournamentRoundStatus status){
		RewardUIController reward = rewardUIList[1];
		if (status == TournamentRoundStatus.notPlayed) {
			MatchCentral.sprite = imagesContainer.path_current;
			MatchPathCentral.sprite = imagesContainer.match_current;
			reward.ActivatePadlockAnimation();
			// This stage also repaints the connector path that leads from the left stage.
			PathIzquierda.sprite = imagesContainer.dot_path_current;
			matchCenPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
		if (status == TournamentRoundStatus.won) {
			MatchCentral.sprite = imagesContainer.path_won;
			MatchPathCentral.sprite = imagesContainer.match_won;
			reward.SetAsWon();
			PathIzquierda.sprite = imagesContainer.dot_path_won;
			ticCentral.SetActive (true);
			matchCenPhoto.color = new Color (1f, 1f, 1f, 0f);
			matchPathCenPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
		if (status == TournamentRoundStatus.lost) {
			MatchCentral.sprite = imagesContainer.path_current;
			MatchPathCentral.sprite = imagesContainer.match_lost;
			reward.SetAsLost();
			PathIzquierda.sprite = imagesContainer.dot_path_current;
			crossCentral.SetActive (true);
			matchCenPhoto.color = new Color (1f, 1f, 1f, 1f);
			matchPathCenPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	public void SetFinalStatus(TournamentRoundStatus status){
		RewardUIController reward = rewardUIList[2];
		if (status == TournamentRoundStatus.notPlayed) {
			MatchDerecha.sprite = imagesContainer.path_current;
			MatchPathDerecha.sprite = imagesContainer.match_current;
			reward.ActivatePadlockAnimation();
			// The final repaints the connector path that leads from the centre stage.
			PathDerecha.sprite = imagesContainer.dot_path_current;
			matchDerPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
		if (status == TournamentRoundStatus.won) {
			MatchDerecha.sprite = imagesContainer.path_won;
			MatchPathDerecha.sprite = imagesContainer.match_won;
			reward.SetAsWon();
			PathDerecha.sprite = imagesContainer.dot_path_won;
			ticDerecho.SetActive (true);
			matchDerPhoto.color = new Color (1f, 1f, 1f, 0f);
			matchPathDerPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
		if (status == TournamentRoundStatus.lost) {
			MatchDerecha.sprite = imagesContainer.path_current;
			MatchPathDerecha.sprite = imagesContainer.match_lost;
			reward.SetAsLost();
			PathDerecha.sprite = imagesContainer.dot_path_current;
			crossDerecho.SetActive (true);
			matchDerPhoto.color = new Color (1f, 1f, 1f, 1f);
			matchPathDerPhoto.color = new Color (1f, 1f, 1f, 1f);
		}
	}


	public void PlayMatch(){
		PhotonManager.instance.StartTournamentMatch ();
	}

	public void SetPhaseText(TournamentRound round){
		// Any round other than quarter-finals or semi-finals shows the final's text.
		string fase = "text_Final";
		if(round == TournamentRound.quarterFinals){
			fase = "text_cuartos";
		}else if(round == TournamentRound.semiFinals){
			fase = "text_SemiFinal";
		}
		phaseText.text = I18NDictionary.Get (fase);
	}

	public void GetReward(){
		servicesTournament.ReceiveReward();
	}
	
    public void RewardOverlay(RewardPRINOTRA reward){
		OFT.gameObject.SetActive (true);
		OFT.Init (GetNumWins (), reward);
	}

	/// <summary>
	/// Counts wins from the round's numeric enum value, subtracting one unless the current round is
	/// won. Winning the final therefore counts one more than losing it.
	/// </summary>
	public int GetNumWins(){
		int numWins = (int)Tournament.round;
		if (Tournament.roundStatus != TournamentRoundStatus.won) {
			numWins--;
		}
		return numWins;
	}

	public void SetEnemyPhoto(string enemyID){
		int i = 0;
		// A rival's index in rivalImages picks the slot: 0 left, 1 centre, 2 right. Indices from 3
		// upward are ignored, and a repeated id loads into every matching slot.
		foreach(string rivalImage in Tournament.rivalImages){
			if (rivalImage == enemyID) {
				switch (i) {
				case 0:
					LoadImage (rivalImage, matchPathIzqPhoto.GetComponentInChildren<Image> ());
					break;
				case 1:
					LoadImage (rivalImage, matchPathCenPhoto.GetComponentInChildren<Image> ());
					break;
				case 2:
					LoadImage (rivalImage, matchPathDerPhoto.GetComponentInChildren<Image> ());
					break;
				default:
					break;
				}
			}
			i++;
		}
	}

    public void MandarEventoFinish(TournamentRound round, TournamentRoundStatus resultadoFinal = TournamentRoundStatus.lost){
		int league;
		// At the top division legendRank is reported instead of league.
		if (DivisionManager.instance.IsMaxDivision(User.league)) {
			league = User.legendRank;
		} else {
			league = User.league;
		}
		if (round == TournamentRound.quarterFinals) {
			AnalyticsPRINOTRA.Finished_Tournament(league, 0,0);
		} else if (round == TournamentRound.semiFinals) {
			AnalyticsPRINOTRA.Finished_Tournament(league, 1,1);
		} else if (resultadoFinal == TournamentRoundStatus.lost) {
			AnalyticsPRINOTRA.Finished_Tournament(league, 2,3);
		} else {
			AnalyticsPRINOTRA.Finished_Tournament(league, 3,5);
		}
	}

	private void LoadImgEnemyTorneos(){
		foreach(string rivalImage in Tournament.rivalImages){
			// Empty ids and "0" are skipped. Every other id registers a LoadImage observer before
			// its image is requested.
			if (string.IsNullOrEmpty(rivalImage) || rivalImage == "0"){
				continue;
			}
			FacebookFacade.instance.AddObserver (FacebookFacade.Events.LoadImage, LoadRivalPicture, rivalImage);

			FacebookFacade.instance.LoadRivalImage (rivalImage);
		}
	}

	private void LoadRivalPicture(){
		// Runs on each LoadImage event and retries every rival. The photo is applied before
		// RemovePicture, because LoadImage reads from the same cache.
		foreach(string rivalImage in Tournament.rivalImages){
			if (string.IsNullOrEmpty(rivalImage) || rivalImage == "0"){
				continue;
			}
			SetEnemyPhoto (rivalImage);
			FacebookFacade.instance.RemovePicture (rivalImage);
		}
	}

	private void LoadImage(string userFBID, Image imageTarget){
		Sprite userSprite = FacebookFacade.instance.GetImage (userFBID);
		// When the image is not cached, the target keeps its current sprite.
		if (userSprite == null) {
			return;
		}
		imageTarget.sprite = userSprite;
	}
}//end class
