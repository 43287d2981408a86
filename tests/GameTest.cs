using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;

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
            typeof(Home).GetField("photonLoaded", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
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
