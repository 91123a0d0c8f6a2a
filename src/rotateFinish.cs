/*
 * Spins the object about its local y axis at speed degrees per second.
 */
using UnityEngine;

public class rotateFinish : MonoBehaviour {

	public float speed;

	// Update is called once per frame
	void Update () {
		transform.Rotate (0, Time.deltaTime * speed, 0);
	}
}
