/*
 * Draws a green wire box, sized x by y by z, at this object's position while selected.
 */
using UnityEngine;

public class SpringCollider : MonoBehaviour {
	public float radius = 0.5f;
	public float x = 0.1f;
	public float y = 0.1f;
	public float z = 0.1f;

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube (transform.position, new Vector3 (x, y, z));
	}
}
