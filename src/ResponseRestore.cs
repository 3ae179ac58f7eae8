/// <summary>
/// Response whose user_data entries each hold a user_id and training, costume and voice lists. This
/// is the same layout as ResponseUserData.UserData, declared as a separate type.
/// </summary>
[System.Serializable]
public class ResponseRestore : ResponseBase
{
    [UnityEngine.SerializeField]
    private UserData[] user_data;

    public UserData[] UserDataList { get { return user_data; } }

    [System.Serializable]
    public class UserData {

        [UnityEngine.SerializeField]
        private string user_id;

        [UnityEngine.SerializeField]
        private MstDataParam[] training;

        [UnityEngine.SerializeField]
        private MstDataParam[] costume;

        [UnityEngine.SerializeField]
        private MstDataParam[] voice;

        /// <summary>
        /// Each property returns the stored field, so callers share the same arrays.
        /// </summary>
        public string UserId { get { return user_id; } }
        public MstDataParam[] Training { get { return this.training; } }
        public MstDataParam[] Costume { get { return this.costume; } }
        public MstDataParam[] Voice { get { return this.voice; } }

    }
}
