/*
 * Shows two logo screens in turn, each faded in and out with a full-screen image, then loads the
 * title scene. Effect restarts itself: the first pass shows StudioLogo, and the second shows
 * Splash after count has become 1, which triggers the scene load at its end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// スプラッシュ画面.
/// </summary>
public class SplashControl : MonoBehaviour {
    [SerializeField]
    private GameObject fadeImage;
    [SerializeField]
    private GameObject StudioLogo;
    [SerializeField]
    private GameObject Splash;
    private int count = 0;

    // Use this for initialization
    void Start () {
        StudioLogo.SetActive (true);
        Splash.SetActive (false);
        StartCoroutine(Effect());
    }

    /// <summary>
    /// ロゴを表示する
    /// </summary>
    /// <returns>The effect.</returns>
    private IEnumerator Effect(){
        float time = 1f;
        Image _fadeImage = fadeImage.GetComponent<Image> ();
        Color color = _fadeImage.color;
        color.a = 1;

        // Waits while Unity's own splash screen is still showing, except under a Pro license.
        while(( Application.isShowingSplashScreen && !( Application.HasProLicense())))
        {
            yield return null;
        }

        // Alpha falls from 1 to 0 over about one second, the logo is held for two seconds, then
        // alpha rises back to 1.
        while (time >= 0f) {
            time -= Time.deltaTime;
            color.a = time;
            _fadeImage.color = color;
            yield return null;
        }
        yield return null;
        yield return new WaitForSeconds (2.0f);

        time = 0f;

        color = _fadeImage.color;
        color.a = 0f;
        while (time <= 1f) {
            time += Time.deltaTime;
            color.a = time;
            _fadeImage.color = color;
            yield return null;
        }
        yield return null;

        
        // On the first pass count is 0, so no scene is loaded and the second logo is shown next.
        if (count > 0) {
            SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("TitleScene");
            yield return new WaitForSeconds (2.0f);
        }
        
        time = 0f;
        count++;
        
        StudioLogo.SetActive (false);
        Splash.SetActive (true);
        StartCoroutine(Effect());
    }
}
