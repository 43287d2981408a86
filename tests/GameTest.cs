using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ExitGames.Client.Photon;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {

    /// <summary>
    /// Runs the game from its first scene through the host's tables, against the game server stand-in
    /// (one for the test run, on a free loopback port).
    /// </summary>
    public abstract class GameTest : EngineTest {
        static GameServer server;

        protected static GameServer Server { get { return server; } }

        protected GameTest() {
            if (server == null) {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "Resources", "Cards.json"));
            }
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + server.Port + "/");
            GameHost.Register();
            NewProcess();
        }

        /// <summary>The statics a launch of the app starts from, which earlier tests in this process changed.</summary>
        static void NewProcess() {
            foreach (string loaded in new[] { "photonLoaded", "facebookLoaded" })
                typeof(Home).GetField(loaded, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
            PhotonManager.isFriendsLoaded = PhotonManager.isPrivateMatch = PhotonManager.isTournamentMatch = false;
            FacebookFacade.userFBId = null;
            Services.userTicket = null;
        }

        /// <summary>Starts the game, as a launch of the app does, and runs it until it reaches the scene.</summary>
        protected void Boot(string expectedScene) {
            Host.Start("Loading");
            RunUntilScene(expectedScene);
        }

        /// <summary>A second launch of the app on the same device.</summary>
        protected void Relaunch(string expectedScene) {
            Host.Reset();
            GameHost.Register();
            NewProcess();
            Boot(expectedScene);
        }

        protected void RunUntilScene(string scene, float seconds = 10f) {
            for (float t = 0; t < seconds && Host.ActiveScene != scene; t += 0.1f) Host.Run(0.1f);
            Host.Run(0.5f);
            if (Host.ActiveScene != scene) throw new Exception("Still in " + Host.ActiveScene + ", not " + scene + "\n" + Host.Show());
        }

        /// <summary>Runs until the condition holds; fails when it does not within the time.</summary>
        protected static void RunUntil(Func<bool> condition, float seconds = 10f) {
            for (float t = 0; t < seconds && !condition(); t += 0.1f) Host.Run(0.1f);
            Assert.True(condition(), Host.Show());
        }

        /// <summary>
        /// Plays the match on the player's side to its end (failing if it does not end): each turn the player drops the
        /// first card of the hand on a free cell. When rivalValue is given, a rival joins the searching room through Photon
        /// and plays each of its turns a card with that value on all four sides, next to a token of the player where it can.
        /// </summary>
        protected static void PlayMatch(int? rivalValue = null) {
            GameManager game = GameManager.instance;
            if (rivalValue != null) {
                RunUntil(() => PhotonNetwork.inRoom, 60f);
                RivalJoins();
            }
            RunUntil(() => game.gameStarted, 90f);
            for (float t = 0; !game.gameEnded; t += 0.5f) {
                Assert.True(t < 300f, "The match did not end\n" + Host.Show());
                if (game.IsPlayerTurn(game.userPlayer)) {
                    PlayFromHand();
                } else if (rivalValue != null && game.IsPlayerTurn(game.remotePlayer)) {
                    RivalPlays(game.board.GetComponentsInChildren<Cell>().Where(c => c.getPlayerToken() == null)
                        .OrderBy(c => game.board.getNeighbours(c).Any(n => n.getPlayerToken() != null && n.getPlayerToken().owner == game.userPlayer) ? 0 : 1).First(), rivalValue.Value);
                }
                Host.Run(0.5f);
            }
        }

        /// <summary>The player drops the first card of the hand on a free cell.</summary>
        protected static void PlayFromHand() {
            GameManager game = GameManager.instance;
            CardUI card = game.userPlayer.GetComponentsInChildren<CardUI>().FirstOrDefault();
            if (card == null) return;
            Cell cell = game.board.getRandomEmptyCell();
            Host.Call(() => card.DropOnCell(cell.row, cell.column));
        }

        /// <summary>A rival joins the current Photon room with the properties the game reads.</summary>
        protected static void RivalJoins() {
            PhotonNetwork.StandInRemotePlayerJoins("Rival", new Hashtable { { "name", "Rival" }, { "team", 65 }, { "league", 19 }, { "fbId", "" }, { "userId", "77" } });
        }

        /// <summary>The rival plays card 120 on the cell, with this value on all four sides, as NetworkManager sends a play.</summary>
        protected static void RivalPlays(Cell cell, int value) {
            PhotonNetwork.StandInRemotePlayerSends(NetworkManager.EvTileClick, new Hashtable {
                { (byte)1, 120 }, { (byte)2, cell.row }, { (byte)3, cell.column }, { (byte)4, value }, { (byte)5, value }, { (byte)6, value }, { (byte)7, value }, { (byte)8, 0 } });
        }

        /// <summary>Reports a league match's result to the server as the game's Services.storeMatchResult does.</summary>
        protected static void Report(int localScore, int awayScore, int doubleFlips = 0, int tripleFlips = 0, bool tournament = false, bool friend = false) {
            DailyRewardsManager.MatchStatisticsForRewards stats = new DailyRewardsManager.MatchStatisticsForRewards {
                localScore = localScore, awayScore = awayScore, doubleFlips = doubleFlips, tripleFlips = tripleFlips,
                isTorneo = tournament, isUltimaRondaTorneo = tournament, isFriend = friend
            };
            WWWForm form = new WWWForm();
            form.AddField("stats", CryptManager.instance.Encrypt(stats.ToJSON()));
            form.AddField("has_left", "0");
            Host.Call(() => Services.instance.GetService("Matches", "storeMatchResult", form, null));
            Host.Run(0.2f);
        }

        protected static T Live<T>() where T : UnityEngine.Object {
            return Host.Find<T>();
        }

        /// <summary>Registers a guest from the Register scene and waits for Home.</summary>
        protected void RegisterGuest(string name) {
            Boot("Register");
            Host.Call(() => Live<Register>().inputUserName.text = name);
            Host.Call(() => Live<Register>().RegisterUser());
            RunUntilScene("Home");
        }

        protected static string Texts() {
            return Host.Show();
        }
    }
}
