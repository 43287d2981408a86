/*
 * Tests the pack shop through the shared game harness. Each test registers a guest and reaches the
 * Packs scene from Home. It then drives scene methods with Host.Call, advances play time with
 * Host.Run or Host.Step, and checks User state and on-screen text. One test opens a pack, shares a
 * card, closes the reveal and buys premium packs with money; the other buys packs with coins.
 */
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests {

    public class PacksTests : GameTest {

        /// <summary>
        /// Both tests expect a new guest to start with one pending pack and 1000 coins.
        /// </summary>
        void EnterShop() {
            RegisterGuest("Tester");
            Host.Call(() => Live<Home>().LoadPacks());
            RunUntilScene("Packs");
        }

        [Fact]
        public void OpeningAPackRevealsItsCardsAndAddsThemToTheCollection() {
            EnterShop();
            int owned = User.collection.Values.Count();
            Assert.Equal("1", Live<Packs>().pendingPacks.text);

            Host.Call(() => Live<Packs>().OpenPack());
            // Two seconds of play let the reveal open before its state is checked.
            Host.Run(2f);

            VisionFichas reveal = VisionFichas.instance;
            Assert.True(reveal.IsTokenOverlayActive());
            Assert.Equal(0, User.pendingPacks);
            Assert.Equal("0", Live<Packs>().pendingPacks.text);
            Assert.False(Live<Packs>().backButton.interactable);
            string first = reveal._Nombre.text;
            // The reveal shows the card name upper-cased, so collection names are upper-cased
            // before comparing.
            Assert.Contains(User.collection.Values, card => card.Name.ToUpper() == first);

            // The best card of the pack is shared on Facebook; the picture goes once shared.
            Host.Call(() => reveal.CompartirFacebook());
            FichasScreenshoot shot = Live<FichasScreenshoot>();
            Assert.Contains(User.collection.Values, card => card.Name == shot.Nombre.text);
            // One step is enough for the shared picture to be gone.
            Host.Step();
            Assert.Null(Live<FichasScreenshoot>());

            // Closing the dark backdrop ends the reveal and makes the back button usable again.
            Host.Call(() => reveal.FondoNegroOnDisable());
            Assert.False(reveal.IsTokenOverlayActive());
            Assert.True(Live<Packs>().backButton.interactable);

            // Premium packs bought with money are premium packs, though the player turns back to the basic page meanwhile;
            // on the premium page they can be opened, with no basic pack left.
            Packs shop = Live<Packs>();
            Host.Call(() => shop.ToPremiumPacks());
            Billing.StandInPayNextPurchase();
            // Product 5 gives five premium packs, as the check below shows.
            Host.Call(() => shop.BuyProduct(5));
            Host.Call(() => shop.ToBasicPacks());
            Host.Run(0.5f);
            Assert.Equal(5, User.instance.pendingPacksPremium);
            Assert.Equal(0, User.pendingPacks);
            Host.Call(() => shop.ToPremiumPacks());
            Host.Run(1f);
            Assert.True(shop.botonSobresDisponibles.gameObject.activeSelf);
            // The first pack opened leads to the line-up, with a welcome.
            Host.Call(() => Live<WelcomeLineUpMessage>().Close());
            RunUntilScene("Selection");
            Assert.Equal(1, PlayerPrefs.GetInt("openPackRecently"));
        }

        [Fact]
        public void APackIsBoughtWithCoinsOnlyWhenThereAreEnough() {
            EnterShop();
            Host.Call(() => Live<Packs>().buyPack());
            Host.Run(0.5f);
            // With 1000 coins, one purchase leaves 1000 minus the pack price, and the pending
            // count goes from 1 to 2.
            Assert.Equal(1000 - Config.packPrice, User.coins);
            Assert.Equal("2", Live<Packs>().pendingPacks.text);

            // One coin short of the price, the purchase is refused with a message and the pending
            // packs stay at 2.
            User.coins = Config.packPrice - 1;
            Host.Call(() => Live<Packs>().buyPack());
            Assert.Equal("You don't have enough coins.", Live<UIOverlayPRINOTRA>().message.text);
            Assert.Equal(2, User.pendingPacks);

        }
    }
}
