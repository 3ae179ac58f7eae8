/// <summary>
/// Client for the "syncuser" request, sent as Post. The key here is "userId", while APILogin sends
/// "user_id". Results arrive as ResponseUserData and go to whichever handler is set.
/// </summary>
public class APISyncUser : HTTPClient<ResponseUserData>
{
    public APISyncUser(string user_id)
        : base("syncuser", RequestMethodType.Post)
    {
        AddParam("userId", user_id);
    }

    protected override void ConnectSuccess(ResponseUserData response)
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
