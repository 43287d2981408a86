using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests {

    public class AlbumTests : GameTest {

        [Fact]
        public void TheLineUpIsChangedInTheAlbumAndKeptOnTheServer() {
            RegisterGuest("Tester");
            Host.Call(() => Live<Home>().LoadSelection());
            RunUntilScene("Selection");
            albumController album = Live<albumController>();
            // Half a second of play lets the album and line-up fill before they are read.
            Host.Run(0.5f);
            Assert.Equal("16/16", album.vacancyText.text);
            CardUI[] albumCards = album.albumPanel.GetComponentsInChildren<CardUI>();
            Assert.Equal(4, albumCards.Length);

            LineUpCardUI slot = album.lineUpCards[0];
            CardData removed = slot.data;
            // A press and release on a line-up slot takes its card out, as the vacancy count
            // dropping to 15 and the missing key below show.
            Host.Call(() => { slot.PointerDown(); slot.PointerUp(); });
            Host.Run(0.2f);
            Assert.Equal("15/16", album.vacancyText.text);
            Assert.False(User.lineUpCards.ContainsKey(removed.Id));

            // A line-up short of sixteen cards cannot be kept.
            Host.Call(() => album.GoMainMenu());
            Assert.Equal("Your line-up must have 16 cards.", Live<UIOverlayPRINOTRA>().message.text);
            Host.Call(() => Live<UIOverlayPRINOTRA>().Close());

            // Any card except the removed one is picked, so the final checks can tell the added
            // card from the removed one; picking the removed card again would make the last two
            // asserts contradict.
            CardUI tapped = album.albumPanel.GetComponentsInChildren<CardUI>().First(c => c.getCardData() != removed);
            CardData added = tapped.getCardData();
            // On an album card a release alone puts it into the line-up, filling the sixteenth
            // slot again.
            Host.Call(() => tapped.PointerUp());
            Assert.Equal("16/16", album.vacancyText.text);
            Host.Call(() => album.GoMainMenu());
            RunUntilScene("Home");

            // After the relaunch both checks read the line-up the game loads at start, not the one
            // left in the scene.
            Relaunch("Home");
            Assert.True(User.lineUpCards.ContainsKey(added.Id));
            Assert.False(User.lineUpCards.ContainsKey(removed.Id));
        }

        [Fact]
        public void TheCollectionSellsARepeatedCardAndThenAllTheRepeatedOnes() {
            RegisterGuest("Tester");
            // Twenty-five packs bought in the store, opened until a card of the album is held twice.
            Host.Call(() => Live<Home>().LoadPacks());
            RunUntilScene("Packs");
            Billing.StandInPayNextPurchase();
            Host.Call(() => Live<Packs>().BuyProduct(25));
            // The purchase result is raised on a later frame, so the host must run before packs
            // can be opened.
            Host.Run(0.5f);
            // The loop stops once a card outside the line-up has Counter above one. It fails
            // instead of spinning when no packs are left.
            while (!User.collection.Values.Any(c => c.Counter > 1 && !User.lineUpCards.ContainsKey(c.Id))) {
                Assert.True(User.pendingPacks > 0, "No repeated card in the packs");
                Host.Call(() => Live<Packs>().OpenPack());
                Host.Run(2f);
                Host.Call(() => VisionFichas.instance.FondoNegroOnDisable());
            }
            Host.Call(() => VisionFichas.instance.LoadHome());
            RunUntilScene("Home");
            Host.Call(() => Live<Home>().LoadCollection());
            RunUntilScene("Collection");
            int coins = User.coins;

            // A card held twice offers its sale, for what the server pays; the player turns the pages to it.
            for (int page = 0; !Host.All<CardUI>().Any(c => c.sellButton.activeSelf); page++) {
                Assert.True(page < 10, "No card of the album offers its sale");
                Host.Call(() => Live<albumController>().GoRight());
                Host.Run(1f);
            }
            CardUI card = Host.All<CardUI>().First(c => c.sellButton.activeSelf);
            CardData sold = card.getCardData();
            int copies = sold.Counter;
            Host.Call(() => card.Sell());
            // The price shown is Rarity times Config.cardSellPrice, so a rarity-3 card offers
            // three times the base price.
            Assert.Equal((sold.Rarity * Config.cardSellPrice).ToString(), Live<UIOverlaySellCard>().price.text);
            Host.Call(() => Live<UIOverlaySellCard>().venderCarta());
            Host.Run(0.2f);
            Assert.Equal(coins + sold.Rarity * Config.cardSellPrice, User.coins);
            // A single sale removes exactly one copy.
            Assert.Equal(copies - 1, sold.Counter);

            // The screen offers all the repeated cards, counted by rarity; afterwards one copy of each is left.
            int[] repeated = Enumerable.Range(1, 5).Select(r => User.collection.Values.Where(c => c.Rarity == r).Sum(c => c.Counter - 1)).ToArray();
            // Each spare copy is worth its rarity times Config.cardSellPrice, matching the
            // single-sale price checked above.
            int value = User.collection.Values.Sum(c => (c.Counter - 1) * c.Rarity * Config.cardSellPrice);
            coins = User.coins;
            Host.Call(() => Live<albumController>().SellRepeated());
            UIOverlaySellRepeat offer = Live<UIOverlaySellRepeat>();
            // The five labels are compared in rarity order 1 to 5, the same order as the repeated
            // array.
            Assert.Equal(repeated.Select(n => n.ToString()), new[] { offer.proText, offer.starText, offer.superstarText, offer.legendText, offer.miticaText }.Select(t => t.text));
            Host.Call(() => offer.Accept());
            // The sale ends on a later frame, so the host runs until every card is down to one
            // copy.
            RunUntil(() => User.collection.Values.All(c => c.Counter == 1));
            Assert.Equal(coins + value, User.coins);
            Assert.DoesNotContain(Host.All<CardUI>(), c => c.sellButton.activeSelf);

            Relaunch("Home");
            Assert.Equal(coins + value, User.coins);
        }
    }
}
