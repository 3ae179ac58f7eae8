/*
 * Queues asset bundle loads and runs them one at a time. LoadAsset wraps each request in a closure
 * that starts a LoadAssetAsync coroutine and stores it in a queue, and the head of the queue is
 * the current load. LoadAssetAsync initializes the manifest if that has not happened yet, loads
 * the asset within a time limit, and then calls OnSuccess, OnFailed or OnTimeOut. OnSuccess
 * removes the head and starts the next entry, a timeout offers to retry the same entry through
 * ReLoad, and DownloadEnd empties the queue. LoadDecryptSprite and DecryptAssetBundle build on
 * LoadAsset by decrypting a TextAsset's bytes and, for sprites, turning them into a texture.
 */
using UnityEngine;
using AssetBundles;
using System.Collections;

public class AssetBundleLoader : SingletonMono<AssetBundleLoader>
{
    /// <summary>
    /// While a load is active, the entry at the head is the one running. It stays there through
    /// retries and failures and leaves only through the Dequeue in OnSuccess or the Clear in
    /// DownloadEnd.
    /// </summary>
    private System.Collections.Generic.Queue<AssetBundleLoadData> _loadBundleList = new System.Collections.Generic.Queue<AssetBundleLoadData>();

    private const string URL = "";
    /// <summary>
    /// This is the number of seconds CheckTimeOut allows, counted by adding up Time.deltaTime. The
    /// initialize step and the asset load each get their own full budget.
    /// </summary>
    private const float TIME_OUT_LIMIT = 60.0f;
    private const int RETRY_COUNT = 3;

    // AS可 アセットバンドルの初期設定が完了したら、true
    private bool _initializeComplete = false;
    // AS可 現在ロード中のアセットバンドル
    AssetBundleLoadData _currentLoadBundle = null;

    protected override void Awake()
    {
        base.Awake();

        // editor上だったら、そのままのサーバー設定を使用する
        const bool useDevelopmentServer = false ;
        // On this branch, initialization is marked complete here, so LoadAssetAsync skips
        // AssetBundleManager.Initialize.
        if(useDevelopmentServer) { // development  ,  local
                    AssetBundleManager.SetDevelopmentAssetBundleServer();
            // 初期設定OKに変更
            _initializeComplete = true;
        } else {
            // URLの設定
            AssetBundleManager.SetSourceAssetBundleURL( AssetBundleLoader.URL );
        }

        // 破棄しない
        DontDestroyOnLoad( gameObject );
    }

    /// <summary>
    /// AssetBundleからアセットをロードします。
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="callBack"></param>
    /// <param name="failed"></param>
    public void LoadAsset<T>( string assetBundleName , string assetName , System.Action<T> callBack , System.Action failed ) where T : UnityEngine.Object
    {
        // The closure captures the arguments, so OnSuccess and ReLoad can start this same load
        // later without the caller. Download errors are cleared before every start, retries
        // included.
        System.Action loadMethod = () =>
        {
            AssetBundleManager.ClearDownloadingErrors();
            var coroutine = LoadAssetAsync<T>( assetBundleName , assetName , callBack );
            StartCoroutine( coroutine );
        };

        // ダウンロードリストに追加
        AssetBundleLoadData loadBundle = new AssetBundleLoadData( assetBundleName , assetName , loadMethod , failed );
        // If another load is current, the new entry only waits. For example, with three calls in
        // one frame the first starts and the other two are started one by one from OnSuccess.
        _loadBundleList.Enqueue( loadBundle );

        // 現在のロード情報が設定されていなかったら、ロードを開始します
        if(_currentLoadBundle == null) {
            // ダウンロード情報を取得
            _currentLoadBundle = _loadBundleList.Peek();
            // The closure only starts a coroutine, so LoadAsset returns before the asset exists
            // and callBack runs later.
            _currentLoadBundle._loadMethod();
        }
    }

