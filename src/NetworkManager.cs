/*
 * A persistent singleton wraps all Photon networking for matches: connecting, matchmaking through
 * an SQL lobby, private rooms joined by name, and the in-match events for card plays, coin flips
 * and emojis. Photon callbacks are turned into PhotonManager.Events and handed to one-shot
 * callbacks registered through AddObserver. Outgoing game actions are packed into byte-keyed
 * Hashtables and raised to the room; OnEvent unpacks them with the same keys and forwards them to
 * gm. createdRoom records whether this client opened the room, which decides IsRemotePlayer and
 * whether HideRoom acts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class NetworkManager : Photon.PunBehaviour
{
    // Controller for all the connections to Photon and Server

    public static NetworkManager instance;

    private const byte MaxPlayers = 2;

    protected internal string[] roomProps = {"skill"};
    protected internal string[] playerProps = {"rank"};

    public int lastTurnPlayer = 0;

    public const byte EvTileClick = 1;
    public const byte EvFlipCoin = 2;
    public const byte EvChatMessage = 5;

    public int evCount = 0;

    public GameManager gm;

    public int turnNumber = 1;

    public float timeStarted;
    public bool createdRoom = false;

    /// <summary>
    /// Callbacks per event. Each one runs at most once, because ProcessEvent removes it just before
    /// invoking it.
    /// </summary>
    private Dictionary<PhotonManager.Events, List<Action>> observer;

    void Awake()
    {
        // The object survives scene loads, so the OnEvent subscription made in Start stays active
        // across scenes.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void Start()
    {
        Debug.Log("Network manager started");
        observer = new Dictionary<PhotonManager.Events, List<Action>>();
        PhotonNetwork.OnEventCall += this.OnEvent;
    }

    /// <summary>
    /// Start must have run, since it creates the dictionary. Adding the same callback twice makes
    /// it run twice on the next firing.
    /// </summary>
    public void AddObserver(PhotonManager.Events action, Action callback)
    {
        if (!observer.ContainsKey(action))
        {
            observer[action] = new List<Action>();
        }
        observer[action].Add(callback);
    }

    private void ProcessEvent(PhotonManager.Events eventFired)
    {
        if (!observer.ContainsKey(eventFired))
        {
            return;
        }

        // Walking a copy lets callbacks be removed during the loop. A callback that registers new
        // observers for the same event does not change the list being walked, so those new
        // observers wait for the next firing.
        List<Action> observersCopy = new List<Action>(observer[eventFired]);

        foreach (Action c in observersCopy)
        {
            // Callbacks whose target compares equal to null, as a destroyed Unity object does, are
            // skipped and stay registered.
            if (c == null || c.Target.Equals(null))
            {
                continue;
            }

            observer[eventFired].Remove(c);
            c.Invoke();
        }
    }

    public void CancelObserver(PhotonManager.Events action)
    {
        if (!observer.ContainsKey(action))
        {
            return;
        }
        observer[action].Clear();
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        ProcessEvent(PhotonManager.Events.JoinedRoom);

        // Observers have already been told of the join. After that, a room joined outside the Game
        // scene is left at once unless a friend match request is being sent or accepted.
        if (!IsOnGameScene() && !IsStartingAFriendMatch())
        {
            LeaveRoom();
        }
    }

    private bool IsStartingAFriendMatch()
    {
        FriendRequestManager friendR = FriendRequestManager.GetInstance();
        return friendR.IsSendingARequest() || friendR.IsAcceptingARequest();
    }

    private bool IsOnGameScene()
    {
        return SceneManager.GetActiveScene().name == "Game";
    }

    /// <summary>
    /// Both joining the lobby and reaching the master server report ConnectedAndReady.
    /// </summary>
    public override void OnJoinedLobby()
    {
        base.OnJoinedLobby();
        ProcessEvent(PhotonManager.Events.ConnectedAndReady);
    }

    public override void OnConnectedToPhoton()
    {
        base.OnConnectedToPhoton();
        ProcessEvent(PhotonManager.Events.Connected);
    }

    public override void OnConnectedToMaster()
    {
        base.OnConnectedToMaster();
        ProcessEvent(PhotonManager.Events.ConnectedAndReady);
    }

    public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();
        ProcessEvent(PhotonManager.Events.ConnectionError);
    }

    public override void OnCreatedRoom()
    {
        base.OnCreatedRoom();

        createdRoom = true;

        ProcessEvent(PhotonManager.Events.RoomCreated);
    }

    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        createdRoom = false;
    }

    public override void OnLeftLobby()
    {
        base.OnLeftLobby();
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);
        Debug.Log("Player joined room");
        ProcessEvent(PhotonManager.Events.PlayerConnected);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        base.OnPhotonRandomJoinFailed(codeAndMsg);
        ProcessEvent(PhotonManager.Events.FailedJoinRoom);
    }

    public void SendCardPlayedEv(CardUI card, Cell cell)
    {
        if (!PhotonNetwork.inRoom)
        {
            return;
        }
        // Keys 1 to 8 must match the ones OnEvent reads back. Shiny travels as 1 or 0 rather than
        // as a bool.
        Hashtable table = new Hashtable();
        table[(byte)1] = card.getCardData().Id;
        table[(byte)2] = cell.row;
        table[(byte)3] = cell.column;
        table[(byte)4] = card.getCardData().Top;
        table[(byte)5] = card.getCardData().Left;
        table[(byte)6] = card.getCardData().Bottom;
        table[(byte)7] = card.getCardData().Right;
        table[(byte)8] = (card.getCardData().Shiny) ? 1 : 0;
        // The true argument asks Photon for reliable delivery.
        PhotonNetwork.RaiseEvent(EvTileClick, table, true, null);
    }

    public void SendMessageEv(EmojiMenuController.Emojis emoji) {
        if (!PhotonNetwork.inRoom)
        {
            return;
        }
        PhotonNetwork.RaiseEvent(EvChatMessage, emoji, true, null);
    }

    public void SendFlippedCoinEv(int turn)
    {
        if (!PhotonNetwork.inRoom)
        {
            return;
        }
        Hashtable table = new Hashtable();
        table[(byte)1] = turn; //Turn
        PhotonNetwork.RaiseEvent(EvFlipCoin, table, true, null);
    }

    void OnEvent(byte eventcode, object content, int senderid)
    {
        // Every incoming event, chat included, is dropped while gm is unset.
        if (gm == null)
        {
            Debug.LogWarning("GM is null... this means that we aren't on the Game scene");
            return;
        }

        switch (eventcode)
        {
            case EvTileClick: // card placed
                Hashtable recievedTable = content as Hashtable;
                if (recievedTable != null)
                {
                    int id = (int)recievedTable[(byte)1];
                    int row = (int)recievedTable[(byte)2];
                    int col = (int)recievedTable[(byte)3];
                    int t = (int)recievedTable[(byte)4];
                    int l = (int)recievedTable[(byte)5];
                    int b = (int)recievedTable[(byte)6];
                    int r = (int)recievedTable[(byte)7];
                    bool shiny = (int)recievedTable[(byte)8] == 1;
                   
                    // Counts card plays received from the other client.
                    evCount++;
                    gm.RemotelyPlayCard(id, row, col, t, l, b, r, shiny);
                }
                break;
            case EvFlipCoin:
                Hashtable recievedCoinTable = content as Hashtable;
                if (recievedCoinTable != null)
                {
                    int turnFirstPlayer = (int)recievedCoinTable[(byte)1];
                    gm.SetInitialTurnFromRemote(turnFirstPlayer);
                }
                break;
            case EvChatMessage:
                if (EmojiMenuController.instance == null)
                {
                    return;
                }
                EmojiMenuController.instance.ShowReceivedEmoji((EmojiMenuController.Emojis)content);
                break;
            default:
                break;
        }
    }

    private string GetRoomName() {
        // Random.Range with int bounds excludes the max, so the suffix is 0 to 999, zero-padded to
        // four digits; for example, 42 becomes "0042".
        string roomName = User.id + "-" + UnityEngine.Random.Range(0, 1000).ToString("D4");
        if (PhotonManager.IsTournamentMatch())
        {
            roomName = "Tournament-" + roomName;
        }
        return roomName;
    }

    private RoomOptions GetRoomOptions() {
        RoomOptions options = new RoomOptions
        {
            isOpen = true,
            isVisible = true,
            maxPlayers = MaxPlayers,
            cleanupCacheOnLeave = true,
            PlayerTtl = 15000
        };
        // The lobby-visible properties set here are what GetRandomRoomFilter's SQL filters match
        // against: C0 holds the league for normal matches, and C1 and C2 are used for tournament
        // rounds.
        if (!PhotonManager.IsTournamentMatch())
        {
            options.customRoomProperties = new Hashtable() {
                { "C0", User.league },
            };
            options.customRoomPropertiesForLobby = new string[] { "C0" };
        }
        else
        {
            options.customRoomProperties = new Hashtable() {
                { "C1", (int)Tournament.round },
                { "C2", 1 } // 1 signaling waiting for someone, 2 signaling both connected
            };
            options.customRoomPropertiesForLobby = new string[] {"C1", "C2"};
        }
        return options;
    }

    public bool CreateTurnbasedRoom()
    {
        String roomName = GetRoomName();
        RoomOptions options = GetRoomOptions(); 
        TypedLobby customLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);

        // Set before the create call returns, so IsRemotePlayer already reports the creator side
        // while the request is pending; OnCreatedRoom sets it again on success.
        createdRoom = true;
        timeStarted = Time.time;
        return PhotonNetwork.CreateRoom(roomName, options, customLobby);
    }

    /// <summary>
    /// The first try accepts only the same league or, in tournaments, the same round with C2 = 1;
    /// the second try widens the filter. Example: league 5 with Config.matchMakingDivision 2 gives
    /// "C0 = 5 OR (C0 &lt;= 7 AND C0 &gt;= 3 )". A tournament second try drops the round and keeps
    /// only C2 = 1.
    /// </summary>
    private string GetRandomRoomFilter(bool secondTry = false) {
        string filter;
        if (PhotonManager.IsTournamentMatch())
        {
            filter = "C1 = " + (int)Tournament.round + " AND C2 = 1";
            if (secondTry)
            {
                filter = "C2 = 1";
            }
        }
        else {
            filter = "C0 = " + User.league;
            if (secondTry)
            {
                filter = "C0 = " + User.league + " OR (C0 <= " + (User.league + Config.matchMakingDivision) + " AND C0 >= " + (User.league - Config.matchMakingDivision) + " )";
            }
        }
        return filter;
    }

    public bool JoinRandomRoom(bool secondTry = false) {
        // Joining clears createdRoom, which marks this client as the remote side.
        createdRoom = false;
        string filter = GetRandomRoomFilter(secondTry);
        TypedLobby customLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
        return PhotonNetwork.JoinRandomRoom(null, MaxPlayers, MatchmakingMode.FillRoom, customLobby, filter);
    }

    public void FillRemotePlayerInfo(RemotePlayer remotePlayer)
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }

        // With two players per room at most one other player remains, so the remote player ends up
        // with that player's properties. The name falls back to the Photon nickname when the
        // "name" property is empty or null.
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            if (PhotonNetwork.player.ID == player.ID) continue;
            string name;
            if ((string)player.customProperties["name"] != string.Empty && (string)player.customProperties["name"] != null)
            {
                 name = (string)player.customProperties["name"];
            }
            else
            {
                name = player.name;
                
            }
            remotePlayer.SetUsername(name);
            remotePlayer.SetTeamID((int)player.customProperties["team"]);
            remotePlayer.SetDivision((int)player.customProperties["league"]);
            remotePlayer.SetFacebookID((string)player.allProperties["fbId"]);
            remotePlayer.SetUserID(player.customProperties["userId"].ToString());
        }
    }
    

    public bool GetFriendsFacebook(string[] friendArray)
    {
        return PhotonNetwork.FindFriends(friendArray);
    }

    public override void OnUpdatedFriendList()
    {
        if(PhotonNetwork.Friends == null)
        {
            return;
        }

        List<FriendInfo> fList = PhotonNetwork.Friends;
        foreach (FriendInfo info in fList)
        {
            // Status 0 means offline, 1 means online outside a room, and 2 means online in a room.
            int status = 0;
            if (info.IsOnline)
            {
                status = 1;
                if (info.IsInRoom)
                {
                    status = 2;
                }
            }
            FacebookFacade.SetFriendStatus(info.Name, status);
        }

        ProcessEvent(PhotonManager.Events.LoadFriends);
    }

    public void ResetStatus()
    {
        createdRoom = false;
        timeStarted = Time.time;
    }

    public void SetAsRoomOwner()
    {
        createdRoom = true;
    }

    public bool IsReadyToStartMatch()
    {
        // True only when the room holds exactly MaxPlayers, which is two.
        return (PhotonNetwork.room != null && PhotonNetwork.room.playerCount == MaxPlayers);
    }

    public bool IsAloneAtRoom() {
        return (PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 1);
    }

    public bool IsOnAFullRoom() {
        return (PhotonNetwork.room != null && PhotonNetwork.room.playerCount > MaxPlayers);
    }

    /// <summary>
    /// A client that neither created the room nor was marked owner through SetAsRoomOwner is
    /// treated as the remote player.
    /// </summary>
    public bool IsRemotePlayer()
    {
        return !createdRoom;
    }

    public bool IsConnectedAndReady()
    {
        return PhotonNetwork.connectedAndReady;
    }

    public bool IsConnected()
    {
        return PhotonNetwork.connected;
    }

    /// <summary>
    /// Unlike matchmaking rooms, this one is hidden from lobby listings and can only be reached by
    /// name. Whichever client calls first creates it, and a later call with the same name joins it.
    /// createdRoom is not set here.
    /// </summary>
    public bool CreatePrivateRoom(string roomName)
    {
        RoomOptions options = new RoomOptions
        {
            isOpen = true,
            isVisible = false,
            maxPlayers = MaxPlayers,
            cleanupCacheOnLeave = true,
            PlayerTtl = 15000,
            customRoomProperties = new Hashtable() {
                { "C0", User.league }
            },
            customRoomPropertiesForLobby = new string[] { "C0" }
        };
        TypedLobby customLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
        return PhotonNetwork.JoinOrCreateRoom(roomName, options, customLobby);
    }

    public bool JoinPrivateRoom(string roomName)
    {
        return PhotonNetwork.JoinRoom(roomName);
    }

    public void LeaveRoom()
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }

        PhotonNetwork.LeaveRoom();
    }

    public void JoinLobby()
    {
        PhotonNetwork.JoinLobby();
    }

    public void LeaveLobby()
    {
        PhotonNetwork.LeaveLobby();
    }

    public bool IsOnMasterServer()
    {
        return PhotonNetwork.networkingPeer.server == ServerConnection.MasterServer;
    }

    /// <summary>
    /// Acts only while this client is sending a friend match request, which is then cancelled.
    /// </summary>
    public void OnPhotonCreateRoomFailed()
    {
        FriendRequestManager friendR = FriendRequestManager.GetInstance();
        if (friendR == null || !friendR.IsSendingARequest())
        {
            return;
        }
        friendR.CancelRequestingMatch();
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        base.OnPhotonPlayerDisconnected(otherPlayer);

        // Disconnects are only forwarded during a match, when gm is set.
        if (gm != null)
        {
            gm.ExecuteOpponnentLeft();
        }
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        base.OnConnectionFail(cause);

        if (gm != null)
        {
            gm.ExecuteLocalPlayerDisconnect();
        }
    }

    public void HideRoom()
    {
        // Only the creator hides the room, taking it out of lobby listings so random matchmaking
        // stops finding it.
        if (!createdRoom)
        {
            return;
        }
        PhotonNetwork.room.visible = false;
    }
}
