/*
 * Keeps one scene-persistent MonoBehaviour whose Request starts an HTTPClient connection, so
 * request coroutines run on this object rather than on scene objects.
 */
using UnityEngine;

public class ConnectionManager : SingletonMono<ConnectionManager>
{
    protected override void Awake()
    {
        base.Awake();

        //Scene遷移してもGameObjを破棄しない
        DontDestroyOnLoad(gameObject);
    }

	public void Request<T>(HTTPClient<T> client) where T : ResponseBase
    {
        //通信接続
        client.Connection(this);
    }
}
