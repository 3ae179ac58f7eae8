using UnityEngine;

public class CursorHit : MonoBehaviour
{
		public HeadLookController headLook;

		// Update is called once per frame
		void Update ()
		{
				// Copied every frame, so the head keeps tracking this object. headLook must be
				// assigned.
				headLook.target = transform.position;
		}
}
