// Stand-in for the game's server: a small console HTTP server (mono Server.exe PORT [--aes]).
// It takes proxy-form requests for any host and answers the paths that end in check, geturl,
// login, register and syncuser, keeping its users in memory. Purchases always answer unpaid.
// With --aes it reads ConnectCode-encrypted parameters and encrypts its replies the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public class GameServer
{
    readonly HttpListener _listener = new HttpListener();
    readonly bool _aes;
    readonly Dictionary<int, string> _users = new Dictionary<int, string>();
    readonly string _started = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");

    public GameServer(int port, bool aes)
    {
        _aes = aes;
        _listener.Prefixes.Add("http://*:" + port + "/");
    }

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Server.exe PORT [--aes]");
            return 2;
        }
        GameServer server = new GameServer(int.Parse(args[0]), args.Contains("--aes"));
        server.Start();
        Console.WriteLine("game server on port " + args[0] + (server._aes ? " (aes)" : ""));
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    public void Start()
    {
        _listener.Start();
        new Thread(() =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Console.Error.WriteLine(e); }
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() { _listener.Close(); }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> param = Parse(body);
        foreach (var p in Parse(request.Url.Query.TrimStart('?'))) param[p.Key] = p.Value;

        int status = 200;
        object reply;
        string path = request.Url.AbsolutePath.TrimEnd('/');
        string api = new[] { "check", "geturl", "login", "register", "syncuser" }.FirstOrDefault(path.EndsWith);
        lock (_users)
        {
            switch (api)
            {
                case "register":
                    if (!param.ContainsKey("guid")) { status = 403; reply = Fail(403, "guid is missing"); break; }
                    int id = _users.Count + 1;
                    _users[id] = param["guid"];
                    reply = UserData(id);
                    break;
                case "syncuser":
                case "login":
                    string key = api == "login" ? "user_id" : "userId";
                    int user;
                    if (!param.ContainsKey(key)) { status = 403; reply = Fail(403, key + " is missing"); break; }
                    if (!int.TryParse(param[key], out user) || !_users.ContainsKey(user)) { status = 401; reply = Fail(401, "unknown user"); break; }
                    reply = api == "login" ? new object() : UserData(user);
                    break;
                case "check":
                    reply = new
                    {
                        user_data = _users.Keys.Select(u => new
                        {
                            ap = "0", trn_user_id = u.ToString(), created_datetime = _started, level = "1", exp = "0",
                            ap_update_datetime = _started, updated_datetime = _started,
                        }).ToArray(),
                    };
                    break;
                case "geturl":
                    reply = new object();
                    break;
                default:
                    status = 404;
                    reply = Fail(404, "no such api");
                    break;
            }
        }

        string json = JsonConvert.SerializeObject(reply);
        byte[] data = Encoding.UTF8.GetBytes(_aes && status == 200 ? ConnectCode.Encode(json) : json);
        HttpListenerResponse response = context.Response;
        response.StatusCode = status;
        response.ContentType = "application/json";
        if ((request.Headers["Accept-Encoding"] ?? "").Contains("gzip"))
        {
            MemoryStream packed = new MemoryStream();
            using (GZipStream gzip = new GZipStream(packed, CompressionMode.Compress)) gzip.Write(data, 0, data.Length);
            data = packed.ToArray();
            response.AddHeader("Content-Encoding", "gzip");
        }
        response.ContentLength64 = data.Length;
        response.OutputStream.Write(data, 0, data.Length);
        response.Close();
    }

    Dictionary<string, string> Parse(string text)
    {
        if (_aes && text.Length > 0) text = ConnectCode.Decode(Uri.UnescapeDataString(text));
        var result = new Dictionary<string, string>();
        foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0) result[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
        return result;
    }

    static object Fail(int code, string message) { return new { error = new { code, message } }; }

    // Every item answers unpaid (get_flag 0).
    static object UserData(int user)
    {
        Func<string, int, object[]> items = (kind, count) => Enumerable.Range(1, count).Select(i => (object)new
        {
            id = i, product_code_ios = kind + "_" + i, product_code_android = kind + "_" + i,
            price_ios = 120, price_android = 120, comment = kind + " " + i, get_flag = 0,
        }).ToArray();
        return new { user_data = new[] { new { user_id = user.ToString(), training = items("training", 4), costume = items("costume", 3), voice = items("voice", 0) } } };
    }
}
