using UnityEngine;

/// <summary>
/// Google Play Games: achievements and the victories leaderboard, through Unity's Social API.
/// </summary>
public static class GPGServices {
    public enum GPGAchievement {
        Jugon,      // 25 matches
        Jugon2,     // 250 matches
        Amistad,    // 5 matches against friends
        Amistad2,   // 50 matches against friends
        Division15,
        Division5,
        MasPacks,   // 5 packs opened
        MasPacks2   // 50 packs opened
    }

    const string LEADERBOARD_VICTORIES = "leaderboard_victories";
    const string ACHIEVEMENT_TOURNAMENTS = "achievement_torneos";

    static string AchievementID(GPGAchievement achievement) {
        return "achievement_" + achievement.ToString().ToLower();
    }

    public static void ReportAchievement(GPGAchievement achievement) {
        Social.ReportProgress(AchievementID(achievement), 100.0, (bool success) => { });
    }

    public static void SendVictories(int totalWins) {
        Social.ReportScore(totalWins, LEADERBOARD_VICTORIES, (bool success) => { });
    }

    /// <summary>
    /// A tournament played to the end: one step of the tournaments achievement.
    /// </summary>
    public static void AddTournamentPlayed() {
        Social.ReportProgress(ACHIEVEMENT_TOURNAMENTS, 100.0, (bool success) => { });
    }
}
