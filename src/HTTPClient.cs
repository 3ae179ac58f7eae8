using UnityEngine;
using System.Text;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Collections.Generic;
using System;


public abstract class HTTPClient<T> where T : ResponseBase
{
    /// <summary>
    /// 接続ステータス
    /// </summary>
    public enum ConnectStatus
    {
        TIMEOUT           = -1,  // タイムアウト

        SUCCESS           = 200, // 成功
        
        CONNECT_ERROR     = 400, // クライアント側で原因不明のエラーが発生している場合
        AUTH_ERROR        = 401, // 認証が存在しないOR 不正
        ILLEGAL_PROCESS   = 403, // 想定されていないサーバー側で もしくはクライアント側での リクエスト
        
        NOT_FOUND         = 404, // 指定のAPIが存在しない場合
        
        SERVER_ERROR      = 500  // サーバーエラー, master出力に失敗した場合。
    }

    public enum RequestMethodType
    {
        Get,
        Post,
    }

    //AES256による暗号化はオフにしておく
    public static bool AES256_CODE = false;

    public const string GZIP_HEADER_KEY = "CONTENT-ENCODING";
    public const string GZIP_HEADER_VAL = "gzip";

    public const float TIME_OUT_LIMIT = 20.0f;    // 一度リクエストしてコネクションが有効になれば normal_time 程度で統一
    public const int RETRY_COUNT = 5;

    private string _url;
    private RequestMethodType _requestMethod;

    private Action<T> _connectSucsess;
    private Action<Error> _connectFailed;
    private MonoBehaviour _monoBehaviour;
    private Dictionary<string, string> _requestParam;
    protected Dictionary<string, string> _headers;
    private Action _connection;

    private int _retryCount;

    public string Url                           { get { return _url; } }
    public RequestMethodType RequestMethod      { get { return _requestMethod; } }
    public Action<T> ConnectSucsessHandler      { get { return _connectSucsess; } set { _connectSucsess = value; } }
    public Action<Error> ConnectFailedHandler   { get { return _connectFailed; } set { _connectFailed = value; } }

	public int ResponseCode { get; private set; }

    public HTTPClient()
    {
    }

    public HTTPClient(string url, RequestMethodType requestMethod)
    {
        // URL, HTTP메소드, 요청 파라미터 설정
        _url = GameSettings.GetHostUrl() + url;
        _requestMethod = requestMethod;
        _requestParam = GetBaseRequestParam();
        _headers = GetBaseHeader();

        _retryCount = 0;
    }

    public void Connection(MonoBehaviour mono)
    {
        _monoBehaviour = mono;

        //通信方式によってURLorパラメータの処理
        byte[] postData = null;
        if (RequestMethod == RequestMethodType.Get)
        {
            _url = CreateRequestGetUrl(_requestParam, _url);
        }
        else
        {
            postData = CreateRequestPostParam(_requestParam);
        }

        _connection = () =>
        {
            Debug.Log("接続開始 : \n" + _url);

            WWW www = new WWW(_url, postData, _headers);
            _monoBehaviour.StartCoroutine(RequestCoroutine(www));
        };

        _connection();
    }

    //通信エラー時の再通信処理
    public void ReConnect()
    {
        if (_connection != null)
        {
            _connection();
        }
    }

    //指定通信に追加パラメータを追加する
    protected void AddParam(string key, object value)
    {
        _requestParam[key] = value.ToString();
    }

    //指定通信に追加パラメータを追加する(列挙子対応)
    protected void AddParam(string key, System.Collections.IEnumerator value)
    {
        // リクエストパラメータが複数の場合、
        // HTTP通信の仕様にある&区切りで連結する仕様に修正。
        string text = string.Empty;
        bool flag = false;
        while(value.MoveNext())
        {
            if(flag)
            {
                text += "&";
                text += key + "=";
            }
            flag = true;
            text += value.Current.ToString();
        }
        _requestParam[key] = text;
    }

    //追加パラメータ(列挙子)を「,」区切りでまとめる
    protected void AddCommaSeparatedParam(string key, System.Collections.IEnumerator value)
    {
        string text = string.Empty;
        bool flag = false;
        while (value.MoveNext())
        {
            if (flag)
            {
                text += ",";
            }
            flag = true;
            text += value.Current.ToString();
        }
        _requestParam[key] = text;
    }

