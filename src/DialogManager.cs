/*
 * Creates dialogs from a shared frame prefab plus a contents prefab loaded from Resources, and
 * lists the shown ones so the background mask stays on while any remains. CreateDialog returns the
 * contents component hidden and linked to its frame. Show on that component adds the frame here,
 * and Close removes and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

[Prefab("Prefabs/Manager/Dialog/Base/DialogManager", true)]
public class DialogManager : SingletonMono<DialogManager>
{
    [SerializeField]
    private GameObject _dialogBasePrefab;

    [SerializeField]
    private GameObject _maskBG;

    private List<GameObject> _dialogList = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();

        //Scene遷移してもGameObjを破棄しない
        DontDestroyOnLoad(gameObject);
    }

    public T CreateDialog<T>(string contentsPath) where T : DialogContents
    {
        GameObject root = ObjectUtil.AddChild(gameObject, _dialogBasePrefab);
        DialogFrame frame = root.GetComponent<DialogFrame>();
        RectTransform rootTransform = root.GetComponent<RectTransform>();
        // Zero offsets stretch the frame to its anchors.
        rootTransform.offsetMin = Vector2.zero;
        rootTransform.offsetMax = Vector2.zero;
        // Stays hidden until DialogContents.Show activates it.
        root.SetActive(false);

        GameObject contensPrefab = Resources.Load<GameObject>(contentsPath);
        GameObject contents = ObjectUtil.AddChild(frame.ContentsParent.gameObject, contensPrefab);
        RectTransform contentsTransform = contents.GetComponent<RectTransform>();
        contentsTransform.offsetMin = Vector2.zero;
        contentsTransform.offsetMax = Vector2.zero;
        // Moved first among the contents siblings, so it draws behind anything else placed there.
        contents.GetComponent<RectTransform>().SetAsFirstSibling();

        contents.GetComponent<DialogContents>().Frame = frame;
        // GetComponent returns null when the prefab has no component of type T.
        return contents.GetComponent<T>();
    }

    public void AddDialog(GameObject dialog)
    {
        _maskBG.SetActive(true);
        _dialogList.Add(dialog);
    }

    public void RemoveDialog(GameObject dialog)
    {
        // A dialog not in the list, such as one closed twice, is only logged and not destroyed.
        if (_dialogList.Contains(dialog))
        {
            _dialogList.Remove(dialog);
            GameObject.Destroy(dialog);
        }
        else
        {
            Debug.LogError("管理されていないダイアログです : " + dialog.name);
        }

        // Checked even after a miss, so the mask turns off whenever the list is empty.
        if (_dialogList.Count <= 0)
        {
            _maskBG.SetActive(false);
        }
    }
}
