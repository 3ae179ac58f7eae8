using UnityEngine;

public class SetCullingMask : MonoBehaviour {

	Camera camera;
	// Use this for initialization
	void Start () {
		camera = this.gameObject.GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update () {
		// A mask of 0 renders nothing. It is reset to -1, which means all layers, whenever it is
		// found empty.
		if (camera.cullingMask == 0){
			camera.cullingMask = -1;
		}

	}

}
