/*
 * Fills the overlay of a won card: SetCard looks the id up in CardRepository and passes its data
 * to the card view and the name label.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a card that was won.
/// </summary>
public class OverlayCardRewardMessage : MonoBehaviour {
    public CardUI card;
    public Text cardName;

    public void SetCard(int cardId) {
        CardData data = CardRepository.GetCardData(cardId);
        card.Init(data, true, true);
        cardName.text = data.Name;
    }

    public void Close() {
        // Destroys the whole overlay object, children included, at the end of the frame.
        Destroy(gameObject);
    }
}
