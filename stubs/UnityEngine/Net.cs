// Stand-in for the engine's web requests (UnityEngine.WWW, WWWForm: real HTTP) and its Android
// bridge (AndroidJavaClass, AndroidJavaObject), which answers the calls the game makes about its
// package from settings.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
    }

    /// <summary>A GET, or a form POST; a coroutine that yields it waits until it is done.</summary>
    public class WWW
    {
        /// <summary>
        /// Every request shares one client with a fixed 10-second timeout, which Unity's WWW does
        /// not impose; a timeout ends up as the error text.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            task = Run(url, form);
        }

        async Task Run(string url, WWWForm form)
        {
            try
            {
                var response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }

        /// <summary>Spaces become "+", and a real "+" is escaped as %2B.</summary>
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class AndroidJavaObject
    {
        readonly string kind;
        internal AndroidJavaObject(string kind) { this.kind = kind; }

        /// <summary>
        /// Only three calls get an answer here, with the package name and versions taken from
        /// settings; any other call throws, whereas Unity forwards it to Java.
        /// </summary>
        public T Call<T>(string method, params object[] args)
        {
            object answer = null;
            if (kind == "activity" && method == "getPackageName") answer = Settings.Get("BUNDLE_ID", "me.draralor.xracer");
            else if (kind == "activity" && method == "getPackageManager") answer = new AndroidJavaObject("packageManager");
            else if (kind == "packageManager" && method == "getPackageInfo") answer = new AndroidJavaObject("packageInfo");
            if (answer == null) throw new InvalidOperationException("No Android answer for " + kind + "." + method);
            return (T)answer;
        }

        public T Get<T>(string field)
        {
            if (kind == "packageInfo" && field == "versionName") return (T)(object)Settings.Get("BUNDLE_VERSION", "1.0");
            if (kind == "packageInfo" && field == "versionCode") return (T)(object)int.Parse(Settings.Get("BUNDLE_VERSION_CODE", "1"));
            throw new InvalidOperationException("No Android field " + kind + "." + field);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) : base("class") { this.className = className; }

        public T GetStatic<T>(string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return (T)(object)new AndroidJavaObject("activity");
            throw new InvalidOperationException("No Android field " + className + "." + field);
        }
    }
}
