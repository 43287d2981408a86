/*
 * Fills the match header with both players' names, division labels, team logos and pictures, and
 * keeps the header hidden until that data is set. Awake hides the object unless it is already
 * configured. An ActiveHeader call made before SetHeaderInfo only records the request in
 * shouldBeActive, and SetHeaderInfo shows the header once it finishes. The rival picture arrives
 * later: SetHeaderInfo registers LoadRivalPicture for the image-load event before asking
 * FacebookFacade to load it, and LoadImage keeps the default sprite when no image is available.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HeaderInfoManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, even when Awake then deactivates the object, so other scripts can reach a
	/// hidden header.
	/// </summary>
	public static HeaderInfoManager instance;

	public Text userName;
	public Text remoteName;

    public Text userLeague;
    public Text remoteLeague;

    public Text userLeagueChampion;
    public Text remoteLeagueChampion;

    public Image userImage;
	public Image rivalImage;
	public bool rivalImageLoaded;
	public bool rivalImageSet;
    public int enemyDivison;


    public TeamLogoAdapterGame homeTeamLogoAdapter;
    public TeamLogoAdapterGame awayTeamLogoAdapter;



	private string remotePlayerFBID;

	private bool configured;
	private bool shouldBeActive;

	void Awake(){
		instance = this;
		if (!configured) {
			gameObject.SetActive (false);
		}
	}

    public void SetHeaderInfo(Player homePlayer, Player awayPlayer)
    {
		userName.text = homePlayer.GetUsername().ToUpper();
		remoteName.text = awayPlayer.GetUsername().ToUpper();

        int homeDivision = homePlayer.GetDivision();
        int awayDivision = awayPlayer.GetDivision();

        // A division of 0 or less shows the champion label instead of the division text; division
        // 3 shows "DIVISION 3".
        if(homeDivision > 0)
        {
            userLeagueChampion.gameObject.SetActive(false);
            userLeague.text = "DIVISION " + homeDivision.ToString();
        }
        else
        {
            userLeague.gameObject.SetActive(false);
            userLeagueChampion.gameObject.SetActive(true);
        }

        if (awayDivision > 0)
        {
            remoteLeagueChampion.gameObject.SetActive(false);
            remoteLeague.text = "DIVISION " + awayDivision.ToString();
        }
        else
        {
            remoteLeague.gameObject.SetActive(false);
            remoteLeagueChampion.gameObject.SetActive(true);
        }
		LoadImage (FacebookFacade.userFBId, userImage);
        enemyDivison = awayDivision;
        SetTeamLogos(homePlayer, awayPlayer);
        // The observer is keyed by the rival's id and registered before the load is requested. A
        // bot without a Facebook id uses its own sprite instead.
        if (awayPlayer.GetFacebookID() != string.Empty) {
			remotePlayerFBID = awayPlayer.GetFacebookID();

			FacebookFacade.instance.AddObserver (FacebookFacade.Events.LoadImage, LoadRivalPicture, remotePlayerFBID);

			FacebookFacade.instance.LoadRivalImage(awayPlayer.GetFacebookID());
		}else if(awayPlayer.IsBot()){
			rivalImage.sprite = awayPlayer.GetSprite ();
		}

		configured = true;
		if (shouldBeActive) {
			ActiveHeader ();
		}
	}

	public void ActiveHeader(){
		if (!configured) {
			shouldBeActive = true;
			return;
		}
		gameObject.SetActive (true);
	}

    void SetTeamLogos(Player homePlayer, Player awayPlayer){
        int homeTeamID = homePlayer.GetTeamID();
        int awayTeamID = awayPlayer.GetTeamID();

        homeTeamLogoAdapter.Setup(homeTeamID);
        awayTeamLogoAdapter.Setup(awayTeamID);

        // The Image on each logo's parent is tinted. The away tint depends on both team ids.
        Image previousImage = homeTeamLogoAdapter.transform.parent.GetComponent<Image>();
        previousImage.color = FranchiseUtil.GetColorPrincipalTeam(homePlayer.GetTeamID(), true);
        previousImage = awayTeamLogoAdapter.transform.parent.GetComponent<Image>();
        previousImage.color = FranchiseUtil.GetColorVisitanteEnfrentamiento(homeTeamID, awayTeamID);
    }

	void LoadRivalPicture(){
		LoadImage (remotePlayerFBID, rivalImage);
	}

	void LoadImage(string userFBID, Image imageTarget){

		Sprite newSprite = FacebookFacade.instance.GetImage(userFBID);

		//Si no carga la imagen se queda la que estaba por defecto
		if (newSprite == null) {
			return;
		}

		imageTarget.sprite = newSprite;
	}

}
