/*
 * Fills a popup with one button per entry of AppData.trainingDifficutMstData, each showing a level
 * sprite. A click passes the decide sound type to AppBase.convertAudioFileName, stores the
 * matching clear count in AppBase.trainingClearCount and fades to DemonstrationScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupDifficultControl : MonoBehaviour
{
    [SerializeField]
    private GameObject contentsPrefab   = null;
    [SerializeField]
    private GameObject contentParent    = null;
    [SerializeField]
    private GameObject titleLabel       = null;

    private HomeControl homeControl     = null;

    void Start()
    {
        this.homeControl        = GameObject.FindGameObjectWithTag("Controller").GetComponent<HomeControl>();

        for ( int i = 1; i <= AppData.trainingDifficutMstData.Count; i++ )
        {
            this.createButton( i );
        }

    }

    // ポップアップで作成したコンテンツボタン
    public void createButton( int index )
    {
        
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Training/Level");

        GameObject itemObj = ObjectUtil.AddChild( this.contentParent, this.contentsPrefab );
        itemObj.name = "Difficult_" + index;
        Image item = itemObj.GetComponent<Image>();
        
        // Buttons count from 1, so button 3 takes sprites[2]; the Level folder needs at least as
        // many sprites as there are difficulty entries.
        item.sprite = sprites[index-1];
        item.color  = Color.white;

        Button button       = itemObj.GetComponent<Button>();
        button.targetGraphic= item;
        button.onClick.AddListener( () =>
        {
            AppBase.convertAudioFileName( AudioManager.Se_Type.SE_BUTTON_DECIDE );
            // index is a parameter, so each button's lambda keeps its own value.
            AppBase.trainingClearCount = AppData.trainingCountMstData[index];
            SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>(SceneName.DemonstrationScene);
        } );

    }
}
