/*
 * Runs the game as a registered guest and checks Photon and the notification services. The Photon
 * test makes sure the connection comes back after a resume, that a JoinedRoom observer fires once,
 * and that the player does not stay in a room outside a match. The notification test checks the
 * scheduled reminders and their texts, checks that turning the general setting off clears them,
 * and checks where a delivered match request ends up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests {

    public class NetworkTests : GameTest {

        [Fact]
        public void PhotonObserversFireOnceAndAJoinOutsideAMatchIsLeft() {
            RegisterGuest("Tester");
            PhotonManager photon = PhotonManager.instance;
            Assert.True(photon.IsConnectedAndReady());
            // Back from the background outside a match, Photon connects again.
            Host.Pause(false);
            Host.Run(0.5f);
            Assert.True(photon.IsConnectedAndReady());
            int joined = 0;

            // The observer is registered through Host.Call, so it is added inside the game loop.
            Host.Call(() => photon.AddObserver(PhotonManager.Events.JoinedRoom, () => joined++));
            Host.Call(() => photon.CreatePrivateMatch("100000000000002"));
            Host.Run(0.2f);
            // Asking for the same private match a second time must not fire JoinedRoom again:
            // joined stays at 1, and the player ends up outside any room.
            Host.Call(() => photon.CreatePrivateMatch("100000000000002"));
            Host.Run(0.2f);

            Assert.Equal(1, joined);
            Assert.False(PhotonNetwork.inRoom);
        }

        [Fact]
        public void TheRemindersFollowTheSettingsAndAMatchRequestIsRouted() {
            RegisterGuest("Tester");
            // The list is copied now, before rescheduling changes the collection.
            List<CrossPlatformNotification> reminders = NotificationService.StandInScheduledNotifications.ToList();

            Assert.Equal("stand-in-device-token", User.deviceToken);
            Assert.Contains(reminders, n => n.AlertBody == "Your free tournament entry is waiting. Come and play!");
            Assert.All(reminders, n => Assert.Equal("BVB Flip", n.AndroidProperties.ContentTitle));
            Assert.All(reminders, n => Assert.Equal("BVB Flip", n.UserInfo["data"]));

            // The finally block puts the setting back, so a failed assert cannot leave reminders
            // turned off for the tests that follow.
            Config.localPushes_general = false;
            try {
                Host.Call(() => PushServiceManager.instance.LocalPushesSchedeule());
                Assert.Empty(NotificationService.StandInScheduledNotifications);
            } finally {
                Config.localPushes_general = true;
            }

            // A type 1 request for a player the game does not know should show the overlay's
            // not-found message with the id inside the # marks.
            NotificationService.StandInDeliverRemoteNotification(new Dictionary<string, string> { { "type", "1" }, { "idFB", "555" } });
            Host.Step();
            Assert.Equal("Friend not found; ID =#555#", Live<UIOverlayPRINOTRA>().message.text);
        }
    }
}
