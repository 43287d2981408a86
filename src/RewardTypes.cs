/// <summary>
/// Kind of a reward, as the server numbers it. For Player rewards the quantity is the card id.
/// </summary>
public enum RewardTypes {
    Coins,
    Packs,
    Player
}
