/*
 * Positions the camera once, in front of a model found by its "ModelObject" tag. Start turns on
 * the gyro, sets 60 fps and sets the viewer's VR mode from a shared flag. It then calls
 * objectCoordinate 0.1 seconds later. That method takes the model's face and foot points and sets
 * the camera position from them.
 */
using UnityEngine;
using AppDefine;

public class MoveCameraNomal : MonoBehaviour {
	private Quaternion gyro;
	float cameraPositionZ = 0.47f;
	Vector3 facePosition;
	Vector3 footPosition;
	Vector3 vectorPosition;

	void Start () {
		Input.gyro.enabled = true; // 使ったらセンサーオン
		Application.targetFrameRate = 60;
		GvrViewer gvrview = GetComponent<GvrViewer>();
		gvrview.VRModeEnabled = AppBase.vrCameraEnabled;

		Invoke("objectCoordinate", 0.1f);  //Objectの座標を取得
	}

	/*
	 *  Objectの座標を取得
	 */
	void objectCoordinate() {
		float modelSize;
		float offsetZ = 0f;
		GameObject lookObject = GameObject.FindGameObjectWithTag("ModelObject");
		if (lookObject != null) {
			//object look
			ShokoObjectScript ObjectScript = lookObject.GetComponent<ShokoObjectScript>();
			GameObject cameraObject = ObjectScript.getLookAt();
			GameObject faceDummy = ObjectScript.getFaceDummy();
			Vector3 footDummy = ObjectScript.getFootDummy();

			//object front/back
			this.facePosition = faceDummy.transform.position;
			this.footPosition = footDummy;
			// Half the face-to-foot vector; its length serves as the model size.
			vectorPosition = (this.facePosition - this.footPosition) / 2;
			modelSize = vectorPosition.magnitude;

			//object middle
			float modelPositonY = this.facePosition.y - transform.position.y;

			// Sizes at or below 0.47 become exactly 0.47, e.g. 0.3 + (0.47 - 0.3) = 0.47, so the
			// camera never sits closer than that.
			if (modelSize <= cameraPositionZ) {
				modelSize = modelSize + (cameraPositionZ - modelSize);
			}

			//PracticeScene
			string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			if (sceneName == "PracticeScene") {
				//for Training tutorial で見えない問題
				if (AppBase.trainingType == (int)TRAINING_MENU.PUSHUP_INDEX || AppBase.trainingType == (int)TRAINING_MENU.BACKEX_INDEX) {
					offsetZ = 0.15f;
				}
			}

			// offsetZ lowers z by a further 0.15.
			transform.position = new Vector3 (- this.facePosition.x, modelPositonY, cameraObject.transform.position.z - modelSize - offsetZ);
		}
	}
}
