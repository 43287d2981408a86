/*
 * Shows the cards from an opened pack one at a time over a darkened background. SetPlayerData
 * fills the hidden tokens in arrival order. FondoNegroOnEnable then shows the scene and starts the
 * fade and positioning coroutines, and swipes handled in Update move an index that drives the
 * tokens animator and the name, team and rarity overlay. FondoNegroOnDisable hides everything,
 * resets the index, clears the card data and asks Packs to refresh its counters and buttons. Packs
 * reaches this object through the static instance to close the overlay on Escape.
 */
using DG.Tweening;
using GameDataEditor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//Clase para ver los datos de los jugadores que nos han tocado
public class VisionFichas : MonoBehaviour
{
    /// <summary>
    /// Token positions are 1-based: _indice runs from this value up to the number of hidden tokens,
    /// and child and data slots are read at _indice minus this value.
    /// </summary>
    private const int DEFAULT_TOKENS_POSITION = 1;
    public static VisionFichas instance;
    public GameObject _salida_fichas;
    public List<TokenTextureController> _Fichas_ocultas;
    public ParticleSystem _sistema_particulas_principal;
    public ParticleSystem _sistema_particulas_secundario;
    public GameObject _decoInfo;
    public Image _fondo_negro;
    public GameObject _escenaFichas;
    public Text _Nombre;
    public Text _NombreEquipo;
    public Image _Decoracion;
    public Image teamImage;
    public Animator _Puertas;
    public GameObject locked;
    public GameObject unlocked;
    public Animator animatorLogo;
    public Animator tokensParent;
    public Button btnCerrar;
    Packs packsManager;

    int _indice;
    /// <summary>
    /// Card in focus before the last move, so FlipTokenDisplayed can turn it back.
    /// </summary>
    int previousIndex;
    /// <summary>
    /// A speed of 1 makes each fade last about one second.
    /// </summary>
    float _velocidad_de_transicion_de_color = 1f;
    /// <summary>
    /// True while the overlay is shown; Update ignores touches otherwise.
    /// </summary>
    bool _Fondo_negro_onEnable;
    /// <summary>
    /// Start time of the current fade, shared by the show and hide coroutines.
    /// </summary>
    float _starTime;
    /// <summary>
    /// When true, position updates skip the name and rarity overlay.
    /// </summary>
    bool _Block_Rareza;
    bool sobreAbierto;
    SoundManager sound;
    private Vector2 _toquePosIni;
    private Vector2 _toquePosFin;
    private List<CardData> playerDataList;

    public bool Sobre_On
    {
        get { return sobreAbierto; }
    }

    private GameObject ControlTextura;

    void Awake()
    {
        instance = this;
        // Created here rather than in Start so SetPlayerData already works once the object is
        // awake.
        playerDataList = new List<CardData>();
    }

    void Start()
    {
        sound = SoundManager.instance;
        _indice = DEFAULT_TOKENS_POSITION;
        previousIndex = DEFAULT_TOKENS_POSITION;
        packsManager = Packs.instance;
    }

    /// <summary>
    /// Hides the decoration and locks the close button for the whole transition, then restores both
    /// once the new position is drawn.
    /// </summary>
    IEnumerator UpdateCardPositions(bool FlipTokens = false)
    {
        DesactivarDecoracion();
        btnCerrar.interactable = false;
        if (FlipTokens)
        {
            FlipTokenDisplayed();
            yield return new WaitForSeconds(0.15f);
        }
        // tokensParent can be deactivated by ControlDeEstado_fichas_sacadas(false) while this
        // coroutine waits, so the call is guarded.
        if (tokensParent.isActiveAndEnabled)
            tokensParent.SetInteger("position", _indice);
        yield return new WaitForSeconds(0.3f);
        // Only positions 1 to 5 draw an overlay; _indice 6 (data slot 5) gets the decoration back
        // but no name.
        if (!_Block_Rareza && _indice >= DEFAULT_TOKENS_POSITION && _indice <= 5)
        {
            DrawPlayerDataOverlay();
        }
        ActivarDecoracion();
        btnCerrar.interactable = true;
    }

    /// <param name="position">0-4 = 0 is first token; 5 is headcoach</param>
    CardData GetPlayerData(int position)
    {
        // An out-of-range slot returns null, which DrawPlayerDataOverlay checks for.
        if (playerDataList.Count <= position || position < 0)
            return null;
        return playerDataList[position];
    }

    void MoveForwardPosition()
    {
        ChangeCardPosition(true);
    }

    void MoveBackwardPosition()
    {
        ChangeCardPosition(false);
    }

    void ChangeCardPosition(bool forward)
    {
        // Stored before the change so the flip can find the old card; the range is checked by
        // Update, not here.
        previousIndex = _indice;
        if (forward)
            _indice++;
        else
            _indice--;

        sound.PlayFx(SoundManager.SFX.DoorOpen);
        StartCoroutine(UpdateCardPositions(true));
    }

