/*
 * Each click of the required Button passes the cancel-button SE type to
 * AppBase.convertAudioFileName, then fades to HomeScene.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CommonBackButton : MonoBehaviour
{

	void Start ()
	{
		var button = GetComponent<Button> ();
		button.onClick.AddListener (() => {
			AppBase.convertAudioFileName (AudioManager.Se_Type.SE_BUTTON_CANCEL);
			SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade> (
				"HomeScene", 
				null);
		});	
	}
}
