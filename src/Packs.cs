using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;
using ExitGames.Client.Photon;

/// <summary>
/// Shop screen controller. Only the last-awakened instance is reachable through the static instance
/// field.
/// </summary>
public class Packs : MonoBehaviour {
    public static Packs instance;
    public GameObject padreBarra;
    public GameObject barraCoinsPrefab;
    public GameObject Door_on;
   
    public Button backButton;
    Payments paymentsManager;

    // Params to screen control
    [Header("Control Paginas")]
    public GameObject basicPacksPage;
    public GameObject premiumPacksPage;
    public Button flechaNext;
    public Button flechaPrev;
    public bool estoyEnPremium;

    [Header("Elementos normales")]
    //para los textos de la parte de abajo
    public List<Text> textPacks;
    /// <summary>
    /// Static, so its value outlives this screen. It is cleared when a coin purchase or an open
    /// request starts, and set again by OnSessionLost and VisionFichas.ActivarBotones.
    /// </summary>
    public static bool buttonBuyPackWithCoinsAvailable = true;

    //para los textos del contador de los sobres pendientes
    public Text pendingPacks;

    //Botones abrir sobres completos 
    public Button botonSobresDisponibles;
    public Text openText;

    //Variables para el control de la puerta
    [Header("Control Puerta Normal")]
    public Animator animatorLogo;
    public Animator animatorDoor;
    public GameObject locked;
    public GameObject unlocked;
    public static bool openDoorState;

    [Header("Elementos premium")]
    //para los textos de la parte de abajo
    public List<Text> textPacksPremium;

    //para los textos del contador de los sobres pendientes
    public Text pendingPacksPremium;

    [Header("Control Puerta Premium")]
    public Animator puertasPremium;

    //numero de sobres abiertos
    private int sobreAbiertos;

    PRINOTRAProduct temporalProduct;
    VoxelBusters.NativePlugins.BillingTransaction temporalProductBought;
    string temporalPaymentReference;
    
    #region Unity events

    /// <summary>
    /// Holds the multi-touch setting from before this screen, so OnDestroy can put it back.
    /// </summary>
    bool previousMultiTouchStatus;

