/*
 * Drives the player header: it shows the division badge or legend rank, the star row for the
 * current league, the coin count and the daily-reward icon. Start reads DivisionManager.instance
 * and builds everything through SetHeaderInfo. Update keeps the daily-reward countdown text
 * current. The last header to run Awake is stored in the static instance, so other code can call
 * UpdateCoins or SetHeaderInfo on it. The layout pass waits until the end of the frame before
 * sizing the stars container.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UserHeaderInfo : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so it always points at the most recently awakened header.
    /// </summary>
    public static UserHeaderInfo instance;

	public GameObject divStars;
    public GameObject starPrefab;
    public GameObject starVoidPrefab;
    public Text coins;

    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;
    public Text legentScoreText;

    public rectTransformRedimensioner containerStars;

    public GameObject dailyRewardsReady;
    public GameObject dailyRewardsWaiting;
    public Text dailyRewardsRemainingTime;

    private DivisionManager divisionManager;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () 
    {   
        // This is read in Start rather than Awake, so DivisionManager's own Awake has already run
        // by then.
        divisionManager = DivisionManager.instance;
        SetHeaderInfo();
    }

    /// <summary>
    /// Polls every frame, and when the countdown passes DateTime.Now it switches the reward icon
    /// from waiting to ready, in Home only as SetupDailyRewards does.
    /// </summary>
    private void Update()
    {
        if( !Config.areDailyRewardsOpen ){
            return;
        }

        // The remaining-time text updates every frame while waiting. The icon switch happens only
        // in the Home scene, which matches SetupDailyRewards showing either icon only there.
        DailyRewardsManager dailyRewards = User.instance.dailyRewardsData;
        if( dailyRewards.IsWaiting() ){
            dailyRewardsRemainingTime.text = dailyRewards.nextDay.RemainingToCompactString();
            if( dailyRewards.nextDay < System.DateTime.Now && SceneManager.GetActiveScene().name.Equals( "Home" ) ){
                dailyRewardsReady.SetActive(true);
                dailyRewardsWaiting.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Order matters for the layout: the badge and stars are built first, then ConfigureContainer
    /// sizes the container from them at the end of the frame.
    /// </summary>
    public void SetHeaderInfo()
    {
		ColocarLogoDivision();
		SetupStars();
        SetupDailyRewards();
        coins.text = "x" + User.coins;

        StartCoroutine( ConfigureContainer() );
    }

    /// <summary>
    /// Waits for the end of the frame before reading the legend text's width, then sizes the
    /// container. Legend players are sized by that width, and everyone else by the league's star
    /// count.
    /// </summary>
    private IEnumerator ConfigureContainer()
    {
        yield return new WaitForEndOfFrame();
        if( divisionManager.IsMaxDivision( User.league ) ){
            containerStars.SetupLegend( legentScoreText.GetComponent<RectTransform>().sizeDelta.x );
        }else{
            containerStars.SetupStars( DivisionData.GetNumStarsInLeague( User.league ) );
        }
    }

    /// <summary>
    /// Shows the top-division image with the legend rank, or the coloured normal badge with the
    /// league number, toggling the other elements off. For example, rank 12 reads "12" when the
    /// saved Language is "English" and "12º" otherwise.
    /// </summary>
    public void ColocarLogoDivision()
    {
        if( divisionManager.IsMaxDivision( User.league ) )
        {
            topDivisionImage.gameObject.SetActive( true );
            normalDivisionImage.gameObject.SetActive( false );
            divisionText.gameObject.SetActive( false );

			if(PlayerPrefs.GetString("Language")=="English"){
				legentScoreText.text = User.legendRank.ToString();
			}
			else{
				legentScoreText.text = User.legendRank.ToString()+"º";	
			}
            

            legentScoreText.gameObject.SetActive( true );
        }
        else
        {
            topDivisionImage.gameObject.SetActive( false );
            normalDivisionImage.gameObject.SetActive( true );

            Color color = divisionManager.GetColor( User.league );
            normalDivisionImage.color = color; 

            divisionText.gameObject.SetActive( true );
		    divisionText.text = User.league.ToString();
            divisionText.color = Color.white;

            legentScoreText.gameObject.SetActive( false );
        }
    }


    /// <summary>
    /// Top-division players get no star row. Otherwise it adds filled and empty star prefabs under
    /// divStars. For example, a league with 5 stars and 2 earned gives 2 full and 3 void. If earned
    /// exceeded the total, numVoid would be negative and the void loop would simply not run.
    /// </summary>
    public void SetupStars()
    {
        if( divisionManager.IsMaxDivision( User.league ) ){
            divStars.gameObject.SetActive(false);
            return;
        }

		int numFull = User.stars;
		int numTotal = DivisionData.GetNumStarsInLeague(User.league);
		int numVoid = numTotal - numFull;

		for(int i = 0; i < numFull; i++){
			GameObject star = Instantiate(starPrefab, divStars.transform.position, divStars.transform.rotation);
            star.transform.SetParent(divStars.transform, false);
            Vector3 pos = star.transform.position;
            pos = new Vector3(pos.x,pos.y,0.0f);
			star.transform.localPosition =  pos;
		}

		for(int i=0;i<numVoid;i++){
			GameObject star = Instantiate(starVoidPrefab, divStars.transform.position, divStars.transform.rotation);
			star.transform.SetParent(divStars.transform, false);
            Vector3 pos = star.transform.position;
            pos = new Vector3(pos.x,pos.y,0.0f);
            star.transform.localPosition =  pos;
		}
	}

	/// <summary>
	/// Shows the count with an "x" prefix, so 250 coins reads "x250".
	/// </summary>
	public void UpdateCoins()
	{
		coins.text = "x" + User.coins;
	}

    /// <summary>
    /// Outside Home, or when daily rewards are closed, both icons are hidden. Otherwise exactly one
    /// is active, chosen by whether the rewards are still waiting.
    /// </summary>
    public void SetupDailyRewards()
    {
        string activeScene = SceneManager.GetActiveScene().name;
        bool isActiveInHome = activeScene.Equals( "Home" );

        dailyRewardsReady.SetActive( Config.areDailyRewardsOpen && isActiveInHome && !User.instance.dailyRewardsData.IsWaiting() );
        dailyRewardsWaiting.SetActive( Config.areDailyRewardsOpen && isActiveInHome && User.instance.dailyRewardsData.IsWaiting() );
    }

    public void ShowPremiosLeyenda()
    {
        UIOverlayManager.CreatePopupMejorDivision();
    }
}
