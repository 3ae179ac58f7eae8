/*
 * Holds global settings as mutable statics. The connect target picks the host URL, the orientation
 * picks a reference resolution, and the runtime platform maps to an asset bundle folder name.
 * GetHostUrl and GetOrientation read whatever the static fields hold at the moment they are
 * called.
 */
using UnityEngine;

// AssetBundleをBuildする時に引っかからないように同じフォルダに書かない

public static class GameSettings {
	/// <summary>
	/// Bundle version string; the existing comment says it need not change when assets are reused
	/// across versions.
	/// </summary>
	public static string BUNDLE_VERSION = "1";						// バージョン間でアセットを使いまわす場合更新しなくていい
	public static string PROJECT_NAME = string.Empty;				// プロジェクト名・・・・

	public enum ConnectTarget
	{
		Develop,	// 開発用
		Staging,	// ステージング
		Release,	// 実稼働用
	}

	public enum Orientation {
		Horizontal,
		Verical,
	}

	/// <summary>
	/// Until something assigns it, this holds the enum's zero value, which is Develop.
	/// </summary>
	public static ConnectTarget _connectTarget;
	/// <summary>
	/// Until something assigns it, this holds the zero value, which is Horizontal.
	/// </summary>
	public static Orientation orientation;


	public static bool CONNECT_ENCRIPTION = true;
	public static bool ASSET_ENCRIPTION = true;

	public static string AppVersion {
		get {
			return "1.0.0";
		}
	}

	/// <summary>
	/// Stays as an empty string until the setter is called; nothing in this class derives it from
	/// GetHostUrl.
	/// </summary>
	private static string _resourceUrl = string.Empty;
	public static string ResourceUrl {
		set {
			_resourceUrl = value;
		}

		get {
			return _resourceUrl;
		}
	}

	public static string GetHostUrl()
	{
		// A value outside the three members reaches the default case and returns an empty string.
		switch (_connectTarget) {
		case ConnectTarget.Develop:
			return "http://develop.example/public/";
		case ConnectTarget.Staging:
			return "http://staging/";
		case ConnectTarget.Release:
			return "http://release/";
		default:
			break;
		}

		return string.Empty;
	}

	public static Vector2 GetOrientation()
	{
		switch (orientation)
		{
		case Orientation.Horizontal:
			// Horizontal puts the long side first as the width. Any value outside the enum falls
			// back to the portrait size of 640 by 1136.
			return new Vector2(1136, 640);
		case Orientation.Verical:
			return new Vector2(640, 1136);
		default:
			break;
		}
		return new Vector2(640, 1136);
	}

    #region GetPlatformName

    public static string GetPlatformName()
    {
        // Platforms not listed below, such as editor platforms, make this return null.
        return GetPlatformForAssetBundles(Application.platform);
    }

    //　プラットフォームの取得
    // Unityでビルドしたプラットフォームに応じたアセットバンドルを取得する際に使う
    // (Application.platform)/で使うためにはStreamingAssets以下にディレクトリを作る必要がある
    // ios プラットフォームなら GetPlatformForAssetBundles(RuntimePlatform.IPhonePlayer)
    // android プラットフォームなら GetPlatformForAssetBundles(RuntimePlatform.Android)
    private static string GetPlatformForAssetBundles(RuntimePlatform platform){
        switch (platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";

            default:
                return null;
        }
    }

    #endregion
}
