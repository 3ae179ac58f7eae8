/// <summary>
/// Base of the API responses. HasError is false when error is null or its code is NO_ERROR.
/// </summary>
[System.Serializable]
public class ResponseBase
{
    [UnityEngine.SerializeField]
    private Error error;

    [UnityEngine.SerializeField]
    private CommonResponse common;

    public Error Error { get { return error; } }

    public bool HasError { get { return error != null && error.Code != Error.CodeType.NO_ERROR; } }

    public CommonResponse Common { get { return common; } }
}
