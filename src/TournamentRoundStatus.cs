/// <summary>
/// A tournament round's outcome: not yet played, won or lost.
/// </summary>
public enum TournamentRoundStatus {
    notPlayed,
    won,
    lost
}
