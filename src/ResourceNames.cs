/*
 * Lists asset paths as compile-time string constants, grouped in nested static classes whose
 * nesting follows the folder tree. Each path is written out in full from the root, with forward
 * slashes and no file extension, and each class has a DirectoryName equal to the path of its own
 * folder. Nothing is computed or loaded here; callers only read the constants. Because they are
 * const, the strings are copied into the calling code at compile time, so renaming or moving an
 * asset means editing the string here and rebuilding everything that uses it.
 */
using UnityEngine;

/// <summary>
/// プロジェクト内のリソース名管理クラス
/// </summary>
public static class ResourceNames
{
    /// <summary>
    /// Groups sound paths into three subfolders. The subfolder classes repeat the Audio prefix in
    /// full rather than building on this class's value.
    /// </summary>
    public static class Audio
    {
        /// <summary>
        /// Top-level folder names carry no slash. Deeper DirectoryName values are the complete path
        /// from the root, for example Audio/BGM rather than just BGM.
        /// </summary>
        public const string DirectoryName = "Audio";

        public static class BGM
        {
            public const string DirectoryName = "Audio/BGM";
            /// <summary>
            /// Each asset constant equals its class's DirectoryName plus a slash and the asset
            /// name, so BGM_1 is Audio/BGM followed by /BGM_1. Keep that relation when adding
            /// entries.
            /// </summary>
            public const string BGM_1 = "Audio/BGM/BGM_1";
            public const string BGM_2 = "Audio/BGM/BGM_2";
        }

        /// <summary>
        /// The numbering is only part of the asset names; nothing here orders or counts these three
        /// entries.
        /// </summary>
        public static class SE
        {
            public const string DirectoryName = "Audio/SE";
            public const string SE_1 = "Audio/SE/SE_1";
            public const string SE_2 = "Audio/SE/SE_2";
            public const string SE_3 = "Audio/SE/SE_3";
        }

        public static class Jingle
        {
            public const string DirectoryName = "Audio/Jingle";
            /// <summary>
            /// The identifier and the final path segment are spelled identically here, upper case
            /// included.
            /// </summary>
            public const string JINGLE_1 = "Audio/Jingle/JINGLE_1";
        }
    }

    /// <summary>
    /// Root-level Materials is a different folder from data.Materials further down. Both define
    /// phong1, so callers must name the enclosing class to get the intended path.
    /// </summary>
    public static class Materials
    {
        public const string DirectoryName = "Materials";
        /// <summary>
        /// Resolves to Materials/phong1, whereas data.Materials.phong1 resolves to
        /// data/Materials/phong1.
        /// </summary>
        public const string phong1 = "Materials/phong1";
        public const string trainingroom = "Materials/trainingroom";
        public const string trainingroom_floor = "Materials/trainingroom_floor";
    }

    /// <summary>
    /// These costume entries are numbered from zero, unlike the Sprites.Costume buttons below,
    /// which start at one. Nothing in this class links the two sets.
    /// </summary>
    public static class ShokoCostumeData
    {
        public const string DirectoryName = "ShokoCostumeData";
        public const string Costume_0 = "ShokoCostumeData/Costume_0";
        public const string Costume_1 = "ShokoCostumeData/Costume_1";
        public const string Costume_2 = "ShokoCostumeData/Costume_2";
    }

    public static class ShokoFacialExpression
    {
        public const string DirectoryName = "ShokoFacialExpression";
        public const string facial_expression = "ShokoFacialExpression/facial_expression";
    }

    /// <summary>
    /// img用のリソース
    /// </summary>
    public static class Sprites
    {
        /// <summary>
        /// Sprites alone; the Costume and Training classes inside extend it to Sprites/Costume and
        /// Sprites/Training.
        /// </summary>
        public const string DirectoryName = "Sprites";

        /// <summary>
        /// This Costume is distinct from Prefabs.Button.Costume, which points at a prefab folder.
        /// </summary>
        public static class Costume
        {
            public const string DirectoryName = "Sprites/Costume";
            public const string costume_btn_1 = "Sprites/Costume/costume_btn_1";
            public const string costume_btn_2 = "Sprites/Costume/costume_btn_2";
            public const string costume_btn_3 = "Sprites/Costume/costume_btn_3";
            public const string costume_btn_4 = "Sprites/Costume/costume_btn_4";
        }