    // レスポンスが成功の場合に呼ばれる  
    protected abstract void ConnectSuccess(T responce);

    // レスポンスが失敗の場合に呼ばれる  
    protected abstract void ConnectFailed(Error errorData);

    private IEnumerator RequestCoroutine(WWW www)
    {
        yield return _monoBehaviour.StartCoroutine(ResponceCheckForTimeOutWWW(www, TIME_OUT_LIMIT));

        // エラーレスポンスは自MDBで独自処理する。
        // (システム的HTTPステータスとそれに伴うエラー以外は独自にサービスから情報を載せるため)
        ResponseErrorData errorResponse = new ResponseErrorData();

        // レスポンスコードを取得
        ResponseCode = GetResponceCode(www);
        errorResponse.errorCode = ResponseCode;

        if (string.IsNullOrEmpty(www.error))
        {
            if (www.isDone)
            {
                string responceText = ParseResponceData(www);

                // errorCodeはWWWフォームごとにクラスを定義するのは難しいので、int型で定義。
                if (errorResponse.errorCode == (int)ConnectStatus.SUCCESS)
                {
                    Debug.Log("responceText:" + responceText);
                    T response;
                    try
                    {
                        response = JsonUtility.FromJson<T>(responceText);
                    }
                    catch (ArgumentException)
                    {
                        response = null;
                    }

                    if (response == null)
                    {
                        Debug.LogError(" json パースエラー " + responceText);
                        ConnectFailed(new Error(Error.CodeType.JSON_PARSE_FAILED, "json パースエラー"));
                    }
                    else
                    {
                        ConnectSuccess(response);
                    }
                }
                else
                {
                    ConnectFailed(new Error(ResponseCode, "未知のエラー"));
                }
            }
            else
            {
                errorResponse.errorCode = (int)ConnectStatus.TIMEOUT;
                errorResponse.message = "接続がタイムアウトしました。";

                if (_retryCount < RETRY_COUNT)
                {
                    _retryCount++;
                    ReConnect();
                }
                else
                {
                    ConnectFailed(new Error(Error.CodeType.CONNECTION_TIMEDOUT, "接続がタイムアウト"));
                }
            }
        }
        else
        {
            Debug.Log(ResponseCode);
            Debug.Log(www.error);
            ConnectFailed(new Error(ResponseCode, www.error));
        }

        www.Dispose();
    }

    /// <summary>
    /// headerパラメータ作成
    /// </summary>
    private Dictionary<string, string> GetBaseRequestParam()
    {
        _requestParam = new Dictionary<string, string>();
        _requestParam.Add("appli_version", GameSettings.AppVersion);    //アプリバージョンの付与

        return _requestParam;
    }

    /// <summary>
    /// header情報取得
    /// </summary>
    private Dictionary<string, string> GetBaseHeader()
    {
        WWWForm tmpWwwForm = new WWWForm();
        Dictionary<string, string> returnHeader = tmpWwwForm.headers;

        string model = SystemInfo.deviceModel;
        string[] tmpOsArray = SystemInfo.operatingSystem.Split(' ');
        string os = tmpOsArray[tmpOsArray.Length - 1];
        string version = GameSettings.AppVersion;

        string platform = string.Empty;
#if UNITY_IOS
        platform = "iPhone OS";
#else
        platform = "Android";
#endif

        string tmpUserAgent = "client" + "/" + version + " " + "(" + platform + "/" + os + "; " + model + ")";

        returnHeader["User-Agent"] = tmpUserAgent;

        returnHeader.Add("Accept-Encoding", GZIP_HEADER_VAL);

        return returnHeader;
    }

    /// <summary>
    /// 通信方式Postの場合のPostパラメータの作成
    /// </summary>
    private byte[] CreateRequestPostParam(Dictionary<string, string> requestParam)
    {
        // POSTデータ作成
        byte[] tmpRequestData = null;
        string tmpStrData = string.Empty;
        string tmpDebugText = string.Empty;
        if (0 < requestParam.Count)
        {
            tmpDebugText += "=====post param====\n";
            bool isFirst = true;
            foreach (string key in requestParam.Keys)
            {
                if (!isFirst)
                {
                    tmpStrData += "&";
                }
                isFirst = false;
                tmpStrData += key + "=" + requestParam[key];
            }
        }
        else
        {
            tmpStrData = "app=app";
        }

        tmpDebugText += tmpStrData;
        Debug.Log(tmpDebugText);

        //暗号化
        if(AES256_CODE)
        {
            tmpStrData = ConnectCode.Encode(tmpStrData);
            tmpStrData = System.Uri.EscapeUriString(tmpStrData);
        }

        tmpRequestData = Encoding.UTF8.GetBytes(tmpStrData);

        return tmpRequestData;
    }

