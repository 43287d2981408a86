/*
 * Tints the GameObject's Image with a team colour from FranchiseUtil whenever the object starts or
 * is re-enabled. The colour is chosen from the matching teamsConfig entry, or from defaultConfig
 * plus name- and offer-based overrides when that list is empty. The configured alpha is then
 * applied. Global Services, User and DivisionManager state decide which franchise and case apply.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class FranchiseTeamTint : MonoBehaviour {

	/// <summary>
	/// colorPrincipal selects the primary colour (true) or the secondary one (false), and
	/// transparency becomes the final alpha.
	/// </summary>
	[System.Serializable]
	public class FranchiseTeamTintConfig{
		public Franchises    franchise;
		public bool  colorPrincipal = true;
		public float transparency = 1f;
	}

    public List<FranchiseTeamTintConfig> teamsConfig;
    public FranchiseTeamTintConfig defaultConfig;
	public bool inMatch;
    public bool starter = false;
    public OfferManager OM;

    void Start() {
        // For the franchise checked here, these named objects return before any tint, so they keep
        // their authored colour.
        if (Services.instance.currentFranchise == Franchises.Barcelona)
        {
            if (gameObject.name == "btnCancel" || gameObject.name == "consejo" || gameObject.name == "Button_aceptar"
            || gameObject.name == "Resume" || gameObject.name == "Quit" || gameObject.name == "EFFECTS: ON"
            || gameObject.name == "MUSIC: ON" || gameObject.name == "Panel")
            {
                return;
            }
        }
        OM = FindObjectOfType<OfferManager>();
        if (OM != null)
        {
            // starter is only set here and never cleared, so once true it stays true for this
            // component.
            if (OfferManager.type == OfferManager.eOfferType.OfferTypeStarterPack) {
                starter = true;
            }
        }

		Image image = GetComponent<Image> ();
		if (image == null) {
			return;
		}
        int playerFranchiseID = User.GetFranchiseID();
        // A stored franchise ID of 0 falls back to the app's current franchise.
        if(playerFranchiseID == 0) { playerFranchiseID = (int)Services.instance.currentFranchise; }

		if (DivisionManager.instance.IsMaxDivision (User.league)) {
			if (SceneManager.GetActiveScene ().name == "Home") {
				// new Color() is all zeros, so on the Home scene at the top division the image
				// becomes fully transparent.
				image.color = new Color ();
				return;
			}
		}
        
        Color newColor;
        float transparency;

        if (teamsConfig.Count > 0)
        {
            // Starts from the defaults (colorPrincipal true, transparency 1), and the last entry
            // matching the current franchise wins; with no match the defaults stay.
            FranchiseTeamTintConfig current = new FranchiseTeamTintConfig();

            foreach (FranchiseTeamTintConfig config in teamsConfig)
            {
                if (config.franchise == Services.instance.currentFranchise)
                {
                    current = config;
                }
            }

            // The primary branch always uses the general colour, while only the secondary branch
            // honours inMatch.
            newColor = (current.colorPrincipal) ? FranchiseUtil.GetColorPrincipalTeam(playerFranchiseID, false) : FranchiseUtil.GetColorSecundarioTeam(playerFranchiseID, inMatch);
            transparency = current.transparency;
        }
        else {

            if (starter && Services.instance.currentFranchise == Franchises.Psg)
            {
                // For this franchise the flag is inverted: colorPrincipal true yields the
                // secondary colour.
                newColor = (defaultConfig.colorPrincipal) ? FranchiseUtil.GetColorSecundarioTeam(playerFranchiseID, false) : FranchiseUtil.GetColorPrincipalTeam(playerFranchiseID, inMatch);
            }
            else if (!starter && Services.instance.currentFranchise == Franchises.Psg && gameObject.name == "ButtonBuy")
            {
                newColor = (defaultConfig.colorPrincipal) ? FranchiseUtil.GetColorSecundarioTeam(playerFranchiseID, false) : FranchiseUtil.GetColorPrincipalTeam(playerFranchiseID, inMatch);
            }
            else if (!starter && Services.instance.currentFranchise == Franchises.Borussia) {
                newColor = UnityEngine.Color.black;
            }
            else
            {
                newColor = (defaultConfig.colorPrincipal) ? FranchiseUtil.GetColorPrincipalTeam(playerFranchiseID, false) : FranchiseUtil.GetColorSecundarioTeam(playerFranchiseID, inMatch);
            }
            transparency = defaultConfig.transparency;
        }

        if (Services.instance.currentFranchise == Franchises.Barcelona)
        {
            if ( gameObject.name == "bg_team" ||
                 gameObject.name == "Collection_progress" || 
                 gameObject.name == "BackButton"  )
            {
                // Uses the current franchise rather than the player's and returns before
                // transparency is applied, so alpha comes from the parsed string.
                newColor = FranchiseUtil.GetColorPrincipalTeam((int)Services.instance.currentFranchise, true);
                image.color = newColor;
                return;
            }
        }

        // Example: transparency 0.5 over a colour parsed at alpha 1 gives 0.5, and homePictureMask
        // then forces 0.3.
        newColor.a = transparency;

        if (this.gameObject.name == "homePictureMask")
        {
            newColor.a = 0.3f;
        }

        image.color = newColor;
	}


    public void PonerBlanco()
    {
        Image image = GetComponent<Image>();
        if (image == null)
        {
            return;
        }
        image.color = UnityEngine.Color.white;
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so the tint logic runs twice on first activation.
    /// </summary>
    void OnEnable()
    {
        this.Start();
    }

	/// <summary>
	/// Refills teamsConfig with one default entry per Franchises value, so Start then takes the
	/// teamsConfig path; spinner overlays get 0.4 alpha.
	/// </summary>
	void PonerEquipos(){
		teamsConfig.Clear ();
		foreach (Franchises franchiseQuick in Enum.GetValues(typeof(Franchises))) {
			FranchiseTeamTintConfig cfc = new FranchiseTeamTintConfig();
			cfc.franchise = franchiseQuick;
            if (this.gameObject.name == "SpinnerOverlay(Clone)" || this.gameObject.name == "SpinnerOverlay")
            {
                cfc.transparency = 0.4f;
            }

            teamsConfig.Add (cfc);
			
		}
	}

}