        /// <summary>
        /// Training has no asset constants of its own, only DirectoryName and the Level, Ready and
        /// Menu subfolders one level deeper.
        /// </summary>
        public static class Training
        {
            public const string DirectoryName = "Sprites/Training";

            public static class Level
            {
                public const string DirectoryName = "Sprites/Training/Level";
                public const string training_lv_1 = "Sprites/Training/Level/training_lv_1";
                public const string training_lv_2 = "Sprites/Training/Level/training_lv_2";
                public const string training_lv_3 = "Sprites/Training/Level/training_lv_3";
                /// <summary>
                /// training_lv_back sits in the same folder as the numbered level images and
                /// follows the same path rule.
                /// </summary>
                public const string training_lv_back = "Sprites/Training/Level/training_lv_back";
            }

            public static class Ready
            {
                public const string DirectoryName = "Sprites/Training/Ready";
                public const string training_ready_1 = "Sprites/Training/Ready/training_ready_1";
                public const string training_ready_2 = "Sprites/Training/Ready/training_ready_2";
                public const string training_ready_3 = "Sprites/Training/Ready/training_ready_3";
                public const string training_ready_4 = "Sprites/Training/Ready/training_ready_4";
            }

            /// <summary>
            /// The constant names start with training_btn rather than menu, matching the asset
            /// names in this folder.
            /// </summary>
            public static class Menu
            {
                public const string DirectoryName = "Sprites/Training/Menu";
                public const string training_btn_1 = "Sprites/Training/Menu/training_btn_1";
                public const string training_btn_2 = "Sprites/Training/Menu/training_btn_2";
                public const string training_btn_3 = "Sprites/Training/Menu/training_btn_3";
                public const string training_btn_4 = "Sprites/Training/Menu/training_btn_4";
            }
        }
    }

    /// <summary>
    /// Prefabリソース
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Prefab paths are split into subfolder classes; this constant names only the top folder.
        /// </summary>
        public const string DirectoryName = "Prefabs";

        /// <summary>
        /// Button has no assets of its own. Each nested class's DirectoryName is the full
        /// Prefabs/Button/... path.
        /// </summary>
        public static class Button
        {
            public const string DirectoryName = "Prefabs/Button";

            public static class Common
            {
                public const string DirectoryName = "Prefabs/Button/Common";
                /// <summary>
                /// BackButton is defined both here and in Home with different paths, so an
                /// unqualified BackButton is ambiguous without its enclosing class.
                /// </summary>
                public const string BackButton = "Prefabs/Button/Common/BackButton";
            }

            public static class Costume
            {
                public const string DirectoryName = "Prefabs/Button/Costume";
                public const string CostumeButton = "Prefabs/Button/Costume/CostumeButton";
            }

            public static class Home
            {
                public const string DirectoryName = "Prefabs/Button/Home";
                /// <summary>
                /// Resolves to Prefabs/Button/Home/BackButton, not the Common path above.
                /// </summary>
                public const string BackButton = "Prefabs/Button/Home/BackButton";
                public const string MenuButton = "Prefabs/Button/Home/MenuButton";
                public const string SlideMenu = "Prefabs/Button/Home/SlideMenu";
                public const string TrainingLevelButton = "Prefabs/Button/Home/TrainingLevelButton";
                public const string BackLvButton = "Prefabs/Button/Home/BackLvButton";
            }

            /// <summary>
            /// The shop popup prefabs are kept separately, under Popup and Popup.Shop.
            /// </summary>
            public static class Shop
            {
                public const string DirectoryName = "Prefabs/Button/Shop";
                public const string ShopContentsButton = "Prefabs/Button/Shop/ShopContentsButton";
                public const string ShopVoiceButton = "Prefabs/Button/Shop/ShopVoiceButton";
                public const string ShopCostumeButton = "Prefabs/Button/Shop/ShopCostumeButton";
            }

            public static class Title
            {
                public const string DirectoryName = "Prefabs/Button/Title";
                public const string VRModeSelectMarker = "Prefabs/Button/Title/VRModeSelectMarker";
            }
        }

