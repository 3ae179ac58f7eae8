/*
 * Costume selection screen: it builds one icon per costume entry, marks the saved costume instead
 * of making it clickable, and asks for confirmation in a popup. Confirming stores the choice,
 * fades a full-screen image in, applies the costume to the scene model, rebuilds the icons so the
 * mark moves, then fades back out. The zero-based icon position, not the dictionary key, is what
 * gets saved and passed to AppBase.readCostumeData.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class CostumeControl : MonoBehaviour {

    [SerializeField]
    private GameObject contentParent = null;

    [SerializeField]
    private GameObject costumeList = null;

    [SerializeField]
    private GameObject popUpShop = null;

    [SerializeField]
    private Text popUpShopMessage = null;

    [SerializeField]
    private GameObject popUpCostumeChange = null;

    [SerializeField]
    private Text popUpCostumeChangeMessage = null;

    [SerializeField]
    private GameObject keyLockMark = null;

    [SerializeField]
    private Sprite setCostumeMark = null; 

    private GameObject keyLockObject = null;

    [SerializeField]
    private GameObject fadeImage = null;

    /// <summary>
    /// Position of the icon last clicked; shared by OnClick, the Yes handler and Effect, which
    /// reads it after the fade-in.
    /// </summary>
    private int costumeData = 0;

    private Action fadeComplete = null;

    // Use this for initialization
    void Start()
    {
        createButton();

        popUpShop.SetActive(false);
        popUpCostumeChange.SetActive(false);
    }

    //ボタン生成
    private void createButton()
    {
        int counter = 0;
        // Sprites are matched to entries by position, so the folder needs at least as many sprites
        // as costume entries.
        Sprite[] costumeIconList = Resources.LoadAll<Sprite>("Sprites/Costume");

        foreach (KeyValuePair<int, string> kvp in AppData.costumeMstData)
        {
            createCostumeButton(kvp.Key, kvp.Value, counter,costumeIconList[counter]);
            counter++;
        }
    }

    //ボタン生成処理
    public void createCostumeButton(int id, string name, int index, Sprite exImage)
    {
        GameObject _button = new GameObject("Costume" + index);
        GameObject clone = ObjectUtil.AddChild(this.contentParent, _button);

        // The tag lets Effect find and destroy these icons before rebuilding them.
        clone.tag = "ContentButton";

        Image _image = clone.AddComponent<Image>();
        _image.sprite = exImage;
        _image.color = Color.white;

        // Compares the saved value with the zero-based position. With entries in their listed
        // order, a saved 1 marks the entry with key 2. That icon gets no Button, so the current
        // costume cannot be chosen again.
        if (PlayerPrefsData.CostumeData == index)
        {
            
            GameObject _seletObject = new GameObject("SetCostume");
            GameObject seletObject = ObjectUtil.AddChild(clone, _seletObject);
            Image _Image = seletObject.AddComponent<Image>();
            _Image.sprite = setCostumeMark;
            _Image.SetNativeSize();
            _Image.color = Color.white;
        }
        else
        {
            Button styleButton = clone.AddComponent<Button>();
            styleButton.targetGraphic = _image;
            styleButton.onClick.AddListener(() => { OnClick(id, index); });
        }

    }

    public void OnClick(int id,int index)
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);

        costumeData = index;

        costumeList.SetActive(false);
        popUpCostumeChange.SetActive(true);

        // id is the dictionary key and is used only for the label; index is what will be saved.
        popUpCostumeChangeMessage.text = AppData.costumeMstData[id] + "に\n 着替えますか？";

        AppBase.YesNoButton = AppBase.createYesNoButton(popUpCostumeChange,AppBase.BUTTON_YES);
        AppBase.YesNoButton.onClick.RemoveAllListeners();
        AppBase.YesNoButton.onClick.AddListener(() => {

            PlayerPrefsData.CostumeData = costumeData;

            AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
            StartCoroutine(Effect());
            popUpCostumeChange.SetActive(false);
            costumeList.SetActive(true);

        });

        AppBase.YesNoButton = AppBase.createYesNoButton(popUpCostumeChange, AppBase.BUTTON_NO);
        AppBase.YesNoButton.onClick.RemoveAllListeners();
        AppBase.YesNoButton.onClick.AddListener(() => {

            AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
            popUpCostumeChange.SetActive(false);
            costumeList.SetActive(true);
        });

    }

    public void BackButton()
    {
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CANCEL);
        SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("HomeScene");
    }


    private IEnumerator Effect()
    {
        // Raises the fade image's alpha by the frame time until it passes 1, swaps the costume
        // while the screen is covered, then lowers the alpha back below 0.
        float time = 0;
        Image _fadeImage = fadeImage.GetComponent<Image>();
        Color color = _fadeImage.color;
        color.a = 0;

        yield return null;

        while (time <= 1)
        {
            time += Time.deltaTime;
            color.a = time;
            _fadeImage.color = color;
            yield return null;
        }

        yield return null;

        AppBase.readCostumeData(costumeData);
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_CLOTHES);

        yield return new WaitForSeconds(0.5f);

        // Destroy takes effect at the end of the frame. The tagged objects are gathered before
        // createButton runs, so the new icons are not removed.
        GameObject[] clones = GameObject.FindGameObjectsWithTag("ContentButton");
        foreach (GameObject clone in clones)
        {
            Destroy(clone);
        }

        createButton();

        yield return null;

        time = 1;
        color = _fadeImage.color;
        color.a = 1;

        while (time >= 0)
        {
            time -= Time.deltaTime;
            color.a = time;
            _fadeImage.color = color;
            yield return null;
        }

        yield return null;

        time = 0;
    }

}
