/// <summary>
/// Serializable transaction response with Store, TransactionID and Payload fields, each read
/// through a property. Payload nests a signature and a PurchaseData record whose order, package,
/// product, time, state and token are all kept as strings.
/// </summary>
[System.Serializable]
public class ResponseAndroid : ResponseBase
{
    /// <summary>
    /// Unity serializes these private fields under their own names, so renaming one changes the
    /// name the data must use.
    /// </summary>
    [UnityEngine.SerializeField]
    private string Store;	//トランザクション Storeを判定するためのフィールド

    [UnityEngine.SerializeField]
    private string TransactionID;	//トランザクション IDを判定するためのフィールド

    /// <summary>
    /// Here Payload is an object holding json and signature, whereas ResponseIos keeps it as a
    /// plain string.
    /// </summary>
    [UnityEngine.SerializeField]
    private Payload Payload;	//トランザクション Payloadを判定するためのフィールド

    public string StoreData
    {
        get { return Store; }
    }

    public string TransactionIdData
    {
        get { return TransactionID; }
    }

    public Payload PayloadData
    {
        get { return Payload; }
    }
}

[System.Serializable]
public class Payload
{
    [UnityEngine.SerializeField]
    private PurchaseData json;

    [UnityEngine.SerializeField]
    private string signature;

    public PurchaseData Json
    {
        get { return json; }
    }
    public string Signature
    {
        get { return signature; }
    }
}

[System.Serializable]
public class PurchaseData
{
    [UnityEngine.SerializeField]
    private string orderId;

    [UnityEngine.SerializeField]
    private string packageName;

    [UnityEngine.SerializeField]
    private string productId;

    /// <summary>
    /// Purchase time is held as text; no parsing is done in this class.
    /// </summary>
    [UnityEngine.SerializeField]
    private string purchaseTime;

    [UnityEngine.SerializeField]
    private string purchaseState;

    [UnityEngine.SerializeField]
    private string purchaseToken;

    public string OrderId
    {
        get { return orderId; }
    }
    public string PackageName
    {
        get { return packageName; }
    }
    public string ProductId
    {
        get { return productId; }
    }
    public string PurchaseTime
    {
        get { return purchaseTime; }
    }
    public string PurchaseState
    {
        get { return purchaseState; }
    }

    public string PurchaseToken
    {
        get { return purchaseToken; }
    }
}