    /// <summary>
    /// 復元したデータ(texture)とspriteに変換したデータを返す
    /// </summary>
    /// <param name="assetBundleName">Asset bundle name.</param>
    /// <param name="assetName">Asset name.</param>
    /// <param name="callBack">Call back.</param>
    /// <param name="failed">Failed.</param>
    public void LoadDecryptSprite( string assetBundleName , string assetName , System.Action<Sprite> callBack , System.Action failed )
    {
        System.Action<byte[]> callBackSprite = ( decryptDatas ) =>
            {
                // The 0 by 0 size is replaced when LoadImage reads the image data.
                Texture2D tex = new Texture2D( 0 , 0 , TextureFormat.RGBA4444 , false );
                tex.LoadImage( decryptDatas );

                tex.filterMode = FilterMode.Bilinear;
                // The rect covers the whole texture, the pivot is the centre, and 100 pixels make
                // one unit, so a 200 by 100 image gives a 2 by 1 unit sprite.
                Sprite sprite = Sprite.Create( tex ,
                    new Rect( 0.0f , 0.0f , tex.width , tex.height ) ,
                    new Vector2( 0.5f , 0.5f ) ,
                    100 );

                callBack( sprite );
            };

        DecryptAssetBundle( assetBundleName , assetName , callBackSprite , failed );
    }

    public void DecryptAssetBundle( string assetBundleName , string assetName , System.Action<byte[]> callBack , System.Action failed )
    {
        System.Action<TextAsset> callBackSystem = ( textAsset ) =>
            {
                // Queuing, timeouts and failure are all handled by LoadAsset, and only the bytes
                // of the loaded TextAsset pass through Decrypt before callBack.
                byte[] decrypytDatas = AssetAesCryptography.Decrypt( textAsset.bytes );
                callBack( decrypytDatas );
            };

        LoadAsset<TextAsset>( assetBundleName , assetName , callBackSystem , failed );
    }

    /// <summary>
    /// 現在。ダウンロードリストに残っている数を取得
    /// </summary>
    /// <returns></returns>
    public int GetDownloadListCount()
    {
        // The count includes the load in progress, because it stays at the head until OnSuccess
        // dequeues it.
        return _loadBundleList.Count;
    }

    // ------------------------------------
    // Private methods
    // 1. 初期化処理
    IEnumerator InitializeAssetBundle()
    {
        // The flag is set only if the request finished inside the time limit. After a timeout it
        // stays false, so the next LoadAssetAsync tries Initialize again.
        var request = AssetBundleManager.Initialize();
        if(request != null) {
            yield return StartCoroutine( CheckTimeOut( request ) );

            if(request.IsDone() == true) {
                _initializeComplete = true;
            }
        }
    }

