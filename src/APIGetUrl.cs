/// <summary>
/// Client for the "geturl" request, sent as Post with no parameters. Success and failure are passed
/// to ConnectSucsessHandler or ConnectFailedHandler when that handler is set.
/// </summary>
public class APIGetUrl : HTTPClient<ResponseGetUrl>
{
    public APIGetUrl() : base("geturl", RequestMethodType.Post)
    {
    }

    protected override void ConnectSuccess(ResponseGetUrl response)
    {
        if (ConnectSucsessHandler != null)
        {
            ConnectSucsessHandler(response);
        }
    }

    protected override void ConnectFailed(Error errorData)
    {
        if (ConnectFailedHandler != null)
        {
            ConnectFailedHandler(errorData);
        }
    }
}

/// <summary>
/// Holds only the error and common fields it inherits from ResponseBase.
/// </summary>
[System.Serializable]
public class ResponseGetUrl : ResponseBase
{
}
