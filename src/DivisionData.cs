/// <summary>
/// Maps a league number to its star count: leagues 15–20 give 2, 9–14 give 3, 5–8 give 4, and 1–4
/// as well as any other value (0, negatives, above 20) give 5.
/// </summary>
public class DivisionData
{

    public static int GetNumStarsInLeague(int league)
    {
        switch (league)
        {
            case 20: return 2;
            case 19: return 2;
            case 18: return 2;
            case 17: return 2;
            case 16: return 2;
            case 15: return 2;
            case 14: return 3;
            case 13: return 3;
            case 12: return 3;
            case 11: return 3;
            case 10: return 3;
            case 9: return 3;
            case 8: return 4;
            case 7: return 4;
            case 6: return 4;
            case 5: return 4;
            case 4: return 5;
            case 3: return 5;
            case 2: return 5;
            case 1: return 5;
            default: return 5;
        }
    }
}
