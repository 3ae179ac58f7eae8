namespace AppDefine
{
    /// <summary>
    /// トレーニングメニュー: the keys of AppData.trainingMstData.
    /// </summary>
    public enum TRAINING_MENU
    {
        SITUP_INDEX = 1,
        PUSHUP_INDEX = 2,
        BACKEX_INDEX = 3,
        SQUAT_INDEX = 4,
    }

    /// <summary>
    /// 衣装: the 0-based position in AppData.costumeMstData, saved as PlayerPrefsData.CostumeData.
    /// </summary>
    public enum CostumeType
    {
        KITTA_TYPE = 0,
        NORMAL_TYPE = 1,
        BIKINI_TYPE = 2,
        CELEB_TYPE = 3,
    }
}