    /// <summary>
    /// 時間を制限します。
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    IEnumerator CheckTimeOut( IEnumerator request )
    {
        // The request is stepped here by calling MoveNext directly, one step per frame. This ends
        // when the request's enumerator finishes or the budget drops below zero, and the caller
        // must check IsDone to tell which happened.
        float timeLimit = TIME_OUT_LIMIT;

        while(request.MoveNext()) {
            timeLimit -= Time.deltaTime;

            // 制限時間を超えている場合は、ロードを止める
            if(timeLimit < 0.0f) {
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// asyncで使用
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="callBack"></param>
    IEnumerator LoadAssetAsync<T>( string assetBundleName , string assetName , System.Action<T> callBack ) where T : UnityEngine.Object
    {
        // ロードを開始する前に初期化処理がまだの場合は、待つ
        if(_initializeComplete == false) {
            var manifestRequest = AssetBundleManager.Initialize();

            // timeを計算しながら、initializeが終わるか
            yield return StartCoroutine( CheckTimeOut( manifestRequest ) );

            if(manifestRequest.IsDone() == true) {
                _initializeComplete = true;
            } else {
                // The platform name is passed as the bundle name that OnTimeOut hands to
                // CleanDownloadingData for the manifest step.
                OnTimeOut( AssetBundles.Utility.GetPlatformName() );
                yield break;
            }
        }

        // ロード開始
        // @param assetBundleName : ロードするassetbundle名
        // @param assetName : ロードするassetbundle名に含まれているアセット名
        // @param assetType : ロードするアセットの型
        var request = AssetBundleManager.LoadAssetAsync( assetBundleName , assetName , typeof( T ) );
        // A missing bundle goes straight to OnFailed with no retry offer. Only timeouts lead to
        // the retry dialog.
        if(request == null) {
            Debug.LogError( "AssetBundleが見つかりませんでした。" +
                " : バンドル名 : " + assetBundleName +
                " : 元リソース名 : " + assetName
            );
            OnFailed();
            yield break;
        }

        // ロードが終わるまで待つ
        yield return StartCoroutine( CheckTimeOut( request ) );

        // もし制限時間までに終わらなかった場合は、タイムアウト表示
        if(request.IsDone() == false) {
            Debug.LogError( TIME_OUT_LIMIT + " 秒経過しましたので、タイムアウトです" +
                " : バンドル名 : " + assetBundleName +
                " : 元リソース名 : " + assetName
            );
            OnTimeOut( assetBundleName );
            yield break;
        }

        // Assetを取得する
        T asset = request.GetAsset<T>();

        // アセットを確認する
        if(asset == null) {
            Debug.LogError( "AssetBundleから、Assetを取得出来ませんでした。" +
                  " : バンドル名 : " + assetBundleName +
                  " : 元リソース名 : " + assetName
              );
            OnFailed();
            yield break;
        }

        // OnSuccess runs before callBack, so the following queued load has already started and this
        // bundle has been passed to UnloadAssetBundle when the caller receives the asset.
        OnSuccess();

        // コールバック設定があれば、コールしてあげる
        callBack( asset );
    }

    private void OnSuccess()
    {
        // The Dequeue removes the entry that just finished, which holds because only the head
        // entry is ever started. The bundle is unloaded after the asset was taken from it.
        var loadBundle = _loadBundleList.Dequeue();
        AssetBundleManager.UnloadAssetBundle( loadBundle._assetBundleName );

        if(0 < _loadBundleList.Count) {     // まだ、残りがあったら、次の対象を回す
            _currentLoadBundle = _loadBundleList.Peek();
            _currentLoadBundle._loadMethod();
        } else {                            // 終わり
            DownloadEnd();
        }
    }

    /// <summary>
    /// The entry is not dequeued here. It stays at the head until the dialog's close action runs
    /// DownloadEnd, while _failed is called at once without waiting for the dialog.
    /// </summary>
    private void OnFailed()
    {
        // 失敗した場合は、Dictionaryから削除して、
        // エラー処理を回す
        AssetBundleManager.CleanDownloadingData( _currentLoadBundle._assetBundleName );

        // 失敗した場合は、ダウンロードを終了して、タイトルへ戻るのが、良い
        System.Action close = DownloadEnd;
        YesNoDialog.Create( "エラー" , "ダウンロードに失敗しました。" , null , close );

        _currentLoadBundle._failed();
    }

    private void OnTimeOut( string assetBundleName )
    {
        // With RETRY_COUNT 3, the user is offered up to three reloads of the same item. A further
        // timeout after that is treated as a failure.
        if(_currentLoadBundle._retryCount < RETRY_COUNT) {
            // タイムアウトした場合は、ダウンロードリストの削除のみ行なって
            // ダウンロードしなくて良いやつかどうかの判定をして
            AssetBundleManager.CleanDownloadingData( assetBundleName );
            // Declining ends the download and then calls the failed callback of this load.
            System.Action declined = DownloadEnd;
            declined += _currentLoadBundle._failed;
            // Choosing yes calls ReLoad, which keeps the entry at the head. Timeouts at retry
            // counts 0, 1 and 2 show this dialog, and one at count 3 goes to OnFailed.
            YesNoDialog.Create( "タイムアウト" , "接続がタイムアウトしました。\n再接続しますか？" , ReLoad , declined );
        } else {
            OnFailed();
        }
    }

    private void ReLoad()
    {
        // The retry count belongs to the entry, so every queued load gets its own retries.
        ++_currentLoadBundle._retryCount;
        _currentLoadBundle._loadMethod();
    }

    /// <summary>
    /// ダウンロードの終了処理を行います。
    /// </summary>
    private void DownloadEnd()
    {
        Debug.Log( "ダウンロード終了" );
        // Clearing the current entry lets the following LoadAsset call start loading immediately.
        _currentLoadBundle = null;
        // Entries still waiting behind the current one are dropped, and their callbacks are never
        // called.
        _loadBundleList.Clear();
    }
}
