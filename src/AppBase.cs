/*
 * Static helpers shared by the scenes. They map a training index to an animator controller under
 * Resources and install it on a model, rebuild the model's costume from a CSV text asset, set face
 * blend shapes from a second CSV, and turn audio enum values into clip names for AudioManager.
 * Static fields such as trainingType, trainingClearCount and YesNoButton carry choices from one
 * scene or popup to the next. setModelIdleMotion chains the position offset, the facial table and
 * the idle animation in one call.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using AppDefine;


/// <summary>
/// App初期時の定義を纏めたClass
/// </summary>
public class AppBase
{
    /// <summary>
    /// アニメーションファイルのパス
    /// </summary>
    public const string DEMONSTRATION_ANIMATION_SITUP = "data/Animation/fukkinmihon";
    public const string DEMONSTRATION_ANIMATION_PUSHUP = "data/Animation/udetate";
    public const string DEMONSTRATION_ANIMATION_BACKEX = "data/Animation/haikin";
    public const string DEMONSTRATION_ANIMATION_SQUAT = "data/Animation/squat";

    public const string PRACTICE_ANIMATION_SITUP = "data/Animation/fukkinjissen";
    public const string PRACTICE_ANIMATION_PUSHUP = "data/Animation/udetate";
    public const string PRACTICE_ANIMATION_BACKEX = "data/Animation/haikin";
    public const string PRACTICE_ANIMATION_SQUAT = "data/Animation/squat";

    public const string ANIMATION_RESULT = "data/Animation/glad";

    /// <summary>
    /// Used as a switch label beside the TRAINING_MENU cases in getDemonstrationAnimation, so the
    /// compiler rejects it if it ever equals one of them; it selects ANIMATION_IDLE.
    /// </summary>
    public const int ANIMATION_IDLE_NUM = 99;

    public const string ANIMATION_IDLE = "data/Animation/idle3";

    /// <summary>
    /// 制服のモデル名
    /// </summary>
    public const string CHARACTER_BASE_MODEL_NAME = "shoko90";
    public const string CHARACTER_COSTUME1_MODEL_NAME = "shoko91";
    public const string CHARACTER_COSTUME2_MODEL_NAME = "shoko92";
    public const string CHARACTER_COSTUME3_MODEL_NAME = "shoko93";

    /// <summary>
    /// HomeControl.OnClickTrainingButton sets this to the pressed button's number. It is then read
    /// as a key into AppData.trainingMstData and as the switch value for the animation helpers.
    /// Until then it holds the squat index.
    /// </summary>
    public static int trainingType = (int)TRAINING_MENU.SQUAT_INDEX;

    /// <summary>
    /// カロリー(デバッグ用)
    /// </summary>
    public static float kcalValue = 0;

    public static string trainingDifficult = null;

    /// <summary>
    /// Number of repetitions for the chosen difficulty; HomeControl overwrites it with 10, 30 or 50
    /// just before loading the demonstration scene.
    /// </summary>
    public static int trainingClearCount = 10;

    //ショップタイプ
    public static string shopType = string.Empty;

    //視点モード
    public static bool vrCameraEnabled = true;

    public static int[] ary = new int[] { 1, 2, 11, 19 };


    /// <summary>
    /// ショップへの移動確認文
    /// </summary>
    public static string SHOP_POPUP_MESSAGE = "ショップに移動します\n ※視点モードを変更します";

    //ボタンName
    public static string BUTTON_NO = "Button/no";
    public static string BUTTON_YES = "Button/yes";

    /// <summary>
    /// Picks a controller path from the index and gives the object's Animator a fresh instance of
    /// the loaded asset, replacing the controller it ran before; an index with no case leaves the
    /// path null.
    /// </summary>
    public static void getDemonstrationAnimation(int names, GameObject objectData)
    {
        string animationData = null;

        switch (names)
        {
            case ((int)TRAINING_MENU.SITUP_INDEX):
                animationData = DEMONSTRATION_ANIMATION_SITUP;
                break;

            case ((int)TRAINING_MENU.PUSHUP_INDEX):
                animationData = DEMONSTRATION_ANIMATION_PUSHUP;
                break;

            case ((int)TRAINING_MENU.BACKEX_INDEX):
                animationData = DEMONSTRATION_ANIMATION_BACKEX;
                break;

            case ((int)TRAINING_MENU.SQUAT_INDEX):
                animationData = DEMONSTRATION_ANIMATION_SQUAT;
                break;

            case (ANIMATION_IDLE_NUM):
                animationData = ANIMATION_IDLE;
                break;
        }

        // The object must carry an Animator and the path must name a RuntimeAnimatorController
        // asset, or this step throws.
        Animator _animator = objectData.GetComponent<Animator>();
        _animator.runtimeAnimatorController = (RuntimeAnimatorController)UnityEngine.Object.Instantiate(Resources.Load(animationData));
    }

    /// <summary>
    /// Same steps as getDemonstrationAnimation but with no idle case; only situps get a path that
    /// differs from the demonstration one.
    /// </summary>
    public static void getPracticeAnimation(int names, GameObject objectData)
    {
        string animationData = null;

        switch (names)
        {
            case ((int)TRAINING_MENU.SITUP_INDEX):
                animationData = PRACTICE_ANIMATION_SITUP;
                break;

            case ((int)TRAINING_MENU.PUSHUP_INDEX):
                animationData = DEMONSTRATION_ANIMATION_PUSHUP;
                break;

            case ((int)TRAINING_MENU.BACKEX_INDEX):
                animationData = DEMONSTRATION_ANIMATION_BACKEX;
                break;

            case ((int)TRAINING_MENU.SQUAT_INDEX):
                animationData = DEMONSTRATION_ANIMATION_SQUAT;
                break;
        }

        Animator _animator = objectData.GetComponent<Animator>();
        _animator.runtimeAnimatorController = (RuntimeAnimatorController)UnityEngine.Object.Instantiate(Resources.Load(animationData));
    }

    public static void getResultAnimation( GameObject objectData)
    {
        string animationData = ANIMATION_RESULT;

        Animator _animator = objectData.GetComponent<Animator>();
        _animator.runtimeAnimatorController = (RuntimeAnimatorController)UnityEngine.Object.Instantiate(Resources.Load(animationData));
    }

    /// <summary>
    /// Resolves the costume CSV by number (2 loads ShokoCostumeData/Costume_2 from Resources) and
    /// chooses which model folder its meshes come from. Each data row then restyles one named
    /// renderer in the scene.
    /// </summary>
    public static void readCostumeData(int buttonType)
    {
        string modelKind = null;
        string filePath = "Costume_"+ buttonType;
        TextAsset textFile = Resources.Load("ShokoCostumeData/" + filePath) as TextAsset;

        switch (buttonType)
        {
            case (int)CostumeType.KITTA_TYPE:

                modelKind = CHARACTER_COSTUME1_MODEL_NAME;
                break;
            case (int)CostumeType.NORMAL_TYPE:

                modelKind = CHARACTER_BASE_MODEL_NAME;
                break;
            case (int)CostumeType.BIKINI_TYPE:
                
                modelKind = CHARACTER_COSTUME2_MODEL_NAME;
                break;
            case (int)CostumeType.CELEB_TYPE:

                modelKind = CHARACTER_COSTUME3_MODEL_NAME;
                break;
        }

        // CSVの情報を改行で区切る
        char[] separator = { '\r', '\n' };
        // Empty entries are dropped, so CRLF endings and blank lines produce no rows.
        string[] lines = textFile.text.Split(separator, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < lines.Length; i++)
        {

            if (lines[i].StartsWith("#"))
            {
                continue;
            }

            // カンマで区切る
            string[] data = lines[i].Split(",".ToCharArray());

            // Each row needs at least four comma-separated fields: object name, mesh name,
            // material name and render flag. A shorter row throws IndexOutOfRangeException.
            setCostumeModel(data[0], data[1], data[2], data[3],modelKind);
        }  
   }

    /// <summary>
    /// Finds the active scene object with the given name and turns its SkinnedMeshRenderer on only
    /// for flag "1". It then swaps in the mesh from data/&lt;modelType&gt; and the material from
    /// data/Materials whose names match.
    /// </summary>
    public static void setCostumeModel(string objectType , string meshType, string materialType, string meshRenderFlag ,string modelType)
    {
        GameObject bodyObject = GameObject.Find(objectType);
        SkinnedMeshRenderer _bodyMesh = bodyObject.GetComponent<SkinnedMeshRenderer>();

        if (meshRenderFlag == "1")
        {
            _bodyMesh.enabled = true;
        }
        else
        {
            _bodyMesh.enabled = false;
        }

        //Meshデータ読み込み
        Mesh[] allMeshList = Resources.LoadAll<Mesh>("data/"+ modelType);
        Mesh _mesh = Array.Find<Mesh>(allMeshList, (Mesh meshList) =>
        {
            return (meshList.name == meshType);
        });

        //Materialデータ読み込み
        Material[] allMaterialList = Resources.LoadAll<Material>("data/Materials");
        Material _material = Array.Find<Material>(allMaterialList, (Material materialList) =>
        {
            return (materialList.name == materialType);
        });

        _bodyMesh.sharedMesh = _mesh;
        _bodyMesh.sharedMaterial = _material;
    }

    //顔のブレンドシェイプ
    public static void setModelFacialExpression(GameObject objectData, TextAsset facialExpressionTextFile, string facialExpression)
    {
        // Applies every row whose first field equals the expression name, setting blend shape
        // index data[1] to weight data[2]. For example, a row "idle,3,100" sets shape 3 to 100
        // when called with "idle". Shapes not listed keep their current weights.
        char[] separator = { '\r', '\n' };
        string[] lines = facialExpressionTextFile.text.Split(separator);

        SkinnedMeshRenderer _face00_SMR = objectData.GetComponent<SkinnedMeshRenderer>();

        for (int i = 0;i < lines.Length;i++)
        {
            string[] data = lines[i].Split(",".ToCharArray());

            if(data[0] == facialExpression)
            {
                _face00_SMR.SetBlendShapeWeight(int.Parse(data[1]), int.Parse(data[2]));
            }   
        }
     }

    //モデルのアイドルモーション設定
    public static void setModelIdleMotion(GameObject objectData , string facialMode = "idle")
    {
        //モデルの座標設定
        objectData.transform.position = correctModelCordinate();
        // The object needs a ShokoObjectScript that supplies the face and blow objects; the facial
        // table always comes from ShokoFacialExpression/facial_expression.
        ShokoObjectScript _shokoObjectScript = objectData.GetComponent<ShokoObjectScript>();
        GameObject face = _shokoObjectScript.getFace00();
        GameObject blow = _shokoObjectScript.getBlow00();
        TextAsset facialData =  Resources.Load<TextAsset>("ShokoFacialExpression/facial_expression");

        //顔の設定
        setModelFacialExpression(face, facialData, facialMode);

        //顔色の設定
        SkinnedMeshRenderer _blow00_SMR = blow.GetComponent<SkinnedMeshRenderer>();
        // Zeroes blend shapes 1 and 0 on the blow renderer so weights set in an earlier scene do
        // not stay on the persistent model.
        _blow00_SMR.SetBlendShapeWeight(1, 0);
        _blow00_SMR.SetBlendShapeWeight(0, 0);

        //アイドルモーションの設定
        getDemonstrationAnimation(ANIMATION_IDLE_NUM, objectData);
    }

    //補正処理
    public static Vector3 correctModelCordinate()
    {
        // Fixed offset used both when HomeControl first spawns the model and whenever
        // setModelIdleMotion resets it.
        return new Vector3(-0.05f, 0 ,0);
    }

   //Se変換処理
    public static void convertAudioFileName(AudioManager.Se_Type type)
    {
        // The enum's integer value becomes the clip key, so a value of 3 gives "SE_3"; the BGM and
        // jingle helpers below build "BGM_n" and "JINGLE_n" the same way.
        string targetSe = string.Format("SE_{0:0}", (int)type);
        SingletonMono<AudioManager>.Instance.PlaySE(targetSe);
    }

    //Bgm変換処理
    public static void convertBgmAudioFileName(AudioManager.Bgm_Type type)
    {
        string targetSe = string.Format("BGM_{0:0}", (int)type);
        SingletonMono<AudioManager>.Instance.PlayBGM(targetSe);
    }

    //Jingle変換処理
    public static void convertJingleAudioFileName(AudioManager.Jingle_Type type)
    {
        string targetSe = string.Format("JINGLE_{0:0}", (int)type);
        SingletonMono<AudioManager>.Instance.PlayJingle(targetSe);
    }



    //ボタン取得
    public static Button YesNoButton = null;
    /// <summary>
    /// FindChild takes a slash path, so BUTTON_YES reaches child "yes" under child "Button".
    /// Callers clear the result's runtime listeners before adding new ones, so reopening a popup
    /// does not stack handlers.
    /// </summary>
    public static Button createYesNoButton(GameObject obj, string buttonType)
    {
        GameObject exButton = obj.transform.FindChild(buttonType).gameObject;
        Button _Button = exButton.GetComponent<Button>();
        return _Button;
    }
}
