/*
 * Shares a screenshot of a promotional card for the player's team and division through the native
 * Facebook share composer. AbstractShareMatch opens the share view, and when sharing finishes it
 * logs analytics and destroys the overlay unless canDestroy is false. ViralGame fills in the team
 * logos, division badge or legend rank and store icons in Init, then calls the share immediately,
 * so the screenshot captures the state Init just set. Its FinishedSharing override adds a
 * division-up event before the base handling.
 */
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;

public abstract class AbstractShareMatch : MonoBehaviour
{
  	/// <summary>
  	/// Subclasses can set this to false so the overlay survives the end of sharing.
  	/// </summary>
  	protected bool canDestroy = true;

    /// <summary>
    /// The composer gets empty text plus a screenshot. FinishedSharing is passed as the completion
    /// callback, so it runs whatever the share result is.
    /// </summary>
    protected void ShareScreenshotOnFB()
    {
        FBShareComposer shareComposer = new FBShareComposer ();

        // Setting properties
        shareComposer.Text = string.Empty;
        shareComposer.AttachScreenShot ();

        // Show sharing view
        NPBinding.Sharing.ShowView( shareComposer, FinishedSharing );
    }

    /// <summary>
    /// The result argument is not examined. Events are sent first, and the GameObject is then
    /// destroyed, with any exception from Destroy caught and logged.
    /// </summary>
    protected virtual void FinishedSharing( eShareResult _result )
    {   
        SendEvents();
			
        if (canDestroy) {
            try{
                GameObject.Destroy (this.gameObject);
            }catch{
                Debug.Log( "Error al destruir el Screenshot" );
            }
        }
   	}

    /// <summary>
    /// Does nothing without a GameManager. Otherwise it logs either the friend-match event or the
    /// normal shared-game event, based on conAmigo.
    /// </summary>
    protected virtual void SendEvents()
    {
        if( GameManager.instance == null ) return;

        if ( !GameManager.instance.conAmigo ){
            AnalyticsPRINOTRA.Event_Shared_Game( GetUserRankingOrDivision() );
        }else{
            AnalyticsPRINOTRA.Event_Shared_game_won_friend( GetUserRankingOrDivision() );   
        }
    }

    /// <summary>
    /// The returned number means different things: the legend rank in the top division and the
    /// league number everywhere else.
    /// </summary>
    protected int GetUserRankingOrDivision()
    {
        if( DivisionManager.instance.IsMaxDivision( User.league ) ){
            return User.legendRank;
        }else{
            return User.league;
        }
    }
}

/**
Control de la carta para el viral en facebook
**/
public class ViralGame : AbstractShareMatch 
{
 	public List<Image> estrellas;
	public Text legendText;
    public GameObject normalLeague;
    public GameObject legendLeague;
    public Sprite fullStar;
    public Sprite voidStar;
    public Image divisionImage;
    public Text divisionText;
    public Image topDivisionImage;
	public GameObject AppleStoreIcon;
	public GameObject AndroidStoreIcon;
	public TeamLogoAdapter logo;	
    public TeamLogoAdapter logoLegend;

    private ProgressionManager PM;

	/// <summary>
	/// PM is cached here for FinishedSharing. The Android store icon is always shown and the Apple
	/// one always hidden. Sharing starts as the last step, after all visuals are set.
	/// </summary>
	public void Init()
	{
        PM = ProgressionManager.instance;
        DivisionManager divisionManager =  DivisionManager.instance;

		logo.Setup ((int)Services.instance.currentFranchise);
        logoLegend.Setup((int)Services.instance.currentFranchise);
		
        if( !divisionManager.IsMaxDivision( User.league ) ){
            SetupNormalDivision();
        }else{
            SetupTopDivision();
        }

		AndroidStoreIcon.SetActive (true);
		AppleStoreIcon.SetActive (false);

		ShareScreenshotOnFB();
	}

    private void SetupTopDivision()
    {
        normalLeague.SetActive( false );
        legendLeague.SetActive( true );

        legendText.text = User.legendRank.ToString();
    }

    /// <summary>
    /// Shows as many star images as the league has stars and hides the rest. Of the visible ones,
    /// the first two use fullStar and the others voidStar. For example, a 3-star league with 5
    /// images gives images 0 and 1 full, image 2 void, and images 3 and 4 hidden.
    /// </summary>
    private void SetupNormalDivision()
    {
        normalLeague.SetActive( true );
        legendLeague.SetActive( false );
        ConfigurateDivision();

        int fullStrs = DivisionData.GetNumStarsInLeague( User.league );
        int cuentaEstrella = 0;
        foreach(Image star in estrellas)
        {
            if( cuentaEstrella < fullStrs ){
                star.gameObject.SetActive(true);
                if( cuentaEstrella <= 1 ){
                    star.sprite = fullStar;
                }else{
                    star.sprite = voidStar;
                }
            }else{
                star.gameObject.SetActive(false);
            }

    		cuentaEstrella++;
    	}
    }

    private void ConfigurateDivision()
    {
        DivisionManager divisionManager = DivisionManager.instance;

        if( divisionManager.IsMaxDivision( User.league ) )
        {
            divisionImage.gameObject.SetActive( false );
            divisionText.gameObject.SetActive( false );
            topDivisionImage.gameObject.SetActive( true );
        }else{
            Color color = divisionManager.GetColor( User.league );
            divisionImage.color = color; 

            divisionText.text = User.league.ToString();
        }
    }

    /// <summary>
    /// If ProgressionManager flagged a league promotion, this logs the division-up share before the
    /// base class sends its events and destroys the overlay.
    /// </summary>
    protected override void FinishedSharing( eShareResult _result )
    {   
        if( PM != null && PM.ligaUp ) {
            AnalyticsPRINOTRA.Event_Shared_division_up( GetUserRankingOrDivision() );
        }

        base.FinishedSharing( _result );   
    }
}
