using UnityEngine;

/// <summary>
/// The tutorial's hand: the steps lock cards, raise the hand to explain it and make cards glow.
/// </summary>
public class TutorialHandManager : HandManager {
    public Vector3 tutorialOffset = new Vector3(0, 200, 0);

    /// <summary>
    /// The first cards of the tutorial, dealt at once when its match starts.
    /// </summary>
    public void DealInitialHand(int count) {
        _Primera_carta_robada = true;
        for (int i = 0; i < count; i++) {
            int slot = FindFirstEmptySlot();
            if (slot < 0) {
                return;
            }
            cards[slot] = InstanciarCarta();
            cards[slot].Init(gameManager.userPlayer, gameManager.userPlayer.DrawCard(), 0);
            cards[slot].InitIngameData(gameManager, this, CalculateCardHandPosition(slot));
            cards[slot].MoveToHand();
        }
    }

    public void BlockSelectionAllCards() {
        SetBlocked(-1);
    }

    /// <summary>
    /// Only the card at that position of the hand can be played.
    /// </summary>
    public void BlockSelectionExceptCard(int index) {
        SetBlocked(index);
    }

    public void UnBlockSelectionAllCards() {
        foreach (CardUI card in cards) {
            if (card) {
                card.blocked = false;
            }
        }
    }

    void SetBlocked(int free) {
        for (int i = 0; i < cards.Count; i++) {
            if (cards[i]) {
                cards[i].blocked = i != free;
            }
        }
    }

    public void MoveCardsToTutorialPosition() {
        foreach (CardUI card in cards) {
            if (card) {
                card.transform.position = card.transform.position + tutorialOffset;
            }
        }
    }

    public void MoveCardsToHand() {
        foreach (CardUI card in cards) {
            if (card) {
                card.MoveToHand();
            }
        }
    }

    public void GlowCardsInHand() {
        SetGlow(true);
    }

    public void DisableGlowCardsInHand() {
        SetGlow(false);
    }

    void SetGlow(bool active) {
        foreach (CardUI card in cards) {
            if (card) {
                card.SetGlow(active);
            }
        }
    }

    public void GlowCardSkill(int index) {
        if (cards[index]) {
            cards[index].SetSkillGlow(true);
        }
    }

    public void DisableGlowCardSkill(int index) {
        if (cards[index]) {
            cards[index].SetSkillGlow(false);
        }
    }
}
