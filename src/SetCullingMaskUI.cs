using UnityEngine;

public class SetCullingMaskUI : MonoBehaviour {

	Camera camera;
	// Use this for initialization
	void Start () {
		camera = this.gameObject.GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update () {
		// An emptied mask is restored to this fixed layer mask instead of all layers.
		if (camera.cullingMask == 0){
			camera.cullingMask = 260;
		}
		
	}
	
}
