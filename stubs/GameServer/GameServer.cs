// Stand-in for the game's server: a small HTTP program bound to 127.0.0.1 that answers the game's
// form posts in the shapes its client reads. It hands out tokens and refuses requests whose token
// it did not hand out, knows which uids are registered, and keeps each uid's saved payload,
// profile and highscores in memory. It also answers the country look-up (/json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly HashSet<string> tokens = new HashSet<string>();
    readonly HashSet<string> registered = new HashSet<string>();
    readonly Dictionary<string, string> payloads = new Dictionary<string, string>();
    readonly Dictionary<string, Dictionary<string, string>> profiles = new Dictionary<string, Dictionary<string, string>>();
    readonly Dictionary<string, Dictionary<string, string>> highscores = new Dictionary<string, Dictionary<string, string>>();

    public string Url { get; private set; }

    /// <summary>Listens on 127.0.0.1 at the port (a free one when 0).</summary>
    public GameServer(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public void Dispose() { listener.Close(); }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { Reply(context, 500, new { error = e.Message }); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        var form = ReadForm(context.Request);
        var path = context.Request.Url.AbsolutePath;
        lock (tokens)
        {
            // Answers every caller with the same fixed location, where a real look-up answers from
            // the caller's address.
            if (path == "/json")
            {
                Reply(context, 200, new { status = "success", country = "Localhost", countryCode = "LO", city = "Loopback", query = "127.0.0.1" });
                return;
            }
            string uid;
            form.TryGetValue("uid", out uid);
            if (path == "/api/token")
            {
                var token = Guid.NewGuid().ToString("N");
                tokens.Add(token);
                Reply(context, 200, new { token });
                return;
            }
            string given;
            if (!form.TryGetValue("_token", out given) || !tokens.Contains(given))
            {
                Reply(context, 403, new { error = "unknown token" });
                return;
            }
            if (path == "/api/register")
            {
                // A uid is new to the game while the server holds no saved model for it.
                registered.Add(uid);
                Reply(context, 200, new { new_uid = !payloads.ContainsKey(uid) });
                return;
            }
            if (uid == null || !registered.Contains(uid))
            {
                Reply(context, 403, new { error = "not registered" });
                return;
            }
            switch (path)
            {
                case "/api/save":
                    payloads[uid] = form["payload"];
                    Reply(context, 200, new { save = true });
                    break;
                case "/api/load":
                    string payload;
                    if (payloads.TryGetValue(uid, out payload)) Reply(context, 200, payload);
                    else Reply(context, 404, new { error = "nothing saved" });
                    break;
                case "/api/profile":
                    profiles[uid] = form.Where(p => !p.Key.StartsWith("_")).ToDictionary(p => p.Key, p => p.Value);
                    Reply(context, 200, new { save = true });
                    break;
                case "/api/highscorePush":
                    var key = uid + "/" + form["hsid"];
                    Dictionary<string, string> best;
                    if (!highscores.TryGetValue(key, out best) || int.Parse(best["highscore"]) < int.Parse(form["highscore"]))
                        highscores[key] = form.Where(p => !p.Key.StartsWith("_")).ToDictionary(p => p.Key, p => p.Value);
                    Reply(context, 200, new { save = true });
                    break;
                case "/api/highscore":
                    Reply(context, 200, highscores.Values.OrderByDescending(h => int.Parse(h["highscore"])).Select(h => new
                    {
                        uid = h["uid"], hsid = h["hsid"], highscore = int.Parse(h["highscore"]),
                        profile = new { key = h["uid"], name = profiles.ContainsKey(h["uid"]) && profiles[h["uid"]].ContainsKey("account") ? profiles[h["uid"]]["account"] : null }
                    }).ToList());
                    break;
                case "/api/ping":
                    Reply(context, 200, new { ping = "pong" });
                    break;
                default:
                    Reply(context, 404, new { error = "unknown path" });
                    break;
            }
        }
    }

    /// <summary>What the server keeps for a uid: its saved payload and profile.</summary>
    public string SavedPayload(string uid) { lock (tokens) { string p; return payloads.TryGetValue(uid, out p) ? p : null; } }

    public Dictionary<string, string> Profile(string uid)
    {
        lock (tokens) { Dictionary<string, string> p; return profiles.TryGetValue(uid, out p) ? new Dictionary<string, string>(p) : null; }
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        var form = new Dictionary<string, string>();
        string body;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
        foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split('=', 2);
            form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
        }
        return form;
    }

    static void Reply(HttpListenerContext context, int status, object answer)
    {
        var text = answer as string ?? JsonSerializer.Serialize(answer);
        var bytes = Encoding.UTF8.GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
