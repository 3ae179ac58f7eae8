/*
 * Counts exercise repetitions from filtered device sensor readings, shows the count against a
 * target, and moves to the result scene once the target is reached. Start reads the training type
 * and target from AppBase, poses the model and wires the give-up popup; Update then calls the one
 * counting method that matches the type on every frame. Each counting method is a two-state
 * machine over the shared trainingStatus and countUpFlag: a repetition counts on one threshold
 * crossing and counting is re-armed only after the opposite crossing. Before the scene change,
 * calcKcal turns the final count into a calorie figure stored in AppBase.
 */
using UnityEngine;
using UnityEngine.UI;
using AppDefine;

/// <summary>
/// トレーニング画面制御.
/// </summary>
public class PracticeControl : MonoBehaviour
{
    /// <summary>
    /// 起き上がりステータス
    /// </summary>
    const string STATUS_UP = "UP";
    
    /// <summary>
    /// 回数表示ステータス
    /// </summary>
    const string STATUS_DOWN = "DOWN";

    Vector3 acceleration;// 加速度値格納用変数

	/// <summary>
	/// 重力加速度
	/// </summary>
	float gravity;
    /// <summary>
    /// Hidden in Start, shown by onPressGiveUpButton, and hidden again by its No button.
    /// </summary>
    [SerializeField]
    private GameObject popUpGiveUp;


    /// <summary>
    /// Moved by giveup to a spot derived from the camera position.
    /// </summary>
    [SerializeField]
    private GameObject giveUpButton;

    /// <summary>
    /// 回数などの値を表示するテキスト
    /// </summary>
    public Text ValueText;
    
    /// <summary>
    /// トレーニング回数カウント
    /// </summary>
    private int count = 0;
    
    /// <summary>
    /// トレーニング回数基準値
    /// </summary>
    private int trainingCount = 10;
    
    /// <summary>
    /// 腹筋運動状態
    /// </summary>
    private bool countUpFlag = true;
    
    /// <summary>
    /// 初回作動フラグ
    /// </summary>
    private bool firstBoot = true;
    
    /// <summary>
    /// Copy of AppBase.trainingType. It picks the counting method, the model's face and animation,
    /// the give-up button height and the calorie rate.
    /// </summary>
    private int getTrainingType;
    /// <summary>
    /// Either "UP" or "DOWN". Counting methods receive the value it had at the start of the frame
    /// as a parameter and write the new state to this field.
    /// </summary>
    private string trainingStatus;
    /// <summary>
    /// Used only by the sit-up. It is reset to 0 on each count and drives the return from the smile
    /// to the default face after faceTime.
    /// </summary>
    private float faceCountTimer;
    /// <summary>
    /// Used only by the squat. It is not reset when the reading falls back inside the threshold, so
    /// short spells past a threshold add up across separate frames until 0.13 s is reached.
    /// </summary>
    private float trainingTimeCount;

    /// <summary>
    /// ショウ子の顔オブジェクト
    /// </summary>
    private GameObject shokoObject;
    
    /// <summary>
    /// ショウ子の表情データ
    /// </summary>
    private TextAsset facialExpressionText;
    
    /// <summary>
    /// Found by tag in Start; if it is gone, Update sends the current count straight to the result
    /// scene.
    /// </summary>
    private GameObject shokoModel;

    private float faceTime = 1.0f;

    // UI
    
    /// <summary>
    /// カウントUIビューア
    /// </summary>
    private GameObject countObject;
    
    //トレーニングステータス

    /// <summary>
    /// 腹筋の起き上がり加速度Y値
    /// </summary>
    private float sitUpWakeAccelY = 0.7f;

    /// <summary>
    /// 腹筋の起き上がり加速度Z値
    /// </summary>
    private float sitUpWakeAccelZ = -0.1f;

    /// <summary>
    /// 腹筋の寝る加速度Z値
    /// </summary>
    private float sitUpDownAccelZ = 0.5f;

    /// <summary>
    /// 腕立ての起き上がり加速度Y値
    /// </summary>
    private float pushUpWakeAccelY = -0.65f;

    /// <summary>
    /// 腕立ての起き上がり加速度Z値
    /// </summary>
    private float pushUpWakeAccelZ = -0.3f;

    /// <summary>
    /// 腕立ての寝る加速度Y値
    /// </summary>
    private float pushUpDownAccelY = -0.45f;

