/*
 * Shows the result of the last training. The title comes from the training type, and the count and
 * calories come from AppBase, as written by the practice scene. After 3 s a popup offers a retry
 * in PracticeScene or a return home, and after 15 s the scene goes home on its own.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultControl : MonoBehaviour
{
    public Text titleDisp;
    
    public Text resultDisp;
    
    [SerializeField]
    private GameObject popupResult;

    
    [SerializeField]
    private GameObject normaClearImage;
    
    private int getTrainingType;

    private float time = 0f;

    void Start ()
    {
        AppBase.convertBgmAudioFileName (AudioManager.Bgm_Type.BGM_MAIN);
        AppBase.convertJingleAudioFileName (AudioManager.Jingle_Type.JINGLE_RESULT);
        // ポップアップ
        popupResult.SetActive(false);
        
        getTrainingType = AppBase.trainingType;
        // Holds the achieved count, because PracticeControl overwrote the target with it before
        // loading this scene.
        int count = AppBase.trainingClearCount;

        GameObject Model = GameObject.FindGameObjectWithTag ("ModelObject");
        
        AppBase.getResultAnimation (Model);
        
        Model.transform.position = Vector3.zero;

        titleDisp.text = AppData.trainingMstData [getTrainingType];
        
        resultDisp.text = count + "回達成!\n" + AppBase.kcalValue + "Kcal消費成功♪";
    }

    // Update is called once per frame
    void Update ()
    {
        time += Time.deltaTime;
        
        // From 3 s onward the popup is set up once, on the first frame it is still hidden.
        if (time >= 3f && !popupResult.activeSelf)
        {
            normaClearImage.SetActive(false);
            
            // ポップアップ
            popupResult.SetActive(true);

            // ポップアップのYesNoボタンの設定
            AppBase.YesNoButton = AppBase.createYesNoButton(popupResult, AppBase.BUTTON_YES);
            // A retry keeps AppBase.trainingType, and PracticeControl reads trainingClearCount as
            // its target, so the new target equals this result's count.
            AppBase.YesNoButton.onClick.AddListener(() =>
                {
                    AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
                    SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("PracticeScene");
                }
            );
            
			AppBase.YesNoButton = AppBase.createYesNoButton(popupResult, AppBase.BUTTON_NO);
            AppBase.YesNoButton.onClick.AddListener(() =>
                {
                    AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
                    SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("HomeScene");
                }
            );

        }
        
        // Measured from scene start, so the popup is open for 12 s before this fires; resetting
        // time keeps it from firing on every frame.
        if (time >= 15f)
        {
            time = 0f;
            AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
            SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("HomeScene");
        }
    }
}
