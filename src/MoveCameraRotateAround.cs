/*
 * Orbits the camera around the model's look-at point, driven by mouse movement on desktop and by
 * the device gyro on Android and iOS. Start turns on the gyro and sets VR mode from
 * AppBase.vrCameraEnabled. After 0.1 s, objectCoordinate finds the object tagged ModelObject and
 * places the camera on the -Z side of that point. Each Update applies only the change in angles
 * since the previous frame through RotateAround calls, then aims the camera at the point.
 */
using UnityEngine;

public class MoveCameraRotateAround : MonoBehaviour
{
    
    float rotationY = 0F;
    float rotationX = 0F;

    Quaternion gyro;
    
	Vector3 gyroRate;
	Vector3 shoko_position;
	
    float sensitivityX = 15F;
    float sensitivityY = 15F;
    
    Vector3 preGyroPosition;
    Vector3 gyroPosition;
    
    Vector3 facePosition;
	Vector3 footPosition;
	Vector3 vectorPosition;

	bool mouse_on = true;
    
	void objectCoordinate(){
		GameObject model = GameObject.FindGameObjectWithTag("ModelObject");
		
			if (model != null)
			{
				ShokoObjectScript ModelObject = model.GetComponent<ShokoObjectScript>();

				GameObject lookAt = ModelObject.getLookAt();
				GameObject faceDummy = ModelObject.getFaceDummy();
				Vector3 footDummy = ModelObject.getFootDummy();

				shoko_position = lookAt.transform.position;
				facePosition = faceDummy.transform.position;
				footPosition = footDummy;

				vectorPosition = (facePosition - footPosition)/2;

				// The camera sits 0.3 up and half the face-to-foot distance plus 0.4 back; with
				// the face 1.6 above the foot, that is 1.2.
				this.transform.position = shoko_position + new Vector3 (0, 0.3f,-(vectorPosition.magnitude + 0.4f));
			}
	}

	void Start (){
		Input.gyro.enabled = true; 
		Application.targetFrameRate = 60;
		GvrViewer viewer = GetComponent<GvrViewer> ();
		viewer.VRModeEnabled = AppBase.vrCameraEnabled;
		if (Application.platform == RuntimePlatform.Android) {
			mouse_on = false;
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			mouse_on = false;			
		}
		
		// Until this runs, shoko_position is the zero vector, so the orbit centers on the world
		// origin.
		Invoke ("objectCoordinate", 0.1F);

	}

	void Update(){
		Transform myTransform = this.transform;
		Vector3 baseUpVector = myTransform.up;
		Vector3 baseForward = myTransform.localEulerAngles;
		Vector3 basePosition = myTransform.position;
		
		if (mouse_on) {
			rotationX += Input.GetAxis ("Mouse X") * sensitivityX;
			rotationY += Input.GetAxis ("Mouse Y") * sensitivityY;
			myTransform.eulerAngles = new Vector3 (-rotationX, rotationY, 0);
			gyroPosition = new Vector3 (myTransform.eulerAngles.x, myTransform.eulerAngles.y, 0);
		
			if (this.preGyroPosition == Vector3.zero) {
				this.preGyroPosition = Vector3.zero;
			}

			Vector3 rotVec = gyroPosition - preGyroPosition;
			
			myTransform.RotateAround (shoko_position, Vector3.up, rotVec.x);
			myTransform.RotateAround (shoko_position, myTransform.right, rotVec.y);
			
			myTransform.LookAt (shoko_position);
		} else {
			gyro = UtilDeviceDetection.calcGyro ();
			
			if (this.preGyroPosition == Vector3.zero) {
				this.preGyroPosition = Vector3.zero;
			}
			
			gyroPosition = gyro.eulerAngles;
			gyroPosition.z = Mathf.Clamp (gyroPosition.z, 0f, 1f);
			Vector3 rotVec = gyroPosition - preGyroPosition;
			
			myTransform.RotateAround (shoko_position, Vector3.up, rotVec.y);
			myTransform.RotateAround (shoko_position, myTransform.right, rotVec.x);
			
			myTransform.LookAt (shoko_position);
		}
		
		Vector3 vec1 = myTransform.up;
		// If the up vector swings more than 90° in one frame, the previous rotation and position
		// are restored, which keeps the view from flipping over the top. preGyroPosition still
		// advances.
		if (Vector3.Angle (baseUpVector, vec1) > 90) {
			myTransform.localEulerAngles = baseForward;
			myTransform.position = basePosition;
		}
		preGyroPosition = gyroPosition;
	}
}
