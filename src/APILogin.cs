/// <summary>
/// Client for the "login" request, sent as Post. The constructor adds user_id, and results go to
/// ConnectSucsessHandler or ConnectFailedHandler when that handler is set.
/// </summary>
public class APILogin : HTTPClient<ResponseLogin>
{
    public APILogin(int userId)
        : base("login", RequestMethodType.Post)
    {
        AddParam("user_id", userId);
    }

    protected override void ConnectSuccess(ResponseLogin response)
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
/// Holds only ResponseBase's error and common fields.
/// </summary>
[System.Serializable]
public class ResponseLogin : ResponseBase
{

}
