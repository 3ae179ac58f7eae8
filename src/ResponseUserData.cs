/// <summary>
/// ユーザーデータ
/// </summary>
[System.Serializable]
public class ResponseUserData : ResponseBase
{
    /// <summary>
    /// Serialized under the name user_data and exposed unchanged through UserDataList.
    /// </summary>
    [UnityEngine.SerializeField]
    private UserData[] user_data;

    public UserData[] UserDataList { get { return user_data; } }

    /// <summary>
    /// One user's record: an id string plus training, costume and voice MstDataParam arrays, the
    /// same layout that ResponseRestore.UserData declares separately.
    /// </summary>
    [System.Serializable]
    public class UserData
    {

        [UnityEngine.SerializeField]
        private string user_id;

        [UnityEngine.SerializeField]
        private MstDataParam[] training;

        [UnityEngine.SerializeField]
        private MstDataParam[] costume;

        [UnityEngine.SerializeField]
        private MstDataParam[] voice;

        /// <summary>
        /// APIRegister and APISyncUser both deliver this type to their success handlers.
        /// </summary>
        public string UserId { get { return user_id; } }
        public MstDataParam[] Training { get { return this.training; } }
        public MstDataParam[] Costume { get { return this.costume; } }
        public MstDataParam[] Voice { get { return this.voice; } }

    }
}
