/*
 * Checks the server service layer from registration onward: the user a guest registration builds,
 * the callback reached on a failed status, and a lost session that is restored under the same
 * user. It also checks that a purchase through Payments stays unpaid until Billing is told to pay.
 * Observers are added inside Host.Call, and the game is then run until the replies come in.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests {

    public class ServicesTests : GameTest {

        [Fact]
        public void RegisteringAGuestBuildsTheUserAndFiresRegisterNewUser() {
            // The Register scene is started on its own, without an existing user.
            Boot("Register");
            bool fired = false;
            Host.Call(() => {
                Live<Register>().inputUserName.text = "Tester";
                Live<Register>().RegisterUser();
                // The observer is added in the same call as RegisterUser and still fires, because
                // the reply only arrives in the frames that RunUntilScene runs.
                Services.instance.AddObserver(Services.Events.RegisterNewUser, () => fired = true);
            });
            RunUntilScene("Home");

            Assert.True(fired);
            Assert.Equal("Tester", User.name);
            // A new guest starts in league 20 with 20 cards, 16 of them in the line-up.
            Assert.Equal(20, User.league);
            Assert.Equal(20, User.collection.Count);
            Assert.Equal(16, User.lineUpCards.Count);
            // Line-up entries share the repository's instances rather than copies.
            Assert.Same(CardRepository.GetCardData(User.lineUpCards.Keys.First()), User.lineUpCards.Values.First());
        }

        [Fact]
        public void AFailedStatusStillReachesTheCallback() {
            RegisterGuest("Tester");
            JSONNode reply = null;

            // An empty form to openPackPremium returns 409. The callback still gets the reply, so
            // callers must check the status themselves.
            Host.Call(() => Services.instance.GetService("Packs", "openPackPremium", new WWWForm(), response => reply = response));
            Host.Run(0.2f);

            Assert.Equal(409, reply["status"].AsInt);
            Assert.False(Services.IsCorrectStatus(reply["status"].AsInt));
        }

        [Fact]
        public void ALostSessionFiresSessionLostAndIsRestored() {
            RegisterGuest("Tester");
            int id = User.id;
            bool lost = false, restored = false;
            JSONNode reply = null;

            Host.Call(() => {
                Services.instance.AddObserver(Services.Events.SessionLost, () => lost = true);
                Services.instance.AddObserver(Services.Events.RestoreSession, () => restored = true);
                // An invalid ticket makes the next call lose its session. Both events fire, a new
                // ticket is issued, and the user id stays the same.
                Services.userTicket = "expired";
                Services.instance.GetService("Users", "videoSeen", new WWWForm(), response => reply = response);
            });
            Host.Run(0.5f);

            Assert.Equal(Services.STATUS_SESSION_LOST, reply["status"].AsInt);
            Assert.True(lost);
            Assert.True(restored);
            Assert.NotEqual("expired", Services.userTicket);
            Assert.Equal(id, User.id);
        }

        [Fact]
        public void APurchaseEndsUnpaidUnlessTheStoreIsMadeToPay() {
            RegisterGuest("Tester");
            PRINOTRAProduct fivePacks = Payments.instance.GetProductByType(Payments.TypeProduct.Pack, 5);
            int bought = 0;

            Host.Call(() => Payments.instance.BuyProduct(fivePacks, (product, response) => bought++));
            Host.Run(0.5f);

            Assert.True(Payments.instance.HasProducts());
            // The unpaid purchase never calls back. IsPaying is false again, so it cannot block
            // later purchases.
            Assert.Equal(0, bought);
            Assert.False(Payments.instance.IsPaying());
            Assert.NotNull(Live<UIOverlayPRINOTRA>());

            Billing.StandInPayNextPurchase();
            Host.Call(() => Payments.instance.BuyProduct(fivePacks, (product, response) => bought++));
            Host.Run(0.5f);

            Assert.Equal(1, bought);
            Relaunch("Home");
            // The guest already had 1 pending pack, so 5 bought packs come to 6 after the
            // relaunch.
            Assert.Equal(1 + 5, User.pendingPacks);
        }
    }
}
