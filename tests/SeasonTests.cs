using UnityEngine;
using Xunit;

namespace Tests {

    public class SeasonTests : GameTest {

        [Fact]
        public void AtTheEndOfASeasonTheRewardIsOpenedOnHome() {
            RegisterGuest("Tester");
            int coins = User.coins;
            Server.EndSeason();

            Relaunch("Home");
            SeasonRewardCtrl season = SeasonRewardCtrl.instance;
            Assert.Equal(50, season.cantidadCoins);
            Assert.Equal(0, season.cantidadEstrellas);

            Host.Call(() => season.ChargeReward());
            Host.Call(() => season.Abrir_Recompensa_1());
            Host.Run(1f);
            Assert.Equal("50", Live<RewardCoins>().Text_valor.text);
            Assert.True(season._boton_Continuar.activeSelf);
            Host.Call(() => season.Continuar());
            Assert.True(season._levelUp.botonFinal.activeSelf);
            Host.Call(() => season.ComenzarTemporada());
            Host.Step();

            Assert.Equal(coins + 50, User.coins);
            Assert.Null(Live<SeasonRewardCtrl>());
            // The reward is given once, and the server keeps it.
            Relaunch("Home");
            Assert.Null(Live<SeasonRewardCtrl>());
            Assert.Equal(coins + 50, User.coins);
        }
    }
}
