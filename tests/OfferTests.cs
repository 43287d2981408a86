/*
 * Walks a new guest through the starter offer from Home to the Offer scene and back. The first Buy
 * is left unpaid and must change nothing. The second is paid and must grant the rewards and hide
 * the offer button, even after a relaunch.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests {

    public class OfferTests : GameTest {

        [Fact]
        public void TheStarterOfferIsBoughtOnlyWhenTheStoreCharges() {
            RegisterGuest("Tester");
            Assert.True(Live<Home>().offerButton.gameObject.activeSelf);
            Host.Call(() => Live<Home>().LoadOffer());
            RunUntilScene("Offer");
            OfferManager offer = Live<OfferManager>();
            Assert.Equal("0.99", offer.newCost.text);
            Assert.Equal("- 50%", offer.discountText.text);
            // These values are taken before buying, so the gains can be checked against them.
            int coins = User.coins, packs = User.pendingPacks, cards = User.collection.Count;

            // Without payment, Buy shows the error overlay and leaves coins and the bought flag
            // unchanged.
            Host.Call(() => offer.Buy());
            Host.Run(0.5f);
            Assert.NotNull(Live<UIOverlayPRINOTRA>());
            Assert.Equal(coins, User.coins);
            Assert.False(OfferManager.IsOfferBought());

            // StandInPayNextPurchase lets only the next purchase go through. The paid Buy adds
            // 2000 coins, 5 packs and 1 card.
            Billing.StandInPayNextPurchase();
            Host.Call(() => offer.Buy());
            Host.Run(0.5f);
            Assert.True(OfferManager.IsOfferBought());
            Assert.Equal(coins + 2000, User.coins);
            Assert.Equal(packs + 5, User.pendingPacks);
            Assert.Equal(cards + 1, User.collection.Count);
            Assert.True(offer.btnContinue.activeSelf);

            Host.Call(() => offer.CloseOffer());
            RunUntilScene("Home");
            Assert.False(Live<Home>().offerButton.gameObject.activeSelf);
            // After the relaunch the coins and the hidden button are still there, so the purchase
            // outlives a restart.
            Relaunch("Home");
            Assert.Equal(coins + 2000, User.coins);
            Assert.False(Live<Home>().offerButton.gameObject.activeSelf);
        }
    }
}
