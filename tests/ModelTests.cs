/*
 * Checks the static data and rules that the rest of the game reads: card lookups and rarities from
 * CardRepository, how User fills its line-up from a parsed server reply, and DivisionManager's
 * division and star-range thresholds. Each class uses only static state and a freshly added
 * component, so no scene has to be played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

    public class CardRepositoryTests : EngineTest {

        [Fact]
        public void GetCardDataSharesOneInstancePerIdAndNullForAnUnknownId() {
            // GetCardData hands out the same object that sits in the cards dictionary, so a change
            // to it shows up everywhere that card is read.
            CardData card = CardRepository.GetCardData(151);

            Assert.Same(card, CardRepository.GetCardData(151));
            Assert.Same(card, CardRepository.cards[151]);
            // Power is the plain sum of the four sides, so a card with sides 3, 2, 4 and 1 has
            // power 10.
            Assert.Equal(card.Top + card.Bottom + card.Left + card.Right, card.Power);
            // An unknown id gives null rather than throwing, so callers must check for it.
            Assert.Null(CardRepository.GetCardData(100000));
        }

        [Fact]
        public void EveryRarityHasEnoughCardsForAMirroredLineUp() {
            // GetCardByRarity must return an id whose card really has the asked-for rarity, for
            // every rarity from 1 to 5.
            for (int rarity = 1; rarity <= 5; rarity++) {
                Assert.Equal(rarity, CardRepository.GetCardData(CardRepository.GetCardByRarity(rarity)).Rarity);
            }
            // Rarities 1 to 4 each need at least 16 cards. Rarity 5 is left out of this count.
            for (int rarity = 1; rarity <= 4; rarity++) {
                Assert.True(CardRepository.cards.Values.Count(c => c.Rarity == rarity) >= 16);
            }
            // Every id from 151 through 248 must resolve, with no gaps.
            Assert.All(Enumerable.Range(151, 98), id => Assert.NotNull(CardRepository.GetCardData(id)));
        }

        [Fact]
        public void TheEasyBotPlaysSixteenOfTheWeakestCards() {
            // The bot line-up comes back as comma-separated ids, so it is split and parsed before
            // any card can be looked up.
            int[] ids = CardRepository.GetBotLineUpAsString().Split(',').Select(int.Parse).ToArray();

            // Distinct catches a repeated id, which would otherwise still give a count of 16.
            Assert.Equal(16, ids.Distinct().Count());
            int strongestBot = ids.Max(id => CardRepository.GetCardData(id).Power);
            Assert.All(ids, id => Assert.Equal(1, CardRepository.GetCardData(id).Rarity));
            // If the bot's strongest card has power 9 and only 12 common cards are weaker than 9,
            // the bot could not have fielded 16 cards that were all weaker. Fewer than 16
            // therefore shows that the bot took the weakest commons.
            Assert.True(CardRepository.cards.Values.Count(c => c.Rarity == 1 && c.Power < strongestBot) < 16);
        }
    }

    public class UserTests : EngineTest {

        [Fact]
        public void ALineUpShortOfSixteenIsToppedUpWithTheOtherCardsOfTheCollection() {
            // Only cards 1 and 2 carry status 1, so the line-up the reply names is short. Card 3,
            // with status 0, must be added to fill it.
            new User(SimpleJSON.JSON.Parse(@"{""id"":""7"",""nombre"":""Tester"",""league"":""20"",""stars"":""0"",""coins"":""0"",""pending_packs"":""0"",
                ""pending_packs_premium"":""0"",""legend_rank"":""0"",""tournament"":""0"",""fecha_alta"":""2026-01-01"",
                ""season_data"":{""season_start"":""0"",""season_end"":""0"",""next_season_start"":""0"",""season_id"":""1""},
                ""coleccion"":[{""id"":1,""quantity"":1,""status"":1},{""id"":2,""quantity"":1,""status"":1},{""id"":3,""quantity"":1,""status"":0}]}"));

            // Keys are sorted because a dictionary gives no order.
            Assert.Equal(new[] { 1, 2, 3 }, User.lineUpCards.Keys.OrderBy(id => id));
        }
    }

    public class DivisionManagerTests : EngineTest {

        [Fact]
        public void LegendIsTheDivisionAboveOne() {
            // Unity runs Awake inside AddComponent, so instance is already set by the next line.
            DivisionManager divisions = new GameObject("Divisions").AddComponent<DivisionManager>();

            Assert.Same(divisions, DivisionManager.instance);
            // Division 0 counts as the top one and division 1 does not. IsMaxRange holds for 1 to
            // 4, but not for 0 or 5.
            Assert.True(divisions.IsMaxDivision(0));
            Assert.False(divisions.IsMaxDivision(1));
            Assert.False(divisions.IsMaxRange(0));
            Assert.True(divisions.IsMaxRange(1) && divisions.IsMaxRange(4));
            Assert.False(divisions.IsMaxRange(5));
        }

        [Fact]
        public void ThePopupAndTheColourFollowTheStarRanges() {
            DivisionManager divisions = new GameObject("Divisions").AddComponent<DivisionManager>();

            // Of the stars 0 to 20, only 0, 4, 8 and 14 open a popup.
            Assert.Equal(new[] { 0, 4, 8, 14 }, Enumerable.Range(0, 21).Where(divisions.IsDivisionConPopup).ToArray());
            // The colours change between 14 and 15 and between 0 and 1, and stay the same from 15
            // to 20.
            Assert.Equal(divisions.GetColor(20), divisions.GetColor(15));
            Assert.NotEqual(divisions.GetColor(15), divisions.GetColor(14));
            Assert.NotEqual(divisions.GetColor(1), divisions.GetColor(0));
        }
    }
}
