/*
 * Spins the object about its own up axis at 60 degrees per second.
 */
using UnityEngine;

public class rotateMenuCar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up * Time.deltaTime * 60);	
	}
}
