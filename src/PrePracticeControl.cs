/*
 * Sets up the screen shown before training. It idles and turns the tagged model, then picks a
 * ready image and an instruction line by AppBase.trainingType, and makes the ready panel's Yes
 * button play a sound. Update counts down six seconds and then hides the ready panel.
 */
using UnityEngine;
using UnityEngine.UI;
using AppDefine;

public class PrePracticeControl : MonoBehaviour
{
	private enum buttonIndex
	{
		// ボタンインデックス
		EASY = 1,
		NORMAL = 2,
		HARD = 3,
	}
	
    const string TRAINING_SUBSCRIPTION_1 = "※顔が正面を向くまで、体を起こしてください";
    const string TRAINING_SUBSCRIPTION_2 = "※腕を伸ばした後、正面を向いてください";
    const string TRAINING_SUBSCRIPTION_3 = "※上半身を起こした後、正面を向いてください";
    const string TRAINING_SUBSCRIPTION_4 = "※ショウ子に合わせて、屈伸運動をしてください";

    [SerializeField]
    private GameObject trainingReady;
    
    [SerializeField]
    private GameObject ReadyImage;
	
    [SerializeField]
    private Text message;
    
    private float time = 6.0f;
    // Use this for initialization
    void Start ()
    {
        GameObject Model = GameObject.FindGameObjectWithTag ("ModelObject");

        if (Model != null) {
            AppBase.setModelIdleMotion (Model, "idle");
            Model.transform.eulerAngles = new Vector3(0, 170, 0);
        }
        
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Training/Ready");  
        
        Image image = ReadyImage.AddComponent<Image> ();
        // The index treats training types as starting at 1; for example, type 2 takes sprites[1].
        // A type of 0, or one beyond the loaded sprite count, throws.
        image.sprite = sprites [AppBase.trainingType - 1];
        image.color = Color.white;
		
    	switch(AppBase.trainingType)
        {
        	case (int)TRAINING_MENU.SITUP_INDEX:
          		message.text = TRAINING_SUBSCRIPTION_1;
          		break;
          	case (int)TRAINING_MENU.PUSHUP_INDEX:
          		message.text = TRAINING_SUBSCRIPTION_2;
          		break;
          	case (int)TRAINING_MENU.BACKEX_INDEX:
          		message.text = TRAINING_SUBSCRIPTION_3;
          		break;
          	case (int)TRAINING_MENU.SQUAT_INDEX:
          		message.text = TRAINING_SUBSCRIPTION_4;
          		break;
        }
		
		// アニメーションボタンクリック時のイベント追加処理
		AppBase.YesNoButton = AppBase.createYesNoButton(trainingReady, AppBase.BUTTON_YES);
		// The listener only plays a sound; the panel is hidden by the timer in Update.
		AppBase.YesNoButton.onClick.AddListener(() => 
		{
			AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
		});
    }
    
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
        time -= Time.deltaTime;

        // After the countdown passes zero, the panel is deactivated again every frame.
        if (time <= 0)
        {
          	trainingReady.SetActive(false);
        }
	}
}
