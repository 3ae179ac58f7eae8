/// <summary>
	/// アセットバンドル読み込みデータ
	/// </summary>
	public class AssetBundleLoadData {
		public string _assetBundleName;
		public string _assetName;
		public int _retryCount;

		public System.Action _loadMethod;
		public System.Action _failed;

		/// <summary>
		/// Both callbacks are stored as given, with no null check, and every new instance starts
		/// with a retry count of zero.
		/// </summary>
		public AssetBundleLoadData( string assetBundleName, string assetName, System.Action loadMethod, System.Action failed ) {
			_assetBundleName = assetBundleName;
			_assetName = assetName;
			_loadMethod = loadMethod;
			_failed = failed;
			_retryCount = 0;
		}
	}
