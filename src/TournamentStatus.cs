/// <summary>
/// Tournament entry state: either unregistered or registered.
/// </summary>
public enum TournamentStatus {
    unregistered,
    registered
}
