/*
 * A follow camera. Each physics step it eases its yaw toward the target's yaw plus adjust, and its
 * height toward the target's height plus height. It then sits distance behind the target along
 * that eased yaw and looks at the target.
 */
using UnityEngine;

public class camFollow : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	/// <summary>
	/// Extra yaw in degrees. carDriver sets it to 180 while reversing, which swings the camera to
	/// the front of the car.
	/// </summary>
	public float adjust;
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	private Vector3 temp;
	
	void FixedUpdate () 
	{
		// Early out if we don't have a target
		if (!target) return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y + adjust;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		temp = new Vector3 (transform.position.x,currentHeight,transform.position.z);
		transform.position = temp;
		
		// Always look at the target
		transform.LookAt (target);
	}
}
