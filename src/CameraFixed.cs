/*
 * Component with a single TargetLookAt transform field and no behaviour of its own.
 */
using UnityEngine;

public class CameraFixed : MonoBehaviour {
	public Transform TargetLookAt;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
