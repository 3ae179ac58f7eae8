/*
 * Base for dialog bodies: Show activates the linked frame, draws it in front of its siblings and
 * registers it with DialogManager, and Close has the manager destroy it. Frame must be set before
 * either call.
 */
using UnityEngine;

public abstract class DialogContents : MonoBehaviour
{
    public DialogFrame Frame { protected get; set; }

    public void Show()
    {
        Frame.gameObject.SetActive(true);
        Frame.GetComponent<RectTransform>().SetAsLastSibling();

        SingletonMono<DialogManager>.Instance.AddDialog(Frame.gameObject);
    }

    public void Close() 
    {
        SingletonMono<DialogManager>.Instance.RemoveDialog(Frame.gameObject);
    }
}
