/*
 * Static properties that wrap PlayerPrefs. Each getter reads its key and falls back to a default
 * when the key is absent. Each setter writes at once. No Save call is made here, so when the
 * values reach storage depends on PlayerPrefs itself.
 */
using UnityEngine;

public class PlayerPrefsData {

    #region Sound Data
    /// <summary>
    /// The BGM, SE and jingle volumes each have their own key, and each defaults to 0.4. The
    /// setters store any float without clamping it to a range.
    /// </summary>
    const string KEY_BGM_VOLUME = "KEY_BGM_VOLUME";
    const float DEF_BGM_VOLUME = 0.4f;
    public static float BgmVolume{
        get {
            return PlayerPrefs.GetFloat( KEY_BGM_VOLUME, DEF_BGM_VOLUME );
        }
        set {
            PlayerPrefs.SetFloat( KEY_BGM_VOLUME, value );
        }
    }

    const string KEY_SE_VOLUME = "KEY_SE_VOLUME";
    const float DEF_SE_VOLUME = 0.4f;
    public static float SeVolume{
        get {
            return PlayerPrefs.GetFloat( KEY_SE_VOLUME, DEF_SE_VOLUME );
        }
        set {
            PlayerPrefs.SetFloat( KEY_SE_VOLUME, value );
        }
    }

    const string KEY_JINGLE_VOLUME = "KEY_JINGLE_VOLUME";
    const float DEF_JINGLE_VOLUME = 0.4f;
    public static float JingleVolume{
        get {
            return PlayerPrefs.GetFloat( KEY_JINGLE_VOLUME, DEF_JINGLE_VOLUME );
        }
        set {
            PlayerPrefs.SetFloat( KEY_JINGLE_VOLUME, value );
        }
    }
    #endregion

    #region リソースのバージョン DLシーンで使います。
    /// <summary>
    /// Renaming any key string makes the values already saved under the old key unreachable, so
    /// reads fall back to the defaults.
    /// </summary>
    const string KEY_RESOURCE_VERSION = "ResourceVersion";
    /// <summary>
    /// Reads 0 until a resource version has been stored.
    /// </summary>
    const int DEF_RESOURCE_VERSION = 0;

    public static int ResourceVersion {
        get {
            return PlayerPrefs.GetInt( KEY_RESOURCE_VERSION, DEF_RESOURCE_VERSION );
        }
        set {
            PlayerPrefs.SetInt( KEY_RESOURCE_VERSION, value );
        }
    }
    #endregion

    #region 衣装データ
    const string KEY_COSTUME_DATA = "KEY_COSTUME_DATA";
    /// <summary>
    /// The costume value is a plain int, and 0 is returned when nothing is stored.
    /// </summary>
    const int DEF_COSTUME_DATA = 0;
    public static int CostumeData {
        get {
            return PlayerPrefs.GetInt( KEY_COSTUME_DATA, DEF_COSTUME_DATA );
        }
        set {
            PlayerPrefs.SetInt( KEY_COSTUME_DATA, value );
        }
    }
    #endregion

    #region ユーザーID
    const string KEY_USERID_DATA = "KEY_USERID_DATA";
    /// <summary>
    /// The default passed to GetString is null, not an empty string.
    /// </summary>
    const string DEF_USERID_DATA = null;
    public static string UserID{
        get {
            return PlayerPrefs.GetString( KEY_USERID_DATA, DEF_USERID_DATA );
        }
        set {
            PlayerPrefs.SetString( KEY_USERID_DATA, value );
        }
    }
    #endregion
}