        /// <summary>
        /// These are prefab paths under Prefabs/Camera, including an EventSystem and two canvases.
        /// </summary>
        public static class Camera
        {
            public const string DirectoryName = "Prefabs/Camera";
            public const string EventSystem = "Prefabs/Camera/EventSystem";
            public const string LeftCanvas = "Prefabs/Camera/LeftCanvas";
            public const string RightCanvas = "Prefabs/Camera/RightCanvas";
        }

        /// <summary>
        /// Prefabs.Common is a separate folder from Prefabs.Button.Common. The two classes share a
        /// short name at different depths.
        /// </summary>
        public static class Common
        {
            public const string DirectoryName = "Prefabs/Common";
            public const string KeyLockMark = "Prefabs/Common/KeyLockMark";
        }

        /// <summary>
        /// Nesting goes down to Prefabs/Manager/Dialog/Base and Prefabs/Manager/Dialog/Contents,
        /// and every level restates the whole path.
        /// </summary>
        public static class Manager
        {
            public const string DirectoryName = "Prefabs/Manager";

            public static class Dialog
            {
                public const string DirectoryName = "Prefabs/Manager/Dialog";

                public static class Base
                {
                    public const string DirectoryName = "Prefabs/Manager/Dialog/Base";
                    public const string ButtonBase = "Prefabs/Manager/Dialog/Base/ButtonBase";
                    public const string DialogBase = "Prefabs/Manager/Dialog/Base/DialogBase";
                    public const string DialogManager = "Prefabs/Manager/Dialog/Base/DialogManager";
                }

                /// <summary>
                /// YesNoContents and YesNoDialog are separate prefab paths in the same folder.
                /// </summary>
                public static class Contents
                {
                    public const string DirectoryName = "Prefabs/Manager/Dialog/Contents";
                    public const string YesNoContents = "Prefabs/Manager/Dialog/Contents/YesNoContents";
                    public const string YesNoDialog = "Prefabs/Manager/Dialog/Contents/YesNoDialog";
                }
            }

            public static class Transition
            {
                public const string DirectoryName = "Prefabs/Manager/Transition";
                public const string TransitionManager = "Prefabs/Manager/Transition/TransitionManager";
            }
        }
        /// <summary>
        /// data.Model holds same-named fitnessmachine and trainingroom entries under a different
        /// root, so the two sets must not be swapped.
        /// </summary>
        public static class Model
        {
            public const string DirectoryName = "Prefabs/Model";
            public const string fitnessmachine = "Prefabs/Model/fitnessmachine";
            /// <summary>
            /// shoko90 and its bk variants differ only by suffix. bk without a number and bk2
            /// through bk6 are six separate paths.
            /// </summary>
            public const string shoko90 = "Prefabs/Model/shoko90";
            public const string shoko90bk = "Prefabs/Model/shoko90bk";
            public const string shoko90bk2 = "Prefabs/Model/shoko90bk2";
            public const string shoko90bk3 = "Prefabs/Model/shoko90bk3";
            public const string shoko90bk4 = "Prefabs/Model/shoko90bk4";
            public const string shoko90bk5 = "Prefabs/Model/shoko90bk5";
            public const string shoko90bk6 = "Prefabs/Model/shoko90bk6";
            public const string trainingroom = "Prefabs/Model/trainingroom";
        }

        /// <summary>
        /// Popup mixes direct prefab constants with a nested Shop folder. PopupShop here and
        /// Shop.ShopPopup below are different paths.
        /// </summary>
        public static class Popup
        {
            public const string DirectoryName = "Prefabs/Popup";
            public const string PopUpCanvas = "Prefabs/Popup/PopUpCanvas";
            public const string PopupDifficult = "Prefabs/Popup/PopupDifficult";
            public const string PopupEvent = "Prefabs/Popup/PopupEvent";
            public const string PopupGiveUp = "Prefabs/Popup/PopupGiveUp";
            public const string PopupPractice = "Prefabs/Popup/PopupPractice";
            public const string PopupResult = "Prefabs/Popup/PopupResult";
            public const string PopupShop = "Prefabs/Popup/PopupShop";
            public const string PopupShopConfirm = "Prefabs/Popup/PopupShopConfirm";
            /// <summary>
            /// Also lives in Prefabs/Popup, although its name does not start with Popup.
            /// </summary>
            public const string ShakeDecisionWithPopup = "Prefabs/Popup/ShakeDecisionWithPopup";

