/// <summary>
/// Client for the "register" request, sent as Post with the guid parameter taken from uuid. Results
/// come back as ResponseUserData and go to whichever handler is set.
/// </summary>
public class APIRegister : HTTPClient<ResponseUserData>
{
    public APIRegister(string uuid) : base("register", RequestMethodType.Post)
    {
        AddParam("guid", uuid);
    }

    protected override void ConnectSuccess(ResponseUserData response)
    {
        if (ConnectSucsessHandler != null)
        {
            ConnectSucsessHandler( response);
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
