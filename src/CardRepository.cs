using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Every card of the game, read once from the Resources file "Cards". GetCardData returns the same
/// instance for an id every time, so the collection, the line-up and the album share it.
/// </summary>
public static class CardRepository {
    const int BOT_LINEUP_SIZE = 16;
    const int SPECIAL_RARITY = 5;

    static Dictionary<int, CardData> allCards;

    public static Dictionary<int, CardData> cards {
        get {
            if (allCards == null) {
                Load();
            }
            return allCards;
        }
    }

    static void Load() {
        allCards = new Dictionary<int, CardData>();
        TextAsset file = (TextAsset)Resources.Load("Cards", typeof(TextAsset));
        foreach (JSONNode card in JSON.Parse(file.text)["cards"].Childs) {
            CardData data = new CardData(card["id"].AsInt, card["name"].Value, 0, card["rarity"].AsInt,
                card["top"].AsInt, card["bottom"].AsInt, card["left"].AsInt, card["right"].AsInt,
                false, card["position"].Value, card["shiny"].AsBool, card["team"].AsInt);
            allCards.Add(data.Id, data);
        }
    }

    /// <summary>
    /// Null for an id that is not a card.
    /// </summary>
    public static CardData GetCardData(int id) {
        CardData card;
        cards.TryGetValue(id, out card);
        return card;
    }

    /// <summary>
    /// The id of a random card of that rarity.
    /// </summary>
    public static int GetCardByRarity(int rarity) {
        List<CardData> ofRarity = cards.Values.Where(c => c.Rarity == rarity).ToList();
        return ofRarity[Random.Range(0, ofRarity.Count)].Id;
    }

    /// <summary>
    /// The line-up of the easy bot of the first matches: the weakest cards of the game, as
    /// comma-separated ids.
    /// </summary>
    public static string GetBotLineUpAsString() {
        IEnumerable<CardData> weakest = cards.Values.OrderBy(c => c.Rarity).ThenBy(c => c.Power).ThenBy(c => c.Id).Take(BOT_LINEUP_SIZE);
        return string.Join(",", weakest.Select(c => c.Id.ToString()).ToArray());
    }

    /// <summary>
    /// How many cards are below the special rarity: what completing the basic collection takes.
    /// </summary>
    public static int CollectionWithoutSpecialCards() {
        return cards.Values.Count(c => c.Rarity < SPECIAL_RARITY);
    }
}
