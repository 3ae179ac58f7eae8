/// <summary>
/// Empty serializable class, used as the type of ResponseBase's common field.
/// </summary>
[System.Serializable]
public class CommonResponse
{

}
