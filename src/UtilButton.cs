/*
 * Forwards a UI button's click and pointer events to listener objects held in static lists that
 * every UtilButton shares. For each event it looks up a public method with the event's name on a
 * listener and calls it with this GameObject's name; a listener without that method is skipped.
 * While any listener registered with anotherLock remains, only the most recently locked one
 * receives events; otherwise every registered listener does, in the order added. Awake makes sure
 * a Button exists and hooks OnClick to its onClick event, and the setters change that Button's
 * visuals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using System.Reflection;

//ボタンを押すと、OnClick(object)を実行する。
public class UtilButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {

    /// <summary>
    /// Defaults used by setTransition(ColorTint): white for normal and highlighted, pressed at
    /// 200/255 (about 0.78) grey, disabled in the same grey at about half alpha, multiplier 1 and a
    /// 0.1-second fade.
    /// </summary>
    private Color BaseNormalColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);          //Color型で変数定義
    private Color BaseHighlightedColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);     //Color型で変数定義
    private Color BasePressedColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 255 / 255f);         //Color型で変数定義
    private Color BaseDisabledColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f);        //Color型で変数定義
    private float BaseColorMultiplier = 1f;                                 //float型で変数定義
    private float BaseFadeDuration = 0.1f;                                  //float型で変数定義

    public UtilButton() {}

    /// <summary>
    /// Static, so the registrations are shared by every button and stay until RemoveLisner or
    /// ClearLisner removes them.
    /// </summary>
    private static List<object> _controller = new List<object>();
    /// <summary>
    /// Each entry here is also in _controller, because AddListener adds to both and both removal
    /// methods remove from both.
    /// </summary>
    private static List<object> _lockController = new List<object>();

    void Awake()
    {
        Button button = gameObject.GetComponent<Button>();

        // setTransition only runs for a Button created here, so a Button that already exists keeps
        // its configured colors.
        if( null == button ) {
            button = gameObject.AddComponent<Button>();
            this.setTransition(Selectable.Transition.ColorTint);
        }

        // Clicks arrive through the Button's onClick, while pointer events reach this component
        // directly through the IPointer interfaces.
        button.onClick.AddListener(OnClick);
    }

    // Use this for initialization
    void Start() {
    }


    public void OnClick() {
        // Because every locked listener is also in _controller, an empty _controller means no lock
        // is active either.
        if(_controller == null || _controller.Count == 0) {
            Debug.Log("NON controller");
            return;
        }
        // Example: AddListener(a), AddListener(b, true), AddListener(c, true) sends events only to
        // c; RemoveLisner(c) passes them to b, and removing b as well returns delivery to a.
        if (0 < _lockController.Count) {
            var obj = _lockController[_lockController.Count - 1];
            Type objType = obj.GetType();
            // GetMethod sees only public methods, and the invoked method must take one parameter
            // that accepts the string name passed below.
            MethodInfo OnClick_Method = objType.GetMethod("OnClick");
            if (OnClick_Method != null) {
                // An exception from the listener's method comes out of Invoke wrapped in
                // TargetInvocationException and ends this dispatch.
                OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
            }
        } else {
            // The loop runs over a copy, so a listener may call AddListener or RemoveLisner inside
            // its callback; the change applies from the next event. An object added twice is
            // called twice.
            foreach (var obj in _controller.ToArray()) {
                Type objType = obj.GetType();
                MethodInfo OnClick_Method = objType.GetMethod("OnClick");
                if (OnClick_Method != null) {
                    OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
                }
            }
        }
    }

    /// <summary>
    /// Same dispatch as OnClick, calling OnPointerDown; the PointerEventData is not passed on, only
    /// the GameObject name.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (_controller == null || _controller.Count == 0) {
            Debug.Log("NON controller");
            return;
        }
        if (0 < _lockController.Count) {
            var obj = _lockController[_lockController.Count - 1];
            Type objType = obj.GetType();
            MethodInfo OnClick_Method = objType.GetMethod("OnPointerDown");
            if (OnClick_Method != null) {
                OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
            }
        } else {
            foreach (var obj in _controller.ToArray()) {
                Type objType = obj.GetType();
                MethodInfo OnClick_Method = objType.GetMethod("OnPointerDown");
                if (OnClick_Method != null) {
                    OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
                }
            }
        }
    }

    /// <summary>
    /// Same dispatch as OnClick, calling each listener's OnPointerEnter with the GameObject name.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData) {
        if (_controller == null || _controller.Count == 0) {
            Debug.Log("NON controller");
            return;
        }
        if (0 < _lockController.Count) {
            var obj = _lockController[_lockController.Count - 1];
            Type objType = obj.GetType();
            MethodInfo OnClick_Method = objType.GetMethod("OnPointerEnter");
            if (OnClick_Method != null) {
                OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
            }
        } else {
            foreach (var obj in _controller.ToArray()) {
                Type objType = obj.GetType();
                MethodInfo OnClick_Method = objType.GetMethod("OnPointerEnter");
                if (OnClick_Method != null) {
                    OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
                }
            }
        }
    }

    /// <summary>
    /// Same dispatch as OnClick, calling each listener's OnPointerUp with the GameObject name.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        if (_controller == null || _controller.Count == 0) {
            Debug.Log("NON controller");
            return;
        }
        if (0 < _lockController.Count) {
            var obj = _lockController[_lockController.Count - 1];
            Type objType = obj.GetType();
            MethodInfo OnClick_Method = objType.GetMethod("OnPointerUp");
            if (OnClick_Method != null) {
                OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
            }
        } else {
            foreach (var obj in _controller.ToArray()) {
                Type objType = obj.GetType();
                MethodInfo OnClick_Method = objType.GetMethod("OnPointerUp");
                if (OnClick_Method != null) {
                    OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
                }
            }
        }
    }

    /// <summary>
    /// Same dispatch as OnClick, calling each listener's OnPointerExit with the GameObject name.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData) {
        if (_controller == null || _controller.Count == 0) {
            Debug.Log("NON controller");
            return;
        }
        if (0 < _lockController.Count) {
            var obj = _lockController[_lockController.Count - 1];
            Type objType = obj.GetType();
            MethodInfo OnClick_Method = objType.GetMethod("OnPointerExit");
            if (OnClick_Method != null) {
                OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
            }
        } else {
            foreach (var obj in _controller.ToArray()) {
                Type objType = obj.GetType();
                MethodInfo OnClick_Method = objType.GetMethod("OnPointerExit");
                if (OnClick_Method != null) {
                    OnClick_Method.Invoke(obj, new object[] { this.gameObject.name });
                }
            }
        }
    }

    /// <summary>
    /// ボタンの土台のGrapicsを変更する
    /// </summary>
    /// <param name="target"></param>
    public void setTargetGraphic(Graphic target) {
        Button button = gameObject.GetComponent<Button>();

        // Awake normally adds a Button, so this branch only logs when the Button has been removed
        // since then.
        if (null == button) {
            Debug.Log("not Button");
            return;
        }

        button.targetGraphic = target;
    }

    /// <summary>
    /// トリガー時の視覚エフェクトのモードを変更する
    /// </summary>
    /// <param name="transition"></param>
    public void setTransition(Selectable.Transition transition) {
        Button button = gameObject.GetComponent<Button>();

        if (null == button) {
            Debug.Log("not Button");
            return;
        }

        // None and Animation leave the Button unchanged; only ColorTint and SpriteSwap write
        // settings.
        switch (transition) {
            case Selectable.Transition.None:
                break;
            case Selectable.Transition.ColorTint:
                //UIのimage
                Image norImage = gameObject.GetComponent<Image>();
                // Without an Image on this object, the existing target graphic is kept, but the
                // colors are still overwritten.
                if (null != norImage) {
                    button.targetGraphic = norImage;
                }
                // ColorBlock is a struct, so the copy is edited and then assigned back; editing
                // button.colors in place would not compile.
                ColorBlock coBlock = button.colors;
                coBlock.normalColor = this.BaseNormalColor;
                coBlock.highlightedColor = this.BaseHighlightedColor;
                coBlock.pressedColor = this.BasePressedColor;
                coBlock.disabledColor = this.BaseDisabledColor;
                coBlock.colorMultiplier = this.BaseColorMultiplier;
                coBlock.fadeDuration = this.BaseFadeDuration;
                button.colors = coBlock;
                break;
            case Selectable.Transition.SpriteSwap:
                //UIのimage
                Image spImage = gameObject.GetComponent<Image>();
                // The current sprite is used for every state, so the look does not change on
                // interaction until setSpriteSwap supplies other sprites; with no Image nothing is
                // set.
                if (null != spImage) {
                    button.targetGraphic = spImage;
                    var spState = button.spriteState;
                    spState.highlightedSprite = spImage.sprite;
                    spState.pressedSprite = spImage.sprite;
                    spState.disabledSprite = spImage.sprite;
                    button.spriteState = spState;
                }
                break;
            case Selectable.Transition.Animation:
                break;
        }
    }

    /// <summary>
    /// トリガー時の色の調整
    /// </summary>
    /// <param name="normal">普通</param>
    /// <param name="highlighted">ハイライト</param>
    /// <param name="pressed">押された時</param>
    /// <param name="disabled">有効でない時</param>
    public void setColorTint(Color normal, Color highlighted, Color pressed, Color disabled) {
        Button button = gameObject.GetComponent<Button>();

        if (null == button) {
            Debug.Log("not Button");
            return;
        }

        // Unlike setTransition, this leaves colorMultiplier and fadeDuration as they are.
        ColorBlock coBlock = button.colors;
        coBlock.normalColor = normal;
        coBlock.highlightedColor = highlighted;
        coBlock.pressedColor = pressed;
        coBlock.disabledColor = disabled;
        button.colors = coBlock;
    }

    /// <summary>
    /// トリガー時の画像変更
    /// </summary>
    /// <param name="highlighted"></param>
    /// <param name="pressed"></param>
    /// <param name="disabled"></param>
    public void setSpriteSwap(Sprite highlighted, Sprite pressed, Sprite disabled) {
        Button button = gameObject.GetComponent<Button>();

        if (null == button) {
            Debug.Log("not Button");
            return;
        }

        // SpriteState is also a struct and must be assigned back to take effect.
        var spState = button.spriteState;
        spState.highlightedSprite = highlighted;
        spState.pressedSprite = pressed;
        spState.disabledSprite = disabled;
        button.spriteState = spState;
    }

    /// <summary>
    /// Duplicates are not checked, so adding the same object twice makes it receive each event
    /// twice.
    /// </summary>
    public static void AddListener(object lisnerClass, bool anotherLock = false) {
        _controller.Add(lisnerClass);

        if (anotherLock) {
            _lockController.Add(lisnerClass);
        }
    }

    public static void RemoveLisner(object lisnerClass) {
        // List.Remove removes only the first matching entry from each list and does nothing if the
        // object is absent.
        _controller.Remove(lisnerClass);
        _lockController.Remove(lisnerClass);
    }

    public static void ClearLisner() {
        // Clears both lists, so any lock ends along with all registrations.
        _controller.Clear();
        _lockController.Clear();
    }
}
