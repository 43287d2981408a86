using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

    public class DailyRewardsTests : GameTest {

        [Fact]
        public void TheMissionsAreShownReplacedAndTheirRewardCollected() {
            RegisterGuest("Tester");
            DailyRewardOverlayController overlay = DailyRewardOverlayController.instance;
            Assert.False(overlay.gameObject.activeSelf);

            Host.Call(() => Live<DailyRewardsHomeButton>().OpenRewardsOverlay());
            Assert.True(overlay.MisionesBlock.activeSelf);
            DailyRewardsManager data = User.instance.dailyRewardsData;
            Assert.Equal(3, data.missions.Count);
            Assert.Equal("1", overlay.mision1.numberText.text);
            Assert.Equal("0/" + data.missions[0].quantityRequired, overlay.mision1.progressText.text);

            // Replacing a mission costs a video, which the ads stand-in plays to the end.
            int replaced = data.missions[0].id;
            Host.Call(() => overlay.ReplaceSlot(0));
            Host.Run(0.5f);
            Assert.DoesNotContain(User.instance.dailyRewardsData.missions, m => m.id == replaced);

            // Matches move the missions on the server: two draws, then three wins that move every other kind.
            Report(6, 6);
            Report(6, 6);
            for (int i = 0; i < 3; i++) Report(8, 0, 2, 1, tournament: true, friend: true);

            // Kept after a restart, the missions done, the reward is collected and the next ones come tomorrow.
            Relaunch("Home");
            overlay = DailyRewardOverlayController.instance;
            Assert.True(User.instance.dailyRewardsData.AreAllCompleted());
            int coins = User.coins + User.instance.dailyRewardsData.GetTotalRewardCoins();
            Host.Call(() => Live<DailyRewardsHomeButton>().OpenRewardsOverlay());
            Assert.True(overlay.RecogerBlock.activeSelf);
            Host.Call(() => overlay.GetReward());
            Host.Run(0.5f);
            Assert.Equal(coins, User.coins);
            Assert.True(User.instance.dailyRewardsData.IsWaiting());
            Assert.Null(Live<UIOverlaySpinner>());
        }
    }
}
