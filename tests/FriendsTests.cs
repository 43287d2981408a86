using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests {

    public class FriendsTests : GameTest {

        void EnterFriends() {
            Boot("Register");
            // The first press only explains; the second logs in, as HomeTests shows.
            Host.Call(() => Live<Register>().RegisterUserFB());
            Host.Call(() => Live<Register>().RegisterUserFB());
            RunUntilScene("Home");
            Host.Call(() => Live<Home>().LoadFriends());
            RunUntilScene("Friends");
        }

        static void Push(string type, string fbId) {
            NotificationService.StandInDeliverRemoteNotification(new Dictionary<string, string> { { "type", type }, { "idFB", fbId } });
            Host.Step();
        }

        [Fact]
        public void TheFriendsScreenListsTheFacebookFriendsAndAChallengeCanBeRejected() {
            EnterFriends();
            List<Amigo> rows = FriendManager.instance.objetosAmigos;
            // Both sides are sorted, so the rows may come in any order.
            Assert.Equal(new[] { "SAM RIVERA", "JO KIM", "MAX BERG" }.OrderBy(n => n), rows.Select(r => r.nombre.text).OrderBy(n => n));
            Assert.All(rows, r => Assert.Equal("Offline", r.Status.text));
            // The count is of friends online: it reads 2 once two friends are set online in the
            // other test.
            Assert.Equal("0", FriendManager.instance.numeroAmigos.text);

            // A friend's challenge arrives as a push: it is shown with the friend's name. Withdrawn (a push of type 2), it
            // goes, and another friend's challenge shows that friend.
            Push("1", "100000000000003");
            Assert.Equal("Jo Kim", Live<UIOverlayHasSidoRetado>().nombreUsuario.text);
            Push("2", "100000000000003");
            Assert.Null(Live<UIOverlayHasSidoRetado>());
            Push("1", "100000000000002");
            Assert.Equal("Sam Rivera", Live<UIOverlayHasSidoRetado>().nombreUsuario.text);
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            // The static instance must be cleared too, not only the overlay gone from the scene.
            Assert.Null(UIOverlayHasSidoRetado.instance);
            Assert.Equal("Friends", Host.ActiveScene);
        }

        [Fact]
        public void AChallengeDeclinedByAFriendWhoThenGoesOfflineIsWithdrawn() {
            EnterFriends();
            PhotonNetwork.StandInFriendOnline("100000000000002", true);
            PhotonNetwork.StandInFriendOnline("100000000000003", true);
            Amigo sam = FriendManager.instance.objetosAmigos.Single(r => r.nombre.text == "SAM RIVERA");
            Amigo jo = FriendManager.instance.objetosAmigos.Single(r => r.nombre.text == "JO KIM");
            // Online status reaches the rows later, so the test waits for it.
            RunUntil(() => sam.IsOnline());
            Assert.Equal("2", FriendManager.instance.numeroAmigos.text);

            Host.Call(() => sam.RetarAmigo());
            Host.Run(0.5f);
            Assert.True(sam.retado);
            // A challenge puts the player in a room, which the decline below leaves.
            Assert.True(PhotonNetwork.inRoom);
            // While the challenge is out, no other friend can be challenged.
            Assert.False(jo.retar.gameObject.activeSelf);

            // The friend declines (a push of type 2), which leaves the private room, and goes offline.
            Push("2", "100000000000002");
            PhotonNetwork.StandInFriendOnline("100000000000002", false);
            // The offline status also arrives later; the checks after it show that the challenge
            // is withdrawn and Jo can be challenged again.
            RunUntil(() => !sam.IsOnline());
            Assert.False(sam.retado);
            Assert.False(PhotonNetwork.inRoom);
            Assert.Equal("Offline", sam.Status.text);
            Assert.True(jo.retar.gameObject.activeSelf);
            Assert.Equal("Friends", Host.ActiveScene);
        }
    }
}
