/// <summary>
/// Holds the same transaction fields as ResponseAndroid, except that Payload stays a plain string
/// rather than a nested object.
/// </summary>
[System.Serializable]
public class ResponseIos : ResponseBase
{
    [UnityEngine.SerializeField]
    private string Store;	//トランザクション Storeを判定するためのフィールド

    [UnityEngine.SerializeField]
    private string TransactionID;	//トランザクション IDを判定するためのフィールド

    [UnityEngine.SerializeField]
    private string Payload;	//トランザクション Payloadを判定するためのフィールド

    public string StoreData
    {
        get { return Store; }
    }

    public string TransactionIdData
    {
        get { return TransactionID; }
    }

    public string PayloadData
    {
        get { return Payload; }
    }
}
