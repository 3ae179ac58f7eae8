/*
 * Shows the chosen exercise on the persistent model, turned to 180 degrees with the "training"
 * face, and moves to the practice scene when tapped or after 11 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemonstrationControl : MonoBehaviour {

    private float time = 11f;

    void Start () {

        GameObject _objectData = GameObject.FindGameObjectWithTag("ModelObject");
        AppBase.setModelIdleMotion(_objectData, "training");
        _objectData.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        AppBase.getDemonstrationAnimation(AppBase.trainingType, _objectData);
       
    }

    //チュートリアル終了時
    public void OnClick()
    {
        SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("PracticeScene");
    }

    void Update()
    {
        time -= Time.deltaTime;

        if (time <= 0)
        {
            OnClick();
        }
    }

}
