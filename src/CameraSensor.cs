/*
 * Eases the follow camera's height and distance toward target values. Entering any trigger not
 * tagged resetPoint, finish or FAIL raises the camera and pulls it in, and leaving such a trigger
 * restores it. Each physics tick then moves the CameraSwingman fields 0.01 closer to the targets.
 */
using UnityEngine;

public class CameraSensor : MonoBehaviour {
	public CameraSwingman camScript;
	public float targetHeight;
	public float targetDistance;
	
	void Start () {
		targetHeight = 0.3f;
		targetDistance = 1.0f;
	}
	
	void OnTriggerEnter(Collider other) 
	{
		// The targets become height 1.2 and distance 0.05. The tag filter keeps marker triggers
		// from moving the camera.
		if(other.gameObject.tag != "resetPoint" && other.gameObject.tag != "finish" && other.gameObject.tag != "FAIL")
		{
			targetHeight = 1.2f;
		targetDistance = 0.05f;
		}
		
	}
	void OnTriggerExit(Collider other) 
	{
		if(other.gameObject.tag != "resetPoint" && other.gameObject.tag != "finish" && other.gameObject.tag != "FAIL")
		{
			targetHeight = 0.3f;
		targetDistance = 1f;
		}
		
	}
	void FixedUpdate () {
		// Min and Max clamp each 0.01 step so it never overshoots. Going from 0.3 to 1.2 takes 90
		// ticks.
		if(camScript.height < targetHeight)
		{
			camScript.height = Mathf.Min(camScript.height + 0.01f, targetHeight);
		}
		else if(camScript.height > targetHeight)
		{
			camScript.height = Mathf.Max(camScript.height - 0.01f, targetHeight);
		}

		if(camScript.distance < targetDistance)
		{
			camScript.distance = Mathf.Min(camScript.distance + 0.01f, targetDistance);
		}
		else if(camScript.distance > targetDistance)
		{
			camScript.distance = Mathf.Max(camScript.distance - 0.01f, targetDistance);
		}
	}
}