    void Update()
    {
        if (!_Fondo_negro_onEnable)
            return;

        bool endOfTouch = false;

        // Only the first touch counts. Its start is stored on Began, and a swipe is judged only on
        // the frame it ends or is cancelled.
        if (Input.touchCount > 0)
        {
            Touch theTouch = Input.GetTouch(0);
            if (theTouch.phase == TouchPhase.Began)
            {
                _toquePosIni = theTouch.position;
            }

            if (theTouch.phase == TouchPhase.Ended || theTouch.phase == TouchPhase.Canceled)
            {
                _toquePosFin = theTouch.position;
                endOfTouch = true;
            }
        }
        if (_indice < _Fichas_ocultas.Count && endOfTouch && _toquePosIni.x > _toquePosFin.x)
        {
            // Screen.width / 5 is integer division: at width 1080 the threshold is 216, so a swipe
            // from x 900 to x 600 (300 px) advances.
            if (Mathf.Abs(_toquePosFin.x - _toquePosIni.x) >= Screen.width / 5)
            {
                MoveForwardPosition();
            }
        }
        // The rightward swipe mirrors this and never goes below the first position.
        if (_indice > DEFAULT_TOKENS_POSITION && endOfTouch && _toquePosIni.x < _toquePosFin.x)
        {
            if ((_toquePosFin.x - _toquePosIni.x) >= Screen.width / 5)
            {
                MoveBackwardPosition();
            }
        }
    }

    public void ControlDeEstado_salida_fichas(bool active)
    {
        _salida_fichas.SetActive(active);
    }

    public void ControlDeEstado_fichas_sacadas(bool active)
    {
        tokensParent.gameObject.SetActive(active);

        // Pushes the current index to the re-enabled animator and marks the pack as open; showing
        // and hiding both refresh the Packs counters.
        if (active)
        {
            tokensParent.SetInteger("position", _indice);
            sobreAbierto = true;
        }
        packsManager.UpdatePendingPacks();
        _sistema_particulas_principal.gameObject.SetActive(active);
    }

    public void FondoNegroOnEnable()
    {
        // Resets to the first card and restarts the fade clock before the two coroutines below
        // read them.
        _indice = DEFAULT_TOKENS_POSITION;
        _starTime = Time.time;

        _escenaFichas.SetActive(true);
        _Fondo_negro_onEnable = true;

        ActivarDecoracion();

        // Setting position and displaying black and white
        StartCoroutine(UpdateCardPositions(false));
        StartCoroutine(AnimationShowBlackBackground());
    }

    public void FondoNegroOnDisable()
    {
        // Gives back the controls that Packs.OpenPack disabled.
        ActivarBotones();
        _starTime = Time.time;
        _escenaFichas.SetActive(false);
        _Fondo_negro_onEnable = false;
        _Puertas.Play("DoorClose");
        _Puertas.SetBool("HasPressButton", false);

        //reseteamos el trigger de las cartas reveladas
        Animator cartaActiva = tokensParent.transform.GetChild(_indice - DEFAULT_TOKENS_POSITION).GetComponent<Animator>();
        cartaActiva.ResetTrigger("doRotation");

        // Reset only after the lookup above, which needs the index of the card still shown.
        previousIndex = DEFAULT_TOKENS_POSITION;
        _indice = DEFAULT_TOKENS_POSITION;
        ControlDeEstado_fichas_sacadas(false);
        sobreAbierto = false;
        // Emptied so the next pack's SetPlayerData starts again at slot 0.
        playerDataList.Clear();
        StartCoroutine(AnimationHideBlackBackground());
        // A zero count is left to UpdatePendingPacks below, which locks the basic door whenever
        // the count isn't above zero.
        if (User.pendingPacks < 0)
        {
            unlocked.SetActive(false);
            locked.SetActive(true);
        }
        packsManager.UpdatePendingPacks();
        DesactivarDecoracion();

        // The flag is set by Packs.OpenDoors on the first pack, and the message then appears on
        // every close while it stays 1.
        if (PlayerPrefs.GetInt("SelectionTutorial") == 1)
            UIOverlayManager.CreateWelcomeLineUpMessage();
    }

    public void LoadHome()
    {
        PhotonNetwork.isMessageQueueRunning = false;

        // The scene change takes effect at the end of the frame, so the line after it still runs.
        SceneManager.LoadScene("Home");
        sound.PlayFx(SoundManager.SFX.ButtonClick);
    }

    public void GoSelection()
    {
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Selection");
    }

    public void CompartirFacebook()
    {
        List<int> templist = new List<int>();
        // Ids are taken in draw order, which includes cards that had no token to show them.
        foreach (var playerData in playerDataList) {
                templist.Add(playerData.Id);
        }
        UIOverlayManager.CreateTokenFacebookScreenshoot(templist);
        // A league above 0 is reported; otherwise the legend rank is sent instead.
        if(User.league>0){
            AnalyticsPRINOTRA.Event_Shared_pack_opened(User.league); 
        }else{
            AnalyticsPRINOTRA.Event_Shared_pack_opened(User.legendRank); 
        }
        Invoke("waitForAskForReview", 1.5f);
    }

    public void ActivarBotones()
    {
        packsManager.botonSobresDisponibles.interactable = true;
        packsManager.backButton.interactable = true;
        Packs.buttonBuyPackWithCoinsAvailable = true;
        Packs.instance.flechaPrev.interactable = true;
        Packs.instance.flechaNext.interactable = true;
    }

