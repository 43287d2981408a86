/// <summary>
/// Game settings. The defaults below are the ones the game plays with until the server
/// configuration arrives.
/// </summary>
public static class Config {
    // Coins paid at the end of a match: per flipped card, and the win and draw bonuses.
    public static int coinsFlip = 10;
    public static int coinsWin = 50;
    public static int coinsDraw = 20;

    // Coin prices in the shop and the tournament entry.
    public static int packPrice = 300;
    public static int premiumPackPrice = 1000;
    public static int tournamentRegisterPrice = 500;
    // Coins paid for a sold repeated card, per rarity level.
    public static int cardSellPrice = 50;
    // Tournaments open from this league up (lower leagues are better divisions).
    public static int tournamentMinLeague = 15;

    // Random matchmaking widens the search to this many divisions above and below on the second try.
    public static int matchMakingDivision = 2;

    public static bool areDailyRewardsOpen = true;

    // Step of the chance, in percent, that the double-coins video is offered after a match.
    public static int probabilidadDobleCoins = 1;

    // Chance in percent that a tip is shown on a waiting screen.
    public static int percTipsApear = 50;

    // 0 never shows the rate-the-app window.
    public static int mostrarRate = 1;

    // Local reminders: the general switch and one per reminder.
    public static bool localPushes_general = true;
    public static bool localPushes_1 = true;
    public static bool localPushes_2 = true;
    public static bool localPushes_3 = true;
    public static bool localPushes_4 = true;
    public static bool localPushes_5 = true;
    public static bool localPushes_6 = true;
    public static bool localPushes_7 = true;
    public static bool localPushes_8 = true;
    public static bool localPushes_9 = true;
    public static bool localPushes_10 = true;
    public static bool localPushes_11 = true;
    public static bool localPushes_12 = true;
    public static bool localPushes_13 = true;
    public static bool localPushes_14 = true;
    public static bool localPushes_15 = true;

    // Key of the encryption that CryptManager applies to match data sent to the server (32 bytes, AES-256).
    public static string cryptKey = "c4rdFl1p-m4tch-st4ts-k3y-2017-v1";
}
