// Stand-in for the Unity engine (not Unity's code): WWW and WWWForm doing real HTTP with HttpClient. A
// coroutine that yields one resumes once the reply is in (the frame waits for it). Social reports success.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
    }

    public class WWW : IDisposable {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<HttpResponseMessage> request;
        byte[] body;
        string failure;

        public WWW(string url) { this.url = url; request = client.GetAsync(url); }

        public WWW(string url, WWWForm form) { this.url = url; request = client.PostAsync(url, new FormUrlEncodedContent(form.fields)); }

        public string url { get; private set; }
        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { Wait(); return body == null ? "" : System.Text.Encoding.UTF8.GetString(body); } }
        public byte[] bytes { get { Wait(); return body ?? new byte[0]; } }
        public string error { get { Wait(); return failure; } }
        public Texture2D texture { get { Wait(); return new Texture2D(4, 4) { name = url }; } }

        internal void Wait() {
            if (body != null || failure != null) return;
            try {
                HttpResponseMessage response = request.GetAwaiter().GetResult();
                body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            } catch (Exception e) {
                failure = e.GetBaseException().Message;
            }
        }

        public void Dispose() { }
    }
}

// Namespaces the scripts import and use nothing from: one empty marker type each, as stubs/Imports does.
namespace UnityEngine.Networking { public static class ImportOnly { } }
namespace UnityEngine.SocialPlatforms { public static class ImportOnly { } }

namespace UnityEngine {

    /// <summary>
    /// Unity's Social API on no platform: it logs what it is sent and reports success.
    /// </summary>
    public static class Social {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Debug.Log("[Social] progress " + achievementID + " " + progress);
            if (callback != null) callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            Debug.Log("[Social] score " + board + " " + score);
            if (callback != null) callback(true);
        }
    }
}
