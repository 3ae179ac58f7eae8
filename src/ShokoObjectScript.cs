/*
 * Hands out parts of the character model assigned in the Inspector (camera targets, face and blow
 * objects) and the midpoint of its feet. On Start it moves itself to the position
 * AppBase.correctModelCordinate returns.
 */
using UnityEngine;

/// <summary>
/// Shokoキャラクター管理
/// </summary>
public class ShokoObjectScript : MonoBehaviour
{
    [SerializeField]
    private GameObject      lookAt              = null; // 撮影用カメラ注視点
    [SerializeField]
    private GameObject      faceDummy           = null; // 撮影用カメラ注視点
    [SerializeField]
    private GameObject       face00              = null; // 表情管理用GameObject
    [SerializeField]
    private GameObject      blow00              = null; // 吹かせるGameObject
    [SerializeField]
    private GameObject       leftFootDummy       = null; // 左足のダミー
    [SerializeField]
    private GameObject       rightFootDummy      = null; // 右足のダミー 

    // Use this for initialization
    private void Start()
    {
       transform.position = AppBase.correctModelCordinate();
    }

    /// <summary>
    /// 撮影用カメラの注視点を取得する
    /// </summary>
    public GameObject getLookAt()
    {
        // Each getter returns the serialized reference as is, or null if nothing was assigned.
        return this.lookAt;
    }

    /// <summary>
    /// 撮影用カメラの注視点を取得する
    /// </summary>
    public GameObject getFaceDummy()
    {
        return this.faceDummy;
    }
    /// <summary>
    /// Shoko左右足の平均ポジションを取得する
    /// </summary>
    public Vector3 getFootDummy()
    {
        // Averages the two foot dummies: feet at (0.2, 0, 1) and (-0.2, 0, 0) give (0, 0, 0.5).
        // This throws if either dummy is unassigned.
        Vector3 footPos = (this.leftFootDummy.transform.position + this.rightFootDummy.transform.position) * 0.5f;
        return footPos;
    }


    /// <summary>
    /// 表情
    /// </summary>
    public GameObject getFace00()
    {
        return this.face00;

    }


    public GameObject getBlow00()
    {
        return this.blow00;

    }

	

}
