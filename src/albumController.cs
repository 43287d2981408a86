/*
 * Drives a card selection screen. The user's collection, minus the cards already in the line-up,
 * is paged across three panels that take turns as previous, current and next page, while a row of
 * slots shows a line-up of up to 16 cards. Adding or removing a card moves it between the two
 * lists and calls SortLists, which re-sorts both lists, recounts the pages and refills the slots.
 * Swipes and the arrow buttons call GoRight or GoLeft, which shift the page indices, refill an
 * off-screen panel and set a movement flag; Update then slides the panels each frame and advances
 * estado when the slide ends. GoMainMenu leaves only with a full line-up, and passes that line-up
 * to Services.StoreSelection only if it changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
public class albumController : MonoBehaviour {	
	private const int TOTAL_PLAYERS_IN_LINEUP = 16;
	/// <summary>
	/// Set in Awake so the card and line-up slot components can reach the live controller.
	/// </summary>
	public static albumController instance;
	public GameObject cardPrefab;
	public GameObject albumPanel;
	public GameObject prevAlbumPanel;
	public GameObject nextAlbumPanel;
	public Button leftButton;
	public Button rightButton;
	public Text paginationText;
	public Text vacancyText;
	public int pageSize;
	
	public GameObject padreBarra; 
	public GameObject barraCoinsPrefab; 
	

	/// <summary>
	/// Which panel is on screen: 1 is albumPanel, 2 is nextAlbumPanel, 3 is prevAlbumPanel. A right
	/// slide goes 1 to 2 to 3 to 1, and a left slide goes the other way.
	/// </summary>
	public int estado = 1;
	/// <summary>
	/// Rate per second at which the Lerp factor grows. At 10 the factor reaches 1 after 0.1 s, and
	/// the panels are then exactly on their targets.
	/// </summary>
	public float velocidadPasarPagina = 10f;
	public float margenDerecha = 25f;
	public float margenIzquierda = -25f;
	float displacementLerpTime = 0f;
	private Vector2 swipeIni;
	private int pages;
	private int page;
	private int prevPage;
	private int lastPage;
	/// <summary>
	/// Slot objects filled by cargaAlbum. recarga shows which page each array gets for each value
	/// of estado.
	/// </summary>
	public GameObject[] pageCards;
	public GameObject[] prevPageCards;
	public GameObject[] nextPageCards;


	

	private int nextPage;
	/// <summary>
	/// Cards not in the line-up, sorted by SortLists. Pages are cut from this list, pageSize items
	/// at a time.
	/// </summary>
	List<KeyValuePair<int,CardData>> localCollection;
	List<KeyValuePair<int,CardData>> localLineUp;

	public LineUpCardUI[] lineUpCards;

	//cartas que salen en el equipo
	Dictionary<int,CardData> auxLineUp;
	

	/// <summary>
	/// True while a slide is in progress. Touch input and the arrow buttons stay blocked until
	/// Update clears the flag.
	/// </summary>
	private bool mueveDerecha=false;
	private bool mueveIzquierda=false;

	public GameObject[] AuxpageCards;

	/// <summary>
	/// Raised and lowered inside cargaAlbum.
	/// </summary>
	public bool corutinaOcupada=false;
	/// <summary>
	/// When true, GoLeft and GoRight only play their sound.
	/// </summary>
	public bool swipeBlocked = false;
	// The collection screen sells repeated cards; the line-up screen does not.
	public bool sellCards = false;
	public SelectionTutorial selectionTutorial;
	private SoundManager sound;
	/// <summary>
	/// Set by UpdatePages when the current page no longer exists. GoLeft then refills the
	/// off-screen panel a second time and clears the flag.
	/// </summary>
	private bool paginaVacia;

	void Awake() {
		instance = this;
		// Only one touch is reported, so Update can read Input.touches[0] alone.
		Input.multiTouchEnabled = false;
	}

	void Start () {

		//Tutorial
		if (PlayerPrefs.GetInt("SelectionTutorial") == 1) {
			selectionTutorial.gameObject.SetActive(true);
		}

		sound = SoundManager.instance;

		if (sound == null) {
			Debug.LogError("No se ha encontrado audio manager");
		}

		Dictionary<int,CardData> localAlbum;

		page = 0;
		// Starts at -1 on the first page. recarga and GoLeft test for values below 0 and skip that
		// fill.
		prevPage = page-1;
		nextPage=page+1;
		
		// A copy is made, so removing the line-up cards below leaves User.collection untouched.
		localAlbum = new Dictionary<int,CardData>(User.collection);

		//aqui ya localAlbum no puede tener cartas de la user.lineUpCards
		for(int i = 0; i < User.lineUpCards.Count; i++) {
			if(localAlbum.ContainsKey(User.lineUpCards.Keys.ElementAt(i))) {
				localAlbum.Remove(User.lineUpCards.Keys.ElementAt(i));
			}
		}

		//convertimos localAlbum a lista y ordenamo spor descenso de rareza, poder y nombre
		localCollection = new List<KeyValuePair<int, CardData>>(localAlbum.ToList());
		SortLists ();
		
		displacementLerpTime = 0f;

		//convertimos lineupcards a un diccionario auxiliar para poder compararlo al salir
		auxLineUp = new Dictionary<int,CardData> ();
		foreach (KeyValuePair<int,CardData> pair in User.lineUpCards) {
			auxLineUp.Add (pair.Key, pair.Value);
		}

		AnalyticsPRINOTRA.Log_Selection ();

		GameObject nw = Instantiate(barraCoinsPrefab);
		// Passing false keeps the prefab's local layout instead of its world position.
		nw.transform.SetParent(padreBarra.GetComponentInParent<Canvas>().transform, false); 



		UpdatePaginationText ();
		

	}

	/// <summary>
	/// Runs every frame. The arrows are disabled during a slide, and each arrow is hidden at its
	/// end of the album. For example, with 3 pages the left arrow is hidden on page 0 and the right
	/// arrow on page 2.
	/// </summary>
	private void ButtonControl() {
		if (mueveDerecha || mueveIzquierda || corutinaOcupada) {
			leftButton.interactable = false;
			rightButton.interactable = false;
		} else {
			leftButton.interactable = true;
			rightButton.interactable = true;
		}
		
		if(pages <= 1) {
			leftButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(false);
		} else if(page == 0) {
			leftButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(true);
		} else if(page == (pages-1)) {
			rightButton.gameObject.SetActive(false);
			leftButton.gameObject.SetActive(true);
		} else {
			leftButton.gameObject.SetActive(true);
			rightButton.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Order is rarity descending, then power descending, then name ascending. Two rarity 3 cards
	/// with power 80 and 70 appear in that order, and equal ones fall back to alphabetical order.
	/// Every change to either list ends here, because this method also recounts pages and refills
	/// the line-up.
	/// </summary>
	public void SortLists() {

		//almacenamos en una lista local las cartas de la colección de la usuario
		//y le asignamos sus respectivos valores
		localCollection = localCollection
			.OrderByDescending(x => (x.Value.Rarity))
			.ThenByDescending(x => (x.Value.Power))
			.ThenBy(x => x.Value.Name).ToList();

		//almacenamos en una lista local las cartas de la alineación
		localLineUp = new List<KeyValuePair<int,CardData>>(User.lineUpCards.ToList());
		//y le asignamos sus respectivos valores
		localLineUp = localLineUp
			.OrderByDescending(x => (x.Value.Rarity))
			.ThenByDescending(x => (x.Value.Power))
			.ThenBy(x => x.Value.Name).ToList();
		
		UpdatePages ();
		FillLineUp ();
	}

	void FillPage(int pageToFill, ref GameObject[] gapsToFill) {
		// StartCoroutine runs cargaAlbum up to its first yield at once, so the slots are filled
		// before this returns. The ref array is only passed on.
		StartCoroutine(cargaAlbum(pageToFill, gapsToFill));
	}

	void Update () {
		
		// The Escape key (the Android back button) leaves the screen through the same checks as
		// the menu button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GoMainMenu ();
		}
		ButtonControl ();
		

		if (!mueveDerecha && !mueveIzquierda && !corutinaOcupada) {
			
			if (Input.touches.Count () > 0) {
				switch (Input.touches [0].phase) {
				case TouchPhase.Began:
					
					swipeIni = Input.touches [0].position;
					break;
				case TouchPhase.Moved:
					float difX = Input.touches [0].position.x - swipeIni.x;
					// The threshold is a tenth of the screen width in integer pixels. On a
					// 1080-pixel-wide screen, the finger must travel 108 pixels.
					if ((Mathf.Abs (difX) >= (Screen.width / 10))) {
						// The next page needs a new swipe from here.
						swipeIni = Input.touches [0].position;
						// Dragging the finger left (negative difX) shows the next page. The bounds
						// check keeps page inside 0..pages-1, because GoRight itself does not
						// check it.
						if (difX < 0 && page < pages - 1) {
							
							GoRight ();
							
						}
					
						if (difX >= 0 && page > 0) {
							
							GoLeft ();
						}
					}
					break;
				case TouchPhase.Ended:
					break;
				case TouchPhase.Canceled:
					break;
				}

			}
		}

		if (estado == 1) {


			if (mueveDerecha) {

				// The Lerp starts from the panel's current position each frame, with a growing
				// factor. The slide eases out and lands exactly once the factor reaches 1.
				displacementLerpTime += (velocidadPasarPagina * Time.deltaTime);

				nextAlbumPanel.transform.position = Vector3.Lerp (nextAlbumPanel.transform.position, new Vector3 (-2.2f, nextAlbumPanel.transform.position.y, 0f), displacementLerpTime);
				albumPanel.transform.position = Vector3.Lerp (albumPanel.transform.position, new Vector3 (-2000.9f, albumPanel.transform.position.y, 0f), displacementLerpTime);

				// Snapping at -2.1 ends the slide before the eased motion crawls the last
				// fraction. The outgoing panel is parked far off to the left at the same moment.
				if (nextAlbumPanel.transform.position.x <= -2.1f) {
					nextAlbumPanel.transform.position = new Vector3 (-2.2f, nextAlbumPanel.transform.position.y, 0f);
					albumPanel.transform.position = new Vector3 (-2000.9f, albumPanel.transform.position.y, 0f);

					mueveDerecha = false;
					estado++;
					ButtonControl ();
					displacementLerpTime = 0f;

				}
			}

			if (mueveIzquierda) {
				
				displacementLerpTime += (velocidadPasarPagina * Time.deltaTime);

				prevAlbumPanel.transform.position = Vector3.Lerp (prevAlbumPanel.transform.position, new Vector3 (-2.2f, prevAlbumPanel.transform.position.y, 0f), displacementLerpTime);
				albumPanel.transform.position = Vector3.Lerp (albumPanel.transform.position, new Vector3 (2000.5f, albumPanel.transform.position.y, 0f), displacementLerpTime);

				// For left slides, the incoming panel comes from the left, so the test is reversed
				// (x at or above -2.3).
				if (prevAlbumPanel.transform.position.x >= -2.3f) {
					prevAlbumPanel.transform.position = new Vector3 (-2.2f, prevAlbumPanel.transform.position.y, 0f);
					albumPanel.transform.position = new Vector3 (2000.5f, albumPanel.transform.position.y, 0f);
					mueveIzquierda = false;
					estado = 3;
					ButtonControl ();
					displacementLerpTime = 0f;
				}
			}
		} else if (estado == 2) {
			
			if (mueveDerecha) {
				

				displacementLerpTime += (velocidadPasarPagina * Time.deltaTime);

				prevAlbumPanel.transform.position = Vector3.Lerp (prevAlbumPanel.transform.position, new Vector3 (-2.2f, prevAlbumPanel.transform.position.y, 0f), displacementLerpTime);
				nextAlbumPanel.transform.position = Vector3.Lerp (nextAlbumPanel.transform.position, new Vector3 (-2000.9f, nextAlbumPanel.transform.position.y, 0f), displacementLerpTime);

				if (prevAlbumPanel.transform.position.x <= -2.1f) {
					prevAlbumPanel.transform.position = new Vector3 (-2.2f, prevAlbumPanel.transform.position.y, 0f);
					nextAlbumPanel.transform.position = new Vector3 (-2000.9f, nextAlbumPanel.transform.position.y, 0f);

					mueveDerecha = false;
					estado++;
					ButtonControl ();
					displacementLerpTime = 0f;

				}
			}

			if (mueveIzquierda) {
				
				displacementLerpTime += (velocidadPasarPagina * Time.deltaTime);

				albumPanel.transform.position = Vector3.Lerp (albumPanel.transform.position, new Vector3 (-2.2f, albumPanel.transform.position.y, 0f), displacementLerpTime);
				nextAlbumPanel.transform.position = Vector3.Lerp (nextAlbumPanel.transform.position, new Vector3 (2000.5f, nextAlbumPanel.transform.position.y, 0f), displacementLerpTime);

				if (albumPanel.transform.position.x >= -2.3f) {
					albumPanel.transform.position = new Vector3 (-2.2f, albumPanel.transform.position.y, 0f);
					nextAlbumPanel.transform.position = new Vector3 (2000.5f, nextAlbumPanel.transform.position.y, 0f);
					mueveIzquierda = false;
					estado = 1;
					ButtonControl ();
					displacementLerpTime = 0f;
				}
			}
		} else if (estado == 3) {
			
			if (mueveDerecha) {
				
				displacementLerpTime += (velocidadPasarPagina * Time.deltaTime);

				albumPanel.transform.position = Vector3.Lerp (albumPanel.transform.position, new Vector3 (-2.2f, albumPanel.transform.position.y, 0f), displacementLerpTime);
				prevAlbumPanel.transform.position = Vector3.Lerp (prevAlbumPanel.transform.position, new Vector3 (-2000.9f, prevAlbumPanel.transform.position.y, 0f), displacementLerpTime);

				if (albumPanel.transform.position.x <= -2.1f) {
					albumPanel.transform.position = new Vector3 (-2.2f, albumPanel.transform.position.y, 0f);
					prevAlbumPanel.transform.position = new Vector3 (-2000.9f, prevAlbumPanel.transform.position.y, 0f);
					mueveDerecha = false;
					estado = 1;
					ButtonControl ();
					displacementLerpTime = 0f;
				}
			}

			if (mueveIzquierda) {
				
				displacementLerpTime += (velocidadPasarPagina * Time.deltaTime);

				nextAlbumPanel.transform.position = Vector3.Lerp (nextAlbumPanel.transform.position, new Vector3 (-2.2f, nextAlbumPanel.transform.position.y, 0f), displacementLerpTime);
				prevAlbumPanel.transform.position = Vector3.Lerp (prevAlbumPanel.transform.position, new Vector3 (2000.5f, prevAlbumPanel.transform.position.y, 0f), displacementLerpTime);

				if (nextAlbumPanel.transform.position.x >= -2.3f) {
					nextAlbumPanel.transform.position = new Vector3 (-2.2f, nextAlbumPanel.transform.position.y, 0f);
					prevAlbumPanel.transform.position = new Vector3 (2000.5f, prevAlbumPanel.transform.position.y, 0f);
					mueveIzquierda = false;
					estado = 2;
					ButtonControl ();
					displacementLerpTime = 0f;

				}
			}
		}

		
	}
	public void GoLeft() {
		
		// The sound plays even when swiping is blocked.
		sound.PlayFx(3);
		if (!swipeBlocked) {
			// On page 0, the indices are reset to -1, 0 and 1 instead of going negative.
			if (page > 0) {
				page--;
				prevPage = page - 1;
				nextPage = page + 1;
			} else {
				prevPage = -1;
				page = 0;
				nextPage = 1;
			}

		// Stops any pending fill or EsperarParaCambiar call before the panels are reassigned.
		StopAllCoroutines();
			//cambiar posición de lo sobrante para meterlo en aux
			if (estado == 1) {
				// The panel that is neither shown nor incoming is moved to the off-screen left
				// spot and filled with the new previous page.
				nextAlbumPanel.transform.position = prevAlbumPanel.transform.position;
				if (prevPage > 0) {
					FillPage(prevPage, ref nextPageCards);
				}
				// The current page vanished after the collection shrank, so the off-screen panel
				// is filled again with prevPage. This runs even when prevPage is 0.
				if(paginaVacia){
					Debug.LogWarning("****dentro de pagina vacia**** estado "+estado + " y prevPage " + prevPage+
						" page: "+page+ " NextPage: "+nextPage);
					FillPage(prevPage, ref nextPageCards);
					paginaVacia=false;
				}
			} else if (estado == 2) {
				prevAlbumPanel.transform.position = albumPanel.transform.position;
				if (prevPage > 0) {
					FillPage(prevPage, ref prevPageCards);
				}
				if(paginaVacia){
					Debug.LogWarning("****dentro de pagina vacia**** estado "+estado + " y prevPage " + prevPage+
						" page: "+page+ " NextPage: "+nextPage);
					FillPage(prevPage, ref prevPageCards);
					paginaVacia=false;

				}
			} else if (estado == 3) {
				albumPanel.transform.position = nextAlbumPanel.transform.position;
				// In this state the fill is not tied to prevPage > 0. cargaAlbum turns a prevPage
				// of -1 into 0.
				FillPage(prevPage, ref pageCards);
				if(paginaVacia){
					Debug.LogWarning("****dentro de pagina vacia**** estado "+estado + " y prevPage " + prevPage+
						" page: "+page+ " NextPage: "+nextPage);
					FillPage(prevPage, ref pageCards);
					paginaVacia=false;
				}

			}

			// The movement flag is set last, so Update starts the slide only after the panels are
			// placed and filled.
			mueveIzquierda = true;
			ButtonControl ();
			UpdatePaginationText ();

		}
	}

	public void GoRight() {

		sound.PlayFx(3);
		if (!swipeBlocked) {
			
			// There is no upper bound check here. Update and ButtonControl keep callers below
			// pages-1.
			page++;
			prevPage = page - 1;
			nextPage = page + 1;
			StopAllCoroutines();
			//cambiar posición de lo sobrante para meterlo en aux
			if (estado == 1) {
				// The panel that was showing before goes to the right-hand spot and takes page+1,
				// so it is ready for the next right slide.
				prevAlbumPanel.transform.position = nextAlbumPanel.transform.position;
				FillPage(nextPage, ref prevPageCards);
			} else if (estado == 2) {
				albumPanel.transform.position = prevAlbumPanel.transform.position;
				FillPage(nextPage, ref pageCards);
			} else if (estado == 3) {
				nextAlbumPanel.transform.position = albumPanel.transform.position;
				FillPage(nextPage, ref nextPageCards);
			}

			mueveDerecha = true;
			ButtonControl ();
			UpdatePaginationText ();

		}
	}

	/// <summary>
	/// Line-up slots are filled in sorted order. Slots past the line-up's count get null.
	/// </summary>
	public	void FillLineUp() {
		for (int i = 0; i < lineUpCards.Count(); i++) {
			if (i < localLineUp.Count) {
				lineUpCards [i].Init (localLineUp.ElementAt(i).Value);

			} else {
				lineUpCards [i].Init (null);

			}
			lineUpCards [i].UpdateInterfaceData();
		}

		UpdateVacancyText ();
	}

	private void UpdatePages() {
		// This is a ceiling division. For example, 25 cards with pageSize 12 gives (25+11)/12 = 3
		// pages. An empty collection gives 0, which is raised to 1.
		pages = (localCollection.Count + pageSize - 1) / pageSize;

		if(pages <= 0) {
			pages = 1;
		}

		if(page < 0) {
			page = 0;
		} else if(page > pages-1) {
			paginaVacia = true;
			StartCoroutine( EsperarParaCambiar() );
		}

		UpdatePaginationText ();
		// All three panels are refilled, because sorting may have shifted every card's index.
		recarga ();
	}

	IEnumerator EsperarParaCambiar() {
			// Waiting until the end of the frame lets the current SortLists call finish before
			// GoLeft changes the pages.
			yield return new WaitForEndOfFrame ();
			GoLeft ();
	
		}


	private void UpdatePaginationText () {
		// Pages are shown 1-based, for example "2 / 3" when page is 1.
		paginationText.text = ((page+1) + " / " + (pages));
	}

	private void UpdateVacancyText() {
		// The text reads as, for example, "12/16".
		vacancyText.text = User.lineUpCards.Count.ToString() + "/" + TOTAL_PLAYERS_IN_LINEUP.ToString();
	}
	//cuando se añade una carta a la alineación
	public void AddCardLineUp(CardUI card) {
		//convertimos la cardData de tipo CardUI a CardData
		CardData localCard = card.getCardData ();
		//comprobamos que la lista de alineación de la usuario no está llena
		//y la añadimos si procede
		if(User.lineUpCards.Count < TOTAL_PLAYERS_IN_LINEUP) {
			// Dictionary.Add throws if this Id is already in the line-up. The card must come from
			// the album side.
			User.lineUpCards.Add(localCard.Id, localCard);
			// The card leaves the album list so it is not shown in both places.
			localCollection.Remove(new KeyValuePair<int, CardData>(localCard.Id, localCard));
			SortLists();
			
			//tutorial
			if(selectionTutorial.gameObject.activeInHierarchy && selectionTutorial.phase == 4){
				selectionTutorial.PhaseFive();
			}

		}
	}

	/// <summary>
	/// Offers the sale of every repeated copy, counted by rarity; the last copy of each card is kept.
	/// </summary>
	public void SellRepeated() {
		// Indexed by rarity, so rarities must be 0 to 5. Counter includes the copy that is kept.
		int[] repeated = new int[6];
		int coins = 0;
		foreach (CardData card in User.collection.Values) {
			repeated[card.Rarity] += card.Counter - 1;
			// Each extra copy is worth its rarity times Config.cardSellPrice. A rarity 3 card with
			// Counter 4 and a price of 10 gives 3 × 3 × 10 = 90 coins.
			coins += (card.Counter - 1) * card.Rarity * Config.cardSellPrice;
		}
		string message = I18NDictionary.Get(coins > 0 ? "sell_repeated" : "sell_repeated_none").Replace("$$$", coins.ToString());
		// The counts are passed from rarity 5 down to 1. SellNextRepeated is the action taken if
		// the user accepts.
		UIOverlayManager.CreateTextOverlaySellRepeat(message, coins > 0, repeated[5], repeated[4], repeated[3], repeated[2], repeated[1], SellNextRepeated);
	}

	/// <summary>
	/// Sells one repeated copy, and the next once the server has answered, so each answer's coins are the latest.
	/// </summary>
	void SellNextRepeated() {
		// Each pass picks the first card still holding more than one copy. The chain stops only
		// when none is left.
		CardData card = User.collection.Values.FirstOrDefault(c => c.Counter > 1);
		if (card != null) {
			CollectionServices.GetInstance().DestroyCard(card.Id, SellNextRepeated);
		}
	}

	public bool canRemoveCardsFromLineUp() {
		return true;
	}

	public void RemoveCardLineUp(LineUpCardUI card) {
		// A null data means the slot is empty, and nothing is moved.
		if (card.data != null) {
			localCollection.Add (new KeyValuePair<int, CardData>(card.data.Id, card.data));
			User.lineUpCards.Remove (card.data.Id);
			SortLists ();

			//tutorial
			if(selectionTutorial.gameObject.activeInHierarchy && selectionTutorial.phase == 2){
				selectionTutorial.PhaseThree();
			}
		}
	}

	public void GoMainMenu() {
		
		// This runs whether or not the user can leave.
		User.DeleteNewCards();
		//comprobamos que la alineación está completa
		if(User.lineUpCards.Count == TOTAL_PLAYERS_IN_LINEUP) {
			bool isChanged = false;
			
			// Only keys are compared. Swapping one card for another shows up as a missing original
			// key.
			foreach (var pair in auxLineUp) {
				if (!User.lineUpCards.ContainsKey(pair.Key)) {
					isChanged = true;
					break;
				}
			}
			//si auxLineUp tiene menos elementos que User.lineUpCards
			//o si auxLineUp/User.lineUpCards tiene elementos distintos
			//le ponemos a 0 openPackRecently
			//llamamos al método StoreSelection para mandar la nueva selección al WS
			if (isChanged || auxLineUp.Count != TOTAL_PLAYERS_IN_LINEUP) {
				PlayerPrefs.SetInt ("openPackRecently", 0);
				Services.instance.StoreSelection (User.lineUpCards);
				
			}

			
			sound.PlayFx(1);
			// Photon stops dispatching incoming messages while the next scene loads.
			PhotonNetwork.isMessageQueueRunning = false;

			SceneManager.LoadScene("Home");
		} else {
			
			sound.PlayFx(6);
			// Lanzamos un error si hay un número inferior de cartas en juego
			UIOverlayManager.CreateErrorOverlay(I18NDictionary.Get("error_lineup_invalid"));
		}
	}
			
	IEnumerator cargaAlbum(int pageToFill, GameObject[] gapsToFill) {
		
		
		corutinaOcupada = true;
		// A previous page of -1 is filled as page 0.
		if (pageToFill < 0) {
			pageToFill = 0;
		}
		// The first card index of the page. With pageSize 12, page 2 starts at index 24.
		int i = pageSize * pageToFill;
		int count = 0;
		// Near the end of the album, every slot is hidden first. A short last page then leaves no
		// stale cards from an earlier fill; slots are re-shown only as cards are placed.
		if(page >= pages - 2){
			for (int m = 0; m < gapsToFill.Length; m++) {
				gapsToFill [m].SetActive (false);
			}
		}

		// gapsToFill needs at least pageSize entries, because count indexes it up to pageSize-1.
		for (; count < pageSize && i < localCollection.Count; count++, i++) {
			bool isOwned = User.hasCard (localCollection.ElementAt(i).Value.Id);
			if (!isOwned) {
				// Cards the user doesn't own with rarity 5 or more are not shown. Their slot is
				// still counted, and left empty.
				if (localCollection.ElementAt(i).Value.Rarity >= 5) {
					gapsToFill [count].SetActive (false);
					continue;
				}
			}
			
			gapsToFill [count].SetActive (true);
			gapsToFill [count].GetComponent<CardUI> ().Init (CardRepository.GetCardData (localCollection.ElementAt(i).Value.Id), false, isOwned);

		}
		// The flag is lowered before the yield, so it is already false by the time FillPage
		// returns.
		corutinaOcupada = false;
		yield return null;
	}
	
		//si me muevo a la derecha tengo que darles una vuelta a las páginas
	private void recarga () {
		// Estado decides which array holds the page on screen. In state 2, the visible page goes
		// to nextPageCards; in state 3, it goes to prevPageCards. The other two pages follow the
		// same turn.
		if (estado == 1) {
			if (pageCards != null) {
				FillPage (page, ref pageCards);
			}
			if (prevPage >= 0 && prevPageCards != null) {
				FillPage (prevPage, ref prevPageCards);
			}
			if (nextPageCards != null) {
				FillPage ((nextPage), ref nextPageCards);
			}
		} else if (estado == 2) {
			if (pageCards != null) {
				FillPage (page, ref nextPageCards);
			}
			if (prevPage >= 0 && prevPageCards != null) {
				FillPage (prevPage, ref pageCards);
			}
			if (nextPageCards != null) {
				FillPage (nextPage, ref prevPageCards);
			}
		} else if (estado == 3) {
			if (pageCards != null) {
				FillPage (page, ref prevPageCards);
			}
			if (prevPage >= 0 && prevPageCards != null) {
				FillPage ((prevPage), ref nextPageCards);
			}
			if (nextPageCards != null) {
				FillPage (nextPage, ref pageCards);
			}
		}
	}
}
