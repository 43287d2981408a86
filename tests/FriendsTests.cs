using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests {

    public class FriendsTests : GameTest {

        [Fact]
        public void TheFriendsScreenListsTheFacebookFriendsAndAChallengeCanBeRejected() {
            Boot("Register");
            Host.Call(() => Live<Register>().RegisterUserFB());
            Host.Call(() => Live<Register>().RegisterUserFB());
            RunUntilScene("Home");
            Host.Call(() => Live<Home>().LoadFriends());
            RunUntilScene("Friends");

            List<Amigo> rows = FriendManager.instance.objetosAmigos;
            Assert.Equal(new[] { "SAM RIVERA", "JO KIM", "MAX BERG" }.OrderBy(n => n), rows.Select(r => r.nombre.text).OrderBy(n => n));
            Assert.All(rows, r => Assert.Equal("Offline", r.Status.text));
            Assert.Equal("0", FriendManager.instance.numeroAmigos.text);

            // A friend's challenge arrives as a push: it is shown with the friend's name.
            NotificationService.StandInDeliverRemoteNotification(new Dictionary<string, string> { { "type", "1" }, { "idFB", "100000000000003" } });
            Host.Step();
            Assert.Equal("Jo Kim", Live<UIOverlayHasSidoRetado>().nombreUsuario.text);
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.Null(UIOverlayHasSidoRetado.instance);
            Assert.Equal("Friends", Host.ActiveScene);
        }
    }
}
