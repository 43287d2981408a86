/// <summary>
/// The reward screen of a card, with its own canvas: the same content as OverlayCardRewardMessage.
/// </summary>
public class Rewar_Ctrl_Card : OverlayCardRewardMessage {
    public void Init(int id) {
        SetCard(id);
    }
}