            public static class Shop
            {
                public const string DirectoryName = "Prefabs/Popup/Shop";
                public const string ItemDetailNode = "Prefabs/Popup/Shop/ItemDetailNode";
                public const string ItemListNode = "Prefabs/Popup/Shop/ItemListNode";
                public const string ShopPopup = "Prefabs/Popup/Shop/ShopPopup";
            }
        }

        public static class PrePractice
        {
            public const string DirectoryName = "Prefabs/PrePractice";

            /// <summary>
            /// The only prefab path in the PrePractice folder.
            /// </summary>
            public const string TrainingReady = "Prefabs/PrePractice/TrainingReady";
        }

    }

    /// <summary>
    /// dataリソース
    /// </summary>
    public static class data
    {
        /// <summary>
        /// The lower-case class name and the folder segment are both data, not Data.
        /// </summary>
        public const string DirectoryName = "data";

        /// <summary>
        /// Many entries come in pairs, a base name plus the same name with _anim, and each is a
        /// separate asset path. Some have no pair, such as DemoBody and idle_anim.
        /// </summary>
        public static class Animation
        {
            public const string DirectoryName = "data/Animation";
            public const string fukkinjissen = "data/Animation/fukkinjissen";
            public const string fukkinmihon = "data/Animation/fukkinmihon";
            public const string DemoBody = "data/Animation/DemoBody";
            public const string fukkinjissen_anim = "data/Animation/fukkinjissen_anim";
            public const string fukkinmihon_anim = "data/Animation/fukkinmihon_anim";
            public const string glad = "data/Animation/glad";
            public const string glad_anim = "data/Animation/glad_anim";
            public const string haikin = "data/Animation/haikin";
            public const string haikin_anim = "data/Animation/haikin_anim";
            public const string idle3 = "data/Animation/idle3";
            public const string idle3_anim = "data/Animation/idle3_anim";
            public const string idle_anim = "data/Animation/idle_anim";
            public const string squat = "data/Animation/squat";
            /// <summary>
            /// The identifier is spelled sqwat_anim like its path, while the unsuffixed entry above
            /// is squat, so the two names differ by more than the suffix.
            /// </summary>
            public const string sqwat_anim = "data/Animation/sqwat_anim";
            public const string udetate = "data/Animation/udetate";
            public const string udetate_anim = "data/Animation/udetate_anim";
        }

        /// <summary>
        /// Variants are numbered 00, 01 and 02 per body part, for example Skin_00_default,
        /// Skin_01_training and Skin_02_swimwear.
        /// </summary>
        public static class Materials
        {
            public const string DirectoryName = "data/Materials";
            public const string Bhair_00_default = "data/Materials/Bhair_00_default";
            public const string Btm_00_default = "data/Materials/Btm_00_default";
            public const string Eye_00_default = "data/Materials/Eye_00_default";
            public const string Face_00_default = "data/Materials/Face_00_default";
            public const string Fhair_00_default = "data/Materials/Fhair_00_default";
            public const string Room_ceiling = "data/Materials/Room_ceiling";
            public const string Room_door = "data/Materials/Room_door";
            /// <summary>
            /// Identifier and path segment both read Room_flore.
            /// </summary>
            public const string Room_flore = "data/Materials/Room_flore";
            public const string Shoes_00_default = "data/Materials/Shoes_00_default";
            public const string Shoes_01_training = "data/Materials/Shoes_01_training";
            public const string Skin_00_default = "data/Materials/Skin_00_default";
            public const string Skin_01_training = "data/Materials/Skin_01_training";
            public const string Skin_02_swimwear = "data/Materials/Skin_02_swimwear";
            public const string Top_00_default = "data/Materials/Top_00_default";
            public const string Top_01_training = "data/Materials/Top_01_training";
            public const string Top_02_swimwear = "data/Materials/Top_02_swimwear";
            /// <summary>
            /// The four kami_skirt_bone entries differ only in their trailing number, 19 to 22,
            /// matching the phong19 to phong22 entries below.
            /// </summary>
            public const string kami_skirt_bone_phong19 = "data/Materials/kami_skirt_bone_phong19";
            public const string kami_skirt_bone_phong20 = "data/Materials/kami_skirt_bone_phong20";
            public const string kami_skirt_bone_phong21 = "data/Materials/kami_skirt_bone_phong21";
            public const string kami_skirt_bone_phong22 = "data/Materials/kami_skirt_bone_phong22";
            public const string lambert1 = "data/Materials/lambert1";
            public const string phong1 = "data/Materials/phong1";
            public const string phong19 = "data/Materials/phong19";
            public const string phong20 = "data/Materials/phong20";
            public const string phong21 = "data/Materials/phong21";
            public const string phong22 = "data/Materials/phong22";
            public const string trainingmachine = "data/Materials/trainingmachine";
        }

        /// <summary>
        /// Holds two model paths plus two nested folders whose class names end in _fbm.
        /// </summary>
        public static class Model
        {
            public const string DirectoryName = "data/Model";
            public const string fitnessmachine = "data/Model/fitnessmachine";
            public const string trainingroom = "data/Model/trainingroom";

            /// <summary>
            /// The class name and path segment are both fitnessmachin_fbm, while the model above is
            /// fitnessmachine. The folder path must be kept exactly as written.
            /// </summary>
            public static class fitnessmachin_fbm
            {
                public const string DirectoryName = "data/Model/fitnessmachin_fbm";
                public const string trainingmachine = "data/Model/fitnessmachin_fbm/trainingmachine";
            }
            /// <summary>
            /// Unlike the class above, this folder name is its model name plus _fbm.
            /// </summary>
            public static class trainingroom_fbm
            {
                public const string DirectoryName = "data/Model/trainingroom_fbm";
                public const string trainingroom = "data/Model/trainingroom_fbm/trainingroom";
            }
        }

        public static class SpringBones
        {
            public const string DirectoryName = "data/SpringBones";
            public const string RandomWind = "data/SpringBones/RandomWind";
            public const string SpringBone = "data/SpringBones/SpringBone";
            public const string SpringCollider = "data/SpringBones/SpringCollider";
            public const string SpringManager = "data/SpringBones/SpringManager";
        }

        /// <summary>
        /// The same names also appear in data.Materials, so the class prefix decides which folder
        /// is meant.
        /// </summary>
        public static class shoko90_fbm
        {
            public const string DirectoryName = "data/shoko90_fbm";
            public const string Bhair_00_default = "data/shoko90_fbm/Bhair_00_default";
            public const string Btm_00_default = "data/shoko90_fbm/Btm_00_default";
            public const string Eye_00_default = "data/shoko90_fbm/Eye_00_default";
            public const string Face_00_default = "data/shoko90_fbm/Face_00_default";
            public const string Fhair_00_default = "data/shoko90_fbm/Fhair_00_default";
            public const string Shoes_00_default = "data/shoko90_fbm/Shoes_00_default";
            public const string Skin_00_default = "data/shoko90_fbm/Skin_00_default";
            public const string Top_00_default = "data/shoko90_fbm/Top_00_default";
        }

        /// <summary>
        /// Holds the 01_training paths for the shoko91b folder.
        /// </summary>
        public static class shoko91b_fbm
        {
            public const string DirectoryName = "data/shoko91b_fbm";
            public const string Shoes_01_training = "data/shoko91b_fbm/Shoes_01_training";
            public const string Skin_01_training = "data/shoko91b_fbm/Skin_01_training";
            public const string Top_01_training = "data/shoko91b_fbm/Top_01_training";
        }

        /// <summary>
        /// Holds the 02_swimwear paths for the shoko92 folder.
        /// </summary>
        public static class shoko92_fbm
        {
            public const string DirectoryName = "data/shoko92_fbm";
            public const string Skin_02_swimwear = "data/shoko92_fbm/Skin_02_swimwear";
            public const string Top_02_swimwear = "data/shoko92_fbm/Top_02_swimwear";
        }

        /// <summary>
        /// These five constants sit directly in data rather than in a subfolder class, so each
        /// resolves to data/ plus the name even though they are declared after the nested classes.
        /// </summary>
        public const string shoko90 = "data/shoko90";
        public const string shoko90c = "data/shoko90c";
        public const string shoko91 = "data/shoko91";
        public const string shoko91b = "data/shoko91b";
        /// <summary>
        /// shoko90, shoko91b and shoko92 each have an _fbm class above; shoko90c and shoko91 have
        /// none.
        /// </summary>
        public const string shoko92 = "data/shoko92";
    }
}
