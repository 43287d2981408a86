/*
 * Keeps one persistent object that drives the Photon connection and hands room, friend and
 * observer work to NetworkManager.instance. Connect fills player properties and the game version,
 * then connects to the US region. Init first waits for any live connection to drop, then
 * reconnects through OnDisconnectedFromPhoton. Static flags record whether the current match is
 * private or a tournament one across scene loads. Tournament starts pause Photon's message queue
 * until the next scene has loaded.
 */
using System;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonManager : MonoBehaviour
{
	public static PhotonManager instance = null;

    public static bool isFriendsLoaded = false;
    public static bool isPrivateMatch = false;
    public static bool isTournamentMatch = false;
    public bool isInitialized = false;
    private bool connectOnDisconnected = false;

    public enum Events
    {
        LoadFriends,
        Connected,
        ConnectedAndReady,
        ConnectionError,
        RoomCreated,
        PlayerConnected,
        JoinedRoom,
        FailedJoinRoom,
    };

    void Awake()
    {
        // The object survives scene loads, and instance points at the most recently awakened one.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    public void AddObserver(Events action, Action callback){
        NetworkManager.instance.AddObserver (action, callback);
    }

    void OnApplicationPause(bool pause)
    {
        Debug.Log("App paused");
        if (NetworkManager.instance != null)
        {
            // On resume outside the Game scene, isInitialized is cleared so Init reconnects, with
            // a 3-second spinner.
            if (!pause)
            {
                Debug.Log("Back from background");
                if (!SceneManager.GetActiveScene().name.Equals("Game"))
                {
                    isInitialized = false;
                    Init();
                    UIOverlayManager.CreateTimedSpinner(3f);
                }
            }
        }
    }

    string GenerateAppID()
    {
        Services s = Services.instance;
        // Example: version 5 gives "5-1.02". Photon keeps clients whose version strings differ
        // apart.
        return s.gameVersion.ToString() + "-1.02";
    }
    
    public void Init()
    {
        // Init does nothing for an unknown user (id 0) or after a previous Init has already run.
        if (isInitialized || User.id == 0)
        {
            return;
        }
        if (PhotonNetwork.connected)
        {
            // Connect only works once the disconnect has finished: OnDisconnectedFromPhoton does it then.
            connectOnDisconnected = true;
            PhotonNetwork.Disconnect();
        }

        // This is set before the connection succeeds, so repeated calls stay no-ops until the
        // resume path clears it.
        isInitialized = true;
        Connect();
    }

    void OnDisconnectedFromPhoton()
    {
        if (connectOnDisconnected)
        {
            connectOnDisconnected = false;
            Connect();
        }
    }

    void SetupConfiguration()
    {
        Hashtable customProps = new Hashtable()
        {
            { "league", User.league},
            { "fbId", User.idFB},
            { "name", User.name}, 
            {"userId", User.id.ToString()},
            {"pais", User.pais},
            {"team", User.GetFranchiseID()}
        };

        // Replaces the whole custom property table with this user's values.
        PhotonNetwork.player.customProperties = customProps;
        PhotonNetwork.gameVersion = GenerateAppID();

        if (User.HasFacebook())
        {
            // Facebook users are identified by their Facebook ID, and others by the numeric user
            // ID. playerName copies the result.
            PhotonNetwork.player.userId = User.idFB;
        }
        else {
            PhotonNetwork.player.userId = User.id.ToString();
        }

        PhotonNetwork.playerName = PhotonNetwork.player.userId;
        PhotonNetwork.autoJoinLobby = true;
    }
    
    public void LeaveRoom()
    {
        NetworkManager.instance.LeaveRoom();
    }

    //
    // FRIENDS
    //
    public void FindFriendsData(string[] ids)
    {
        if (ids.Length == 0)
        {
            return;
        }

        if (!IsConnectedAndReady())
        {
            // When not ready, the request is dropped after starting a connection, so the caller
            // must ask again.
            Connect();
            return;
        }

        bool result = NetworkManager.instance.GetFriendsFacebook(ids);
        // Once true, isFriendsLoaded stays true even if later requests fail.
        if (!isFriendsLoaded)
        {
            isFriendsLoaded = result;
        }
    }

    //
    // PRIVATE MATCH
    //
    public bool CreatePrivateMatch(string friendID)
    {
        if (!IsConnectedAndReady())
        {
            return false;
        }

        isPrivateMatch = true;
        isTournamentMatch = false;
        
        // The room name joins the host's Facebook ID and the friend's ID. The joiner builds the
        // mirror of this.
        return NetworkManager.instance.CreatePrivateRoom(User.idFB + "-" + friendID);
    }

    public bool JoinPrivateMatch(string friendID)
    {
        NetworkManager nm = NetworkManager.instance;
        nm.createdRoom = false;
        isPrivateMatch = true;
        isTournamentMatch = false;

        // Example: host "A" creates "A-B". Friend "B" passes friendID "A", which also yields
        // "A-B".
        bool result = nm.JoinPrivateRoom(friendID + "-" + User.idFB);
        if (!result)
        {
            // A failed join removes the pending JoinedRoom observer, so no later callback fires.
            nm.CancelObserver(Events.JoinedRoom);
        }
        return result;
    }

    public bool CancelPrivateMatch()
    {
        NetworkManager nm = NetworkManager.instance;
        
        Debug.Log("Canceling private match");

        isPrivateMatch = false;
        nm.LeaveRoom();
        nm.CancelObserver(Events.PlayerConnected);

        return true;
    }
    
    //
    // TORNEO
    //

    public static bool IsTournamentMatch()
    {
        return isTournamentMatch;
    }
    
    public void StartTournamentMatch()
    {       
        NetworkManager.instance.LeaveRoom();
        isTournamentMatch = true;
        isPrivateMatch = false;
        // The queue is paused so no network messages are processed during the scene load.
        // OnLevelWasLoaded resumes it.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Game");
    }

    public void CancelTournamentMatch()
    {
        isTournamentMatch = false;
        NetworkManager.instance.LeaveRoom();
    }

	public bool IsConnectedAndReady()//no quitar
	{
        NetworkManager nm = NetworkManager.instance;
        // Ready alone is not enough: the client must also be on the master server.
        return (nm.IsConnectedAndReady() && nm.IsOnMasterServer());
	}

    public bool IsConnected()
    {
        return NetworkManager.instance.IsConnected();
    }
    
    public void Connect()
    {
        // Any other state, including an ongoing disconnect, makes this a no-op, which is why Init
        // defers to OnDisconnectedFromPhoton.
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            return;
        }

        SetupConfiguration();
        PhotonNetwork.ConnectToRegion(CloudRegionCode.us, PhotonNetwork.gameVersion);
    }

    public void ExitAppOnError()
    {
        Application.Quit();
    }

    public void OnDestroy()
    {
        // Disconnects only while NetworkManager exists and Photon reports a connection.
        if (NetworkManager.instance == null || !PhotonNetwork.connected)
        {
            return;
        }
        
        PhotonNetwork.Disconnect();
    }

    void OnLevelWasLoaded()
    {
        // Unity calls this after each scene load, so every load, not only tournament starts,
        // re-enables the queue.
        PhotonNetwork.isMessageQueueRunning = true;
    }
}
