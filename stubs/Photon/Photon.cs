// Stand-in for Photon PUN classic (not Photon's code): a single client with no server behind it.
// Connecting succeeds and the PUN callbacks reach the live MonoBehaviours on the next frame. There are no
// other players: a random join fails, a created room stays alone and a named room that no remote player
// opened cannot be joined, so the game's own fallbacks run. While isMessageQueueRunning is false, callbacks
// and events wait. Each event the game raises is printed. The members marked "stand-in's own" are not PUN
// API: they let a test or the example host make a remote player join the room, send events and leave, a
// friend come online or go offline, and a friend open a room of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon {

    /// <summary>A missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object> {
        public new object this[object key] {
            get { return TryGetValue(key, out object value) ? value : null; }
            set { base[key] = value; }
        }
    }
}

namespace Photon {

    public class PunBehaviour : UnityEngine.MonoBehaviour {
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnUpdatedFriendList() { }
    }
}

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum ServerConnection { MasterServer, GameServer, NameServer }

public enum CloudRegionCode { eu, us, asia, jp, au, none }

public enum LobbyType { Default, SqlLobby, AsyncRandomLobby }

public enum MatchmakingMode { FillRoom, SerialMatching, RandomMatching }

public enum DisconnectCause { DisconnectByServer, InternalReceiveException, DisconnectByServerTimeout, Exception, ExceptionOnConnect, DisconnectByClientTimeout }

public delegate void EventCallback(byte eventCode, object content, int senderId);

public class TypedLobby {
    public string Name;
    public LobbyType Type;
    public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
}

public class RoomOptions {
    public bool isOpen = true;
    public bool isVisible = true;
    public byte maxPlayers;
    public bool cleanupCacheOnLeave = true;
    public int PlayerTtl;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class RaiseEventOptions { }

public class FriendInfo {
    public string Name { get; internal set; }
    public bool IsOnline { get; internal set; }
    public bool IsInRoom { get; internal set; }
    public string Room { get; internal set; }
}

public class PhotonPlayer {
    public PhotonPlayer(int id, bool isLocal) { ID = id; this.isLocal = isLocal; }
    public int ID { get; private set; }
    public bool isLocal { get; private set; }
    public string name { get; set; } = "";
    public string userId { get; set; }
    public Hashtable customProperties { get; set; } = new Hashtable();
    public Hashtable allProperties {
        get {
            Hashtable all = new Hashtable();
            foreach (KeyValuePair<object, object> kv in customProperties) all[kv.Key] = kv.Value;
            all[(byte)255] = name;
            return all;
        }
    }
}

public class Room {
    internal readonly List<PhotonPlayer> others = new List<PhotonPlayer>();
    public Room(string name, RoomOptions options) {
        this.name = name;
        options = options ?? new RoomOptions();
        maxPlayers = options.maxPlayers;
        visible = options.isVisible;
        open = options.isOpen;
        customProperties = options.customRoomProperties ?? new Hashtable();
    }
    public string name { get; private set; }
    public int playerCount { get { return others.Count + 1; } }
    public byte maxPlayers { get; private set; }
    public bool visible { get; set; }
    public bool open { get; set; }
    public Hashtable customProperties { get; private set; }
}

public class NetworkingPeer {
    public ServerConnection server { get; internal set; } = ServerConnection.NameServer;
}

public static class PhotonNetwork {
    static readonly Queue<Action> queue = new Queue<Action>();
    static bool running = true, pumping;
    // What the stand-in's own methods set: the friends online (and the room each is in), the rooms remote players opened.
    static readonly Dictionary<string, string> friendsOnline = new Dictionary<string, string>();
    static readonly Dictionary<string, PhotonPlayer> openedRooms = new Dictionary<string, PhotonPlayer>();

    static PhotonNetwork() { Runtime.resets.Add(Reset); }

    public static event EventCallback OnEventCall;

    public static ConnectionState connectionState { get; private set; }
    public static bool connected { get { return connectionState == ConnectionState.Connected; } }
    public static bool connectedAndReady { get { return connected; } }
    public static bool inRoom { get { return room != null; } }
    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(1, true);
    public static PhotonPlayer[] otherPlayers { get { return room == null ? new PhotonPlayer[0] : room.others.ToArray(); } }
    public static List<FriendInfo> Friends { get; private set; }
    public static NetworkingPeer networkingPeer { get; private set; } = new NetworkingPeer();
    public static string gameVersion { get; set; }
    public static string playerName { get { return player.name; } set { player.name = value; } }
    public static bool autoJoinLobby { get; set; } = true;
    public static bool insideLobby { get; private set; }

    public static bool isMessageQueueRunning {
        get { return running; }
        set { running = value; Pump(); }
    }

    static void Reset() {
        queue.Clear(); friendsOnline.Clear(); openedRooms.Clear();
        running = true; pumping = false; OnEventCall = null;
        connectionState = ConnectionState.Disconnected; room = null; Friends = null; insideLobby = false;
        player = new PhotonPlayer(1, true); networkingPeer = new NetworkingPeer(); autoJoinLobby = true; gameVersion = null;
    }

    // Incoming messages are dispatched at the start of a frame, and held while the queue is not running.
    static void Post(Action message) { queue.Enqueue(message); Pump(); }

    static void Pump() {
        if (pumping || !running || queue.Count == 0) return;
        pumping = true;
        Runtime.NextFrame(() => {
            pumping = false;
            while (running && queue.Count > 0) queue.Dequeue()();
        });
    }

    static void Callback(string name, object arg = null) { Runtime.Broadcast(name, arg); }

