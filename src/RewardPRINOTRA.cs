using SimpleJSON;

/// <summary>
/// One reward: its type and quantity. For a player reward the quantity is the card id.
/// </summary>
public class RewardPRINOTRA {
    RewardTypes type;
    int quantity;

    public RewardPRINOTRA(RewardTypes type, int quantity) {
        this.type = type;
        this.quantity = quantity;
    }

    /// <summary>
    /// Reads the server's reward node: {"type": n, "quantity": n}.
    /// </summary>
    public RewardPRINOTRA(JSONNode data) : this((RewardTypes)data["type"].AsInt, data["quantity"].AsInt) {
    }

    public RewardTypes GetTypeReward() {
        return type;
    }

    public int GetQuantity() {
        return quantity;
    }

    /// <summary>
    /// Shown after the quantity, for example "3 PACKS"; a player reward shows the card's name.
    /// </summary>
    public string GetName() {
        switch (type) {
            case RewardTypes.Coins:
                return "COINS";
            case RewardTypes.Packs:
                return "PACKS";
            default:
                return CardRepository.GetCardData(quantity).Name;
        }
    }
}
