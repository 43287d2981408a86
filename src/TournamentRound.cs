/// <summary>
/// The value of a round is the number of wins that reach it plus one: TournamentController counts wins
/// from it.
/// </summary>
public enum TournamentRound {
    quarterFinals = 1,
    semiFinals = 2,
    final = 3
}
