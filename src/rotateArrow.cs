/*
 * Spins the object about its local z axis at speed degrees per second.
 */
using UnityEngine;

public class rotateArrow : MonoBehaviour {

	public float speed;

	// Update is called once per frame
	void Update () {
		transform.Rotate (0, 0, Time.deltaTime * speed);
	}
}
