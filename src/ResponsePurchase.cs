/// <summary>
/// Response whose user_data entries each hold training, costume and voice lists of MstDataParam.
/// Unlike the restore and user-data responses, these entries carry no user_id.
/// </summary>
[System.Serializable]
public class ResponsePurchase : ResponseBase
{
    [UnityEngine.SerializeField]
    private UserData[] user_data;

    /// <summary>
    /// Returns the serialized array itself, not a copy.
    /// </summary>
    public UserData[] UserDataList { get { return user_data; } }

    [System.Serializable]
    public class UserData {

        [UnityEngine.SerializeField]
        private MstDataParam[] training;

        [UnityEngine.SerializeField]
        private MstDataParam[] costume;

        [UnityEngine.SerializeField]
        private MstDataParam[] voice;

        public MstDataParam[] Training { get { return this.training; } }
        public MstDataParam[] Costume { get { return this.costume; } }
        public MstDataParam[] Voice { get { return this.voice; } }

    }
}
