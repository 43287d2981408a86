using UnityEngine;
using Xunit;

namespace Tests {

    public class SeasonTests : GameTest {

        [Fact]
        public void AtTheEndOfASeasonTheRewardForTheDivisionReachedIsOpenedOnHome() {
            RegisterGuest("Tester");
            // Three wins in division 20 reach division 19.
            for (int i = 0; i < 3; i++) Report(3, 0);
            Server.EndSeason();

            Relaunch("Home");
            Assert.Equal(19, User.maxLeague);
            int coins = User.coins;
            SeasonRewardCtrl season = SeasonRewardCtrl.instance;
            Assert.True(season.cantidadEstrellas > 0);
            int reward = season.cantidadCoins;

            Host.Call(() => season.ChargeReward());
            Host.Call(() => season.Abrir_Recompensa_1());
            Host.Call(() => season.Abrir_Recompensa_2());
            Host.Run(1f);
            Assert.Equal(reward.ToString(), Live<RewardCoins>().Text_valor.text);
            Assert.True(season._boton_Continuar.activeSelf);
            // The stars fly one by one into the divisions they fill, counted from division 20.
            Host.Call(() => season.Continuar());
            RunUntil(() => season._levelUp.botonFinal.activeSelf);
            Host.Call(() => season.ComenzarTemporada());
            RunUntilScene("Home");
            int league = User.league, stars = User.stars;
            Assert.Equal(coins + reward, User.coins);
            Assert.True(stars > 0);

            // The reward is given once, and the server keeps it and the new season's division.
            Relaunch("Home");
            Assert.Null(Live<SeasonRewardCtrl>());
            Assert.Equal(coins + reward, User.coins);
            Assert.Equal(league, User.league);
            Assert.Equal(stars, User.stars);
        }
    }
}
