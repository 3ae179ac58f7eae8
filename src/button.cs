using UnityEngine;

public class button : MonoBehaviour
{
	public button()
	{
	}
	
	public void onclick()
	{
		// Loads TitleScene through the singleton TransitionManager, using TransitionFade.
		SingletonMono<TransitionManager>.Instance.LoadSceneEffect<TransitionFade>("TitleScene", null);
	}
}
