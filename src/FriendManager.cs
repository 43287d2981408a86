/*
 * Builds and maintains the friends screen. On start it asks FacebookFacade for the friend list,
 * preloads Home without activating it and adds a coin bar. When the list arrives, MostrarAmigos
 * creates one Amigo row per friend, and a coroutine then polls Photon every five seconds for
 * friend states while the player is logged into Facebook. Each refresh restyles every row, updates
 * its division and re-sorts the rows online first, then by ascending division. While one row
 * challenges, scrolling is locked and other rows' challenge buttons are hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FriendManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake; Amigo rows reach the manager through it.
    /// </summary>
    public static FriendManager instance;
    public Amigo prefabAmigos;
    public GameObject contentPanel;
    public Text numeroAmigos;
    public List<Amigo> objetosAmigos;
    public GameObject panelAmigos;
    public ScrollRect scrollView;
    public Image friendsImage;
    public GameObject padreBarra;
    public GameObject barraCoinsPrefab;

    private PhotonManager photonManager;
    private AsyncOperation async;
    /// <summary>
    /// Keeps a second polling loop from starting.
    /// </summary>
    private bool refreshFriendsStarted = false;

    void Awake()
    {
        FriendManager.instance = this;
        this.objetosAmigos = new List<Amigo>();
    }

    void Start () {
        this.photonManager = PhotonManager.instance;
        FacebookFacade facebook = FacebookFacade.instance;

        facebook.AddObserver(FacebookFacade.Events.LoadFriends, this.MostrarAmigos);
        // The observer is added before the request, so a reply is handled even if it comes back at
        // once.
        FacebookFacade.GetFriends();
 
        // Loads Home in the background, with activation held back until VuelveAHome.
        StartCoroutine(CargaEscenas());

		GameObject barraCoins = Instantiate(barraCoinsPrefab);
        barraCoins.transform.SetParent(padreBarra.GetComponentInParent<Canvas>().transform, false);

    }

    private void StartRefreshFriendStatus()
    {
        // Does nothing if a loop is already running or the player is not logged into Facebook.
        if(this.refreshFriendsStarted || !FacebookFacade.IsLoggedIn())
        {
            return;
        }

        this.refreshFriendsStarted = true;
        StartCoroutine(RefreshFriendStatus());
    }

    private IEnumerator RefreshFriendStatus()
    {
        while(FacebookFacade.IsLoggedIn())
        {
            // Waits first, so the first poll comes five seconds after the list appears.
            yield return new WaitForSeconds(5);
            // ActualizaState handles Photon's LoadFriends reply.
            photonManager.AddObserver(PhotonManager.Events.LoadFriends, this.ActualizaState);
            photonManager.FindFriendsData(FacebookFacade.GetFriendsID());
        } 

        // Reached when the Facebook login ends; clearing the flag lets a new loop start later.
        this.refreshFriendsStarted = false;
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape, the Android back key, first declines an open challenge overlay; only when
            // none is open does it leave to Home.
            if(UIOverlayHasSidoRetado.instance != null)
            {
                UIOverlayHasSidoRetado.instance.RechazarReto();
            }else{
                PhotonNetwork.isMessageQueueRunning = false; 
                SceneManager.LoadScene("Home"); 
            }
        }
    }

	public void MostrarAmigos()
	{
        List<FacebookFriendData> listaAmigos = FacebookFacade.GetFriendsList();

		foreach (var friend in listaAmigos) 
		{
			Amigo obj = Instantiate(this.prefabAmigos);
			obj.SetPosition(contentPanel.transform);
			obj.Setup(friend);
            // Each new row is styled for its status right after Setup.
            ActualizaObjetosDelEstado(obj,friend.status);
			objetosAmigos.Add(obj);
        }
        // Sorting, the online count and the panel offset run once all rows exist, and then polling
        // starts.
        OrdenPorConectadoYRango();
        UpdateLabelCuentaAmigos();
        recolocarPanel();
        this.StartRefreshFriendStatus();
	}

	public void ActualizaState()
    {
        // A row may withdraw its challenge here, which refreshes and sorts the rows again: iterate over a copy.
        foreach(Amigo amigo in objetosAmigos.ToArray())
        {
            var amigoData = FacebookFacade.GetFriendData(amigo.GetID());
            // Status and division are read back from FacebookFacade by each row's id.
            ActualizaObjetosDelEstado(amigo, amigoData.status);
            amigo.SetupDivision(amigoData.division);
		}
        OrdenPorConectadoYRango();
        UpdateLabelCuentaAmigos();
    }

    public void UpdateLabelCuentaAmigos(){
        int cont=0;
        OrdenPorConectadoYRango();
        foreach(Amigo amigo in objetosAmigos)
        {
            // Friends in a match (status 2) count as online too.
            if(amigo.IsOnline()){
                cont++;
            }
		}
        
        this.numeroAmigos.text = cont.ToString();

        // Grey when nobody is online, a different tint otherwise.
        if(cont==0) 
		{
            friendsImage.color = new Color(0.61f, 0.61f, 0.61f);
        }
        else
		{
            friendsImage.color = new Color(1f, 0.76f, 0.01f);
        }

    }
    public void ActualizaObjetosDelEstado(Amigo amigo, int estado)
    {
        // An outgoing challenge to a friend who went offline is withdrawn before the status
        // changes.
        if (estado == 0 && amigo.retado)
        {
            amigo.CancelarReto();
        }
        amigo.SetStatus (estado);

		// 0 is offline with a dimmed name and no challenge button, 1 is online and 2 is in a match
		// with no button; any other value only updates the stored status.
		if (estado == 0) 
		{
			amigo.Amigo_Offline.gameObject.SetActive (true);
			amigo.retar.gameObject.SetActive (false);
			amigo.Status.color = new Color(0.427f, 0.494f, 0.561f);
			amigo.Status.text = I18NDictionary.Get("friend_offline");
			amigo.nombre.color = new Color(0.427f, 0.494f, 0.561f);
		}
		else if (estado == 1) 
		{
			amigo.Amigo_Offline.gameObject.SetActive (false);
			// While a challenge is out no row offers another.
			amigo.retar.gameObject.SetActive (!objetosAmigos.Exists (a => a.retado));
			amigo.Status.color = new Color(0.922f, 0.922f, 0.922f);
			amigo.Status.text = I18NDictionary.Get("friend_online");
			amigo.nombre.color = new Color(0.365f, 0.788f, 1f);
		}
		else if(estado == 2)
		{
			amigo.Amigo_Offline.gameObject.SetActive (false);
			amigo.retar.gameObject.SetActive (false);
			amigo.Status.color = new Color(0.922f, 0.922f, 0.922f);
			amigo.Status.text = I18NDictionary.Get("en_partida");
			amigo.nombre.color = new Color(0.365f, 0.788f, 1f);
        }
	}

    public void VuelveAHome()
    {
        // Lets the preloaded Home scene activate; CargaEscenas must have begun in Start.
        this.async.allowSceneActivation = true;
    }

    private IEnumerator CargaEscenas() {
        this.async = SceneManager.LoadSceneAsync("Home");
        this.async.allowSceneActivation = false;
        yield return async;
    }

    public void recolocarPanel(){
        int num;
        // The panel moves down by the row count times a step; with 10 rows the step is 16, so it
        // moves 160 units.
        if(objetosAmigos.Count<=16)
        {
            num = 16;
        }else{
            num = 1000000;
        }
        float ypos = panelAmigos.transform.position.y - objetosAmigos.Count * num;
        panelAmigos.transform.position = new Vector3(panelAmigos.transform.position.x,ypos,panelAmigos.transform.position.z);
    }

    public void InviteFriends()
    {
        FacebookFacade.InviteFriends();
        // With no rows yet, the friend list is fetched again after inviting.
        if (objetosAmigos.Count == 0) {
            FacebookFacade.GetFriends();
        }
    }
    public void DesactivarReto(string ID, bool apagaEnciende)
    {
        // true locks vertical scrolling and hides the other rows' challenge buttons; false
        // restores both. The challenging row itself is skipped.
        scrollView.vertical = !apagaEnciende;

        //Desactiva
        foreach(Amigo obj in objetosAmigos)
        {
            if(obj.GetID() == ID){
                continue;
            }

            if (obj.retar == null)
            {
                Debug.Log("***************RETAR NULL*********************");
            }
            else
            {
                obj.retar.gameObject.SetActive(!apagaEnciende);
            }
        }

        // The full refresh then hides buttons again on rows that are offline or in a match, which
        // the loop above may have just shown.
        ActualizaState();
    }

    private int AmigosCompare(Amigo x, Amigo y){
        // Online comes first: bool CompareTo ranks true above false, so comparing y to x puts an
        // online x ahead. Ties break on ascending division, e.g. online 2 before online 5.
        if(x.IsOnline() != y.IsOnline()) return y.IsOnline().CompareTo(x.IsOnline());
        else return x.GetDivision().CompareTo(y.GetDivision());
    }

    private void OrdenPorConectadoYRango(){
        objetosAmigos.Sort(AmigosCompare);
        for(int i = 0; i < objetosAmigos.Count; i++){
            // Sibling order drives the layout, so the rows appear in sorted order.
            objetosAmigos[i].transform.SetSiblingIndex(i);
        }
    }
}
