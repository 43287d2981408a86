/*
 * Drives the registration screen: a guest sign-up with a typed name, and a Facebook login that
 * takes two presses. The first Facebook press only puts the screen into a confirm state. In that
 * state the relabeled guest button confirms the login and Escape cancels it. serviceRunning blocks
 * a second request until CallbackLoginFacebook removes the spinner and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Register : MonoBehaviour {

    public InputField inputUserName;
    public GameObject PrevRegister;
    public GameObject GuestRegister;
    bool serviceRunning = false;
    public bool PressFacebook = false;
    public GameObject textoPremios;
    public GameObject recuadroSemitransparente;
    public GameObject botonBack;
    public Text NormalRegister;
    public GameObject politica;


    void Update() {
        //No acepto facebbok y le da al back de android 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PressFacebook) DisableGuestRegister();
        }
    }

    public void RegisterUser() {
        // Names shorter than 3 characters are rejected before any request is made.
        if (inputUserName.text.Length < 3) {
            UIOverlayManager.CreateTextOverlay("Error", I18NDictionary.Get("error_invalid_name") , null);

        } else if (!serviceRunning) {
            UIOverlayManager.CreateTimedSpinner(0.0f);
            serviceRunning = true;
            Services.instance.registerNewUser(inputUserName.text, I18NDictionary.GetISOLanguage(), "", "", "");

            // The register event uses the same callback, which only clears the spinner and the
            // flag.
            Services.instance.AddObserver(Services.Events.RegisterNewUser, CallbackLoginFacebook);
        }
        
    }

    public void RegisterUserFB()
    {

        if (!PressFacebook)
		{
            textoPremios.SetActive(false);
            recuadroSemitransparente.SetActive(true);
            PressFacebook = true;
            NormalRegister.text = "Aceptar";
            botonBack.SetActive(true);
            return;
        }

        if(serviceRunning) {
            return;
        }
        
        serviceRunning = true;
        UIOverlayManager.CreateTimedSpinner(0.0f);

        // Success and error logins both reach the same callback, so either one lets a new attempt
        // start.
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.DoLogin, CallbackLoginFacebook);
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.ErrorLogin, CallbackLoginFacebook);

        FacebookFacade.instance.DoLogin(true);
    }

    public void EnableGuestRegister()
    {
        // In the confirm state the guest button starts the Facebook login instead of opening the
        // guest form.
        if (PressFacebook)
        {
            RegisterUserFB();
        }
        else
        {
            PrevRegister.SetActive(false);
            GuestRegister.SetActive(true);
           textoPremios.SetActive(false);
        }
    }

    public void DisableGuestRegister()
    {
        // Undoes every change the first Facebook press made and leaves the confirm state.
        PrevRegister.SetActive(true);
        GuestRegister.SetActive(false);
        NormalRegister.text = "INVITADO";
        recuadroSemitransparente.SetActive(false);
        textoPremios.SetActive(true);
        PressFacebook = false;
        botonBack.SetActive(false);        
    }

    void CallbackLoginFacebook() {
        UIOverlayManager.DestroySpinner();
        serviceRunning = false;
    }

    //muestra el desglose de la política de privacidad
    public void politicaPrivacidad()
    {
        if(politica.active)
        {
            politica.SetActive(false);
        }
            
        else
            politica.SetActive(true);
    }

   
    public void AbrirURL(string url)
    {
        Application.OpenURL(url);
    }

}
