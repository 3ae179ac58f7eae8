/*
 * Swaps an Image's sprite between an on sprite and an off sprite to match a Toggle. Start fills in
 * any missing references from the same GameObject, subscribes to value changes and then applies
 * the current state once. Reset fills in the references in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ToggleのONとOFF時に画像を切り替えるだけの処理
/// </summary>
[RequireComponent( typeof( Image ) )]
[RequireComponent( typeof( Toggle ) )]
public class ToggleImageChanger : MonoBehaviour {
    [SerializeField]
    private Sprite _onImage;

    [SerializeField]
    private Sprite _offImage;

    [SerializeField]
    private Toggle _toggle;

    [SerializeField]
    private Image _image;

    private void Start()
    {
        CheckComponent();

        _image.sprite = _onImage;

        _toggle.onValueChanged.AddListener( ChangeImage );

        // The listener only fires on later changes, so the starting state is applied by hand here.
        ChangeImage( _toggle.isOn );
    }

    private void Reset()
    {
        CheckComponent();
    }

    private void CheckComponent()
    {
        // References are only filled in when empty, so references set in the inspector to other
        // objects are kept.
        if ( _toggle == null ) _toggle = gameObject.GetComponent<Toggle>();

        if ( _image == null ) _image = gameObject.GetComponent<Image>();
    }

    private void ChangeImage( bool isOn )
    {
        if ( isOn )
        {
            _image.sprite = _onImage;
        }
        else
        {
            _image.sprite = _offImage;
        }
    }
}
