/*
 * Sends Google Analytics screen views, events and purchase records from anywhere in the game
 * through static methods that all share one GoogleAnalyticsV4 component. Awake stores that
 * component in a static field, so an instance must have awoken before any static call; otherwise
 * each call throws on the null field. Awake also starts two timers that report play-time
 * milestones once per install, tracked through PlayerPrefs flags. Most methods build one
 * EventHitBuilder with category, action, label and value, put division numbers into custom
 * dimension 1 and coin or player counts into custom metrics, and echo the hit to the console when
 * a static switch is on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Unity adds GoogleAnalyticsV4 to the same GameObject when this component is added and refuses to
/// remove it while this one is attached, so GetComponent in Awake finds it.
/// </summary>
[RequireComponent(typeof(GoogleAnalyticsV4))]
public class AnalyticsPRINOTRA : MonoBehaviour
{
    /// <summary>
    /// Console echo switch shared by every method. While it is false none of the Debug.Log calls
    /// run, but the analytics hits are sent either way.
    /// </summary>
    static bool log = false;
    /// <summary>
    /// Static so the static methods can reach it without an instance reference. It is assigned only
    /// in Awake, so if more than one instance wakes, the component of the last one to wake is used.
    /// </summary>
    static GoogleAnalyticsV4 googleAnalytics = null;

    void Awake()
    {
        // Cached before the coroutines start, because both of them end by calling static methods
        // that read this field.
        googleAnalytics = GetComponent<GoogleAnalyticsV4>();
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install both checks pass.
        // The flag is written only after the event is sent, so if the app closes before 60 seconds
        // the timer starts again on the next launch.
        if (PlayerPrefs.GetInt("sesenta") < 1)
            StartCoroutine(Espera_Sesenta());
        // Starts alongside the first timer, not after it. Both count from this Awake, so this
        // milestone arrives 120 seconds after the 60-second one.
        if (PlayerPrefs.GetInt("cientoOchenta") < 1)
            StartCoroutine(Espera_CientoOchenta());
    }
    /// <summary>
    /// Each Log_ method reports one screen view under a fixed name. The name sent can differ from
    /// the method name: Log_Selection sends Line_up, Log_Packs sends Store and Log_Win_Star sends
    /// Won_Lost_Star.
    /// </summary>
    public static void Log_Home()
    {
        googleAnalytics.LogScreen("Home");
        if (log) Debug.Log("Log Home");
    }

    public static void Log_Board()
    {
        googleAnalytics.LogScreen("Board");
        if (log) Debug.Log("Log Board");
    }
    
    public static void Log_Selection()
    {
        googleAnalytics.LogScreen("Line_up");
        if (log) Debug.Log("Line_up");
    }

    public static void Log_Packs()
    {
        googleAnalytics.LogScreen("Store");
        if (log) Debug.Log("Store");
    }

    public static void Log_Win_Star()
    {
        googleAnalytics.LogScreen("Won_Lost_Star");
        if (log) Debug.Log("Won_Lost_Star");
    }

    public static void Log_Division_up() 
    {
        googleAnalytics.LogScreen("Division_up");
        if (log) Debug.Log("Log Division_Up");
    }

    public static void Log_You_win() 
    {
        googleAnalytics.LogScreen("You_win");
        if (log) Debug.Log("Log You_win");
    }
    
    public static void Log_You_lose() 
    {
        googleAnalytics.LogScreen("You_lose");
        if (log) Debug.Log("Log you_lose");
    }

    public static void Collection() 
    {
        // The screen is reported under the exact string Colection, so any report filtering for
        // this screen must match that text.
        googleAnalytics.LogScreen("Colection");
        if (log) Debug.Log("Colection");
    }



    // ONBOARDIG
    public static void Event_Begin_Tutorial(string Fb_Anonimous, string Refered_NotRefered) 
    {
        // Dimension 1 is the fixed text 20 here, not a caller value. Dimension 3 takes the
        // Facebook-or-anonymous text and dimension 5 the referral text, both passed through as
        // given.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("Begin_Tutorial").SetEventLabel("Begin_Tutorial").SetEventValue(0).SetCustomDimension(1,"20").SetCustomDimension(3,Fb_Anonimous).SetCustomDimension(5,Refered_NotRefered));
        if (log) Debug.Log("Event_Begin_Tutorial: " +Fb_Anonimous + " " + Refered_NotRefered);
    }

    public static void Event_Finish_Tutorial_Step(string name_step) 
    {
        // The step name becomes the label, so every step is grouped under the single
        // Finish_Tutorial_Step action and told apart by label.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("Finish_Tutorial_Step").SetEventLabel(name_step).SetEventValue(0));
        if (log) Debug.Log("Event_Finish_Tutorial_Step: " + name_step);
    }
    
    public static void Event_Initial_Coins(int initialCoins, int Coins_Won_Number)
    {
        // The event value holds the starting coin count. The coins-won count goes to custom metric
        // 1 as decimal text, the slot every other coin-reward event in this class uses.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("Initial_Coins").SetEventLabel(string.Empty).SetEventValue(initialCoins).SetCustomMetric(1, Coins_Won_Number.ToString()));
        if (log) Debug.Log("Initial_Coins: " + initialCoins + " " + Coins_Won_Number);
    }

    public static void Event_Initial_Players(int initialPlayers, int Players_Won_Number)
    {
        // The players-won count goes to metric 5, the slot shared by every players-won figure in
        // this class.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("Initial_Players").SetEventLabel(string.Empty).SetEventValue(initialPlayers).SetCustomMetric(5,Players_Won_Number.ToString()));
        if (log) Debug.Log("Initial_Players: " + initialPlayers + " " + Players_Won_Number);
    }

    public static void Event_FB_Connect(int coins_won_number)
    {
        // Writes the literal Fb into dimension 3, the same slot Event_Begin_Tutorial fills from
        // its caller, and puts the coin reward into metric 1.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("FB_connect").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(3, "Fb").SetCustomMetric(1,coins_won_number.ToString()));
        if (log) Debug.Log("FB_Connect");
    }

    public static void Open_First_Pack(int Division_Number, int Players_Won_Number)
    {
        // The division goes to dimension 1 and the players won to metric 5. The console echo
        // appends the division with no separator, so division 3 prints as Open_First_Pack3.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("Open_First_Pack").SetEventLabel("Open_First_Pack").SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomMetric(5, Players_Won_Number.ToString()));
        if (log) Debug.Log("Open_First_Pack" + Division_Number.ToString());
    }

    public static void Team_Selected(string team) 
    {
        // The team name is sent as the label, so each team shows as its own label under one
        // action.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("Team_Selected").SetEventLabel(team).SetEventValue(0));
        if (log) Debug.Log("Team_Selected: " + team);
    }

    /// <summary>
    /// This method checks no flag itself. The once-per-install guard lives in Awake and
    /// Espera_Sesenta, which set sesenta after calling it.
    /// </summary>
    public static void Sixty_secs_ingame()
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("60_secs_ingame").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("60_secs_ingame");
    }

    /// <summary>
    /// Sent by Espera_CientoOchenta. Like the 60-second event, it has no guard of its own.
    /// </summary>
    public static void oneHundredAndAighty_secs_ingame()
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("180_secs_ingame").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("180_secs_ingame");
    }

    public static void First_game_Finished() 
    {
        // Once-per-install guard. A missing key reads 0, so the hit is sent and the key is then
        // set to 1, and later calls return without sending. Clearing PlayerPrefs makes it send
        // again.
        if (PlayerPrefs.GetInt("First_game_Finished") == 0)
        {
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("First_game_Finished").SetEventLabel(string.Empty).SetEventValue(0));
            if (log) Debug.Log("First_game_Finished");
            PlayerPrefs.SetInt("First_game_Finished", 1);
        }
    }

    public static void First_game_Began() 
    {
        // Uses its own key, independent of First_game_Finished, so either flag can be set without
        // the other.
        if (PlayerPrefs.GetInt("First_game_Began") == 0)
        {
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Onboarding").SetEventAction("First_game_Began").SetEventLabel(string.Empty).SetEventValue(0));
            if (log) Debug.Log("First_game_Began");
            PlayerPrefs.SetInt("First_game_Began", 1);
        }
    }

    //GAME
    public static void Event_Begin_Game(int Division_Number, int SubDivision_Number,int Coins_User_Number, int Players_User_Number) 
    {
        // Dimension 1 carries the division and dimension 2 the subdivision, while metrics 3 and 4
        // carry the coins and players the user holds. Every number is sent as decimal text through
        // ToString.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Begin_Game").SetEventLabel("Begin_Game").SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()).SetCustomMetric(3, Coins_User_Number.ToString()).SetCustomMetric(4, Players_User_Number.ToString()));
        if (log) Debug.Log("Begin_Game: " + Division_Number + " " + SubDivision_Number + " " + Coins_User_Number + " " + Players_User_Number);
    }

    public static void Event_Begin_Game_with_bot() 
    {
        // The label repeats the action text instead of being empty.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Begin_Game_with_Bot").SetEventLabel("Begin_Game_with_Bot").SetEventValue(0));
        if (log) Debug.Log("Begin_Game_with_bot");
    }

    public static void Event_Begin_Game_Friend() 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Begin_Game_Friend").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Begin_Game_with_friend");
    }

    public static void Event_Movement_in_game(int movement) 
    {
        // The movement number becomes the label text. For example, 7 is sent as label 7, so each
        // distinct value forms its own label.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Movement_in_game").SetEventLabel(movement.ToString()).SetEventValue(0));
        if (log) Debug.Log("Movement_in_game " + movement.ToString());
    }

    public static void Event_Finish_Game(int points1, int points2, int Division_Number, int SubDivision_Number, string Abandoned_NotAbandoned, int Coins_Won_Number) 
    {
        // The label joins both scores with a hyphen: points1 3 and points2 1 give 3-1. Dimension 4
        // takes the abandoned text as passed, and the coins won go to metric 1. The console echo
        // leaves the scores out.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Finish_Game").SetEventLabel(points1 + "-" + points2).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()).SetCustomDimension(4, Abandoned_NotAbandoned).SetCustomMetric(1, Coins_Won_Number.ToString()));
        if (log) Debug.Log("Finish_Game: " + Division_Number + " " + SubDivision_Number + " " + Abandoned_NotAbandoned + " " + Coins_Won_Number);
    }

    public static void Event_Finish_Game_Lost(int Division_Number, int SubDivision_Number, string Abandoned_NotAbandoned) 
    {
        // Same dimensions as Finish_Game, including the abandoned text in dimension 4, but with no
        // label and no coin metric.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Finish_Game_Lost").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()).SetCustomDimension(4, Abandoned_NotAbandoned));
        if (log) Debug.Log("Finish_Game_Lost: " + Division_Number + " " + SubDivision_Number + " " + Abandoned_NotAbandoned);
    }

    public static void Event_Finish_Game_Won(int Division_Number, int SubDivision_Number) 
    {
        // Won, Draw and Movement_time_out all send only the division and subdivision pair in
        // dimensions 1 and 2, with an empty label and a value of 0.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Finish_Game_Won").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()));
        if (log) Debug.Log("Finish_Game_Won: " + Division_Number + " " + SubDivision_Number);
    }

    public static void Event_Abandoned_Game() 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Abandoned_Game").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Event_Abandoned_Game");
    }

    public static void Event_Game_Won_Begin_First() 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Game_Won_Begin_First").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Game_Won_Begin_First");
    }

    public static void Event_Finish_Game_Draw(int Division_Number, int SubDivision_Number) 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Finish_Game_Draw").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()));
        if (log) Debug.Log("Finish_Game_Draw: " + Division_Number + " " + SubDivision_Number);
    }

    public static void Movement_time_out(int Division_Number, int SubDivision_Number)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Movement_time_out").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()));
        if (log) Debug.Log("Movement_time_out: " + Division_Number + " " + SubDivision_Number);
    }

    public static void Event_Division_up(int Division_Number, int SubDivision_Number) 
    {
        // Sent under the Achievement category, not Game. It uses the same division and subdivision
        // layout as Event_Division_down below.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Achievement").SetEventAction("Division_up").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()));
        if (log) Debug.Log("Event_Division_Up");
    }

    public static void Event_Division_down(int Division_Number, int SubDivision_Number) 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Achievement").SetEventAction("Division_down").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomDimension(2, SubDivision_Number.ToString()));
        if (log) Debug.Log("Event_Division_Down");
    }

    public static void Event_Get_Price_End_Season(int Division_Number_price, int Coins_Won_Number,int Coins_User_Number, int Players_User_Number, int Players_Won_Number) 
    {
        // Sends five figures: dimension 1 is the division for the prize, then metric 1 coins won,
        // metric 3 coins held, metric 4 players held and metric 5 players won. The next two
        // methods send the same layout under other action names.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Achievement").SetEventAction("Get_Price_End_Season").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number_price.ToString()).SetCustomMetric(1, Coins_Won_Number.ToString()).SetCustomMetric(3, Coins_User_Number.ToString()).SetCustomMetric(4, Players_User_Number.ToString()).SetCustomMetric(5, Players_Won_Number.ToString()));
        if (log) Debug.Log("Event_Get_Price_End_Season");
    }

    public static void Event_Begin_Season_Message(int Division_begin_Seasone, int Coins_Won_Number, int Coins_User_Number, int Players_User_Number, int Players_Won_Number)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Achievement").SetEventAction("Event_Begin_Season_Messag").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_begin_Seasone.ToString()).SetCustomMetric(1, Coins_Won_Number.ToString()).SetCustomMetric(3, Coins_User_Number.ToString()).SetCustomMetric(4, Players_User_Number.ToString()).SetCustomMetric(5, Players_Won_Number.ToString()));
        if (log) Debug.Log("Event_Begin_Season_Message");
    }

    public static void Event_Begin_Legend_Division(int price, int Division_Number_Price_End_Season, int Coins_Won_Number, int Coins_User_Number, int Players_User_Number, int Players_Won_Number)
    {
        // Adds the price as label text on top of the layout used by Event_Get_Price_End_Season.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Achievement").SetEventAction("Event_Begin_Legend_Division").SetEventLabel(price.ToString()).SetEventValue(0).SetCustomDimension(1, Division_Number_Price_End_Season.ToString()).SetCustomMetric(1, Coins_Won_Number.ToString()).SetCustomMetric(3, Coins_User_Number.ToString()).SetCustomMetric(4, Players_User_Number.ToString()).SetCustomMetric(5, Players_Won_Number.ToString()));
        if (log) Debug.Log("Begin_Legend_Division");
    }

    public static void Event_Collection_Completed(string prize, int Coins_Won_Number, int Players_Won_Number, int Division_Number) 
    {
        // The prize text is the label. The division goes to dimension 1, the coins to metric 1 and
        // the players to metric 5.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Achievement").SetEventAction("Colection_Completed").SetEventLabel(prize).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomMetric(1, Coins_Won_Number.ToString()).SetCustomMetric(5, Players_Won_Number.ToString()));
        if (log) Debug.Log("Event_Colection_Completed");
    }

    // PAYMENTS
    public static void Event_Buyed_pack_Coins(int Coins_Lost_Number, int division_number) 
    {
        // Coin spending goes to metric 2, which no other call here uses. The event value stays 0.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Payment").SetEventAction("Buyed_pack_Coins").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, division_number.ToString()).SetCustomMetric(2, Coins_Lost_Number.ToString()));
        if (log) Debug.Log("Event_Buyed_pack_Coins " + Coins_Lost_Number);
    }

    public static void Event_Buyed_pack_Cash(int numberPacks, int division_number) 
    {
        // The pack count is sent twice, as label text and as the event value, so 3 packs give
        // label 3 and value 3. The action text starts with Clic, unlike the method name.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Payment").SetEventAction("Clic_Buyed_pack_Cash").SetEventLabel(numberPacks.ToString()).SetCustomDimension(1, division_number.ToString()).SetEventValue(numberPacks));
        if (log) Debug.Log("Event_Buyed_pack_cash " + numberPacks);
    }

    public static void Event_Pack_Opened(int division_number, int Players_Won_Number) 
    {
        // The division goes to dimension 1 and the players drawn from the pack to metric 5.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Payment").SetEventAction("Pack_Opened").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, division_number.ToString()).SetCustomMetric(5, Players_Won_Number.ToString()));
        if (log) Debug.Log("Event_Pack_Opened");
    }

    // PLAYERS
    public static void Event_Give_User_Players_Pro(int ProCards)
    {
        // Each Give_User_Players_ method sends the card count straight as the event value, with no
        // dimensions or metrics. Each card tier has its own action.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Give_User_Players_Pro").SetEventLabel(string.Empty).SetEventValue(ProCards));
        if (log) Debug.Log("Event_Give_User_Players_Pro " + ProCards);
    }

    public static void Event_Give_User_Players_Star(int StarCards)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Give_User_Players_Star").SetEventLabel(string.Empty).SetEventValue(StarCards));
        if (log) Debug.Log("Event_Give_User_Players_Star " + StarCards);
    }

    public static void Event_Give_User_Players_Superstar(int SuperStarCards)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Give_User_Players_Superstar").SetEventLabel(string.Empty).SetEventValue(SuperStarCards));
        if (log) Debug.Log("Event_Give_User_Players_Superstar " + SuperStarCards);
    }

    public static void Event_Give_User_Players_Legend(int LegendCards)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Give_User_Players_Legend").SetEventLabel(string.Empty).SetEventValue(LegendCards));
        if (log) Debug.Log("Event_Give_User_Players_Legend " + LegendCards);
    }

    public static void Event_Give_User_Players_Mytic(int MyticCards)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Give_User_Players_Mytic").SetEventLabel(string.Empty).SetEventValue(MyticCards));
        if (log) Debug.Log("Event_Give_User_Players_Mytic " + MyticCards);
    }

    public static void Event_Player_Sold(int Number_players, int Coins_Won_Number, int Players_sold) 
    {
        // The event value is the number of players. The coins earned go to metric 1 and the
        // players sold to metric 6, which Finish_Game_Friend also uses for player_lost.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Player_Sold").SetEventLabel(string.Empty).SetEventValue(Number_players).SetCustomMetric(1, Coins_Won_Number.ToString()).SetCustomMetric(6, Players_sold.ToString()));
        if (log) Debug.Log("Event_Player_Sold: " + Number_players.ToString() + " " + Coins_Won_Number.ToString()+  " "+ Players_sold.ToString());
    }

    public static void Event_Line_up_Changed_First(int Division_Number) 
    {
        // Here the division is the event value itself rather than dimension 1.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Line_up_Changed_First").SetEventLabel(string.Empty).SetEventValue(Division_Number));
        if (log) Debug.Log("Line_up_Changed_First " + Division_Number);
    }

    public static void Event_Give_Golden_Card()
    {
        // Picks the number to report. It is User.league while that league is below the top
        // division, otherwise User.legendRank, so the same value field holds a league number in
        // one case and a legend rank in the other.
        int divisionBoard = 0;
        // Reads DivisionManager.instance, so that instance must exist before this call or the call
        // throws.
        if (!DivisionManager.instance.IsMaxDivision(User.league))
        {
            divisionBoard = User.league;
        }
        else
        {
            divisionBoard = User.legendRank;
        }

        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Players").SetEventAction("Give_Golden_Card").SetEventLabel(string.Empty).SetEventValue(divisionBoard));
        if (log) Debug.Log("Give_Golden_Card " + divisionBoard);
    }

    //SOCIAL
    public static void Event_Coins_won_friend_invited(int Division_Number, int Coins_Won_Number) 
    {
        // The division goes to dimension 1 and the coins from the invite to metric 1.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Coins_won_friend_invited").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomMetric(1,Coins_Won_Number.ToString()));
        if (log) Debug.Log("Coins_won_friend_invited");
    }

    public static void Event_Shared_player_achived() 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_player_achived").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Event_Shared_player_achived");
    }

    public static void Event_Shared_line_up() 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_line_up").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Event_Shared_line_up");
    }

    public static void Event_Shared_division_up(int Division_Number) 
    {
        // Each Shared_ method with a division argument sends it in dimension 1, with an empty
        // label and a value of 0.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_division_up").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1,Division_Number.ToString()));
        if (log) Debug.Log("Event_Shared_division_up");
    }

    public static void Event_Shared_players_sold(int Division_Number)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_players_sold").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Event_Shared_players_sold");
    }

    public static void Event_Shared_End_Season(int Division_Number) 
    {
        // This method sends no console echo, even when log is on.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_End_Season").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
    }

    public static void Event_Shared_Game(int Division_Number) 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_Game").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Event_Shared_Game");
    }


    public static void Event_Stars_Ranking_friends_won(int Division_Number) 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Stars_Ranking_friends_won").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
    }

    public static void Event_Shared_game_won()
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_game_won").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Event_Shared_game_won");
    }

    public static void Event_Invite_Friends(int Number_Friends_invited)
    {
        // The count of invited friends is sent as the event value.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Invite_Friends").SetEventLabel(string.Empty).SetEventValue(Number_Friends_invited));
    }

    public static void Event_Shared_game_won_friend(int Division_Number) 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_game_won_friend").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Event_Shared_game_won_friend");
    }

    public static void Event_Shared_pack_opened(int Division_Number) 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Shared_pack_opened").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Event_Shared_pack_opened");
    }

    public static void Event_Get_Friend_Refered(int Coins_Won_Number) 
    {
        // The referral coin reward goes to metric 1, with no division attached.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Social").SetEventAction("Get_Friend_Refered").SetEventLabel(string.Empty).SetEventValue(0).SetCustomMetric(1, Coins_Won_Number.ToString()));
    }
    
    //ADS
    public static void Event_Coins_Won_because_ads(int Coins_Won_Number) 
    {
        // This int overload is the only one of the three same-named methods that sends an Ads
        // event. The string overloads below record purchases instead, and the compiler picks among
        // them by argument types.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Coins_Won_because_ads").SetEventLabel(string.Empty).SetEventValue(0).SetCustomMetric(1, Coins_Won_Number.ToString()));
    }

    public static void Event_Coins_Won_double_finish_game(int Extra_Coins, int Division_Number) 
    {
        // The extra coins go to metric 1 and the division to dimension 1.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Coins_Won_double_finish_game").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomMetric(1,Extra_Coins.ToString()));
        if (log) Debug.Log("Event_Coins_Won_double_finish_game: " + Extra_Coins);
    }

    public static void Event_Interstitial_finished_game(int Division_Number) 
    {
        // Sends only the division in dimension 1.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Interstitial_finished_game").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
    }

    //ADDITIONAL EVENTS

    public static void Event_Lost_For_Disconnect() 
    {
        // Sent under the Game category, with the label repeating the action text.
        // Event_Won_For_Disconnect follows the same pattern.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Game_Lost_Desconexion").SetEventLabel("Game_Lost_Desconexion").SetEventValue(0));
    }

    public static void Event_Won_For_Disconnect() 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Game_Won_Desconexion").SetEventLabel("Game_Won_Desconexion").SetEventValue(0));
    }

    public static void Event_Game_Lost_Begin_First() 
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Game_Lost_Begin_First").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Event_Game_Lost_Begin_First");
    }

    public static void Finish_Game_Friend(int Division_Number, int Coins_Won_Number, int Players_Won_Number, int player_lost) 
    {
        // The division goes to dimension 1, then coins won to metric 1, players won to metric 5
        // and player_lost to metric 6.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Finish_Game_Friend").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()).SetCustomMetric(1,Coins_Won_Number.ToString()).SetCustomMetric(5, Players_Won_Number.ToString()).SetCustomMetric(6,player_lost.ToString()));
        if (log) Debug.Log("Finish_Game_Friend");
    }

    public static void Match_With_Chat(int Division_Number, string emoji)
    {
        // The emoji text is sent as the label, so each distinct emoji string becomes its own
        // label.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Match_With_Chat").SetEventLabel(emoji).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Match_With_Chat");
    }
    
    public static void Show_double_finish_game(int Division_Number)
    {
        // Sent under the Ads category, although it sits among the game events.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show_double_finish_game").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Show_double_finish_game");
    }

    public static void Enter_Tournament_Coins(int Division_Number)
    {
        // Each Enter_Tournament_ method sends only the division in dimension 1, except the free
        // entry, which has no division.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Tournaments").SetEventAction("Enter_Tournament_Coins").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Enter_Tournament_Coins");
    }

    public static void Enter_Tournament_Payment(int Division_Number)
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Tournaments").SetEventAction("Enter_Tournament_Payment").SetEventLabel(string.Empty).SetEventValue(0).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Enter_Tournament_Payment");
    }

    public static void Finished_Tournament(int Division_Number, int Number_Matches_Won, int Number_Packs_Won)
    {
        // Matches won become the label text and packs won the value. For example, 4 matches and 2
        // packs give label 4 and value 2.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Tournaments").SetEventAction("Finished_Tournament").SetEventLabel(Number_Matches_Won.ToString()).SetEventValue(Number_Packs_Won).SetCustomDimension(1, Division_Number.ToString()));
        if (log) Debug.Log("Finished_Tournament");
    }

    public static void Enter_Tournament_Free()
    {
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Tournaments").SetEventAction("Enter_Tournament_Free").SetEventLabel(string.Empty).SetEventValue(0));
        if (log) Debug.Log("Enter_Tournament_Free");
    }


    public static void Show_Screen_Review(string placement, string response)
    {
        // Same selection as Event_Give_Golden_Card: league below the top division, legend rank at
        // the top. The result goes into dimension 1 rather than the event value.
        int division_board = 0;

        if (!DivisionManager.instance.IsMaxDivision(User.league))
        {
            division_board = User.league;
        }
        else
        {
            division_board = User.legendRank;
        }

        // The label joins placement and response with one space, so placement A and response B
        // give A B. The console echo shows only the placement.
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Reviews").SetEventAction("Show_Screen_Review").SetEventLabel(placement + " " + response).SetEventValue(0).SetCustomDimension(1, division_board.ToString()));
        if (log) Debug.Log("Show_Screen_Review: " + placement);
    }

    // Real Payments
    public static void Event_Coins_Won_because_ads(string ID_payment, string Product_Buyed, float Revenue) 
    {
        // Records a transaction with the revenue passed unchanged, tax and shipping 0, and
        // currency fixed to EUR. The product name is stored as the affiliation.
        googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(ID_payment).SetAffiliation(Product_Buyed).SetRevenue(Revenue).SetTax(0).SetShipping(0).SetCurrencyCode("EUR"));
    }

    public static void Event_Coins_Won_because_ads(string ID_paymen, string Product_Buyed, string Product_ID, float price) 
    {
        // Records one item line with quantity fixed at 1, an empty category and currency EUR. It
        // is joined to a transaction only through the ID it shares with the transaction overload
        // above, so both must be given the same ID.
        googleAnalytics.LogItem(new ItemHitBuilder().SetTransactionID(ID_paymen).SetName(Product_Buyed).SetSKU(Product_ID).SetCategory(string.Empty).SetPrice(price).SetQuantity(1).SetCurrencyCode("EUR"));
    }

    public static void product_buyed(string transactionIdentifier, string productIdentifier, float price, int cantidad, string CurrencyCode, Payments.TypeProduct typeProduct)
    {
        // The reported revenue is 70 percent of the given price, so 10 becomes 7. The parameter
        // itself is overwritten, so the transaction, the item and the console echo all use the
        // reduced amount.
        price = price * 0.7f;
        // The category stays empty when typeProduct is none of Offer, Pack or Tournament.
        string typeName = string.Empty;
        if(typeProduct == Payments.TypeProduct.Offer)
            typeName = "Offer";
        else if (typeProduct == Payments.TypeProduct.Pack)
            typeName = "Packs";
        else if(typeProduct == Payments.TypeProduct.Tournament)
            typeName = "Tournament";
        // The transaction is sent first, then its item with the same ID. Unlike the EUR overloads,
        // the currency here comes from the caller.
        googleAnalytics.LogTransaction(new TransactionHitBuilder().SetTransactionID(transactionIdentifier).SetAffiliation(productIdentifier).SetRevenue(price).SetTax(0).SetShipping(0).SetCurrencyCode(CurrencyCode));
        // The unit price is the reduced total split across the quantity: price 10 with cantidad 2
        // gives 7 in total and 3.5 each. Because price is a float, a cantidad of 0 gives an
        // infinite unit price rather than an exception.
        googleAnalytics.LogItem(new ItemHitBuilder().SetTransactionID(transactionIdentifier).SetName(productIdentifier).SetSKU(productIdentifier).SetCategory(typeName).SetQuantity(cantidad).SetPrice((price / cantidad)).SetCurrencyCode(CurrencyCode));
        if (log) Debug.Log("Product_Buyed: " + transactionIdentifier + " " + productIdentifier + " " + price);
    }

    public static void userID()
    {
        // Sends User.id as text as the user ID for later hits. Call this after User.id holds the
        // player's value.
        googleAnalytics.SetUserIDOverride(User.id.ToString());
        if (log) Debug.Log("User ID: " + User.id.ToString());
    }

    IEnumerator Espera_Sesenta() 
    {
        // WaitForSeconds counts scaled time, so a timeScale of 0 pauses the wait. The coroutine
        // stops if this GameObject is deactivated or destroyed, which leaves the flag unset for
        // the next launch.
        yield return new WaitForSeconds(60);
        Sixty_secs_ingame();
        // The flag is written only after the hit is sent, which matches the < 1 check in Awake.
        PlayerPrefs.SetInt("sesenta",1);
        
    }

    IEnumerator Espera_CientoOchenta() 
    {
        // Same pattern as Espera_Sesenta with a 180-second wait. The two timers run independently,
        // so either can fire and set its flag without the other.
        yield return new WaitForSeconds(180);
        oneHundredAndAighty_secs_ingame();
        PlayerPrefs.SetInt("cientoOchenta",1);
    }
}
