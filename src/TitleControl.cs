/*
 * Runs the title screen. Start turns off Debug logging, starts the main BGM, makes the Start
 * button go to HomeScene and marks VR mode as on. OnVrModeSwitch takes "VROn" or "VROff", toggles
 * the GvrViewer VR mode, moves the marker and stores the result in AppBase.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル遷移クラス
/// </summary>
public class TitleControl : MonoBehaviour
{
	[SerializeField]
	private GameObject vrModeOn;

	[SerializeField]
	private GameObject vrModeOff;

	[SerializeField]
	private GameObject switchVRMode;
    
    void Start()
    {
        // Turns off output through Debug.logger for the rest of the app, not just for this scene.
        Debug.logger.logEnabled = false;
        
        AppBase.convertBgmAudioFileName (AudioManager.Bgm_Type.BGM_MAIN);
    
		GameObject button = GameObject.Find("Start");
		Button Btn = button.GetComponent<Button>();
        
		Btn.onClick.AddListener ( () => {
            AppBase.convertAudioFileName (AudioManager.Se_Type.SE_BUTTON_DECIDE);
            SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("HomeScene");
        });
        
        // ビュアのスイッチ関係
        createMarker (vrModeOn);
	}
	
	 public void OnVrModeSwitch(string name) {
		GameObject CameraObj = GameObject.FindGameObjectWithTag ("GVRcamera");
		GvrViewer gvrCamera = CameraObj.GetComponent<GvrViewer>();
		
		switch (name) {
		case "VROn":
			createMarker(vrModeOn);
			gvrCamera.VRModeEnabled = true; 
			break;
		case "VROff":            
            createMarker(vrModeOff);
			gvrCamera.VRModeEnabled = false;
			break;
		}
		
        // VRモード切り替え情報を保持する
		AppBase.vrCameraEnabled = gvrCamera.VRModeEnabled;
        AppBase.convertAudioFileName(AudioManager.Se_Type.SE_BUTTON_DECIDE);
	 }

	 private void createMarker(GameObject mode) {
		 
		 // Old markers are removed only when switchVRMode is assigned, before the new one is added
		 // under the chosen mode object.
		 if(switchVRMode) {
			 destroyButton();
		 }

		 ObjectUtil.AddChild (mode, switchVRMode);
	 }

	 
	 private void destroyButton() {
		 // Removes every object tagged SelectMarker in the scene, not just the children of one
		 // mode object.
		 GameObject[] objs = GameObject.FindGameObjectsWithTag("SelectMarker");
		 
		 foreach(GameObject obj in objs) {
			 Destroy(obj);
		 }
	 }
}
