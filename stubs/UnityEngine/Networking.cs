// Stand-in for the Unity engine (not Unity's code): WWW, WWWForm and UnityWebRequest doing real HTTP with
// HttpClient. A coroutine that yields one resumes once the reply is in (the frame waits for it).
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

namespace UnityEngine.Networking {

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler {
        internal WWW www;
        public string text { get { return www.text; } }
    }

    public class UnityWebRequest : IDisposable {
        readonly string url;
        readonly WWWForm form;
        WWW www;

        UnityWebRequest(string url, WWWForm form) { this.url = url; this.form = form; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, null); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, formData); }

        public DownloadHandler downloadHandler { get; private set; }
        public string error { get { return www == null ? null : www.error; } }
        public bool isNetworkError { get { return www != null && www.error != null && !www.error.Contains(" "); } }
        public bool isHttpError { get { return www != null && www.error != null && www.error.Contains(" "); } }

        public UnityWebRequestAsyncOperation SendWebRequest() {
            www = form == null ? new WWW(url) : new WWW(url, form);
            downloadHandler = new DownloadHandler { www = www };
            www.Wait();
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1f };
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SocialPlatforms {

    public interface ILocalUser {
        bool authenticated { get; }
    }
}

namespace UnityEngine {

    /// <summary>
    /// Unity's Social API on no platform: it records what it is sent (in Reports, the stand-in's own) and
    /// reports success.
    /// </summary>
    public static class Social {
        public static readonly System.Collections.Generic.List<string> Reports = new System.Collections.Generic.List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Reports.Add("progress " + achievementID + " " + progress);
            if (callback != null) callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            Reports.Add("score " + board + " " + score);
            if (callback != null) callback(true);
        }
    }
}
