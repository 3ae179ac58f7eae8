/// <summary>
/// Sends a POST to the host URL plus "check" through the HTTPClient base, then passes the parsed
/// ResponseConnectTest or the Error to whichever handler is set, dropping the result when none is.
/// </summary>
public class APIConnectTest : HTTPClient<ResponseConnectTest>
{
    public APIConnectTest() : base("check", RequestMethodType.Post) { }

    protected override void ConnectSuccess(ResponseConnectTest response)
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
