/*
 * Instantiates overlay and popup prefabs from Resources, parents many of them under one shared
 * overlay canvas, and passes each its texts, values and callbacks. Each Create method loads a
 * prefab by path, clones it, gets the prefab's controller component and configures it. From then
 * on that controller handles closing and running callbacks. The canvas transform is static state
 * shared by every call: SetMainCanvasOverlay sets it directly, or it is looked up and cached on
 * first use. CreateTimedSpinner and DestroySpinner work as a pair through the static
 * UIOverlaySpinner.instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public static class UIOverlayManager
{

    /// <summary>
    /// Cached parent for overlays. It is written by SetMainCanvasOverlay or by the lazy lookup in
    /// GetMainCanvasOverlay.
    /// </summary>
    private static Transform mainTransformCanvasOverlay;

    public static void SetMainCanvasOverlay( Transform transformCanvasOverlay )
    {
        mainTransformCanvasOverlay = transformCanvasOverlay;
    }

    /// <summary>
    /// Returns the cached canvas if it is still alive. Otherwise it prefers a scene object named
    /// "CanvasOverlay" and then falls back to the first Canvas Unity finds, caching whichever it
    /// picks.
    /// </summary>
    private static Transform GetMainCanvasOverlay() 
    {
        // Unity's overloaded != treats a destroyed Transform as null, so after a scene change the
        // lookup runs again instead of returning a dead canvas.
        if( mainTransformCanvasOverlay != null )
            return mainTransformCanvasOverlay;

        GameObject newCanvasObject = GameObject.Find( "CanvasOverlay" );
        if( newCanvasObject != null ) {
            mainTransformCanvasOverlay = newCanvasObject.transform;
        } else {
            // If the scene has no Canvas at all, FindObjectOfType returns null and reading
            // .transform throws a NullReferenceException.
            mainTransformCanvasOverlay = GameObject.FindObjectOfType<Canvas>().transform;
        }

        return mainTransformCanvasOverlay;
    }

    /// <summary>
    /// The plain message overlay. The prefab must carry UIOverlayPRINOTRA, and newCallback is
    /// handed to that component to run when it closes.
    /// </summary>
    public static void CreateTextOverlay( string title, string message, Action newCallback=null )
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayMessage"));

        UIOverlayPRINOTRA myOver = go.GetComponent<UIOverlayPRINOTRA>();
        // worldPositionStays is false, so the prefab keeps its own local RectTransform layout
        // inside the canvas instead of being moved to preserve its world position.
        myOver.transform.SetParent( GetMainCanvasOverlay(), false );
        myOver.SetTitle(title);
        myOver.SetMessage (message);
        myOver.SetCallBack(newCallback);
    }

    public static void CreateTextOverlayWithCancel( string title, string message, Action acceptCallback=null, Action cancelCallback=null )
    {
        GenerateUIOverlayWithCancel( title, message, acceptCallback, cancelCallback );
    }

    /// <summary>
    /// Builds the same overlay as CreateTextOverlayWithCancel, then replaces the accept and cancel
    /// button keys with "btn_yes" and "btn_no".
    /// </summary>
    public static void CreateTextOverlayWithYesNo( string title, string message, Action acceptCallback=null, Action cancelCallback=null )
    {
        UIOverlayWithCancel overlay = GenerateUIOverlayWithCancel( title, message, acceptCallback, cancelCallback );
        overlay.SetAcceptKey( "btn_yes" );
        overlay.SetCancelKey( "btn_no" );
    }

    /// <summary>
    /// Shared builder for the accept/cancel overlays. It returns the component so callers such as
    /// CreateTextOverlayWithYesNo can keep adjusting it after the title, message and both callbacks
    /// are set.
    /// </summary>
    private static UIOverlayWithCancel GenerateUIOverlayWithCancel( string title, string message, Action acceptCallback=null, Action cancelCallback=null )
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayMessageWithCancel"));

        UIOverlayWithCancel myOver = go.GetComponent<UIOverlayWithCancel>();
        if( myOver == null ) Debug.LogError( "No encuentro overlay" );

        myOver.transform.SetParent( GetMainCanvasOverlay(), false );
        myOver.SetTitle(title);
        myOver.SetMessage(message);
        myOver.SetCallBack(acceptCallback);
        myOver.SetCancelCallBack(cancelCallback);

        return myOver;
    }

    /// <summary>
    /// The five counts are passed to SetValues in the order mitica, legend, superstar, star, pro.
    /// Only acceptCallback is forwarded to the overlay.
    /// </summary>
    public static void CreateTextOverlaySellRepeat(string message, bool hasRepeated,int miticaRepeat,int legendRepeat,int superstarRepeat,int starRepeat,int proRepeat, Action acceptCallback=null, Action cancelCallback=null)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlaySellRepeat"));

        UIOverlaySellRepeat myOver = go.GetComponent<UIOverlaySellRepeat>();
        if( myOver == null ) Debug.LogError( "No encuentro Overlay" );

        myOver.transform.SetParent( GetMainCanvasOverlay(), false );
        myOver.SetMessage(message,hasRepeated);

        myOver.SetCallBack(acceptCallback);
        myOver.SetValues(miticaRepeat,legendRepeat,superstarRepeat,starRepeat,proRepeat);
    }

    /// <summary>
    /// The price is set before the card is built. Both values are stored in the overlay, which
    /// later uses them when venderCarta sells the card.
    /// </summary>
    public static void CreateTextOverlaySellCard(int id,int price, Action acceptCallback=null, Action cancelCallback=null)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlaySellCard"));

        UIOverlaySellCard myOver = go.GetComponent<UIOverlaySellCard>();
        if( myOver == null ) Debug.LogError( "No encuentro Overlay" );

        myOver.transform.SetParent( GetMainCanvasOverlay(), false );

        myOver.SetCallBack(acceptCallback);
        myOver.priceCard(price);
        myOver.iniciaCarta(id);
    }

    public static void CreateErrorOverlay( string message, Action newCallback=null )
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/ErrorGlitchOverlay"));

        UIOverlayPRINOTRA myOver = go.GetComponent<UIOverlayPRINOTRA>();
        myOver.transform.SetParent( GetMainCanvasOverlay(), false );
        myOver.SetMessage (message);
        myOver.SetCallBack(newCallback);
    }

    public static void CreateCoinsErrorOverlay(string message, Action newCallback=null)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/ErrorCoinsOverlay"));

        UIOverlayPRINOTRA myOver = go.GetComponent<UIOverlayPRINOTRA>();
        myOver.transform.SetParent( GetMainCanvasOverlay(), false );
        myOver.SetMessage (message);
        myOver.SetCallBack(newCallback);
    }

    /// <summary>
    /// Here the GameObject is reparented first and its controller is fetched afterwards. The card
    /// id is then passed to SetCard.
    /// </summary>
    public static void CreateCardRewardOverlayMessage(int cardId)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayCardRewardMessage"));

        go.transform.SetParent( GetMainCanvasOverlay(), false );
        OverlayCardRewardMessage myOver = go.GetComponent<OverlayCardRewardMessage>();
        myOver.SetCard (cardId);
    }

    public static void CreateWelcomeLineUpMessage()
    {
        // Tutorial prefab with no configuration. It only needs to sit under the overlay canvas.
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Tutorial/WelcomeLineUpTutorial"));
        go.transform.SetParent( GetMainCanvasOverlay(), false );
    }

    /// <summary>
    /// This overlay is not reparented, so it stays where Instantiate places it, at the scene root.
    /// Its controller is initialised with the card ID only.
    /// </summary>
    public static void CreateRewardMessage(int ID)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayReward-Card"));
        Rewar_Ctrl_Card myOver = go.GetComponent<Rewar_Ctrl_Card>();
        myOver.Init(ID);
    }

    /// <summary>
    /// Fills the challenge overlay from the friend data (name and division) and stores the request
    /// id so the overlay can act on it later.
    /// </summary>
    public static void CrearOverlayReto(FacebookFriendData friend, string friendRequestIdFB)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayHasSidoRetado"));

        go.transform.SetParent( GetMainCanvasOverlay(), false );
        UIOverlayHasSidoRetado myOver = go.GetComponent<UIOverlayHasSidoRetado>();
        myOver.PonerNombreUsuario(friend.name);
        myOver.PonerRango(friend.division);
        myOver.SetFBID(friendRequestIdFB);
    }

    /// <summary>
    /// Coins and card id default to 0 when the reward is stars only. Init runs before
    /// SetRecompensas receives the three values.
    /// </summary>
    public static void SeasonRewardMessage(int numeroEstrellas, int numeroCoins = 0, int IdCarta = 0)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/SeasonReward"));

        SeasonRewardCtrl myOver = go.GetComponent<SeasonRewardCtrl>();
        myOver.Init();
        myOver.SetRecompensas(numeroEstrellas, numeroCoins, IdCarta);
    }

    public static void CreatePopupMejorDivision()
    {
        // Both popups are instantiated without a parent and without configuration.
        GameObject.Instantiate(Resources.Load("UI/Prefabs/Popups/PopupMejorDivision"));
    }

    public static void CreatePopuLimiteCoins()
    {
        GameObject.Instantiate(Resources.Load("UI/Prefabs/Popups/PopupLimiteCoins"));
    }

    /// <summary>
    /// Passes the list of ids to the overlay's init. The overlay is not parented to the canvas.
    /// </summary>
    public static void CreateTokenFacebookScreenshoot(List<int> Ids_fichas)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayScreenshotFichas"));
        FichasScreenshoot overlay = go.GetComponent<FichasScreenshoot>();
        overlay.init(Ids_fichas);
    }

    public static void CrearPopupTorneos()
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/PopupTorneoUI"));
        go.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    /// <summary>
    /// Unlike most overlays here, this one goes under the caller-supplied parent instead of the
    /// shared canvas.
    /// </summary>
    public static void CrearOverlayFinTorneo(int finalStatusTournament, RewardPRINOTRA reward, Transform parent)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayFinalTorneo"));
        go.transform.SetParent(parent,false);
        OverlayFinalTorneo myOver = go.GetComponent<OverlayFinalTorneo>();
        myOver.Init(finalStatusTournament,reward);
    }

    /// <summary>
    /// The ViralGame component's Init configures the card and opens the share view straight away.
    /// </summary>
    public static void CreateGameFaccebookScreenshoot()
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayFaceGame"));
        ViralGame overlay = go.GetComponent<ViralGame>();
        overlay.Init();
    }

    /// <summary>
    /// A timeToLive of 0 or less makes a spinner that stays until DestroySpinner removes it or a
    /// newer spinner replaces it. Creating a spinner destroys any existing one in its Awake.
    /// </summary>
    public static void CreateTimedSpinner( float timeToLive = 0 )
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Prefabs/SpinnerOverlay"));
		go.transform.SetParent (GetMainCanvasOverlay (), false);
        UIOverlaySpinner overlay = go.GetComponent<UIOverlaySpinner>();
        overlay.Init( timeToLive );
    }

    /// <summary>
    /// Destroys whatever spinner last registered itself. Unity's == null check also covers a
    /// spinner that has already destroyed itself on a timer, in which case only the error is
    /// logged.
    /// </summary>
    public static void DestroySpinner()
    {
        if( UIOverlaySpinner.instance == null ){
            Debug.LogError("Trying to destroy a game object without a instance");
            return;
        }

        GameObject go = UIOverlaySpinner.instance.gameObject;
        GameObject.Destroy( go );
    }

    /// <summary>
    /// Skips the rating prompt when Config.mostrarRate is 0 or the wrapper reports a review cannot
    /// be requested now. Otherwise it instantiates the prompt prefab with no parent.
    /// </summary>
    public static void ValoraApp() {
        if( Config.mostrarRate == 0 || !PRINOTRARateMyAppWrapper.instance.CanAskForReview() ){
            return;
        }

        GameObject.Instantiate( Resources.Load("UI/Prefabs/RateNuevo"));
    }
}
