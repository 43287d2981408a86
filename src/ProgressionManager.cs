/*
 * Builds the end-of-match results screen as soon as it starts. Start compares the two scores and
 * calls WinMatch, LoseMatch or DrawMatch once. Outside private matches, those methods change the
 * user's stars and league, lay out one star prefab per slot of the current league under
 * starParent, and report the result to analytics. In every case they show and add the coins
 * earned. Start then fills the division badge and the stars-needed text for ranked matches and
 * scales the star row to the screen width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressionManager : MonoBehaviour {

    public static ProgressionManager instance;

    public GameObject fullStarPrefab;
    public GameObject emptyStarPrefab;
    public GameObject winStarPrefab;
    public GameObject loseStarPrefab;
    public GameObject starParent;
    public GameObject leagueIcon;

    public Text starsNeededText;
    public Text flipCoins;
    public Text resultCoins;
    public Text totalCoins;

    public Image divisionImage;
    public Text divisionText;


    public Image topDivisionImage;

	/// <summary>
	/// Set by WinMatch when a star gain moves the user into a different league above 0.
	/// </summary>
	public bool ligaUp;

	private GameManager gm;

    void Awake() {
        instance = this;
    }
    
    public void Start() {
        gm = GameManager.instance;
        if (gm.userPlayer.getScore() > gm.remotePlayer.getScore())
        {
            WinMatch();
        }
        else if (gm.userPlayer.getScore() < gm.remotePlayer.getScore())
        {
            LoseMatch();
        }
        else
        {
            DrawMatch();
        }

        if (!PhotonManager.isPrivateMatch)
        {
            ConfigurateDivision();

            if (User.league > 1)
            {
                // Stars needed are the league's star count minus the current stars plus one: a
                // league of 5 stars with 3 held gives 3. Leagues 1 and below show no text.
                starsNeededText.text = I18NDictionary.Get("you_need") + " " + (DivisionData.GetNumStarsInLeague(User.league) - User.stars + 1)
                + " " + I18NDictionary.Get("more_stars_promoted");
            }
            else
            {
                starsNeededText.text = "";
            }
        }
        // The scale grows with screen width: 350 px wide gives 1.5, and 700 px gives 3.
        float scale = (Screen.width * 1.5f) / 350;//UI
        starParent.transform.localScale = new Vector3(scale, scale, scale);

    }

    void ConfigurateDivision() {
        DivisionManager dm = DivisionManager.instance;
        // The top division hides the coloured badge and number and shows its own image instead.
        if (dm.IsMaxDivision(User.league)) {
            divisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
            topDivisionImage.gameObject.SetActive(true);
        } else {
            Color c = dm.GetColor(User.league);
            divisionImage.color = c;
            divisionText.text = User.league.ToString();
        }
    }

    public void WinMatch()
    {
        if (!PhotonManager.isPrivateMatch)
        {
            AnalyticsPRINOTRA.Log_Win_Star();
            int lastLeague = User.league;
            User.IncreaseStars();

			// A league change after IncreaseStars counts as promotion only for leagues above 0.
			// Reaching league 5 or 15 reports the matching achievement.
			if (User.league != lastLeague && User.league>0) {
                AnalyticsPRINOTRA.Event_Division_up(User.league, User.stars);

				ligaUp = true;
				if (User.league == 15) {
					GPGServices.ReportAchievement (GPGServices.GPGAchievement.Division15);
				}	

				if (User.league == 5) {
					GPGServices.ReportAchievement (GPGServices.GPGAchievement.Division5);
				}	
			}

            gm.sound.PlayFx("FinalVictoria", 1);

            // The last filled slot uses the win star so the gained star stands out. With 3 stars,
            // the row has two full stars, then one win star, then empty slots up to the league's
            // star count.
            for (int i = 0; i < User.stars; ++i)
            {
                if (i < User.stars - 1)
                {

                    GameObject star = Instantiate(fullStarPrefab);
                    star.transform.SetParent(starParent.transform);
                }
                else
                {

                    GameObject star = Instantiate(winStarPrefab);
                    star.transform.SetParent(starParent.transform);
                }
            }

            for (int i = User.stars; i < DivisionData.GetNumStarsInLeague(User.league); ++i)
            {
                GameObject star = Instantiate(emptyStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
        }
        
        // Private matches pay only the per-flip coins. Ranked wins add Config.coinsWin, so a score
        // of 4 pays coinsWin plus 4 times coinsFlip.
        if (PhotonManager.isPrivateMatch)
        {
            flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();
            totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();

            User.coins += gm.userPlayer.score * Config.coinsFlip;
        }
        else {
            resultCoins.text = Config.coinsWin.ToString();
            flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();
            totalCoins.text = (Config.coinsWin + gm.userPlayer.score * Config.coinsFlip).ToString();

            User.coins += Config.coinsWin + gm.userPlayer.score * Config.coinsFlip;
        }

        

        AnalyticsPRINOTRA.Event_Finish_Game_Won(User.league, User.stars);
    }

    public void LoseMatch()
    {
        bool loseDivision = false;
        if (!PhotonManager.isPrivateMatch)
        {
            int lastLeague = User.league;
            // loseDivision is true only when ReduceStars returns true and the league changed. It
            // triggers the division-down event at the end.
            if (User.ReduceStars())
            {
                loseDivision = User.league != lastLeague;
            }


            for (int i = 0; i < User.stars; ++i)
            {
                GameObject star = Instantiate(fullStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
            // One lose star follows the user's current stars for the star just taken, so empty
            // slots start at stars + 1 and the row keeps the league's star count.
            GameObject liststar = Instantiate(loseStarPrefab);
            liststar.transform.SetParent(starParent.transform);

            for (int i = User.stars + 1; i < DivisionData.GetNumStarsInLeague(User.league); ++i)
            {
                GameObject star = Instantiate(emptyStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
        }

        // Both branches pay the same per-flip coins; a loss adds no bonus.
        if (PhotonManager.isPrivateMatch)
        {
            flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();
            totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();

            User.coins += gm.userPlayer.score * Config.coinsFlip;
        }
        else
        {
            flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();
            totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();

            User.coins += gm.userPlayer.score * Config.coinsFlip;
        }

        // The analytics reason is "Abandoned" when GameManager reports that a player has left.
        if (gm.playerHasLeft())
        {
            AnalyticsPRINOTRA.Event_Finish_Game_Lost(User.league, User.stars, "Abandoned");
        }
        else
        {
            AnalyticsPRINOTRA.Event_Finish_Game_Lost(User.league, User.stars, "NotAbandoned");
        }

        if(loseDivision)
        {
            AnalyticsPRINOTRA.Event_Division_down(User.league, User.stars);
        }
    }

    public void DrawMatch()
    {
        // A draw leaves the stars unchanged and only redraws the full and empty slots.
        if (!PhotonManager.isPrivateMatch)
        {
            for (int i = 0; i < User.stars; ++i)
            {
                GameObject star = Instantiate(fullStarPrefab);
                star.transform.SetParent(starParent.transform);
            }

            for (int i = User.stars; i < DivisionData.GetNumStarsInLeague(User.league); ++i)
            {
                GameObject star = Instantiate(emptyStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
        }

        if (PhotonManager.isPrivateMatch)
        {
            flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();
            totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();

            User.coins += gm.userPlayer.score * Config.coinsFlip;
        }
        else
        {
            // The draw bonus text is set only when resultCoins is assigned, but the bonus is still
            // added to the total and to the user's coins.
            if (resultCoins != null)
            {
                resultCoins.text = Config.coinsDraw.ToString();
            }
            flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString();
            totalCoins.text = (Config.coinsDraw + gm.userPlayer.score * Config.coinsFlip).ToString();

            User.coins += Config.coinsDraw + gm.userPlayer.score * Config.coinsFlip;
        }

        AnalyticsPRINOTRA.Event_Finish_Game_Draw(User.league, User.stars);
    }

	/// <summary>
	/// Returns false for division 15 and above, and true below it.
	/// </summary>
	public bool CanDowngradeDivision(int division){
		if (division >= 15) {
			return false;
		}
		return true;
	}
}
