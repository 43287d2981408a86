using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's wrapper over the Facebook SDK: login (followed by the server login with the Facebook
/// account), the friends list with the status Photon reports for each, pictures and invites.
/// Observers are called once, as in NetworkManager.
/// </summary>
public class FacebookFacade : MonoBehaviour {
    public static FacebookFacade instance;

    public enum Events {
        DoLogin,
        DoServerLogin,
        LoadFriends,
        LoadImage,
        ErrorLogin
    }

    public static string userFBId;

    static List<FacebookFriendData> friends = new List<FacebookFriendData>();
    static Dictionary<string, Sprite> pictures = new Dictionary<string, Sprite>();

    Dictionary<Events, List<KeyValuePair<string, Action>>> observer = new Dictionary<Events, List<KeyValuePair<string, Action>>>();

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    #region Observers
    public void AddObserver(Events action, Action callback) {
        AddObserver(action, callback, null);
    }

    /// <summary>
    /// With an id, the callback waits for that id's picture (Events.LoadImage).
    /// </summary>
    public void AddObserver(Events action, Action callback, string fbId) {
        if (!observer.ContainsKey(action)) {
            observer[action] = new List<KeyValuePair<string, Action>>();
        }
        observer[action].Add(new KeyValuePair<string, Action>(fbId, callback));
    }

    void ProcessEvent(Events eventFired, string fbId = null) {
        if (!observer.ContainsKey(eventFired)) {
            return;
        }
        foreach (KeyValuePair<string, Action> entry in new List<KeyValuePair<string, Action>>(observer[eventFired])) {
            if (entry.Key != null && entry.Key != fbId) {
                continue;
            }
            observer[eventFired].Remove(entry);
            Action c = entry.Value;
            // A callback whose object was destroyed with its scene is dropped.
            if (c == null || (c.Target is UnityEngine.Object && c.Target.Equals(null))) {
                continue;
            }
            c.Invoke();
        }
    }
    #endregion

    #region Login
    /// <summary>
    /// Logs in to Facebook and then on the server with that account; from the Register scene the
    /// game then goes on to Home.
    /// </summary>
    public void DoLogin(bool fromRegister = false) {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, (ILoginResult result) => {
            if (result.Error != null || result.Cancelled || !FB.IsLoggedIn) {
                ProcessEvent(Events.ErrorLogin);
                return;
            }
            userFBId = AccessToken.CurrentAccessToken.UserId;
            ProcessEvent(Events.DoLogin);
            LoadRivalImage(userFBId);
            FB.API("me?fields=id,name", HttpMethod.GET, (IGraphResult me) => ServerLogin(me, fromRegister));
        });
    }

    void ServerLogin(IGraphResult me, bool fromRegister) {
        if (me.Error != null) {
            ProcessEvent(Events.ErrorLogin);
            return;
        }
        Services.instance.LoginFacebook(userFBId, JSON.Parse(me.RawResult)["name"].Value, (bool logged) => {
            if (!logged) {
                ProcessEvent(Events.ErrorLogin);
                return;
            }
            ProcessEvent(Events.DoServerLogin);
            if (fromRegister) {
                PhotonNetwork.isMessageQueueRunning = false;
                UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            }
        });
    }

    public static bool IsLoggedIn() {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// The Facebook session is the one the player's account is linked to.
    /// </summary>
    public static bool IsCorrectFacebookUser() {
        return IsLoggedIn() && User.HasFacebook() && userFBId == User.idFB;
    }

    public static void LogOut() {
        FB.LogOut();
        userFBId = null;
        friends.Clear();
    }
    #endregion

    #region Friends
    public static void GetFriends() {
        FB.API("me/friends?fields=id,name,picture", HttpMethod.GET, (IGraphResult result) => {
            if (result.Error != null) {
                return;
            }
            List<FacebookFriendData> loaded = new List<FacebookFriendData>();
            foreach (JSONNode friend in JSON.Parse(result.RawResult)["data"].Childs) {
                FacebookFriendData old = GetFriendData(friend["id"].Value);
                loaded.Add(new FacebookFriendData {
                    id = friend["id"].Value,
                    name = friend["name"].Value,
                    img = friend["picture"]["data"]["url"].Value,
                    status = old == null ? 0 : old.status,
                    division = old == null ? FacebookFriendData.UNKNOWN_DIVISION : old.division
                });
            }
            friends = loaded;
            instance.ProcessEvent(Events.LoadFriends);
        });
    }

    public static string[] GetFriendsID() {
        return friends.Select(f => f.id).ToArray();
    }

    public static List<FacebookFriendData> GetFriendsList() {
        return friends;
    }

    public static FacebookFriendData GetFriendData(string id) {
        return friends.FirstOrDefault(f => f.id == id);
    }

    /// <summary>
    /// 0 offline, 1 online, 2 in a match, as Photon reports it.
    /// </summary>
    public static void SetFriendStatus(string id, int status) {
        FacebookFriendData friend = GetFriendData(id);
        if (friend != null) {
            friend.status = status;
        }
    }

    public static void InviteFriends() {
        FB.AppRequest("Come and play with me!", null, null, null, null, "", "Invite friends", null);
    }
    #endregion

    #region Pictures
    /// <summary>
    /// Null until the picture of that id is loaded.
    /// </summary>
    public Sprite GetImage(string fbId) {
        Sprite picture;
        if (fbId == null || !pictures.TryGetValue(fbId, out picture)) {
            return null;
        }
        return picture;
    }

    public void LoadRivalImage(string fbId) {
        FB.API(fbId + "/picture?type=square", HttpMethod.GET, (IGraphResult result) => {
            if (result.Error != null || result.Texture == null) {
                return;
            }
            pictures[fbId] = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
            ProcessEvent(Events.LoadImage, fbId);
        });
    }

    public void RemovePicture(string fbId) {
        if (fbId != null) {
            pictures.Remove(fbId);
        }
    }
    #endregion
}
