/*
 * Tests that play matches in the Game scene through the test host. StartMatch registers a guest if
 * asked and opens Game. PlayToTheEnd plays every turn, optionally against a rival whose cards are
 * worth a given value, then waits for the end screen. Tokens counts the tokens on the board. The
 * tests cover a bot taking over, rewards saved after a relaunch, doubled coins from a video, the
 * options menu and quitting, a cancelled search, and a rival playing through Photon.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {

    public class MatchTests : GameTest {

        GameManager Game { get { return GameManager.instance; } }

        void StartMatch(bool register = true) {
            // Pass false when the player is already registered, for a second match or after a
            // relaunch.
            if (register) RegisterGuest("Tester");
            Host.Call(() => Live<Home>().LoadGame());
            RunUntilScene("Game");
        }

        /// <summary>The player plays each turn until the board is full, and the end screen comes.</summary>
        void PlayToTheEnd(int? rivalValue = null) {
            PlayMatch(rivalValue);
            // The end screen is given up to 10 seconds to appear.
            RunUntil(() => Live<FinalScreenNormal>() != null, 10f);
        }

        int Tokens() {
            return Game.board.GetComponentsInChildren<PlayerToken>().Length;
        }

        [Fact]
        public void WithNobodyToPlayTheBotTakesOverAndTheMatchIsPlayedToTheEnd() {
            StartMatch();
            // With no rival joining, the wait of up to 60 s ends with the bot playing the remote
            // side, as checked next.
            RunUntil(() => Game.gameStarted, 60f);
            Host.Run(2f);
            Assert.True(Game.remotePlayer.playAsBot);
            Assert.Equal(5, Game.userPlayer.GetComponentsInChildren<CardUI>().Length);

            // Two plays close together shake the camera and the board twice at once; both come back to rest.
            Vector3 camera = Live<CameraShake>().c.transform.localPosition, node = Live<CameraShakeUI>().c.transform.localPosition;
            // Two plays 0.3 s apart overlap their shakes; after 2 s both the camera and the board
            // node must be back where they started.
            Host.Call(() => Game.playsAnimationManager.PlayAnimation(0, 4));
            Host.Run(0.3f);
            Host.Call(() => Game.playsAnimationManager.PlayAnimation(0, 4));
            Host.Run(2f);
            Assert.Equal(camera, Live<CameraShake>().c.transform.localPosition);
            Assert.Equal(node, Live<CameraShakeUI>().c.transform.localPosition);

            PlayToTheEnd();

            // Sixteen tokens mean every cell of the board is taken.
            Assert.Equal(16, Tokens());
            // Each card the bot drew after a play is a card of its own in its hand.
            var botHand = (System.Collections.Generic.List<CardUI>)typeof(RemotePlayer)
                .GetField("handCards", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game.remotePlayer);
            Assert.All(botHand, card => Assert.True(card));
            Assert.Equal(5, Game.remotePlayer.GetComponentsInChildren<CardUI>().Length);
            FinalScreenNormal final = Live<FinalScreenNormal>();
            int user = Game.userPlayer.getScore(), rival = Game.remotePlayer.getScore();
            // The text follows the score comparison, so scores 9 to 7 give "Victory!" and 8 to 8
            // give "Draw".
            Assert.Equal(user > rival ? "Victory!" : user < rival ? "Defeat" : "Draw", final.victoryText.text);
            Assert.Equal((user * Config.coinsFlip).ToString(), final.rewardCoinsFlips.text);
        }

        [Fact]
        public void AWonLeagueMatchIsKeptAfterARestart() {
            StartMatch();
            // A rival whose cards are worth nothing: every card the player sets beside one of them takes it.
            PlayToTheEnd(0);
            Assert.Equal("Victory!", Live<FinalScreenNormal>().victoryText.text);
            // The 1000 starting coins, plus Config.coinsFlip for each point scored, plus
            // Config.coinsWin for the victory.
            int coins = 1000 + Game.userPlayer.score * Config.coinsFlip + Config.coinsWin;
            Assert.Equal(coins, User.coins);
            Assert.Equal(1, User.stars);
            int[] missions = User.instance.dailyRewardsData.missions.Select(m => m.quantity).ToArray();

            Relaunch("Home");
            Assert.Equal(coins, User.coins);
            Assert.Equal(1, User.stars);
            Assert.Equal(missions, User.instance.dailyRewardsData.missions.Select(m => m.quantity));
            // Only images named Star(Clone) are counted, since divStars may hold other images.
            Assert.Equal(1, Live<UserHeaderInfo>().divStars.GetComponentsInChildren<Image>().Count(i => i.name == "Star(Clone)"));
        }

        [Fact]
        public void AfterAMatchAVideoPaysTheFlipsAgain() {
            StartMatch();
            RunUntil(() => Game.gameStarted, 60f);
            PlayToTheEnd();
            int coins = User.coins;

            Host.Call(() => Live<FinalScreenNormal>().boton_dobleCoins());
            Host.Run(0.5f);

            // The video pays score times Config.coinsFlip once more.
            Assert.Equal(coins + Game.userPlayer.score * Config.coinsFlip, User.coins);
            Assert.Equal(0, PlayerPrefs.GetInt("x2CoinsPro"));
        }

        [Fact]
        public void TheOptionsSwitchTheSoundsAndQuittingLosesTheMatchAndAStar() {
            // A player in division 15, where a defeat costs a star.
            RegisterGuest("Tester");
            // Eleven Report(3, 0) calls take the new player from division 20 to 15, which is
            // checked after the relaunch.
            for (int i = 0; i < 11; i++) Report(3, 0);
            Relaunch("Home");
            Assert.Equal(15, User.league);
            int stars = User.stars;
            StartMatch(false);
            RunUntil(() => Game.gameStarted, 60f);
            OptionsManager options = OptionsManager.instance;

            // During a match, Escape opens the options panel.
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.True(options.optionsPanel.activeSelf);
            Host.Call(() => options.SwitchMusic());
            Host.Call(() => options.SwitchEffects());
            Assert.False(SoundManager.IsMusicActive());
            Assert.False(SoundManager.IsEffectsActive());
            Assert.False(options.backgroundSound.activeSelf);

            Host.Call(() => options.QuitGame());
            RunUntil(() => Live<FinalScreenNormal>() != null, 10f);
            Assert.Equal("Defeat", Live<FinalScreenNormal>().victoryText.text);
            // Quitting ends the match as a defeat that records the player leaving.
            Assert.True(Game.playerHasLeft());
            // The server was told of the match left, and keeps the star lost.
            Relaunch("Home");
            Assert.Equal(stars - 1, User.stars);
        }

        [Fact]
        public void AfterASearchIsCancelledTheNextOneFindsAMatch() {
            StartMatch();
            Host.Run(1f);
            // After one second the search has put the player in a room; Escape cancels it and
            // returns to Home.
            Assert.True(PhotonNetwork.inRoom);
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            RunUntilScene("Home");

            StartMatch(false);
            RunUntil(() => Game.gameStarted, 60f);
        }

        [Fact]
        public void ARivalWhoJoinsTheRoomPlaysTheMatchThroughPhoton() {
            StartMatch();
            Host.Run(1f);
            // Alone in the room before the rival joins.
            Assert.True(NetworkManager.instance.IsAloneAtRoom());

            RivalJoins();
            RunUntil(() => Game.gameStarted, 30f);

            Assert.True(NetworkManager.instance.IsReadyToStartMatch());
            Assert.False(Game.remotePlayer.playAsBot);
            Assert.Equal("RIVAL", Live<HeaderInfoManager>().remoteName.text);
            Assert.Equal("DIVISION 19", Live<HeaderInfoManager>().remoteLeague.text);

            // If the player moves first, one card is played so the turn passes to the rival.
            if (Game.IsPlayerTurn(Game.userPlayer)) {
                PlayFromHand();
                Assert.Equal(1, Tokens());
            }
            Assert.True(Game.IsPlayerTurn(Game.remotePlayer));
            Cell free = Game.board.getRandomEmptyCell();
            // The rival plays a card of value 9 on an empty cell; one step delivers it.
            RivalPlays(free, 9);
            Host.Step();

            // The token belongs to the rival, shows attack 9, and the turn has come back to the
            // player.
            Assert.Equal(Game.remotePlayer, free.getPlayerToken().owner);
            Assert.Equal(9, free.getPlayerToken().getTopAttack());
            Assert.True(Game.IsPlayerTurn(Game.userPlayer));
        }
    }
}