    void waitForAskForReview()
    {
        PRINOTRARateMyAppWrapper.instance.SetPlacement("compartir_sobre");
        PRINOTRARateMyAppWrapper.instance.AskForReview();
    }

    /// <summary>
    /// Appends the card, then fills the token at the same slot; with 6 tokens a seventh card is
    /// stored at slot 6 but gets no token.
    /// </summary>
    public void SetPlayerData(CardData cardData) {
        playerDataList.Add(cardData);
        int index = playerDataList.Count-1;
        if (index >= _Fichas_ocultas.Count)
            return;
        var token = _Fichas_ocultas[index];
        token.asignaTextura(cardData.Id, cardData.Top, cardData.Bottom, cardData.Left, cardData.Right, cardData.Rarity, cardData.Shiny);
        token.SetColorText((int)Services.instance.currentFranchise);
        token.SetColorBorder (User.GetFranchiseID ());
    }

    IEnumerator AnimationShowBlackBackground()
    {
        // Fades alpha from 0 to 0.9 over about 1 s (the speed is 1). The loop stops once alpha
        // reaches 0.9.
        while (_fondo_negro.color.a < .9f)
        {
            yield return new WaitForEndOfFrame();
            // Color.Lerp clamps the factor to 0..1, so 0.5 s in gives alpha 0.45, and at 1 s alpha
            // holds at 0.9, which ends the loop.
            float _colorTime = (Time.time - _starTime) * _velocidad_de_transicion_de_color;
            _fondo_negro.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.9f), _colorTime);
        }
    }

    IEnumerator AnimationHideBlackBackground()
    {
        // Runs until alpha reaches 0 at about one second after _starTime.
        while (_fondo_negro.color.a > 0)
        {
            yield return new WaitForEndOfFrame();
            float _colorTime = (Time.time - _starTime) * _velocidad_de_transicion_de_color;
            _fondo_negro.color = Color.Lerp(new Color(0, 0, 0, 0.9f), new Color(0, 0, 0, 0), _colorTime);
        }
    }

    void DrawPlayerDataOverlay()
    {
        // Reads the data slot matching the token in focus; the team name comes from the current
        // franchise, not from the card.
        CardData _playerData = GetPlayerData(_indice-DEFAULT_TOKENS_POSITION);
        if (_playerData == null)
            return;
        
        _Nombre.text = _playerData.Name.ToUpper();
        _Nombre.color = FranchiseUtil.GetColorPrincipalTeam(_playerData.TeamID);
        _NombreEquipo.text = FranchiseUtil.getTeamFullName((int)Services.instance.currentFranchise);
        _Decoracion.color = FranchiseUtil.GetColorPrincipalTeam(_playerData.TeamID);

        // The team label and image are hidden for cards from a team other than the current
        // franchise, and shown again for the franchise's own cards.
        teamImage.gameObject.SetActive(_playerData.TeamID == (int)Services.instance.currentFranchise);
        if (_playerData.TeamID != (int)Services.instance.currentFranchise)
        {
            _NombreEquipo.text = string.Empty;
        }
        ControlColorRareza(_playerData.Rarity, _playerData.Shiny);
    }

    void DesactivarDecoracion()
    {
        _sistema_particulas_principal.gameObject.SetActive(false);
        _decoInfo.SetActive(false);
    }

    void ActivarDecoracion()
    {
        _sistema_particulas_principal.gameObject.SetActive(true);
        _decoInfo.SetActive(true);
    }

    /// <summary>
    /// Shiny cards use the rarity's shiny background colour and others its base colour, for both
    /// particle systems.
    /// </summary>
    void ControlColorRareza(int rarity, bool isShiny)
    {
        Color _colorExplosion;

        if (!isShiny)
            _colorExplosion = RarityDontDestroy.instance.GetColoresRareza(rarity).colorBase;
        else
            _colorExplosion = RarityDontDestroy.instance.GetColoresRareza(rarity).fondoShinyNorm;

        _sistema_particulas_principal.startColor = _colorExplosion;
        _sistema_particulas_secundario.startColor = _colorExplosion;
    }

    public bool IsTokenOverlayActive()
    {
        return GameObjectExtensions.GetActive(_escenaFichas);
    }

    public void FlipTokenDisplayed() {
        // Returns when there are fewer children than _indice; with 5 children, _indice 5 reads
        // child 4 and _indice 6 stops here.
        if (tokensParent.transform.childCount < _indice) return;
        
        // The old card is flipped back only after a real move, and the card in focus is always
        // flipped.
        if (previousIndex != _indice) {
            Animator prevCard = tokensParent.transform.GetChild(previousIndex - DEFAULT_TOKENS_POSITION).GetComponent<Animator>();
            prevCard.SetTrigger("doRotation");
        }

        Animator cardInFocus = tokensParent.transform.GetChild(_indice-DEFAULT_TOKENS_POSITION).GetComponent<Animator>();
        cardInFocus.SetTrigger("doRotation");
    }
}