    void Awake()
    {
        instance = this;
        previousMultiTouchStatus = Input.multiTouchEnabled;
        // Turning multi-touch off here makes the swipe handling in VisionFichas only ever see a
        // single touch while this screen exists.
        Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// Set in OnDestroy so UpdatePendingPacks stops touching UI objects once the scene is being
    /// torn down.
    /// </summary>
    bool destroying;
    void OnDestroy()
    {
        destroying = true;
        Input.multiTouchEnabled = previousMultiTouchStatus;
    }

    // Use this for initialization
    void Start () {
        paymentsManager = Payments.instance;

        //Ocultamos el banner cuando entramos en la tienda
        if (Banner.instance != null)
            Banner.instance.OcultarBanner();

        //barra visual arriba
        GameObject barra = Instantiate(barraCoinsPrefab);
        barra.transform.SetParent(padreBarra.transform, false);

        // Always starts on the basic page. The premium page is set up only when ToPremiumPacks is
        // called.
        SetupBasica();
    }

    /// <summary>
    /// Brings the basic page in line with User.pendingPacks. It runs again every time the player
    /// comes back from the premium page.
    /// </summary>
    void SetupBasica()
    {
        UpdatePendingPacks();

        // Estado inicial del logo y la puerta
        if (User.pendingPacks == 0)
        {
            unlocked.SetActive(false);
            animatorLogo.SetBool("HasPacks", false);
        }
        else
        {
            animatorLogo.SetBool("HasPacks", true);

            //encendemos la luz de la puerta
            Door_on.SetActive(true);

            locked.SetActive(false);
            unlocked.SetActive(true);
            pendingPacks.text = User.pendingPacks.ToString();
            openText.enabled = true;

            //le ponemos este invoke para darle un tiempo de espera para que no pueda pulsar hasta que no se ha activado del todo
            Invoke("EsperaparaActivar", 0.5f);
        }

        SetPackPrizesLabels();
        AnalyticsPRINOTRA.Log_Packs();
    }

    /// <summary>
    /// Does nothing until the payments manager has loaded products, and labels are not refreshed
    /// when products arrive later.
    /// </summary>
    void SetPackPrizesLabels()
    {
        if (!paymentsManager.HasProducts())
            return;

        //recorremos la lista de textos que asignamos desde el editor y vamos cogiendo le nombre del objeto y los colocamos en el texto correspondiente
        for (int t = 0; t < textPacks.Count; t++)
        {
            // The pack amount comes from the parent's name with "Button" removed, e.g. "Button10"
            // gives 10. Any other parent name makes int.Parse throw.
            int packType = int.Parse(textPacks[t].transform.parent.name.Replace("Button", string.Empty));
            PRINOTRAProduct pack = paymentsManager.GetProductByType(Payments.TypeProduct.Pack, packType);
            textPacks[t].text = pack.GetLocalizedPrice();
        }
    }

    /// <summary>
    /// Same as SetPackPrizesLabels but looks up PackPremium products, and uses the same parent-name
    /// rule.
    /// </summary>
    void SetPackPrizesLabelsPremium()
    {
        if (!paymentsManager.HasProducts())
            return;

        for (int t = 0; t < textPacksPremium.Count; t++)
        {
            int packType = int.Parse(textPacksPremium[t].transform.parent.name.Replace("Button", string.Empty));
            PRINOTRAProduct pack = paymentsManager.GetProductByType(Payments.TypeProduct.PackPremium, packType);
            textPacksPremium[t].text = pack.GetLocalizedPrice();
        }
    }
    #endregion

    #region Flechas
    //////Flechas para la paginacion entre un index y otro /////////////////
    public void ToPremiumPacks()
    {
        basicPacksPage.SetActive(false);
        premiumPacksPage.SetActive(true);
        flechaNext.gameObject.SetActive(false);
        flechaPrev.gameObject.SetActive(true);
        
        estoyEnPremium = true;
        
        SetupPremium();
    }

    public void ToBasicPacks()
    {
        basicPacksPage.SetActive(true);
        premiumPacksPage.SetActive(false);
        flechaNext.gameObject.SetActive(true);
        flechaPrev.gameObject.SetActive(false);
        
        estoyEnPremium = false;
        
        SetupBasica();
    }
    #endregion

    #region Premium
    /// <summary>
    /// Premium counts live on User.instance, while basic counts live on the static
    /// User.pendingPacks.
    /// </summary>
    void SetupPremium()
    {
        puertasPremium.SetBool("HasPacks", User.instance.pendingPacksPremium != 0);
        BotonSobresComprobacionDisponibilidad();

        if (User.instance.pendingPacksPremium != 0)
        {
            pendingPacksPremium.text = User.instance.pendingPacksPremium.ToString();
            // Calls the same EsperaparaActivar as the basic page, which checks the packs of the page shown.
            Invoke("EsperaparaActivar", 0.5f);
        }

        SetPackPrizesLabelsPremium();
    }
    #endregion

    #region PaymentListening
    void DidFinishProductsRequestEvent(BillingProduct[] _regProductsList, string _error) {
        FabricReporting.ReportarError("DidFinishProductsRequestEvent", "Error: ");
        Debug.Log(string.Format("Billing products request finished. Error = {0}.", _error.GetPrintableString()));
    }
    #endregion

    #region Function Buy
    /// <summary>
    /// Buys one pack with coins. The price is Config.premiumPackPrice or Config.packPrice,
    /// depending on which page is shown.
    /// </summary>
    public void buyPack()
    {
        if (estoyEnPremium && User.coins < Config.premiumPackPrice) {
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error_not_enough_coins"), null);
            return;
        }
        if (!estoyEnPremium && User.coins < Config.packPrice) {
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error_not_enough_coins"), null);
            return;
        }
        
        // Clears the coin-buy flag before the request, and watches for a lost session so the UI
        // can be unlocked again.
        buttonBuyPackWithCoinsAvailable = false;
        Services.instance.AddObserver(Services.Events.SessionLost, OnSessionLost); 
        if (estoyEnPremium)
            Services.instance.BuyPremiumPack();
        else
            Services.instance.buyPack();
    }

    /// <summary>
    /// Unlocks every control that OpenPack or buyPack disabled, so the screen isn't left stuck
    /// after a lost session.
    /// </summary>
    void OnSessionLost() {
        botonSobresDisponibles.interactable = true;
        backButton.interactable = true;
        flechaNext.interactable = true;
        flechaPrev.interactable = true;
        buttonBuyPackWithCoinsAvailable = true;
    }

    /// <summary>
    /// The packs argument picks the product by pack count for the current page (basic or premium).
    /// </summary>
    public void BuyProduct(int packs)
    {
        PRINOTRAProduct product = paymentsManager.GetProductByType(estoyEnPremium ? Payments.TypeProduct.PackPremium : Payments.TypeProduct.Pack, packs);
        paymentsManager.BuyProduct(product, BuyPackRealMoneyCB);
    }

    void insertTemporalPaymentCallback(SimpleJSON.JSONNode response)
    {
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            return;
        }

        temporalPaymentReference = response["InAPPPurchases"]["referencia"].Value;
        NPBinding.Billing.BuyProduct(temporalProduct.GetBillingProduct().ProductIdentifier);
    }

    /// <summary>
    /// Adds the bought packs to the counter of the product's kind, whichever page is shown.
    /// </summary>
    void BuyPackRealMoneyCB(PRINOTRAProduct temporalProduct, SimpleJSON.JSONNode response)
    {
        if (temporalProduct.GetTypeProduct() == Payments.TypeProduct.PackPremium)
            User.instance.pendingPacksPremium += temporalProduct.GetPacks();
        else
            User.pendingPacks += temporalProduct.GetPacks();

        UpdatePendingPacks();
        if (!destroying)
        {
            botonSobresDisponibles.gameObject.SetActive(true);
            botonSobresDisponibles.interactable = true;
        }
        
        AnalyticsPRINOTRA.Event_Buyed_pack_Cash(temporalProduct.GetPacks(), User.league);
    }

