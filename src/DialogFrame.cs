/*
 * Builds the chrome around a dialog: a title bar, a container for the contents and a row of
 * buttons made from a prefab. Callers set the title, choose how the contents area is inset, and
 * add Close, Yes or No buttons at left, center or right. Each button's sprite is loaded from
 * Resources by the enum name, and its label shows that same name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogFrame : MonoBehaviour
{
    public enum ButtonPosition
    {
        Left,
        Center,
        Right,
    }

    public enum ButtonType
    {
        Close,
        Yes,
        No,
    }

    public enum ContentsAnchorType
    {
        Constrained,
        Expand,
    }

    /// <summary>
    /// Combined with a ButtonType name, e.g. Yes loads the sprite at Image/Common/Yes.
    /// </summary>
    private const string BUTTON_SPRITE_BASE_PATH = "Image/Common/";

    [SerializeField]
    private GameObject _buttonBasePrefab;

    [SerializeField]
    private RectTransform _titleBar;
    [SerializeField]
    private Text _titleLabel;
    [SerializeField]
    private RectTransform _buttonParent;
    [SerializeField]
    private RectTransform _contentsParent;
    public RectTransform ContentsParent { get { return _contentsParent; } }

    public void SetTitleLabel(string label)
    {
        _titleLabel.text = label;
    }

    public void SetTitleBarActive(bool isActive)
    {
        _titleBar.gameObject.SetActive(isActive);
    }

    public void SetButtonActive(bool isActive)
    {
        _buttonParent.gameObject.SetActive(isActive);
    }

    public void SetContentsAnchorType(ContentsAnchorType type)
    {
        // In Unity, offsetMin is (left, bottom) and offsetMax is (right, top), so offsetMin.y, the
        // bottom inset, gets 100, and offsetMax.y, the top inset, gets -84 in Constrained or 0 in
        // Expand.
        float left = 16f;
        float right = -26f;
        float bottom = -84f;
        float top = 100f;

        switch (type)
        {
            case ContentsAnchorType.Constrained:
                ContentsParent.offsetMin = new Vector2(left, top);
                ContentsParent.offsetMax = new Vector2(right, bottom);
                break;
            case ContentsAnchorType.Expand:
                ContentsParent.offsetMin = new Vector2(left, top);
                ContentsParent.offsetMax = new Vector2(right, 0);
                break;
        }
    }

    public Button AddButton(ButtonType type, ButtonPosition pos, System.Action callBack)
    {
        // Buttons are parented under _buttonParent, so SetButtonActive hides all added buttons
        // together.
        GameObject root = ObjectUtil.AddChild(_buttonParent.gameObject, _buttonBasePrefab);
        Button sendBtn = root.GetComponent<Button>();
        if (callBack != null)
        {
            // Registered before any listener the caller adds to the returned Button, so this
            // callback runs first.
            sendBtn.onClick.AddListener(() =>
            {
                callBack();
            });
        }

        Sprite sendSprite = Resources.Load<Sprite>(BUTTON_SPRITE_BASE_PATH + type.ToString());
        root.GetComponent<Image>().sprite = sendSprite;
        root.GetComponent<Image>().SetNativeSize();
        // The prefab root needs a child named Text; its label becomes the enum name, e.g. "No".
        root.transform.FindChild("Text").GetComponent<Text>().text = type.ToString();
        root.transform.localPosition = GetPosition(pos);

        return sendBtn;
    }

    private Vector2 GetPosition(ButtonPosition pos)
    {
        switch (pos)
        {
            case ButtonPosition.Left:
                return new Vector2(-150f, 0);
            case ButtonPosition.Center:
                return Vector2.zero;
            case ButtonPosition.Right:
                return new Vector2(150f, 0);
        }

        // Reached only for a value outside the three enum members.
        return Vector2.zero;
    }
}
