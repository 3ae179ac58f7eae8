/*
 * Button that swaps itself and the other menu for the training menu, filling that menu with one
 * button per training entry the first time it opens. The generated buttons stay after Close, so
 * reopening only toggles visibility.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AppDefine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class HomeTrainingMenu : MonoBehaviour {

    [SerializeField]
    private GameObject trainingMenu = null;

    [SerializeField]
    private GameObject otherMenu = null;

    [SerializeField]
    private GameObject parentObject = null;

    [SerializeField]
    private GameObject keyLockMark = null;

    private GameObject keyLockObject = null;

    private HomeControl homeControl = null;

    private RectTransform rectTransform = null;
    private Image image = null;

    private bool isExpanded = false;

    //画像
    private Sprite sourceImage = null;

    void Start()
    {
        trainingMenu.SetActive(false);
        homeControl =  GameObject.FindGameObjectWithTag("Controller").GetComponent<HomeControl>();
    }

    public void OnClick()
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);


        otherMenu.SetActive(false);
        this.gameObject.SetActive(false);
        trainingMenu.SetActive(true);

        if (!isExpanded)
        {
            Expand();
        }
    }

    public void Expand()
    {
        isExpanded = true;
        Sprite[] trainingIconList = Resources.LoadAll<Sprite>("Sprites/Training/Menu");

        // Keys run from 1, so i is the key passed to OnClickTrainingButton, and i minus one is the
        // sprite position.
        for (int i = 1; i <= AppData.trainingMstData.Count; i++)
        {

            GameObject _buttonObject = new GameObject("Training_" + i);
            Image _Image = _buttonObject.AddComponent<Image>();
            _Image.sprite = trainingIconList[i - 1];
            _Image.color = Color.white;
            Button styleButton = _buttonObject.AddComponent<Button>();
            styleButton.targetGraphic = _Image;

            // A for loop shares one variable across iterations, so capturing i would give every
            // button its final value, Count + 1; the copy keeps each button's own number.
            int buttonIndex = i;
            styleButton.onClick.AddListener(() => { homeControl.OnClickTrainingButton(buttonIndex); });

            // Passing false keeps the new object's local layout values instead of preserving its
            // world position.
            _buttonObject.transform.SetParent(parentObject.transform, false);

        }
    }

    public void Close()
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
        otherMenu.SetActive(true);
        this.gameObject.SetActive(true);
        trainingMenu.SetActive(false);
    }

}