    /// <summary>
    /// Asks the server to open one pack. The buttons stay locked until FondoNegroOnDisable (through
    /// ActivarBotones) or OnSessionLost turns them back on.
    /// </summary>
    public void OpenPack()
    {
        buttonBuyPackWithCoinsAvailable = false;
        Services services = Services.instance;
        services.AddObserver(Services.Events.SessionLost, OnSessionLost);
        if (estoyEnPremium)
            services.OpenPackPremium();
        else
            services.OpenPack();

        //cuando abrimos el sobre evitamos pulsar los botones, hasta que se cierra las fichas de los jugadores que nos han tocado
        botonSobresDisponibles.interactable = false;
        backButton.interactable = false;
        flechaNext.interactable = false;
        flechaPrev.interactable = false;
    }
    #endregion

    #region DoorsAnims
    public void OpenDoors()
    {
        //animaciones de las puertas
        if (estoyEnPremium)
            puertasPremium.SetTrigger("OpenPack");
        else
            animatorDoor.Play("DoorOpen");

        //cuando se abre un sobre va directamente a la seleccion de 11 y no al home, lo mantenemos con un int 
        PlayerPrefs.SetInt("openPackRecently", 1);

        // Show the selection tutorial
        if (PlayerPrefs.GetInt("primerSobre") == 0)
        {
            AppsFlyerPRINOTRA.first_pack_opened();

            PlayerPrefs.SetInt("primerSobre", 1);
            PlayerPrefs.SetInt("SelectionTutorial", 1);
        }

        // The opened-pack counter lives in PlayerPrefs, so it builds up across sessions.
        // Achievements are reported again on every open once their threshold is reached.
        sobreAbiertos = PlayerPrefs.GetInt("sobreAbiertos");
        sobreAbiertos++;
        PlayerPrefs.SetInt("sobreAbiertos", sobreAbiertos);

        if (sobreAbiertos >= 5) {
            GPGServices.ReportAchievement(GPGServices.GPGAchievement.MasPacks);
        }

        //Achievement que consiste en abrir 50 sobres
        if (sobreAbiertos >= 50) {
            GPGServices.ReportAchievement(GPGServices.GPGAchievement.MasPacks2);
        }
    }
    #endregion

    #region Funcionalidades
    /// <summary>
    /// Refreshes both counters and both door states. It returns early during destroy, since
    /// callbacks can arrive after this screen is gone.
    /// </summary>
    public void UpdatePendingPacks()
    {
        if (destroying)
            return;

        pendingPacksPremium.text = User.instance.pendingPacksPremium.ToString();
        pendingPacks.text = User.pendingPacks.ToString();

        //Se le pone este control aqui para que sea lo primero que se hace antes de nada, asi se muestra el boton
        //nada mas entrar en la tienda y la primera vez que se cierra las fichas
        BotonSobresComprobacionDisponibilidad();

        // On the premium page only the premium door is updated, and the basic lock objects stay as
        // they were.
        if (estoyEnPremium) {
            puertasPremium.SetBool("HasPacks", User.instance.pendingPacksPremium > 0);
            return;
        }

        // Cambia a puerta abierta y a no luces si no tienes sobres
        if (User.pendingPacks > 0)
        {
            unlocked.SetActive(true);
            locked.SetActive(false);
            // Animator parameters are set only while the animator is active, so hidden logos are
            // skipped.
            if (animatorLogo.isActiveAndEnabled)
                animatorLogo.SetBool("HasPacks", true);
            return;
        }

        unlocked.SetActive(false);
        locked.SetActive(true);
        if (animatorLogo.isActiveAndEnabled)
            animatorLogo.SetBool("HasPacks", false);
    }
    #endregion

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first closes the card reveal, then any open overlay, and only after that goes
            // back to Home.
            if (VisionFichas.instance.IsTokenOverlayActive())
                VisionFichas.instance.FondoNegroOnDisable();
            else if (UIOverlayPRINOTRA.instance)
                UIOverlayPRINOTRA.instance.Close();
            else
            {
                // The Photon message queue is paused before the scene load, so network messages
                // aren't handled while scenes switch.
                PhotonNetwork.isMessageQueueRunning = false;
                SceneManager.LoadScene("Home");
            }
        }
    }

    void EsperaparaActivar()
    {
        BotonSobresComprobacionDisponibilidad();
        botonSobresDisponibles.interactable = true;
    }

    public void apagaPuertas()
    {
        animatorLogo.SetBool("HasPacks", false);
    }

    /// <summary>
    /// Counts the pending packs of the page shown.
    /// </summary>
    public void BotonSobresComprobacionDisponibilidad()
    {
        if ((estoyEnPremium ? User.instance.pendingPacksPremium : User.pendingPacks) > 0)
            BotonSobresOnEnable();
        else
            BotonSobresOnDisable();
    }

    public void BotonSobresOnEnable()
    {
        botonSobresDisponibles.gameObject.SetActive(true);
    }

    public void BotonSobresOnDisable()
    {
        botonSobresDisponibles.gameObject.SetActive(false);
    }
}
