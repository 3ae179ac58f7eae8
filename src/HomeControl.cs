/*
 * Home screen controller that walks the player from exercise choice through difficulty to a
 * confirmation popup, writing the choices into AppBase statics before loading the demonstration
 * scene. On the first load it spawns the model and room and keeps them across scenes. Later loads
 * reuse the model by tag and reset its pose and music. Each Start also reapplies the saved
 * costume.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AppDefine;

public class HomeControl : MonoBehaviour
{
    [SerializeField]
    private GameObject trainingMenu = null;

    [SerializeField]
    private GameObject popUpDifficult = null;

    [SerializeField]
    private GameObject popUpPractice = null;

    [SerializeField]
    private GameObject popUpShop = null;

    [SerializeField]
    private Text popUpDifficultTitle = null;


    [SerializeField]
    private Text popUpPracticeTitle = null;
    [SerializeField]
    private Text popUpPracticeMessage = null;

    [SerializeField]
    private Text popUpShopMessage = null;

    private GameObject shokoModel;

    /// <summary>
    /// Starts at 10 and keeps its last value if OnLevelClick gets an index with no case; the three
    /// constants equal the values in AppData.trainingCountMstData.
    /// </summary>
    private int difficultLevelCount = TRAINING_LEVEL_COUNT_EASY;


    //ボタン情報表示用リスト
    public const int TRAINING_LEVEL_COUNT_EASY = 10;
    public const int TRAINING_LEVEL_COUNT_NORMAL = 30;
    public const int TRAINING_LEVEL_COUNT_HARD = 50;

    enum buttonDifficultIndex
    {
        EASY = 1,
        NORMAL = 2,
        HARD = 3
    }



    /// <summary>
    /// Static, so it survives scene reloads and the model and room are spawned once per run.
    /// </summary>
    static bool initialized = false;
    void Start()
    {


        if (!initialized)
        {
            shokoModel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Model/shoko90"));
            shokoModel.transform.position = AppBase.correctModelCordinate();
            GameObject trainingRoom = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Model/trainingroom"));

            // Both objects persist across scene loads; later visits find the model by its
            // ModelObject tag instead of spawning a second one.
            UnityEngine.Object.DontDestroyOnLoad(shokoModel);
            UnityEngine.Object.DontDestroyOnLoad(trainingRoom);
            initialized = true;
        }
        else
        {
            AppBase.convertBgmAudioFileName(AudioManager.Bgm_Type.BGM_MAIN);
            shokoModel = GameObject.FindGameObjectWithTag("ModelObject");
            AppBase.setModelIdleMotion(shokoModel);
        }

        shokoModel.transform.eulerAngles = new Vector3(0f,170f, 0f);

        int _costumeData = PlayerPrefsData.CostumeData;
        // Runs after either branch, so the model is already in the scene, because readCostumeData
        // finds its parts by object name.
        AppBase.readCostumeData(_costumeData);

        popUpShop.SetActive(false);
        popUpDifficult.SetActive(false);
        popUpPractice.SetActive(false);

    }


    //トレーニングボタン選択時
    public void OnClickTrainingButton( int index)
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);

        // index comes from HomeTrainingMenu as 1 to 4 and must be a key of trainingMstData, or the
        // lookup throws.
        AppBase.trainingType = index;

        popUpDifficultTitle.text = AppData.trainingMstData[index];

        popUpDifficult.SetActive(true);
        trainingMenu.SetActive(false);
    }

    //難易度ボタン選択時
    public void OnLevelClick(int index)
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);

        switch (index)
        {
            case (int)buttonDifficultIndex.EASY:

                difficultLevelCount = TRAINING_LEVEL_COUNT_EASY;
                break;

            case (int)buttonDifficultIndex.NORMAL:

                difficultLevelCount = TRAINING_LEVEL_COUNT_NORMAL;
                break;

            case (int)buttonDifficultIndex.HARD:

                difficultLevelCount = TRAINING_LEVEL_COUNT_HARD;
                break;
        }

        popUpDifficult.SetActive(false);
        popUpPractice.SetActive(true);

        popUpPracticeTitle.text = AppData.trainingMstData[AppBase.trainingType];
        // For example, index 2 shows the label Normal and a total of 30.
        popUpPracticeMessage.text = "難易度「" + AppData.trainingDifficutMstData[index] + "」\n合計" + difficultLevelCount + "回行います。";


        AppBase.YesNoButton = AppBase.createYesNoButton(popUpPractice,AppBase.BUTTON_YES);
        AppBase.YesNoButton.onClick.RemoveAllListeners();
        // The handler reads difficultLevelCount when pressed, so it uses the level set by the
        // latest OnLevelClick.
        AppBase.YesNoButton.onClick.AddListener(() => {

            AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
            AppBase.trainingClearCount = difficultLevelCount;
            SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("DemonstrationScene");

        });

        AppBase.YesNoButton = AppBase.createYesNoButton(popUpPractice,AppBase.BUTTON_NO);
        AppBase.YesNoButton.onClick.RemoveAllListeners();
        AppBase.YesNoButton.onClick.AddListener(() => {

            AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
            popUpDifficult.SetActive(true);
            popUpPractice.SetActive(false);
        });

    }

    //開始画面バック時
    public void backButton()
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
        popUpDifficult.SetActive(false);
        popUpPractice.SetActive(false);
        trainingMenu.SetActive(true);
    }

    public void OnClickOtherButton(string index)
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
        // Only "Costume" leads anywhere; other strings just play the decide sound.
        switch (index)
        {
            case ("Costume"):

                SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("CostumeScene");

                break;
        }
    }
}
