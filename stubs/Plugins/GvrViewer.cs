// Stand-in for the VR SDK's viewer component: it keeps the VR mode as state; nothing is drawn.
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    [SerializeField]
    private bool vrModeEnabled = true;

    public bool VRModeEnabled
    {
        get { return vrModeEnabled; }
        set { vrModeEnabled = value; }
    }
}
