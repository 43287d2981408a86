/// <summary>
/// The club editions of the game. The clubs in FranchiseUtil's tables keep the team ids those tables
/// are keyed by.
/// </summary>
public enum Franchises {
    Barcelona = 2,
    AtleticoDeMadrid = 6,
    Chelsea = 27,
    Schalke04 = 31,
    Napoles = 43,
    Benfica = 49,
    Borussia = 50,
    Oporto = 65,
    Psg = 1004,
    Malaga = 2001,
    Belnotix,
    Bralerex,
    Branerex,
    Quarora04,
    VelvaZa,
    Elletra,
    Talravo,
    Alrito,
    Mitafen
}
