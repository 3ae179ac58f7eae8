/// <summary>
/// シーン名
/// </summary>
public class SceneName
{
	
	/// <summary>
    /// スプラッシュ
    /// </summary>
	public const string SplashScene = "SplashScene";
	
	/// <summary>
    /// タイトル
    /// </summary>
	public const string TitleScene = "TitleScene";
	
	/// <summary>
    /// メイン
    /// </summary>
	public const string HomeScene = "HomeScene";
	
	/// <summary>
    /// コスチューム
    /// </summary>
	public const string CostumeScene = "CostumeScene";
	
	/// <summary>
    /// 練習1回目
    /// </summary>
	public const string DemonstrationScene = "DemonstrationScene";
	
	/// <summary>
    /// 練習前
    /// </summary>
	public const string PrePracticeScene = "PrePracticeScene";
	
	/// <summary>
    /// 練習
    /// </summary>
	public const string PracticeScene = "PracticeScene";
	
	/// <summary>
    /// 結果
    /// </summary>
	public const string ResultScene = "ResultScene";

    /// <summary>
    /// These constants must match the scene names in the build. ShakeDecisionScript compares
    /// against the literal "HomeScene", so renaming HomeScene here means changing that literal too.
    /// </summary>
    public static readonly string[] names = {
        SplashScene,
        TitleScene,
        HomeScene,
        CostumeScene,
        DemonstrationScene,
        PrePracticeScene,
        PracticeScene,
        ResultScene,
    };
}