    /// <summary>
    /// 通信方式Getの場合のGetパラメータの作成
    /// </summary>
    private string CreateRequestGetUrl(Dictionary<string, string> requestParam, string baseUrl)
    {
        string sbUrl = string.Empty;

        // GET要求のURL＋パラメータ作成
        if (0 < requestParam.Keys.Count)
        {
            baseUrl += "?";
        }

        string tmpStrData = string.Empty;
        bool isFirst = false;
        foreach (string key in requestParam.Keys)
        {
            if (isFirst)
            {
                tmpStrData += "&";
            }
            isFirst = true;
            tmpStrData += key + "=" + requestParam[key];
        }

        sbUrl += "=====get url====\n";
        sbUrl += baseUrl;
        Debug.Log(sbUrl);

        //暗号化
        if(AES256_CODE)
        {
            tmpStrData = ConnectCode.Encode(tmpStrData);
            tmpStrData = System.Uri.EscapeUriString(tmpStrData);
        }

        baseUrl += tmpStrData;

        return baseUrl;
    }

    /// <summary>
    /// 通信待機
    /// </summary>
    /// <param name="www"></param>
    /// <param name="timeout"></param>
    private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout)
    {
        float requestTime = Time.time;

        while (!www.isDone)
        {
            if (Time.time - requestTime < timeout)
            {
                yield return null;
            }
            else
            {
                Debug.LogWarning("API TimeOut");    // タイムアウト
                break;
            }
        }

        yield return null;
    }

    /// <summary>
    /// ResponceCode取得
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    private int GetResponceCode(WWW request)
    {
        int _responseCode = (int)ConnectStatus.CONNECT_ERROR;

        if (request.responseHeaders == null)
        {
            Debug.Log("no response headers.");
        }
        else
        {
            foreach (var pair in request.responseHeaders)
            {
                Debug.Log("res header : key : " + pair.Key + " : val : " + pair.Value);
            }
            if (!request.responseHeaders.ContainsKey("STATUS"))
            {
                Debug.Log("response headers has no STATUS.");
            }
            else
            {
                var statusLine = request.responseHeaders["STATUS"];
                _responseCode = ParseResponseCode(statusLine);
            }
        }

        return _responseCode;
    }

    /// <summary>
    /// ResponceCodeのパース処理
    /// </summary>
    /// <param name="statusLine"></param>
    /// <returns></returns>
    private int ParseResponseCode(string statusLine)
    {
        int _responseCode = (int)ConnectStatus.CONNECT_ERROR;
        string[] components = statusLine.Split(' ');
        if (components.Length < 3)
        {
            Debug.Log("invalid response status: " + statusLine);
        }
        else if (!int.TryParse(components[1], out _responseCode))
        {
            Debug.Log("invalid response code: " + components[1]);
        }

        return _responseCode;
    }

    /// <summary>
    /// ResponceData取得
    /// </summary>
    /// <param name="www"></param>
    /// <returns></returns>
    private string ParseResponceData(WWW www)
    {
        string tmpResponceText = www.text;
        Dictionary<string, string> tmpRequestHeaders = www.responseHeaders;
        if (tmpRequestHeaders.ContainsKey(GZIP_HEADER_KEY))
        {
            if (0 <= tmpRequestHeaders[GZIP_HEADER_KEY].IndexOf(GZIP_HEADER_VAL))
            {
#if UNITY_ANDROID && !UNITY_EDITOR
                tmpResponceText = GZIPutil.Decompress(www.bytes);
#else
                // The Java plug-in exists only in an Android player.
                tmpResponceText = Encoding.UTF8.GetString(GZIPutil.DecompressBinary(www.bytes));
#endif
            }
        }

        // 復号処理
        if(AES256_CODE)
        {
            tmpResponceText = ConnectCode.Decode(tmpResponceText);
        }

        return tmpResponceText;
    }
}
