/*
 * Detects a shake by keeping a low-pass filtered acceleration and comparing each new reading with
 * it, then shows a popup worded for the current scene. Yes quits on HomeScene and fades to
 * HomeScene elsewhere; No hides the popup. createFlg keeps the popup from reopening until No
 * clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShakeDecisionScript : MonoBehaviour {

    /// <summary>
    /// (1/60) / 1 ≈ 0.0167, so each frame lowPassValue moves about 1.7% of the way toward the new
    /// reading; it follows slow changes and lags behind quick ones.
    /// </summary>
    private float lpfFactor = ShakeDecisionScript.accelUpdateInterval / ShakeDecisionScript.lpfSeconds;
    private float shakeDetectionThreshold = 1.0f;

    private Vector3 lowPassValue;
    private Vector3 acceleration;
    private Vector3 deltaAcceleration;
    private GameObject popup;

    [SerializeField]
    private Text text;

    [SerializeField]
    private GameObject popUpShake;

    private static readonly float accelUpdateInterval = 1.0f / 60.0f;
    private static readonly float lpfSeconds = 1.0f;

    bool createFlg = false;

    string message = "";

	// Use this for initialization
	void Start () {
        this.popUpShake.transform.SetParent(this.gameObject.transform);

        if (SceneManager.GetActiveScene().name == "HomeScene")
        {
            message = "端末が振られました。\nアプリを閉じますか？";
        }
        else
        {
            message = "端末が振られました。\nホーム画面に戻りますか？";
        }

        this.text.text = message;
        this.popUpShake.SetActive(false);
        // Squared once so Update can compare it with sqrMagnitude and skip the square root; 1.0
        // stays 1.0.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = UtilDeviceDetection.calcAcceleration();
	}
	
	// Update is called once per frame
	void Update () {
        acceleration = UtilDeviceDetection.calcAcceleration();
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lpfFactor);
        deltaAcceleration = acceleration - lowPassValue;
        // With threshold 1, a jump of (0.6, 0.8, 0) from the filtered value gives sqrMagnitude 1.0
        // and opens the popup.
        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && !createFlg )
        {
            this.popUpShake.SetActive(true);
            createFlg = true;
        }
    }

    public void OnPressYes()
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
        
        if (SceneManager.GetActiveScene().name == "HomeScene")
        {
            Application.Quit();
        }
        else
        {
            SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>(SceneName.HomeScene);
        }
    }

    public void OnPressNo()
    {
        this.popUpShake.SetActive(false);
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
        createFlg = false;
    }
}
