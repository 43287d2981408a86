/*
 * Plays tournaments end to end. OpenEntry opens the entry popup from Home, Enter pays the entry
 * and waits for the bracket, and PlayRound plays one bracket match and returns to it. These must
 * be called in that order, with RegisterGuest and a high enough league set first. A rival value of
 * 0 always wins the round and 10 always loses it. One test goes through a semi-final loss and its
 * reward, the other through a quarter-final knockout followed by a new entry.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {

    public class TournamentTests : GameTest {

        /// <summary>Plays the bracket's next match against a rival whose cards are worth rivalValue, and goes back to the bracket.</summary>
        void PlayRound(int rivalValue) {
            Host.Call(() => TournamentController.instance.PlayMatch());
            // The match is confirmed as a tournament match before the shared PlayMatch helper
            // plays it.
            RunUntilScene("Game");
            Assert.True(PhotonManager.IsTournamentMatch());
            PlayMatch(rivalValue);
            // This waits up to 10 seconds for the tournament's own final screen.
            RunUntil(() => Live<FinalScreenTournament>() != null, 10f);
            Host.Call(() => Live<FinalScreenTournament>().BackTorneo());
            RunUntilScene("Torneo");
        }

        /// <summary>Opens the tournament's entry popup from Home.</summary>
        static PopupOverlay OpenEntry() {
            Host.Call(() => Live<Home>().LoadTorneo());
            Host.Run(0.5f);
            return Live<PopupOverlay>();
        }

        /// <summary>Pays the entry the popup offers and waits for the bracket.</summary>
        void Enter(PopupOverlay entry) {
            Host.Call(() => entry.PagarCoins());
            RunUntilScene("Torneo");
        }

        [Fact]
        public void AnOpenTournamentIsEnteredForFreeItsRoundsPlayedAndItsRewardCollected() {
            RegisterGuest("Tester");
            // A player who has climbed to the division where tournaments open.
            User.league = Config.tournamentMinLeague;
            PopupOverlay entry = OpenEntry();
            Assert.Equal("1 PACKS", entry.recompensa1.text);
            // The first entry is offered through the free button.
            Assert.True(entry.btnFree.activeSelf);

            Enter(entry);
            TournamentController bracket = TournamentController.instance;
            Assert.Equal("Quarter-finals", bracket.phaseText.text);
            Assert.Equal(16, User.tournamentLineUpCards.Count);
            // The wait lets the line-up slots fill before each slot's card is checked against the
            // tournament line-up.
            Host.Run(3f);
            Assert.All(bracket.lineUpCards, slot => Assert.True(User.tournamentLineUpCards.ContainsKey(slot.data.Id)));
            // Entry 1 of rewardUIList shows the 3-pack reward.
            Assert.Equal("3 PACKS", bracket.rewardUIList[1].textField.text);

            // The quarter-final won against a rival whose cards are worth nothing, the semi-final lost to one who takes every card.
            PlayRound(0);
            Assert.Equal("Semi-final", TournamentController.instance.phaseText.text);
            // Losing the semi-final still earns a reward. The 1 pack matches the "1 PACKS" shown
            // at entry.
            PlayRound(10);
            Assert.Equal(TournamentRoundStatus.lost, Tournament.roundStatus);
            int packs = User.pendingPacks;
            Assert.True(TournamentController.instance.recogerRecompensa.gameObject.activeSelf);
            Host.Call(() => TournamentController.instance.GetReward());
            Host.Run(0.5f);
            Assert.Equal("You reached the semi-finals.", TournamentController.instance.OFT.subtitulo.text);
            Assert.Equal(packs + 1, User.pendingPacks);

            // The pack count is the same after the relaunch, so the reward outlives a restart.
            Relaunch("Home");
            Assert.Equal(packs + 1, User.pendingPacks);
        }

        [Fact]
        public void ATournamentLostInTheQuarterFinalEndsAndANewOneCanBeEntered() {
            RegisterGuest("Tester");
            User.league = Config.tournamentMinLeague;
            Enter(OpenEntry());

            PlayRound(10);
            TournamentController bracket = TournamentController.instance;
            // A quarter-final loss shows the cross and turns the reward button into "Continue",
            // which grants nothing.
            Assert.True(bracket.crossIzquierdo.activeSelf);
            Assert.Equal("Continue", bracket.recogerRecompensa.GetComponentInChildren<Text>().text);
            int packs = User.pendingPacks;
            Host.Call(() => bracket.GetReward());
            Host.Run(0.5f);
            Assert.Equal("You were knocked out in the quarter-finals.", bracket.OFT.subtitulo.text);
            Assert.Equal(packs, User.pendingPacks);

            Host.Call(() => bracket.OFT.SalirMenuPrincipal());
            RunUntilScene("Home");
            PopupOverlay entry = OpenEntry();
            // After the first tournament the entry offers coins instead of free play. Enter pays
            // through PagarCoins either way.
            Assert.True(entry.btnCoins.gameObject.activeSelf);
            Enter(entry);
            Assert.Equal("Quarter-finals", TournamentController.instance.phaseText.text);
        }
    }
}
