/*
 * Response to the check request: on a 200 status, HTTPClient has JsonUtility fill the user_data
 * array of UserData entries by field name, and the properties expose them read-only.
 */
using System;
using UnityEngine;

// 通信確認用ResponseDataGet(テンプレートシステム)

[Serializable]
/// <summary> レスポンス </summary>
public class ResponseConnectTest : ResponseBase
{
    [SerializeField]
    private UserData[] user_data;

    public UserData[] UserDataList { get { return user_data; } }

    [Serializable]
    public class UserData
    {
        /// <summary>
        /// Every value, including level, exp and the datetimes, is kept as a string, so callers
        /// must parse numbers or dates themselves.
        /// </summary>
        [SerializeField]
        private string ap;
        [SerializeField]
        private string trn_user_id;
        [SerializeField]
        private string created_datetime;
        [SerializeField]
        private string level;
        [SerializeField]
        private string exp;
        [SerializeField]
        private string ap_update_datetime;
        [SerializeField]
        private string updated_datetime;

        public string Ap                    { get { return ap; } }
        public string TrnUserId             { get { return trn_user_id; } }
        public string CreatedDatetime       { get { return created_datetime; } }
        public string Level                 { get { return level; } }
        public string Exp                   { get { return exp; } }
        public string ApUpdateDatetime      { get { return ap_update_datetime; } }
        /// <summary>
        /// Reads the updated_datetime field.
        /// </summary>
        public string UpdateDatetime        { get { return updated_datetime; } }
    }
}
