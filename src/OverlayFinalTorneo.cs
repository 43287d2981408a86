/*
 * Builds the end-of-tournament overlay from a final status and a reward, then handles the buttons
 * that leave it. Init always applies the player's franchise logo first and then picks one branch:
 * status 0 shows the no-win view with text only, while 1, 2 and 3 set a ring sprite from
 * TournamentController's image container, fill localized texts and show the pack count in the win
 * view. CambiarEstado later swaps the win view for the reward object, and both exits may ask for a
 * store review before pausing the Photon message queue and loading another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverlayFinalTorneo : MonoBehaviour {
    public Image anillo;

    public Text titulo;
    public Text subtitulo;
    public Text descripcion;

    public Text numPacks;

    public TeamLogoAdapter logoFondo;

    public Image fondoTintable;

    public GameObject win;
    public GameObject noWin;

    public GameObject rewardObject;

    public void Init(int finalStatusTournament, RewardPRINOTRA reward) {
        ConfigureTeamColorsLogos();

        // Each known status calls its own configure method; any other value leaves texts and views
        // unchanged, with only the logo applied.
        switch (finalStatusTournament) {
            case 0: ConfigureLoseAtFirstRound();        break;
            case 3: ConfigureWinnerAtFinal(reward);     break;
            case 2: ConfigureLoseAtFinal(reward);       break;
            case 1: ConfigureLoseAtSemifinal(reward);   break;
            default: break;
        }
    }

    /// <summary>
    /// No reward is shown on this path: descripcion is cleared and the no-win view replaces the win
    /// view.
    /// </summary>
    private void ConfigureLoseAtFirstRound() {
        win.SetActive(false);
        noWin.SetActive(true);

        titulo.text = I18NDictionary.Get("fin_tor_def_title");
        subtitulo.text = I18NDictionary.Get("fin_tor_def_subtitle");
        descripcion.text = string.Empty;
    }

    private void ConfigureWinnerAtFinal(RewardPRINOTRA reward) {
        ImagenesTorneo imgs = TournamentController.instance.imagesContainer;

        // Index 0 of anillos is the winner's ring; the final and semifinal losses below read
        // indexes 1 and 2, so the array needs at least three sprites.
        anillo.sprite = imgs.anillos[0];
        titulo.text = I18NDictionary.Get("fin_tor_title_1");
        subtitulo.text = I18NDictionary.Get("fin_tor_subtitle_1");
        descripcion.text = I18NDictionary.Get("fin_tor_description_1");

        ConfigureReward(reward);
    }

    private void ConfigureLoseAtFinal(RewardPRINOTRA reward) {
        ImagenesTorneo imgs = TournamentController.instance.imagesContainer;

        anillo.sprite = imgs.anillos[1];
        titulo.text = I18NDictionary.Get("fin_tor_title_2");
        subtitulo.text = I18NDictionary.Get("fin_tor_subtitle_2");
        descripcion.text = I18NDictionary.Get("fin_tor_description_2");
        ConfigureReward(reward);
    }

    private void ConfigureLoseAtSemifinal(RewardPRINOTRA reward) {
        ImagenesTorneo imgs = TournamentController.instance.imagesContainer;

        anillo.sprite = imgs.anillos[2];
        titulo.text = I18NDictionary.Get("fin_tor_title_3");
        subtitulo.text = I18NDictionary.Get("fin_tor_subtitle_3");
        descripcion.text = I18NDictionary.Get("fin_tor_description_3");
        ConfigureReward(reward);
    }

    private void ConfigureTeamColorsLogos() {
        logoFondo.Setup(User.GetFranchiseID(), null);
    }

    /// <summary>
    /// Shows the pack count prefixed with X, so a quantity of 3 reads "X3"; this is the only place
    /// the win view is turned on.
    /// </summary>
    private void ConfigureReward(RewardPRINOTRA reward) {
        numPacks.text = "X" + reward.GetQuantity();

        win.SetActive(true);
        noWin.SetActive(false);
    }

    public void RecogerPremio()
    {
        // Plays the "MedallaAlfa" state, so the Animator must sit on the same object as win.
        win.GetComponent<Animator>().Play("MedallaAlfa");
    }

    public void SalirMenuPrincipal()
    {
        AskForReview();
        // Pausing the message queue stops Photon dispatching incoming network messages while the
        // scene changes.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Home");
    }

    public void SalirTienda()
    {
        AskForReview();
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Packs");
    }

    /// <summary>
    /// Hides the win view and all three texts and reveals the reward object; MedallaAS calls this
    /// to move from the result to the reward.
    /// </summary>
    public void CambiarEstado()
    {
        win.SetActive(false);

        titulo.gameObject.SetActive(false);
        descripcion.gameObject.SetActive(false);
        subtitulo.gameObject.SetActive(false);

        rewardObject.SetActive(true);
    }

    /// <summary>
    /// Asks at most once per device and only after a won tournament, because "rateaTorneo" is set
    /// to 1 before the request and every later exit returns early.
    /// </summary>
    private void AskForReview()
    {
        if(!TournamentController.instance.torneoGanado)
        {
            return;
        }
        if(PlayerPrefs.GetInt("rateaTorneo")==1)
        {
            return;
        }
        PlayerPrefs.SetInt("rateaTorneo", 1);
        PRINOTRARateMyAppWrapper.instance.SetPlacement("gana_torneo");
        PRINOTRARateMyAppWrapper.instance.AskForReview();
    }
}
