/*
 * Builds every scene and prefab the game loads as GameObjects made in code, and registers the
 * builders with EngineLoop: scenes under their SceneName, prefabs under the path later passed to
 * Resources.Load. Each builder makes a hierarchy with Obj, adds the game's components, sets their
 * fields by name through Set and wires button clicks as persistent listeners that name a target, a
 * method and arguments. Register has to run before the first scene loads, since builders load
 * other prefabs by path, such as DialogManager loading DialogBase, which loads ButtonBase. Shared
 * helpers supply the shake popup, the two camera rigs and the model, which the Costume and
 * training scenes create only when no ModelObject exists.
 */
using MelroNex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs as the editor would have saved them, built in code out of the game's
/// own components: serialized fields set, button calls wired.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each builder is keyed by the name SceneManager.LoadScene receives, as in Program's start
        // with SplashScene.
        EngineLoop.RegisterScene(SceneName.SplashScene, Splash);
        EngineLoop.RegisterScene(SceneName.TitleScene, Title);
        EngineLoop.RegisterScene(SceneName.HomeScene, Home);
        EngineLoop.RegisterScene(SceneName.CostumeScene, Costume);
        EngineLoop.RegisterScene(SceneName.DemonstrationScene, Demonstration);
        EngineLoop.RegisterScene(SceneName.PrePracticeScene, PrePractice);
        EngineLoop.RegisterScene(SceneName.PracticeScene, Practice);
        EngineLoop.RegisterScene(SceneName.ResultScene, Result);

        // Prefabs are keyed by resource path; EnsureModel's Resources.Load of this path is what
        // builds the model through Shoko.
        EngineLoop.RegisterPrefab("Prefabs/Model/shoko90", Shoko);
        EngineLoop.RegisterPrefab("Prefabs/Model/trainingroom", () => Obj("trainingroom"));
        // Each prefab builder returns the root object of what it made.
        EngineLoop.RegisterPrefab("Prefabs/Manager/Transition/TransitionManager", () => Obj("TransitionManager").AddComponent<TransitionManager>().gameObject);
        // Tagged "SelectMarker" and given an Image; the Title scene loads it for its switchVRMode
        // field.
        EngineLoop.RegisterPrefab("Prefabs/Button/Title/VRModeSelectMarker", () => Tagged(Obj("VRModeSelectMarker"), "SelectMarker").AddComponent<Image>().gameObject);
        EngineLoop.RegisterPrefab("Prefabs/Button/Home/TrainingLevelButton", () => Btn("TrainingLevelButton", null).gameObject);
        // The one prefab here with a child: a "Text" label under the button.
        EngineLoop.RegisterPrefab("Prefabs/Manager/Dialog/Base/ButtonBase", () => { Button b = Btn("ButtonBase", null); Label("Text", b.gameObject); return b.gameObject; });
        EngineLoop.RegisterPrefab("Prefabs/Manager/Dialog/Base/DialogBase", DialogBase);
        EngineLoop.RegisterPrefab("Prefabs/Manager/Dialog/Base/DialogManager", DialogManagerPrefab);
        EngineLoop.RegisterPrefab("Prefabs/Manager/Dialog/Contents/YesNoContents", YesNoContents);
    }

    // ---- scenes ----

    static void Splash()
    {
        // Each image is made under the canvas, and its object, not the Image, goes into the
        // control field of that name.
        GameObject canvas = Obj("Canvas");
        SplashControl control = Obj("SplashControl").AddComponent<SplashControl>();
        Set(control, "StudioLogo", Picture("StudioLogo", canvas).gameObject);
        Set(control, "Splash", Picture("Splash", canvas).gameObject);
        Set(control, "fadeImage", Picture("FadeImage", canvas).gameObject);
    }

    static void Title()
    {
        GameObject canvas = Obj("Canvas");
        TitleControl control = Obj("TitleControl").AddComponent<TitleControl>();
        // Start gets no listener here.
        Btn("Start", canvas);
        // Both VR buttons call the same OnVrModeSwitch and differ only in the string argument.
        Set(control, "vrModeOn", Btn("VROn", canvas, control, "OnVrModeSwitch", "VROn").gameObject);
        Set(control, "vrModeOff", Btn("VROff", canvas, control, "OnVrModeSwitch", "VROff").gameObject);
        // The field receives the loaded prefab itself; nothing instantiates it here.
        Set(control, "switchVRMode", Resources.Load<GameObject>("Prefabs/Button/Title/VRModeSelectMarker"));
        // Tagged "GVRcamera" like the training camera, but without its extra scripts.
        Camera("Main Camera", "GVRcamera").AddComponent<GvrViewer>();

        GameObject toggle = Obj("Toggle", canvas);
        ToggleImageChanger changer = toggle.AddComponent<ToggleImageChanger>();
        // Two sprites, for the toggle's on and off states.
        Set(changer, "_onImage", Resources.Load<Sprite>("Image/Common/Yes"));
        Set(changer, "_offImage", Resources.Load<Sprite>("Image/Common/No"));
    }

    static void Home()
    {
        GameObject canvas = Obj("Canvas");
        // HomeControl sits on an object tagged "Controller".
        GameObject controller = Tagged(Obj("HomeControl"), "Controller");
        HomeControl home = controller.AddComponent<HomeControl>();

        GameObject trainingMenu = Obj("TrainingMenu", canvas);
        GameObject trainingList = Obj("TrainingList", trainingMenu);
        GameObject otherMenu = Obj("OtherMenu", canvas);
        Button menuButton = Btn("MenuButton", canvas);
        HomeTrainingMenu menu = menuButton.gameObject.AddComponent<HomeTrainingMenu>();
        // The menu component lives on its own button and receives that button's click.
        menuButton.onClick.AddPersistentListener(menu, "OnClick");
        // Closing goes to the menu component, not to HomeControl.
        Btn("TrainingBack", trainingMenu, menu, "Close");
        Set(menu, "trainingMenu", trainingMenu);
        Set(menu, "otherMenu", otherMenu);
        Set(menu, "parentObject", trainingList);
        // The string argument tells HomeControl which other button was pressed.
        Btn("Costume", otherMenu, home, "OnClickOtherButton", "Costume");
        Button toTitle = Btn("TitleButton", otherMenu);
        // TitleButton's click goes to a component of type button added to the same object, calling
        // its onclick.
        toTitle.onClick.AddPersistentListener(toTitle.gameObject.AddComponent<button>(), "onclick");

        GameObject difficult = Obj("PopupDifficult", canvas);
        Text difficultTitle = Label("Title", difficult);
        // Level1 to Level3 each pass their own number: Level2 calls OnLevelClick(2).
        for (int i = 1; i <= 3; i++)
        {
            Btn("Level" + i, difficult, home, "OnLevelClick", i);
        }
        Btn("DifficultBack", difficult, home, "backButton");
        PopupDifficultControl popupDifficult = difficult.AddComponent<PopupDifficultControl>();
        // The level button prefab registered above becomes the popup's contents prefab, with
        // Content as its parent.
        Set(popupDifficult, "contentsPrefab", Resources.Load<GameObject>("Prefabs/Button/Home/TrainingLevelButton"));
        Set(popupDifficult, "contentParent", Obj("Content", difficult));
        Set(popupDifficult, "titleLabel", difficultTitle.gameObject);

        // A fresh YesNoPopup, so its Button/yes and Button/no start with no listeners.
        GameObject practice = YesNoPopup("PopupPractice", canvas);
        GameObject shop = Obj("PopupShop", canvas);
        Set(home, "trainingMenu", trainingMenu);
        Set(home, "popUpDifficult", difficult);
        Set(home, "popUpPractice", practice);
        Set(home, "popUpShop", shop);
        Set(home, "popUpDifficultTitle", difficultTitle);
        // Each Label call makes a new child, so Title and Message are added to the popup beside
        // its Button object.
        Set(home, "popUpPracticeTitle", Label("Title", practice));
        Set(home, "popUpPracticeMessage", Label("Message", practice));
        Set(home, "popUpShopMessage", Label("Message", shop));

        // Home gets the shake popup, the orbiting camera and a wind zone, but no model of its own
        // here.
        Shake(canvas);
        OrbitCamera();
        Obj("WindZone").AddComponent<PhysicalBoneWindZone>();
    }

    static void Costume()
    {
        // Made first, before any of the scene's controls.
        EnsureModel();
        GameObject canvas = Obj("Canvas");
        CostumeControl control = Obj("CostumeControl").AddComponent<CostumeControl>();
        GameObject list = Obj("CostumeList", canvas);
        GameObject content = Obj("Content", list);
        // With vertical off the list scrolls sideways only, and its Content child is the scrolled
        // rect.
        ScrollRect scroll = list.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)content.transform;
        scroll.vertical = false;
        list.AddComponent<ScrollSnapSelector>();

        GameObject change = YesNoPopup("PopupCostumeChange", canvas);
        GameObject shop = Obj("PopupShop", canvas);
        Set(control, "contentParent", content);
        Set(control, "costumeList", list);
        Set(control, "popUpShop", shop);
        Set(control, "popUpShopMessage", Label("Message", shop));
        Set(control, "popUpCostumeChange", change);
        Set(control, "popUpCostumeChangeMessage", Label("Message", change));
        Set(control, "setCostumeMark", Resources.Load<Sprite>("Image/Common/SetCostume"));
        Image fade = Picture("FadeImage", canvas);
        // Black at zero alpha, so the fade image starts fully transparent.
        fade.color = new Color(0, 0, 0, 0);
        Set(control, "fadeImage", fade.gameObject);
        // The back button's behaviour comes from CommonBackButton rather than from a wired
        // listener.
        Btn("BackButton", canvas).gameObject.AddComponent<CommonBackButton>();

        OrbitCamera();
        Obj("WindZone").AddComponent<PhysicalBoneWindZone>();
    }

    static void Demonstration()
    {
        EnsureModel();
        DemonstrationControl control = Obj("DemonstrationControl").AddComponent<DemonstrationControl>();
        // The canvas is made inline; the skip button calls the control's OnClick.
        Btn("SkipButton", Obj("Canvas"), control, "OnClick");
        TrainingCamera();
    }

    static void PrePractice()
    {
        EnsureModel();
        GameObject canvas = Obj("Canvas");
        PrePracticeControl control = Obj("PrePracticeControl").AddComponent<PrePracticeControl>();
        GameObject ready = YesNoPopup("TrainingReady", canvas);
        Set(control, "trainingReady", ready);
        // ReadyImage sits inside the popup, next to its Button object.
        Set(control, "ReadyImage", Obj("ReadyImage", ready));
        Set(control, "message", Label("Message", ready));

        TextDisplay display = Obj("TextDisplay", canvas).AddComponent<TextDisplay>();
        // TextDisplay's labels are public fields and are assigned directly; each one is a child of
        // the display's own object.
        display.accelValueText = Label("AccelValue", display.gameObject);
        display.gyroValueText = Label("GyroValue", display.gameObject);
        display.sitUpCountText = Label("SitUpCount", display.gameObject);
        display.sitUpStatusText = Label("SitUpStatus", display.gameObject);
        display.fpsDispText = Label("Fps", display.gameObject);
        TrainingCamera();
    }

    static void Practice()
    {
        EnsureModel();
        GameObject canvas = Obj("Canvas");
        PracticeControl control = Obj("PracticeControl").AddComponent<PracticeControl>();
        // The give-up popup and the button that opens it both go into PracticeControl fields.
        Set(control, "popUpGiveUp", YesNoPopup("PopupGiveUp", canvas));
        Set(control, "giveUpButton", Btn("GiveUpButton", canvas, control, "onPressGiveUpButton").gameObject);
        // A public field, so it is set directly.
        control.ValueText = Label("ValueText", canvas);
        TrainingCamera();
        Shake(canvas);
    }

    static void Result()
    {
        EnsureModel();
        GameObject canvas = Obj("Canvas");
        ResultControl control = Obj("ResultControl").AddComponent<ResultControl>();
        // Public fields are set directly, while popupResult and normaClearImage go through Set.
        control.titleDisp = Label("Title", canvas);
        control.resultDisp = Label("Result", canvas);
        Set(control, "popupResult", YesNoPopup("PopupResult", canvas));
        Set(control, "normaClearImage", Picture("NormaClear", canvas).gameObject);
        TrainingCamera();
    }

    // ---- parts shared by scenes ----

    static void Shake(GameObject canvas)
    {
        // Unlike YesNoPopup, the yes and no buttons here are wired, to OnPressYes and OnPressNo on
        // the shake script, under the same Button/yes and Button/no layout.
        ShakeDecisionScript shake = Obj("ShakeDecision", canvas).AddComponent<ShakeDecisionScript>();
        GameObject popup = Obj("PopupShake", canvas);
        Set(shake, "popUpShake", popup);
        Set(shake, "text", Label("Message", popup));
        GameObject buttons = Obj("Button", popup);
        Btn("yes", buttons, shake, "OnPressYes");
        Btn("no", buttons, shake, "OnPressNo");
    }

    static void TrainingCamera()
    {
        // The training rig: one camera tagged "GVRcamera" with the culling mask and the plain
        // camera mover.
        GameObject camera = Camera("Main Camera", "GVRcamera");
        camera.AddComponent<GvrViewer>();
        camera.AddComponent<SetCullingMask>();
        camera.AddComponent<MoveCameraNomal>();
    }

    static void OrbitCamera()
    {
        // Tagged "MainCamera" instead and given the rotate-around mover, plus a second, untagged
        // "UI Camera" with the UI culling mask.
        GameObject camera = Camera("Main Camera", "MainCamera");
        camera.AddComponent<GvrViewer>();
        camera.AddComponent<SetCullingMask>();
        camera.AddComponent<MoveCameraRotateAround>();
        Camera("UI Camera", "Untagged").AddComponent<SetCullingMaskUI>();
    }

    static GameObject Camera(string name, string tag)
    {
        // Adds Unity's Camera component to a new tagged object and returns the object.
        GameObject camera = Tagged(Obj(name), tag);
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>
    /// Null when no object carries the tag, which is what EnsureModel tests.
    /// </summary>
    static GameObject Model() { return GameObject.FindGameObjectWithTag("ModelObject"); }

    // A scene started on its own holds the model that the home screen would have left.
    static void EnsureModel()
    {
        if (Model() == null)
        {
            // Builds the model through Shoko, whose root carries the ModelObject tag that Model()
            // searches for.
            Object.Instantiate(Resources.Load("Prefabs/Model/shoko90"));
        }
    }

    // ---- prefabs ----

    static GameObject Shoko()
    {
        // The ModelObject tag is what Model() looks for; the idle controller is loaded from the
        // path in AppBase.ANIMATION_IDLE.
        GameObject root = Tagged(Obj("shoko90"), "ModelObject");
        root.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(AppBase.ANIMATION_IDLE);
        ShokoObjectScript shoko = root.AddComponent<ShokoObjectScript>();
        // Dummies are placed in root space: LookAt at 1.2 m, FaceDummy at 1.5 m and slightly
        // forward, the feet 0.1 m to either side.
        Set(shoko, "lookAt", Obj("LookAt", root, new Vector3(0, 1.2f, 0)));
        Set(shoko, "faceDummy", Obj("FaceDummy", root, new Vector3(0, 1.5f, 0.05f)));
        // The face and brow objects go into fields as objects, each holding a SkinnedMeshRenderer.
        Set(shoko, "face00", Obj("face00", root).AddComponent<SkinnedMeshRenderer>().gameObject);
        Set(shoko, "blow00", Obj("blow00", root).AddComponent<SkinnedMeshRenderer>().gameObject);
        Set(shoko, "leftFootDummy", Obj("LeftFootDummy", root, new Vector3(-0.1f, 0, 0)));
        Set(shoko, "rightFootDummy", Obj("RightFootDummy", root, new Vector3(0.1f, 0, 0)));
        // Four body meshes with renderers and no fields pointing at them.
        foreach (string part in new[] { "Body_Top", "Body_Bottom", "Body_Skin", "Body_Shoes" })
        {
            Obj(part, root).AddComponent<SkinnedMeshRenderer>();
        }

        // The rig: spine to head for the head look, a spring bone of hair, a physical skirt.
        GameObject hips = Obj("Hips", root, new Vector3(0, 0.9f, 0));
        // Heights add up along the chain: hips 0.9, spine 1.1, neck 1.35, head 1.45 and head top
        // 1.65 above the root.
        GameObject spine = Obj("Spine", hips, new Vector3(0, 0.2f, 0));
        GameObject head = Obj("Head", Obj("Neck", spine, new Vector3(0, 0.25f, 0)), new Vector3(0, 0.1f, 0));
        Obj("HeadTop", head, new Vector3(0, 0.2f, 0));
        // Hair starts 0.1 above and 0.1 behind the head, and its tip hangs 0.3 below that.
        GameObject hair = Obj("Hair", head, new Vector3(0, 0.1f, -0.1f));
        Obj("HairTip", hair, new Vector3(0, -0.3f, 0));
        // Only the hair carries a SpringBone, and the root's SpringManager holds it as its single
        // bone.
        root.AddComponent<SpringManager>().springBones = new[] { hair.AddComponent<SpringBone>() };
        root.AddComponent<RandomWind>();

        // Skirt, Skirt1 and Skirt2 form a first-child chain, which is how PhysicalBone walks it:
        // 0.9, 0.75 and 0.6 high, 0.12 in front.
        GameObject skirt = Obj("Skirt", hips, new Vector3(0, 0, 0.12f));
        Obj("Skirt2", Obj("Skirt1", skirt, new Vector3(0, -0.15f, 0)), new Vector3(0, -0.15f, 0));
        GameObject leg = Obj("LegCollider", hips, new Vector3(0, -0.3f, 0));
        // The leg sphere sits 0.6 above the root with radius 0.1, level with the skirt's end.
        leg.AddComponent<SphereCollider>().radius = 0.1f;
        PhysicalBoneManager bones = root.AddComponent<PhysicalBoneManager>();
        // The skirt is the manager's only bone root, and the leg its only global collider.
        bones.boneRoots.Add(skirt.AddComponent<PhysicalBone>());
        bones.globalColliders.Add(leg.AddComponent<PhysicalBoneCollider>());

        HeadLookController look = root.AddComponent<HeadLookController>();
        // One bending segment from spine to head: GetChain finds Spine, Neck and Head, so the turn
        // is shared over three bones.
        look.rootNode = root.transform;
        look.segments = new[] { new BendingSegment { firstTransform = spine.transform, lastTransform = head.transform } };
        // The gaze cursor in front of her face, at about the camera's distance, that the head follows.
        Obj("Cursor", root, new Vector3(0, 1.5f, 1.2f)).AddComponent<CursorHit>().headLook = look;
        return root;
    }

    static GameObject DialogManagerPrefab()
    {
        // MaskBG is built under the manager and stored in _maskBG, then found again by name and
        // switched off so it starts hidden.
        DialogManager manager = Obj("DialogManager").AddComponent<DialogManager>();
        // Loading this path runs DialogBase, which in turn loads ButtonBase.
        Set(manager, "_dialogBasePrefab", Resources.Load<GameObject>("Prefabs/Manager/Dialog/Base/DialogBase"));
        Set(manager, "_maskBG", Picture("MaskBG", manager.gameObject).gameObject);
        manager.transform.Find("MaskBG").gameObject.SetActive(false);
        return manager.gameObject;
    }

    static GameObject DialogBase()
    {
        DialogFrame frame = Obj("DialogBase").AddComponent<DialogFrame>();
        GameObject titleBar = Obj("TitleBar", frame.gameObject);
        Set(frame, "_buttonBasePrefab", Resources.Load<GameObject>("Prefabs/Manager/Dialog/Base/ButtonBase"));
        // The title bar, its label, the button parent and the contents parent are all children of
        // the frame; the parents are stored as Transforms.
        Set(frame, "_titleBar", titleBar.transform);
        Set(frame, "_titleLabel", Label("TitleLabel", titleBar));
        Set(frame, "_buttonParent", Obj("Buttons", frame.gameObject).transform);
        Set(frame, "_contentsParent", Obj("Contents", frame.gameObject).transform);
        return frame.gameObject;
    }

    static GameObject YesNoContents()
    {
        YesNoDialog dialog = Obj("YesNoContents").AddComponent<YesNoDialog>();
        // The only content is a "Text" label stored in _contentsText.
        Set(dialog, "_contentsText", Label("Text", dialog.gameObject));
        return dialog.gameObject;
    }

    // ---- building blocks ----

    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3))
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false keeps the local transform, so the position is local to the
            // parent; a root object gets it as its world position, zero by default.
            obj.transform.SetParent(parent.transform, false);
        }
        obj.transform.localPosition = position;
        return obj;
    }

    static GameObject Tagged(GameObject obj, string tag)
    {
        // Returns the same object so calls can nest, as in Tagged(Obj(name), tag).
        obj.tag = tag;
        return obj;
    }

    static Image Picture(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    static Text Label(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    /// <summary>A button, with the call the editor wires to its onClick when a target is given.</summary>
    static Button Btn(string name, GameObject parent, Object target = null, string method = null, params object[] args)
    {
        GameObject obj = Obj(name, parent);
        // Every button gets an Image on the same object.
        obj.AddComponent<Image>();
        Button button = obj.AddComponent<Button>();
        // Without a target no listener is added, and method and args go unused; args are passed on
        // in order, so OnLevelClick gets one int.
        if (target != null)
        {
            button.onClick.AddPersistentListener(target, method, args);
        }
        return button;
    }

    // A popup with "Button/yes" and "Button/no", which the scripts find by path.
    static GameObject YesNoPopup(string name, GameObject parent)
    {
        GameObject popup = Obj(name, parent);
        GameObject buttons = Obj("Button", popup);
        // Yes and no get no listeners here.
        Btn("yes", buttons);
        Btn("no", buttons);
        return popup;
    }

    static void Set(object component, string field, object value)
    {
        EngineLoop.Set(component, field, value);
    }
}
