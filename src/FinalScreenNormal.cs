/*
 * Shows the end-of-match screen for a normal game. SetData pays flip coins plus a result bonus
 * unless the user's coin limit is reached, and it labels the outcome. It then hands off to
 * WinMatch, DrawMatch or LoseMatch, which change User stars and league, pick the follow-up button,
 * log analytics and rebuild the star row under starParent. After those return, SetData writes the
 * stars-needed hint and the division badge from the updated User league, so both reflect the
 * result. gm is assigned at the start of SetData because the star row plays its sound through it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalScreenNormal : MonoBehaviour
{
    public Text victoryText;
    public GameObject starParent;
    public Text rewardCoinsFlips;
    public Text rewardCoinsWin;
    public Text rewardWinText;
    public Text rewardCoinsTotal;
    public Text starsNeededText;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;
    public GameObject btn_Continuar;
    public GameObject btn_Compuesto;
    public GameObject btn_2XCoins;
    /// <summary>
    /// Result bonus that SetData shows and pays. It is forced to 0 on a loss, but on a win or draw
    /// it keeps its current value when the coin limit is reached.
    /// </summary>
    private int rewardCoins = 0;

    public GameObject fullStarPrefab;
    public GameObject emptyStarPrefab;
    public GameObject winStarPrefab;
    public GameObject loseStarPrefab;

    private GameManager gm = null;

    public void SetData(int result, int flips, bool disconnection)
    {
        gm = GameManager.instance;
        DoubleCoin dc = DoubleCoin.instance;
        // The popup is raised only on the match where the limit is first crossed; the
        // coinsLimitReached checks below then keep the flip and bonus coins from being assigned.
        if (User.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }
        int rewardCoinsFlips = 0;
        if (!User.coinsLimitReached)
        {
            rewardCoinsFlips = flips * Config.coinsFlip;
        }
        if (result == 0)
        {
            victoryText.text = I18NDictionary.Get("game_draw");
            rewardWinText.text = I18NDictionary.Get("game_draw_bonus");
            if (!User.coinsLimitReached)
            {
                rewardCoins = Config.coinsDraw;
            }
            DrawMatch();
            // Each outcome passes a different multiple of Config.probabilidadDobleCoins to
            // DoubleCoin: 10 for a draw, 2 for a win and 20 for a loss.
            dc.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 10);
        }
        else if (result == 1)
        {
            victoryText.text = I18NDictionary.Get("game_victory");
            rewardWinText.text = I18NDictionary.Get("game_win_bonus");
            if (!User.coinsLimitReached)
            {
                rewardCoins = Config.coinsWin;
            }
            WinMatch();
            dc.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 2);
        }
        else
        {
            victoryText.text = I18NDictionary.Get("game_defeat");
            rewardWinText.text = I18NDictionary.Get("game_defeat");
            rewardCoins = 0;
            dc.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 20);
            LoseMatch(disconnection);
            // The doubling offer appears only on a loss that earned flip coins, and only when
            // DoubleCoin's random roll succeeds. The continue button is then relabelled, and its
            // I18N key is changed too so it keeps the new text.
            if (rewardCoinsFlips > 0 && dc.RandomDoubleCoin())
            {
                btn_2XCoins.SetActive(true);
                Text txt = btn_Continuar.GetComponentInChildren<Text>();
                I18N i18N = btn_Continuar.GetComponentInChildren<I18N>();
                i18N.key = "noThanks";
                txt.text = I18NDictionary.Get("noThanks");
            }
        }
        // Runs after the outcome handlers, so it uses the updated stars. Example: in a league of 5
        // stars with User.stars at 3, the hint reads 5 - 3 + 1 = 3 more stars. League 1 and below
        // show no hint.
        if (User.league > 1)
        {
            starsNeededText.text = I18NDictionary.Get("you_need")
               + " " + (DivisionData.GetNumStarsInLeague(User.league) - User.stars + 1) + " "
               + I18NDictionary.Get("more_stars_promoted");
        }
        else
        {
            starsNeededText.text = string.Empty;
        }
        SetupDivision(User.league);
        victoryText.gameObject.SetActive(true);
        this.rewardCoinsFlips.text = rewardCoinsFlips.ToString();
        rewardCoinsWin.text = rewardCoins.ToString();
        rewardCoinsTotal.text = (rewardCoinsFlips + rewardCoins).ToString();
        // The user receives the flip coins plus the bonus, the same sum displayed as the total.
        User.coins += rewardCoinsFlips + rewardCoins;
    }

    /// <summary>
    /// Leaves the room first in both branches. If the user has just gained tournament access, the
    /// access screen is shown instead of loading Home. Otherwise Photon's message queue is paused,
    /// so no network messages are dispatched while the Home scene loads.
    /// </summary>
    public void BackHome()
    {
        NetworkManager.instance.LeaveRoom();
        if (User.JustAllowAccessTournaments())
        {
            GameManager.instance.DisplayScreenAllowAccessTournament();
            return;
        }
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Home");
    }

    /// <summary>
    /// Result 1 (a league change on a win) shows the compound button; every other case shows the
    /// continue button.
    /// </summary>
    private void ActivarBoton(int resultado)
    {
        if (resultado == 1)
        {
            btn_Compuesto.SetActive(true);
        }
        else
        {
            btn_Continuar.SetActive(true);
        }
    }
    public void boton_dobleCoins()
    {
        DoubleCoin.instance.Btn_2x();
    }
    /// <summary>
    /// Rebuilds the star row from User.stars after it has already been changed. A positive value
    /// marks the newest star as won, a negative one adds a lost star after the remaining full ones,
    /// and zero shows only full and empty stars. Example with a 5-star league: a win up to 3 stars
    /// gives 2 full, 1 won and 2 empty; a loss down to 2 gives 2 full, 1 lost and 2 empty.
    /// </summary>
    private void SetStars(int stars)
    {
        if (stars > 0)
        {
            gm.sound.PlayFx("llenarEstrella", 1f);
            for (int i = 0; i < User.stars; i++)
            {
                if (i < User.stars - 1)
                {
                    GameObject go = Instantiate(fullStarPrefab);
                    go.transform.SetParent(starParent.transform, false);
                }
                else
                {
                    GameObject go = Instantiate(winStarPrefab);
                    go.transform.SetParent(starParent.transform, false);
                }
            }
            for (int i = User.stars; i < DivisionData.GetNumStarsInLeague(User.league); i++)
            {
                GameObject go = Instantiate(emptyStarPrefab);
                go.transform.SetParent(starParent.transform, false);
            }
        }
        else if (stars < 0)
        {
            for (int i = 0; i < User.stars; i++)
            {
                GameObject go = Instantiate(fullStarPrefab);
                go.transform.SetParent(starParent.transform, false);
            }
            {
                GameObject go = Instantiate(loseStarPrefab);
                go.transform.SetParent(starParent.transform, false);
            }
            for (int i = User.stars + 1; i < DivisionData.GetNumStarsInLeague(User.league); i++)
            {
                GameObject go = Instantiate(emptyStarPrefab);
                go.transform.SetParent(starParent.transform, false);
            }
        }
        else if (stars == 0)
        {
            for (int i = 0; i < User.stars; i++)
            {
                GameObject go = Instantiate(fullStarPrefab);
                go.transform.SetParent(starParent.transform, false);
            }
            for (int i = User.stars; i < DivisionData.GetNumStarsInLeague(User.league); i++)
            {
                GameObject go = Instantiate(emptyStarPrefab);
                go.transform.SetParent(starParent.transform, false);
            }
        }
    }
    /// <summary>
    /// Increases stars and compares the league before and after to detect a promotion. On promotion
    /// the compound button is shown, and the shared event gets User.league when it is above 0, or
    /// User.legendRank otherwise. Without a league change the continue button is shown.
    /// </summary>
    public void WinMatch()
    {
        AnalyticsPRINOTRA.Log_Win_Star();
        int lastLeague = User.league;
        User.IncreaseStars();
        if (User.league != lastLeague)
        {
            if (User.league > 0)
            {
                AnalyticsPRINOTRA.Event_Division_up(User.league, User.stars);
                // Achievements are reported only when the new league equals 15 or 5.
                if (User.league == 15)
                {
                    GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division15);
                }
                else if (User.league == 5)
                {
                    GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division5);
                }
                ActivarBoton(1);
                AnalyticsPRINOTRA.Event_Shared_division_up(User.league);
            }
            else
            {
                ActivarBoton(1);
                AnalyticsPRINOTRA.Event_Shared_division_up(User.legendRank);
            }
        }
        else
        {
            ActivarBoton(0);
        }
        SetStars(1);
        AnalyticsPRINOTRA.Event_Finish_Game_Won(User.league, User.stars);
    }
    /// <summary>
    /// The lost-star row is drawn only when ReduceStars reports a removed star without a league
    /// change. When no star is removed or the league drops, no star row is built here. The
    /// abandoned flag only selects the analytics tag.
    /// </summary>
    public void LoseMatch(bool abandoned)
    {
        bool haveLostLeague = false;
        int lastLeague = User.league;
        bool starReduced = User.ReduceStars();
        if (starReduced)
        {
            haveLostLeague = User.league != lastLeague;
            if (!haveLostLeague)
            {
                SetStars(-1);
            }
        }
        ActivarBoton(0);
        if (abandoned)
        {
            AnalyticsPRINOTRA.Event_Finish_Game_Lost(User.league, User.stars, "Abandoned");
        }
        else
        {
            AnalyticsPRINOTRA.Event_Finish_Game_Lost(User.league, User.stars, "NotAbandoned");
        }
        if (haveLostLeague)
        {
            AnalyticsPRINOTRA.Event_Division_down(User.league, User.stars);
        }
    }
    public void DrawMatch()
    {
        ActivarBoton(0);
        AnalyticsPRINOTRA.Event_Finish_Game_Draw(User.league, User.stars);
        SetStars(0);
    }
    /// <summary>
    /// The max division shows the top badge and hides the number. Any other division tints the
    /// normal badge with DivisionManager's colour and prints the division number in white.
    /// </summary>
    private void SetupDivision(int division)
    {
        DivisionManager divisionManager = DivisionManager.instance;
        if (divisionManager.IsMaxDivision(division))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            Color color = divisionManager.GetColor(division);
            normalDivisionImage.color = color;
            divisionText.text = division.ToString();
            divisionText.color = Color.white;
        }
    }
}
