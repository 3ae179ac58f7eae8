/*
 * Drives the game's HTTP client against a local GameServer or against stand-alone listeners,
 * stepping the engine loop until the client's success or failure handler fires. Serve loads the
 * splash scene, finds a free port and starts the server there. It then sets the process-wide
 * default proxy to that port, so requests aimed at the configured host URL reach this machine.
 * Dispose puts back the proxy and the static AES flag, because both outlive a single test and
 * would otherwise carry into the next one.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class ApiTests : IDisposable
{
    GameServer _server;
    TcpListener _silent;
    /// <summary>
    /// Saved before any test replaces the process-wide default proxy, so Dispose can restore it.
    /// </summary>
    readonly IWebProxy _proxy = WebRequest.DefaultWebProxy;

    /// <summary>
    /// Binds to port 0 so the OS picks an unused loopback port, reads that port back, then releases
    /// it for the server or proxy address to use.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    // The client keeps the code's host URL; the proxy setting points it at this machine.
    void Serve(bool aes)
    {
        Game.Start(SceneName.SplashScene);
        int port = FreePort();
        _server = new GameServer(port, aes);
        _server.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    public void Dispose()
    {
        if (_server != null) _server.Stop();
        if (_silent != null) _silent.Stop();
        HTTPClient<ResponseUserData>.AES256_CODE = false;
        WebRequest.DefaultWebProxy = _proxy;
    }

    /// <summary>
    /// Sends the request through the ConnectionManager singleton and steps the engine up to frames
    /// times until a handler sets done, failing the test if neither fired. On success the result is
    /// returned and error is null; on failure the result stays null and error holds the reported
    /// Error.
    /// </summary>
    static T Call<T>(HTTPClient<T> client, out Error error, int frames = 3000) where T : ResponseBase
    {
        T result = null;
        Error failed = null;
        bool done = false;
        client.ConnectSucsessHandler = r => { result = r; done = true; };
        client.ConnectFailedHandler = e => { failed = e; done = true; };
        SingletonMono<ConnectionManager>.Instance.Request(client);
        for (int i = 0; i < frames && !done; i++)
        {
            EngineLoop.Step();
            // Waits of more than 3000 frames skip the pause, so the 8400-frame wait in the timeout
            // test steps without sleeping 2 ms per frame.
            if (frames <= 3000) Thread.Sleep(2);
        }
        Assert.True(done);
        error = failed;
        return result;
    }

    [Fact]
    public void UsersRegisterSyncLogInAndAreListed()
    {
        Serve(false);
        Error error;
        ResponseUserData registered = Call(new APIRegister("guid-1"), out error);
        string id = registered.UserDataList[0].UserId;
        Assert.Equal(id, Call(new APISyncUser(id), out error).UserDataList[0].UserId);
        Assert.Equal(0, registered.UserDataList[0].Costume[0].GetFlag);

        Assert.NotNull(Call(new APILogin(int.Parse(id)), out error));
        // An id the server never registered gives no result and a 401 error code.
        Assert.Null(Call(new APILogin(99), out error));
        Assert.Equal(401, (int)error.Code);

        Assert.Equal(id, Call(new APIConnectTest(), out error).UserDataList[0].TrnUserId);
        Assert.NotNull(Call(new APIGetUrl(), out error));
    }

    [Fact]
    public void GzipRepliesAreReadThroughThePlugin()
    {
        Serve(false);
        WWW www = new WWW(GameSettings.GetHostUrl() + "geturl", new byte[0], new System.Collections.Generic.Dictionary<string, string> { { "Accept-Encoding", "gzip" } });
        // Polls the raw WWW request for up to 2000 × 5 ms, about 10 s, without stepping the
        // engine.
        for (int i = 0; i < 2000 && !www.isDone; i++) Thread.Sleep(5);

        Assert.Equal("gzip", www.responseHeaders["CONTENT-ENCODING"]);
        Assert.Equal("{}", GZIPutil.Decompress(www.bytes));
        // Compress returns Base64 text, so its output is turned back into bytes before Decompress
        // restores the original string.
        Assert.Equal("トレーニング", GZIPutil.Decompress(Convert.FromBase64String(GZIPutil.Compress(System.Text.Encoding.UTF8.GetBytes("トレーニング")))));
    }

    [Fact]
    public void AesModeRegisterRoundTrip()
    {
        Serve(true);
        // The flag is static on the closed generic type, so it stays on for later tests unless
        // Dispose clears it.
        HTTPClient<ResponseUserData>.AES256_CODE = true;
        Error error;
        ResponseUserData registered = Call(new APIRegister("guid-aes"), out error);

        Assert.Null(error);
        // A fresh server gives its first registered user the id "1".
        Assert.Equal("1", registered.UserDataList[0].UserId);
        Assert.Equal("appli_version=1.0.0&guid=x", ConnectCode.Decode(ConnectCode.Encode("appli_version=1.0.0&guid=x")));
    }

    [Fact]
    public void ReplyThatIsNotJsonEndsInParseFailure()
    {
        Game.Start(SceneName.SplashScene);
        int port = FreePort();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        // Answers a single request, with an HTML body that cannot be parsed as JSON.
        listener.BeginGetContext(r =>
        {
            HttpListenerResponse response = listener.EndGetContext(r).Response;
            byte[] page = Encoding.UTF8.GetBytes("<html>maintenance</html>");
            response.OutputStream.Write(page, 0, page.Length);
            response.Close();
        }, null);
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        Error error;

        Assert.Null(Call(new APIGetUrl(), out error));
        Assert.Equal(Error.CodeType.JSON_PARSE_FAILED, error.Code);
        listener.Stop();
    }

    [Fact]
    public void ServerThatNeverAnswersEndsInTimeoutAfterRetries()
    {
        Game.Start(SceneName.SplashScene);
        // Connections to this listener are accepted by the OS but nothing ever replies, so each
        // attempt waits until the client gives up.
        _silent = new TcpListener(IPAddress.Loopback, 0);
        _silent.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)_silent.LocalEndpoint).Port);
        Error error;

        Assert.Null(Call(new APIGetUrl(), out error, 60 * 20 * 7));
        Assert.Equal(Error.CodeType.CONNECTION_TIMEDOUT, error.Code);
    }
}
