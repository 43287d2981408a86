using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

    public class TournamentTests : GameTest {

        static void RunUntil(System.Func<bool> condition, float seconds) {
            for (float t = 0; t < seconds && !condition(); t += 0.1f) Host.Run(0.1f);
            Assert.True(condition(), Host.Show());
        }

        [Fact]
        public void AnOpenTournamentIsEnteredForFreeAndItsFirstMatchPlayed() {
            RegisterGuest("Tester");
            // A player who has climbed to the division where tournaments open.
            User.league = Config.tournamentMinLeague;
            Host.Call(() => Live<Home>().LoadTorneo());
            Host.Run(0.5f);
            PopupOverlay entry = Live<PopupOverlay>();
            Assert.Equal("1 PACKS", entry.recompensa1.text);
            Assert.True(entry.btnFree.activeSelf);

            Host.Call(() => entry.PagarCoins());
            RunUntilScene("Torneo");
            TournamentController bracket = TournamentController.instance;
            Assert.Equal("Quarter-finals", bracket.phaseText.text);
            Assert.Equal(16, User.tournamentLineUpCards.Count);
            Host.Run(3f);
            Assert.All(bracket.lineUpCards, slot => Assert.True(User.tournamentLineUpCards.ContainsKey(slot.data.Id)));
            Assert.Equal("3 PACKS", bracket.rewardUIList[1].textField.text);

            Host.Call(() => bracket.PlayMatch());
            RunUntilScene("Game");
            GameManager game = GameManager.instance;
            Assert.True(PhotonManager.IsTournamentMatch());
            RunUntil(() => game.gameStarted, 90f);
            while (!game.gameEnded) {
                CardUI card = game.userPlayer.GetComponentsInChildren<CardUI>().FirstOrDefault();
                if (game.IsPlayerTurn(game.userPlayer) && card != null) {
                    Cell cell = game.board.getRandomEmptyCell();
                    Host.Call(() => card.DropOnCell(cell.row, cell.column));
                }
                Host.Run(0.5f);
            }
            RunUntil(() => Live<FinalScreenTournament>() != null, 10f);

            Host.Call(() => Live<FinalScreenTournament>().BackTorneo());
            RunUntilScene("Torneo");
            Assert.Equal("Quarter-finals", TournamentController.instance.phaseText.text);
        }
    }
}
