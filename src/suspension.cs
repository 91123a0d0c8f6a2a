/*
 * Turns this object every frame so that its forward axis points at target.
 */
using UnityEngine;

public class suspension : MonoBehaviour {
	
	public Transform target;
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(target);
	}
}
