/*
 * Shows the versus screen before a match: names, team names, logos, colours, division badges and
 * profile pictures for both players. It then hides itself after 3.5 seconds and tells GameManager
 * the overlay has finished. Facebook pictures arrive asynchronously through an observer on
 * FacebookFacade that calls LoadPicture, which refreshes both pictures. Bot pictures come straight
 * from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VsUIManager : MonoBehaviour 
{
    [Header("Home User")]
    public Text userTeamName;
    public Text userName;
    public Image maskUser;
    public Image userDivisionContainer;
    public Animator userAnimator;
 
 	[Header("Away User")]
    public Text remoteTeamName;
	public Text remoteName;
    public Image maskRival;
    public Image rivalDivisionContainer;
    public Animator remoteAnimator;

    private Player userPlayer;
    private Player remotePlayer;

    /// <summary>
    /// Returns at once if the screen is already showing, so a second call cannot restart the timer.
    /// The players are stored before anything else because LoadPicture reads them when a picture
    /// arrives.
    /// </summary>
    public void Show(Player userPlayer,Player remotePlayer)
    {
    	if( gameObject.GetActive() )
            return;

        this.userPlayer = userPlayer;
        this.remotePlayer = remotePlayer;

        ConfigureUIPlayer( userPlayer, maskUser );
        ConfigureUIPlayer( remotePlayer, maskRival );

        gameObject.SetActive( true );
        userTeamName.text = FranchiseUtil.getTeamFullName(userPlayer.GetTeamID());
        remoteTeamName.text = FranchiseUtil.getTeamFullName(remotePlayer.GetTeamID());
        userName.text = userPlayer.GetUsername().ToUpper();
        remoteName.text = remotePlayer.GetUsername().ToUpper();

        ConfiguratePlayerDivision( userPlayer.GetDivision(), userDivisionContainer );
        ConfiguratePlayerDivision( remotePlayer.GetDivision(), rivalDivisionContainer );

        // Only the user's animator gets localUser. Both animators start playing together.
        userAnimator.SetBool("localUser", true);
        userAnimator.SetBool("play", true);
        remoteAnimator.SetBool("play", true);

        StartCoroutine( ShowVsUI() );
    }

    /// <summary>
    /// Players with a non-empty Facebook ID register for the image-loaded event and request their
    /// picture. Bots get their sprite immediately. The mask must have children named "UserPicture"
    /// and "TeamLogo", since Transform.Find returns null for a missing child and the GetComponent
    /// call would then throw.
    /// </summary>
    private void ConfigureUIPlayer( Player player, Image maskUser )
    {
        if( player.GetFacebookID() != string.Empty ){
            FacebookFacade.instance.AddObserver( FacebookFacade.Events.LoadImage, LoadPicture, player.GetFacebookID() );
            FacebookFacade.instance.LoadRivalImage( player.GetFacebookID() );
        }else if( player.IsBot() ){
            Image userPicture = maskUser.transform.Find( "UserPicture" ).GetComponent<Image>();
            userPicture.sprite = player.GetSprite();
        }

        TeamLogoAdapter logoUser = maskUser.transform.Find( "TeamLogo" ).GetComponent<TeamLogoAdapter>();
        logoUser.Setup( player.GetTeamID() );

        maskUser.color = FranchiseUtil.GetColorPrincipalTeam( player.GetTeamID(), true );
    }

    /// <summary>
    /// Leaves the current picture in place when the facade has no image for that ID yet. This
    /// happens when only one of the two pictures has finished loading.
    /// </summary>
    private void LoadImage( string userFBID, Image imageTarget )
    {
        Sprite fotoRecuperada =  FacebookFacade.instance.GetImage( userFBID );
        if ( fotoRecuperada == null ){
            return;
        }
        
        imageTarget.sprite = fotoRecuperada;
    }

    /// <summary>
    /// For the top division, the coloured container image and number are hidden and the
    /// "Background" child is shown. Otherwise the container takes the division colour and shows the
    /// division number.
    /// </summary>
    private void ConfiguratePlayerDivision( int userDivision, Image divisionContainer )
    {
        DivisionManager divisionManager = DivisionManager.instance;

        Text divisionText = divisionContainer.transform.Find("DivisionText").GetComponent<Text>();
        Image backDivision = divisionContainer.transform.Find("Background").GetComponent<Image>();
        if( divisionManager.IsMaxDivision( userDivision ) )
        {
            divisionContainer.enabled = false;
            divisionText.gameObject.SetActive( false );
            backDivision.gameObject.SetActive( true );
        }else{
            Color color = divisionManager.GetColor(userDivision);
            divisionContainer.color = color; 
            divisionText.text = userDivision.ToString();
        }
    }

    /// <summary>
    /// The screen stays up for 3.5 seconds. FinishVSOverlay is called before the object deactivates
    /// itself.
    /// </summary>
    IEnumerator ShowVsUI()
    {
        yield return new WaitForSeconds( 3.5f );
        GameManager.instance.FinishVSOverlay();
        gameObject.SetActive(false);
    }

    
    /// <summary>
    /// Runs on each image-loaded event and reloads both pictures from the facade cache, so it does
    /// not matter which player's image triggered it.
    /// </summary>
    private void LoadPicture()
    {
        Image rivalPic = maskRival.transform.Find("UserPicture").GetComponent<Image>();
        LoadImage( remotePlayer.GetFacebookID(), rivalPic );

        //Bajo la de la propia aficion
        rivalPic = maskUser.transform.Find("UserPicture").GetComponent<Image>();
        LoadImage( userPlayer.GetFacebookID(), rivalPic );
    }
}
