using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent manager for scene changes. It allows one transition at a time.
/// </summary>
[Prefab("Prefabs/Manager/Transition/TransitionManager", true)]
public class TransitionManager : SingletonMono<TransitionManager>
{
    public bool IsTransition { get; private set; }

    public string NowSceneName { get; private set; }
    public string LastSceneName { get; private set; }

    private System.Action _transitionComplete;

    protected override void Awake()
    {
        base.Awake();

        //Scene遷移してもGameObjを破棄しない
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 演出無しの画面遷移
    /// </summary>
    /// <param name="sceneName"></param>
    public void LoadScene(string sceneName, System.Action callBack = null)
    {
        // Refused while a transition is running or when the target is the active scene. The
        // callback is then never called.
        if (BeforeTransition(sceneName, callBack) == false)
        {
            return;
        }

        // Loads synchronously with no effect, then ends the transition at once.
        SceneManager.LoadScene(NowSceneName);
        TransitionEnd();
    }

    /// <summary>
    /// 演出付き画面遷移
    /// </summary>
    /// <param name="sceneName"></param>
    public void LoadSceneEffect<T>(string sceneName, System.Action callBack = null) where T : TransitionBase
    {
        if (BeforeTransition(sceneName, callBack) == false)
        {
            return;
        }

        // The effect component is added on first use and reused after that.
        ObjectUtil.GetOrAddComponent<T>(gameObject).StartEffect(TransitionComplete<T>);
    }

    private bool BeforeTransition(string sceneName, System.Action callBack)
    {
        if (IsTransition)
        {
            Debug.Log(" 遷移演出中です。");
            return false;
        }

        // Read before NowSceneName changes, so it names the scene being left. A refused request
        // leaves LastSceneName as it was.
        string activeSceneName = SceneManager.GetActiveScene().name;
        if (activeSceneName.Equals(sceneName.ToString()))
        {
            Debug.Log(" 同一のシーンに遷移しようとしています。");
            return false;
        }
        LastSceneName = activeSceneName;

        NowSceneName = sceneName.ToString();
        _transitionComplete = callBack;
        // Set before the effect starts, so calls made during the fade are refused.
        IsTransition = true;

        return true;
    }

    private void TransitionComplete<T>() where T : TransitionBase
    {
        // Loads while the screen is covered, then uncovers it.
        SceneManager.LoadScene(NowSceneName);
        ObjectUtil.GetOrAddComponent<T>(gameObject).EndEffect(TransitionEnd);
    }

    private void TransitionEnd()
    {
        IsTransition = false;

        // Cleared before the call so the callback is never reused, while a callback that starts a
        // new transition keeps that transition's own callback.
        System.Action transitionComplete = _transitionComplete;
        _transitionComplete = null;
        if (transitionComplete != null)
        {
            transitionComplete();
        }
    }
}
