// Stand-in for the Facebook SDK for Unity (not Facebook's code): a plain local sign-in. Init succeeds,
// login succeeds as one local user, the graph calls are answered from a small local store (that user and
// three friends) and the dialogs report success. Results arrive on the next frame, as the SDK's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity {

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult {
        IEnumerable<string> To { get; }
    }

    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
    }

    class Result : ILoginResult, IGraphResult, IAppRequestResult {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public static class FB {
        // The local store: the signed-in user and the friends the graph reports.
        static readonly (string id, string name)[] people = {
            ("100000000000001", "Alex Local"), ("100000000000002", "Sam Rivera"), ("100000000000003", "Jo Kim"), ("100000000000004", "Max Berg")
        };

        static FB() { Runtime.resets.Add(() => { IsInitialized = false; AccessToken.CurrentAccessToken = null; }); }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) {
            IsInitialized = true;
            Runtime.NextFrame(() => { if (onInitComplete != null) onInitComplete(); });
        }

        public static void ActivateApp() { Debug.Log("[FB] ActivateApp"); }

        /// <summary>
        /// Permissions are ignored and no dialog shows, so login always succeeds; the SDK asks the
        /// user and can report a cancel or an error.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            Runtime.NextFrame(() => {
                AccessToken.CurrentAccessToken = new AccessToken { UserId = people[0].id, TokenString = "local-token-" + people[0].id };
                if (callback != null) callback(new Result { AccessToken = AccessToken.CurrentAccessToken, RawResult = "{\"user_id\":\"" + people[0].id + "\"}" });
            });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        // The local user has a picture URL; the friends only their ids and names.
        static object Person((string id, string name) p) {
            if (p.id != people[0].id) return new { id = p.id, name = p.name };
            return new { id = p.id, name = p.name, picture = new { data = new { url = PictureUrl(p.id) } } };
        }

        static string PictureUrl(string id) { return "https://graph.facebook.invalid/" + id + "/picture"; }

        /// <summary>Answers "me" or an id, with "/friends" or "/picture" after it, from the local store.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null) {
            // Method, formData and anything after '?' are ignored, so a POST or DELETE is answered
            // like a GET, unlike the Graph API.
            string[] path = query.Split('?')[0].Trim('/').Split('/');
            string id = path[0] == "me" ? people[0].id : path[0];
            var subject = people.FirstOrDefault(p => p.id == id);
            Result result = new Result();
            if (!IsLoggedIn) result.Error = "Not logged in";
            else if (subject.id == null) result.Error = "Unknown object " + id;
            else if (path.Length > 1 && path[1] == "friends")
                result.RawResult = JsonSerializer.Serialize(new { data = people.Skip(1).Select(Person).ToArray(), summary = new { total_count = people.Length - 1 } });
            else if (path.Length > 1 && path[1] == "picture") {
                result.RawResult = JsonSerializer.Serialize(new { data = new { url = PictureUrl(id) } });
                // A blank texture named after the URL; the SDK gives the downloaded picture.
                result.Texture = new Texture2D(50, 50) { name = PictureUrl(id) };
            } else
                result.RawResult = JsonSerializer.Serialize(Person(subject));
            Runtime.NextFrame(() => { if (callback != null) callback(result); });
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
                int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null) {
            Debug.Log("[FB] AppRequest: " + message);
            // With no recipients given, every friend receives the request, with no dialog letting
            // the user choose as the SDK's does.
            List<string> sentTo = (to ?? people.Skip(1).Select(p => p.id)).ToList();
            Result result = new Result { To = sentTo, RawResult = JsonSerializer.Serialize(new { request = "local-request", to = sentTo }) };
            Runtime.NextFrame(() => { if (callback != null) callback(result); });
        }
    }
}
