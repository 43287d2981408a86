/*
 * Reads the card id from the parent SeasonRewardCtrl on Start, looks up its data, and spawns a
 * scaled CardUI under this object.
 */
using UnityEngine;

public class RewardCard : MonoBehaviour {

    public CardUI cardPrefab;
    public float cardScale = 0.6f;
    // Use this for initialization
    void Start() {
        Init(GetComponentInParent<SeasonRewardCtrl>().IdCard);
    }

    public void RemoveRewardMessage()
    {
        Destroy(gameObject);
    }

    private void Init(int id) {
        CardData cardData = CardRepository.GetCardData(id);
        CardUI card = Instantiate(cardPrefab);
        // The parent is set first, so the scale and zero position that follow are applied in this
        // object's local space.
        card.transform.SetParent(transform);
        card.transform.localScale = new Vector3(cardScale, cardScale, cardScale);
        card.transform.localPosition = Vector3.zero;
        card.Init(cardData, true, true, 0);
    }
}
