/*
 * Runs the end-of-season reward screen. Init must run before SetRecompensas, because it creates
 * the list that SetRecompensas fills with one prefab per positive reward, in the order star,
 * coins, card. Dibujar_botones then shows one reward ball per entry. Each ball's explosion ends in
 * Fin_animacion_explosion, which spawns the matching prefab, and once every ball has opened the
 * continue button appears. Continuar either plays the star reward or goes straight to
 * LevelUpReward, which reports its result through SetDiv. ComenzarTemporada then applies
 * everything to User and destroys this controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeasonRewardCtrl : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it points to the controller that woke most recently.
    /// </summary>
    public static SeasonRewardCtrl instance;

    public int cantidadEstrellas
    {
        get { return _Cantidad_de_Estrellas; }
    }

    public int cantidadCoins
    {
        get { return _Cantidad_de_Coins; }
    }


    public int IdCard
    {
        get { return _Id_de_la_Carta; }
    }


    public GameObject _inicio;
    public GameObject recompensaCoinPrefab;
    public GameObject recompensaStarPrefab;
    public GameObject recompensaPlayerPrefab;
    public GameObject _recompensa;
    public LevelUpReward _levelUp;

    public GameObject _shadow;
    public GameObject _boton_Continuar;
    public GameObject _bg_de_recompensas;

    public ParticleSystem particlesSystem;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;

    public Animator _recompensa_1;
    public Animator _recompensa_2;
    public Animator _recompensa_3;

    /// <summary>
    /// Reward prefabs in slot order. Entry i is shown by reward ball i+1.
    /// </summary>
    private List<GameObject> recompensas;
    private int _Cantidad_de_Estrellas;
    private int _Cantidad_de_Coins;
    private int _Id_de_la_Carta;

    private Animator _reward1;
    private Animator _reward2;
    private Animator _reward3;

    private DivisionManager divisionManager;
    /// <summary>
    /// Number of balls whose explosion has finished. It is compared with recompensas.Count to
    /// decide when to show the continue button.
    /// </summary>
    private int elementsOpen;
    /// <summary>
    /// Division and star index that LevelUpReward reports through SetDiv. ComenzarTemporada writes
    /// them to User.
    /// </summary>
    private int divFinal;
    private int estrellasFinal;

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    public void Init () {
        elementsOpen = 0; //Siempre comiensa en 0
        // Because the list is created here, calling Init again drops any rewards added before.
        recompensas = new List<GameObject>();
        divisionManager = DivisionManager.instance;
        particlesSystem.startColor = divisionManager.GetColor(User.maxLeague);
        ColocarLogoDivision();
    }

    public void SetDiv(int Div, int Star) {
        // Star is the index of the next empty slot, which is the number of lit stars in that
        // division.
        divFinal = Div;
        estrellasFinal = Star;
    }


    //Activar las recompensas
    public void ChargeReward() {
        _inicio.SetActive(false);
        _shadow.SetActive(false);
        _recompensa.SetActive(true);
        _bg_de_recompensas.SetActive(true);
        // Each ball's Animator receives its slot index through the Id parameter.
        _recompensa_1.SetInteger("Id", 0);
        _recompensa_2.SetInteger("Id", 1);
        _recompensa_3.SetInteger("Id", 2);
    }

    public void Continuar() {
        // With stars present, _reward1 is always the star reward, because stars are added first.
        // It has been spawned, since the continue button only appears after every ball has opened.
        if (_Cantidad_de_Estrellas > 0)
        {
            _boton_Continuar.SetActive(false);
            _reward1.enabled = true;
            _reward1.Play("estaranimation");
            // _reward2 and _reward3 exist only if those balls were opened. Unity's bool check
            // skips them otherwise.
            if (_reward2)
            {
                _reward2.gameObject.SetActive(false);
            }
            if (_reward3)
            {
                _reward3.gameObject.SetActive(false);
            }
        }
        else {
            iniciar_suma_niveles();
            _levelUp.HideStarsAndStartFinishSection();
        }
    }

    public void iniciar_suma_niveles() {
        _recompensa.SetActive(false);
        // Activating LevelUpReward lets its Start begin counting the stars.
        _levelUp.gameObject.SetActive(true);
    }

    //Insertar las recompensas (no poner las recompensas solo sus cantidades)
    //Determinar Cuantas recompensas se entregaran
    //Insertar solo la cantidad determinada
    public void SetRecompensas(int N_Stars, int N_Coins = 0,int id_card=0) {
        // Example: SetRecompensas(5, 0, 12) gives [star, card], so balls 1 and 2 show and ball 2
        // holds the card. An amount of zero or below adds nothing.
        _Cantidad_de_Estrellas = N_Stars;
        _Cantidad_de_Coins = N_Coins;
        _Id_de_la_Carta = id_card;
        if (N_Stars > 0)
        {
            recompensas.Add(recompensaStarPrefab);
        }

        if (N_Coins > 0)
        {
            recompensas.Add(recompensaCoinPrefab);
        }

        if (id_card > 0)
        {
            recompensas.Add(recompensaPlayerPrefab);
        }

        Dibujar_botones();
    }

    //Animación y activación de la recompensa
    public void Abrir_Recompensa_1() {
        _recompensa_1.Play("Explosión_pelota");
    }

    public void Abrir_Recompensa_2() {
        // Unity's bool check skips an Animator that is unassigned or destroyed.
        if (_recompensa_2) {
            _recompensa_2.Play("Explosión_pelota");
        }
    }

    public void Abrir_Recompensa_3() {
        if (_recompensa_3) {
            _recompensa_3.Play("Explosión_pelota");
        }
    }

    //Cuando termina esa animación, carga la recompensa 
    public void Fin_animacion_explosion(int i) {
        elementsOpen++;
        // i is the ball number 1–3 and maps to recompensas[i-1]. Any other value only raises the
        // count.
        if (i == 1)
        {
            GameObject newObject = Instantiate(recompensas[0], _recompensa_1.transform.position, _recompensa_1.transform.rotation);
            newObject.transform.SetParent(_recompensa.transform);
            // Scale is reset after parenting, because SetParent keeps the world scale by changing
            // the local scale.
            newObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _reward1 = newObject.GetComponent<Animator>();
        }
        if (i == 2)
        {
            GameObject newObject = Instantiate(recompensas[1], _recompensa_2.transform.position, _recompensa_2.transform.rotation);
            newObject.transform.SetParent(_recompensa.transform);
            newObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _reward2 = newObject.GetComponent<Animator>();
        }
        if (i == 3)
        {
            // For ball 3 only the position is copied, so the rotation stays the prefab's.
            GameObject newObject = Instantiate(recompensas[2]);
            newObject.transform.SetParent(_recompensa.transform);
            newObject.transform.position = _recompensa_3.transform.position;
            newObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _reward3 = newObject.GetComponent<Animator>();
        }
        // Si u element es igual a la cantidad de recompensas, activa todo.
        if (elementsOpen >= recompensas.Count)
        {
            Detectar_desbloqueos();
        }
    }

    public void ComenzarTemporada() {
        UserHeaderInfo UserInfo = UserHeaderInfo.instance;
        if (_Cantidad_de_Coins > 0) {
            User.coins += _Cantidad_de_Coins;
        }

        if (_Id_de_la_Carta > 0) {
            AddPlayerToCollection(_Id_de_la_Carta);
        }
        DivisionManager divisionManager = DivisionManager.instance;

        if (_Cantidad_de_Estrellas > 0)
        {
            // At the top division, league, maxLeague and stars are all taken from the level-up
            // result and the header star icons are rebuilt in place. Otherwise maxLeague is left
            // unchanged and the Home scene is reloaded.
            if (divisionManager.IsMaxDivision(User.maxLeague))
            {
                User.league = divFinal;
                User.maxLeague = divFinal;
                User.stars = estrellasFinal;
                DestroyChildren(UserInfo.divStars);
                UserInfo.SetHeaderInfo();
            }
            else
            {
                User.league = divFinal;
                User.stars = estrellasFinal; 
                // Pauses Photon message dispatch during the scene change.
                PhotonNetwork.isMessageQueueRunning = false;
                // LoadScene takes effect on the next frame, so the analytics call and Destroy
                // below still run.
                UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            }
        }

        // ANALYTICS
        if (divisionManager.IsMaxDivision(User.maxLeague))
        {
            AnalyticsPRINOTRA.Event_Get_Price_End_Season(User.maxLeague, _Cantidad_de_Coins, User.coins, User.collection.Count, 1);
        }
        else
        {
            AnalyticsPRINOTRA.Event_Get_Price_End_Season(User.legendRank, _Cantidad_de_Coins, User.coins, User.collection.Count, 1);
        }
        
        Destroy(gameObject);
    }

    private void Dibujar_botones() {
        // Only filled slots show a ball, so the number of visible balls equals recompensas.Count.
        if (HasRewardNumber(0))
        {
            _recompensa_1.gameObject.SetActive(true);
        }

        if (HasRewardNumber(1))
        {
            _recompensa_2.gameObject.SetActive(true);
        }

        if (HasRewardNumber(2))
        {
            _recompensa_3.gameObject.SetActive(true);
        }
    }

    private bool HasRewardNumber(int position) {
        // The count is checked first, so a short list returns false instead of throwing.
        return recompensas.Count > position && recompensas[position] != null;
    }

    //Activar el boton de continuar
    private void Detectar_desbloqueos() {
        // Runs once every ball has opened.
        _bg_de_recompensas.SetActive(false);
        _boton_Continuar.SetActive (true);
    }

    private void ColocarLogoDivision() {
        // The top division shows legendRank over the top image. Any other division shows the
        // league number on that league's colour.
        if (divisionManager.IsMaxDivision(User.maxLeague))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.text = User.legendRank.ToString();
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            Color divisionColor = divisionManager.GetColor(User.maxLeague);
            normalDivisionImage.color = divisionColor;
            divisionText.text = User.maxLeague.ToString();
            divisionText.color = Color.white;
        }
    }

    private void DestroyChildren(GameObject go)
    {
        // Gathers the children first and destroys them afterward, leaving go itself in place for
        // SetHeaderInfo.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform t in go.transform)
        {
            children.Add(t.gameObject);
        }
        children.ForEach(child => Destroy(child));
    }

    private void AddPlayerToCollection(int id) {
        User.instance.AddPlayer(id, false);
    }
}