    /// <summary>
    /// 腕立ての寝る加速度Z値
    /// </summary>
    private float pushUpDownAccelZ = -0.3f;
    
    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // 画面上のオブジェクトの描画対象の更新や、Updateなどの内部処理の更新が60FPSで更新される
        Application.targetFrameRate = 60;
    }
    
    /// <summary>
    /// Start.
    /// </summary>
    void Start()
    {
        AppBase.convertBgmAudioFileName(AudioManager.Bgm_Type.BGM_PRACTICE);
        
        popUpGiveUp.SetActive(false);
        // Every counting method starts in DOWN with countUpFlag true, so sit-up, push-up and back
        // extension can count on the first matching reading, while a squat must first pass its UP
        // phase.
        trainingStatus = STATUS_DOWN;

        getTrainingType = AppBase.trainingType;
        // trainingClearCount carries the target into this scene; Update overwrites it with the
        // achieved count for the result scene.
        trainingCount = AppBase.trainingClearCount;        
        
        shokoModel = GameObject.FindGameObjectWithTag ("ModelObject");
        shokoModel.transform.eulerAngles = new Vector3(0, 180, 0);

        if (shokoModel) {
            settingModel(shokoModel);

            //　ポップアップ
            AppBase.YesNoButton = AppBase.createYesNoButton(popUpGiveUp, AppBase.BUTTON_YES);
            // Yes goes home without storing a count or calories in AppBase.
            AppBase.YesNoButton.onClick.AddListener(() =>
                {
                    AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
                    SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("HomeScene");
                }
            );

            // AppBase.YesNoButton is replaced here, so each listener must be added right after its
            // own createYesNoButton call.
            AppBase.YesNoButton = AppBase.createYesNoButton(popUpGiveUp, AppBase.BUTTON_NO);
            AppBase.YesNoButton.onClick.AddListener(() =>
                {
                    AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
                    popUpGiveUp.SetActive(false);
                }
            );
        }

        // Invoke finds giveup by name at run time, 0.15 s from now, so the string must match the
        // method name; the camera position is read at that later time.
        Invoke("giveup", 0.15f);
    }

    private void giveup()
    {
        GameObject cameraObj = GameObject.FindGameObjectWithTag ("GVRcamera");
        GameObject CameraObj = cameraObj;
        
        // Button x is fixed and its y scales with the camera height; for example, a camera at y
        // 1.2 puts the button at 1.56, or at 1.2 for the squat.
        float _height3 = 0.35f;
        float _height4 = 1.3f;

        if(getTrainingType == (int)TRAINING_MENU.SQUAT_INDEX)
        {
            _height3 = 0.3f;
            _height4 = 1f;
        }
        
        // The camera x and z are divided by 1000, which keeps the popup almost on the vertical
        // axis at the camera's height.
        popUpGiveUp.transform.position = new Vector3( CameraObj.transform.position.x/1000 , CameraObj.transform.position.y , CameraObj.transform.position.z/1000 );
        
        giveUpButton.transform.position = new Vector3(_height3 , (CameraObj.transform.position.y*_height4), CameraObj.transform.position.z/1000);
    }

	/// <summary>
	/// Update.
	/// </summary>
	void Update()
	{
        // This check comes before counting, so a repetition counted on one frame is acted on
        // during the next frame.
        if (count >= trainingCount || (!shokoModel)) {
            if (count >= trainingCount)
            {
                // Counting below still runs each frame until the scene actually changes, so count
                // can pass the target; for example, 11 of 10 is reported as 10.
                count = trainingCount;
            }

            calcKcal(getTrainingType , count);
            
            AppBase.trainingClearCount = count;
            SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("ResultScene");
        }
        
        // A type with no case here counts nothing.
        switch (getTrainingType) {
        case (int)TRAINING_MENU.SITUP_INDEX:
            getSitUpCount(countUpFlag , trainingStatus);
            break;
        case (int)TRAINING_MENU.PUSHUP_INDEX:
            getPushUpCount(countUpFlag , trainingStatus);
            break;
        case (int)TRAINING_MENU.BACKEX_INDEX:
            getBackExtensionCount(countUpFlag , trainingStatus);
            break;
        case (int)TRAINING_MENU.SQUAT_INDEX:
            getSquatCount(countUpFlag , trainingStatus);
            break;
        }
	}
    
    /// <summary>
    /// 腹筋カウント取得
    /// </summary>
    /// <param name="sitUpcountUpFlag">腹筋カウントアップフラグ</param>
    /// <param name="sitUpStatusText">腹筋運動のステータス</param>
    public void getSitUpCount(bool sitUpcountUpFlag, string sitUpStatusText)
    {
        // 加速度値を格納
        acceleration = UtilDeviceDetection.calcAcceleration();
        
        // Counts when armed and the filtered reading has y at or below 0.7 and z at or below -0.1.
        // For example, z = -0.2 with y = 0.5 counts, and the next count needs z to reach 0.5
        // first.
        if ( sitUpcountUpFlag && acceleration.y <= sitUpWakeAccelY && acceleration.z <= sitUpWakeAccelZ)
        {
            // 腹筋ステータスを寝ているに変更
            trainingStatus = STATUS_DOWN;
            // 体を起こした回数をカウントする
            count++;
            // 顔を喜ぶ顔に変更
            AppBase.setModelFacialExpression(shokoObject , facialExpressionText , "smile");
            countUpFlag = false;
            // タイマーを初期化
            faceCountTimer = 0;
        }
        
        // 初回、数字表示処理
        firstAction(sitUpStatusText);
        
        // This tests the status passed in at the start of the frame, so a status change made above
        // takes effect in this branch on the following frame.
        if (sitUpStatusText == STATUS_DOWN)
        {
            // タイマーを加算
            faceCountTimer += Time.deltaTime;
            
            // Also fires once per second while waiting in DOWN without a count, so the face keeps
            // returning to default.
            if (faceCountTimer >= faceTime )
            {
                AppBase.setModelFacialExpression(shokoObject , facialExpressionText , "default");
                // タイマーを初期化
                faceCountTimer = 0;
            }
            
            // A reading with z at or above 0.5 re-arms counting. The gap between -0.1 and 0.5
            // stops a single movement from counting twice.
            if (acceleration.z >= sitUpDownAccelZ)
            {
                // 腹筋ステータスを起きているに変更
                trainingStatus = STATUS_UP;
                // カウントアップを可能にする
                countUpFlag = true;
            }
        }
        
        // The label is rewritten every frame, not only when count changes.
        deviceStatusDisp();
    }
    
    /// <summary>
    /// 腕立てカウント取得
    /// </summary>
    /// <param name="pushUpCountUpFlag">腕立てカウントアップフラグ</param>
    /// <param name="pushUpStatusText">ステージの腕立てステータス</param>
    public void getPushUpCount(bool pushUpCountUpFlag , string pushUpStatusText)
    {
        // 加速度値を格納
        acceleration = UtilDeviceDetection.calcAcceleration();

        // Counts when y is at or below -0.65 and z is at or above -0.3. Both z tests include -0.3,
        // so the y gap from -0.65 to -0.45 is what keeps the two states apart.
        if (pushUpCountUpFlag && acceleration.y <= pushUpWakeAccelY && acceleration.z >= pushUpWakeAccelZ)
        {
            // 腕立ての回数Countupを行う
            count++;
            // 腕立てステータスを寝ているに変更
            trainingStatus = STATUS_DOWN;
            // カウントアップを不可にする
            countUpFlag = false; 
        }
        
        // 初回、数字表示処理
        firstAction(pushUpStatusText);
        
        if (pushUpStatusText == STATUS_DOWN)
        {
            // Re-arms when y rises to -0.45 or more with z at or below -0.3. For example, y = -0.5
            // is still between the states and changes nothing.
            if (acceleration.y >= pushUpDownAccelY && acceleration.z <= pushUpDownAccelZ)
            {
                // 腕立てステータスを起きているに変更
                trainingStatus = STATUS_UP;
                // カウントアップを可能にする
                countUpFlag = true;
            }
        }
        
        deviceStatusDisp();
    }
    
    /// <summary>
    /// 背筋カウント取得
    /// </summary>
    /// <param name="backExtenstionCountUpFlag">背筋カウントアップフラグ</param>
    /// <param name="backExtensionStatusText">ステージの背筋ステータス</param>
    public void getBackExtensionCount(bool backExtenstionCountUpFlag, string backExtensionStatusText)
    {
        // 加速度値を格納
        acceleration = UtilDeviceDetection.calcAcceleration();
        
        // Unlike the other exercises, a count sets UP, and the UP branch below re-arms. Counting
        // needs y at or above -0.7 and z at or below -0.3.
        if (backExtenstionCountUpFlag && acceleration.y >= -0.7f && acceleration.z <= -0.3f)
        {
            // 背筋の回数Countupを行う
            count++;
            // 背筋ステータスを寝ているに変更
            trainingStatus = STATUS_UP;
            // カウントアップを不可にする
            countUpFlag = false; 
        }
        
        // 初回、数字表示処理
        firstAction(backExtensionStatusText);
        
        if (backExtensionStatusText == STATUS_UP)
        {
            // Re-arms when y is at or below -0.75 and z is at or above 0. For example, y = -0.8
            // with z = 0.1 sets DOWN.
            if (acceleration.y <= -0.75f && acceleration.z >= 0f)
            {
                // 背筋ステータスを起きているに変更
                trainingStatus = STATUS_DOWN;
                // カウントアップを可能にする
                countUpFlag = true;
            }
        }
        
        deviceStatusDisp();
    }
    
    /// <summary>
    /// 屈伸カウント取得
    /// </summary>
    /// <param name="squatCountUpFlag">屈伸カウントアップフラグ</param>
    /// <param name="squatStatusText">ステージの屈伸ステータス</param>
    public void getSquatCount(bool squatCountUpFlag , string squatStatusText)
    {
		// 重力加速度値を格納
		gravity = UtilDeviceDetection.calcUserAccelerationDirectionOfGravity();

		// 初回、数字表示処理
		firstAction(squatStatusText);

		// gravity is the filtered user acceleration along the gravity direction. At least 0.15
		// held for 0.13 s in total moves to UP without counting. At 60 fps that takes 8 frames,
		// since 7 give about 0.117 s.
		if (squatCountUpFlag && gravity >= 0.15f)
        {
            trainingTimeCount += Time.deltaTime;
            if (trainingTimeCount >= 0.13f )
            {
                // 屈伸ステータスを起きているに変更
                trainingStatus = STATUS_UP;
                // カウントアップを不可にする
                countUpFlag = false;
                // タイマーを初期化
                trainingTimeCount = 0f;
            }
        }
        
        // In UP, a value at or below -0.15 held for 0.13 s in total adds the repetition and
        // re-arms the first phase.
        if (squatStatusText == STATUS_UP && gravity <= -0.15)
        {
            trainingTimeCount += Time.deltaTime;
            if (trainingTimeCount >= 0.13f )
            {
                //屈伸の回数Countupを行う
                count++;
                // 屈伸ステータスを寝ているに変更
                trainingStatus = STATUS_DOWN;
                // カウントアップを可能にする
                countUpFlag = true;
                // タイマーを初期化
                trainingTimeCount = 0f;
            }
        }
        
        deviceStatusDisp();
    }
    
    /// <summary>
    /// 各トレーニング共通処理
    /// </summary>
    /// <param name="sitUpStatusText">各トレーニングステージのトレーニングステータス</param>
    private void firstAction(string sitUpStatusText) {
        // The sit-up, push-up and back-extension methods call this after their count step, so a
        // repetition matched on the very first frame is set back to 0; the squat calls it before
        // counting.
        if (firstBoot) 
        {
            count = 0;
            firstBoot = false;
        }
    }
    
    /// <summary>
    /// デバイス情報表示
    /// </summary>
    private void deviceStatusDisp()
    {
        // 回数と基準回数を表示
        ValueText.text = count + " / " + trainingCount + " 回";
    }

    /// <summary>
    /// Only shows the popup; Update keeps counting while it is open.
    /// </summary>
    public void onPressGiveUpButton()
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
        popUpGiveUp.SetActive(true);
    }

    /// <summary>
    /// Settings the model.
    /// 各トレーニングステージのショウ子モデルの初期設定行う
    /// </summary>
    /// <param name="shokoModel">Shoko model.</param>
    private void settingModel(GameObject shokoModel){
        shokoModel.transform.position = Vector3.zero;
        ShokoObjectScript shoko = shokoModel.GetComponent<ShokoObjectScript> ();
        // The face object and the expression data loaded below are used by every later
        // setModelFacialExpression call in this class.
        shokoObject = shoko.getFace00();
        GameObject blowObj = shoko.getBlow00 ();
        facialExpressionText = Resources.Load<TextAsset> ("ShokoFacialExpression/facial_expression");
        AppBase.setModelFacialExpression(shokoObject, facialExpressionText, "idle");
        
		
        SkinnedMeshRenderer blowRenderer = blowObj.GetComponent <SkinnedMeshRenderer> ();
        blowRenderer.SetBlendShapeWeight(1,0.0f);
        
        // The sit-up starts on the default face, which its timer also returns to; the other
        // exercises show the training face. Either one replaces the idle face set above.
        if (getTrainingType == (int)TRAINING_MENU.SITUP_INDEX) {
            AppBase.setModelFacialExpression(shokoObject , facialExpressionText , "default");
        }
        else{
            AppBase.setModelFacialExpression(shokoObject , facialExpressionText , "training");
        }
        AppBase.getPracticeAnimation (getTrainingType , shokoModel);
        
    }
    // トレーニング種別ごとの強度を基に消費カロリーを計算する
    private void calcKcal(int getTrainingType , int count)
    {
        // The per-repetition rate is drawn once within ±0.05 of the table value, multiplied by
        // count and rounded to two decimals. For example, a draw of 0.437 with count 12 gives
        // 5.244, which is stored as 5.24.
        float kcal = AppData.kcalData[ getTrainingType ];
        float minKcal = kcal - 0.05f;
        float maxKcal = kcal + 0.05f;
                
        float fixKcal = Random.Range(minKcal , maxKcal);
        // 固定した値に、ユーザーのカウント数を乗算する
        float userKcal = count * fixKcal;
                
        AppBase.kcalValue = Mathf.Round(userKcal * 100) / 100;
    }
}
