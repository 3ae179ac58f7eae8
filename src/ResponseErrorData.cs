/// <summary>
/// Response, エラーデータ,
/// APIの全部と同じ
/// </summary>
public class ResponseErrorData
{
    /// <summary>
    /// Plain public fields with no Serializable attribute, unlike the Response classes.
    /// </summary>
    public int errorCode;
    public string message;
}