    public static bool ConnectToRegion(CloudRegionCode region, string version) {
        if (connectionState != ConnectionState.Disconnected) return false;
        gameVersion = version;
        connectionState = ConnectionState.Connecting;
        Post(() => {
            connectionState = ConnectionState.Connected;
            networkingPeer.server = ServerConnection.MasterServer;
            Callback("OnConnectedToPhoton");
            Callback("OnConnectedToMaster");
            if (autoJoinLobby) { insideLobby = true; Callback("OnJoinedLobby"); }
        });
        return true;
    }

    public static void Disconnect() {
        if (connectionState == ConnectionState.Disconnected) return;
        connectionState = ConnectionState.Disconnecting;
        Post(() => {
            connectionState = ConnectionState.Disconnected;
            room = null;
            insideLobby = false;
            networkingPeer.server = ServerConnection.NameServer;
            Callback("OnDisconnectedFromPhoton");
        });
    }

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby) {
        if (!connected || room != null) return false;
        EnterRoom(new Room(roomName, options), true);
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby) {
        return CreateRoom(roomName, options, typedLobby);
    }

    /// <summary>A room that a remote player opened is joined with that player in it; any other fails.</summary>
    public static bool JoinRoom(string roomName) {
        if (!connected || room != null) return false;
        if (openedRooms.TryGetValue(roomName, out PhotonPlayer owner)) {
            openedRooms.Remove(roomName);
            Room joined = new Room(roomName, new RoomOptions { maxPlayers = 2 });
            joined.others.Add(owner);
            EnterRoom(joined, false);
            return true;
        }
        Post(() => Callback("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" }));
        return true;
    }

    /// <summary>No other player has a room, so a random join always fails.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter) {
        if (!connected || room != null) return false;
        Post(() => Callback("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
        return true;
    }

    static void EnterRoom(Room newRoom, bool created) {
        networkingPeer.server = ServerConnection.GameServer;
        room = newRoom;
        Post(() => {
            if (created) Callback("OnCreatedRoom");
            Callback("OnJoinedRoom");
        });
    }

    public static bool LeaveRoom() {
        if (room == null) return false;
        room = null;
        Post(() => {
            networkingPeer.server = ServerConnection.MasterServer;
            Callback("OnLeftRoom");
            if (autoJoinLobby) { insideLobby = true; Callback("OnJoinedLobby"); }
        });
        return true;
    }

    public static bool JoinLobby() {
        if (!connected) return false;
        Post(() => { insideLobby = true; Callback("OnJoinedLobby"); });
        return true;
    }

    public static bool LeaveLobby() {
        if (!insideLobby) return false;
        Post(() => { insideLobby = false; Callback("OnLeftLobby"); });
        return true;
    }

    /// <summary>A friend is online (and in a room) as the stand-in's own methods last set; else offline.</summary>
    public static bool FindFriends(string[] friendsToFind) {
        if (!connectedAndReady || friendsToFind == null) return false;
        Post(() => {
            Friends = friendsToFind.Select(f => new FriendInfo {
                Name = f, IsOnline = friendsOnline.ContainsKey(f), IsInRoom = friendsOnline.TryGetValue(f, out string r) && r != null, Room = r
            }).ToList();
            Callback("OnUpdatedFriendList");
        });
        return true;
    }

    /// <summary>No other client receives the event (the only others are the stand-in's remote players); it is printed.</summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options) {
        string content = eventContent is Hashtable table ? string.Join(" ", table.Select(kv => kv.Key + "=" + kv.Value)) : eventContent?.ToString();
        Console.WriteLine("[Photon] event " + eventCode + " " + content + (inRoom ? "" : " (not in a room)"));
        return inRoom;
    }

    static PhotonPlayer RemotePlayer(string name, Hashtable customProperties) {
        return new PhotonPlayer((room == null ? 0 : room.others.Count) + 2, false) { name = name, userId = name, customProperties = customProperties ?? new Hashtable() };
    }

    /// <summary>Stand-in's own: a remote player joins the current room.</summary>
    public static PhotonPlayer StandInRemotePlayerJoins(string name, Hashtable customProperties) {
        if (room == null) throw new InvalidOperationException("Not in a room");
        PhotonPlayer remote = RemotePlayer(name, customProperties);
        room.others.Add(remote);
        Post(() => Callback("OnPhotonPlayerConnected", remote));
        return remote;
    }

    /// <summary>Stand-in's own: the remote player sends an event to this client.</summary>
    public static void StandInRemotePlayerSends(byte eventCode, object content) {
        PhotonPlayer remote = room == null ? null : room.others.FirstOrDefault();
        if (remote == null) throw new InvalidOperationException("No remote player in the room");
        Post(() => { if (OnEventCall != null) OnEventCall(eventCode, content, remote.ID); });
    }

    /// <summary>Stand-in's own: the remote player leaves the room.</summary>
    public static void StandInRemotePlayerLeaves() {
        PhotonPlayer remote = room == null ? null : room.others.FirstOrDefault();
        if (remote == null) return;
        room.others.Remove(remote);
        Post(() => Callback("OnPhotonPlayerDisconnected", remote));
    }

    /// <summary>Stand-in's own: a friend (by user id) is online, or goes offline; FindFriends reports it.</summary>
    public static void StandInFriendOnline(string userId, bool online) {
        if (online) friendsOnline[userId] = null; else friendsOnline.Remove(userId);
    }

    /// <summary>Stand-in's own: a friend opens a room of that name and waits in it, so JoinRoom finds it.</summary>
    public static void StandInFriendOpensRoom(string userId, string roomName, Hashtable customProperties) {
        friendsOnline[userId] = roomName;
        openedRooms[roomName] = RemotePlayer(userId, customProperties);
    }
}
