/*
 * Smooth third-person follow. LateUpdate places the camera distance behind the target's yaw, eases
 * height and yaw, and aims at the target. FixedUpdate grows height and distance after a failure,
 * up to height 10, or while tempRise is set, up to height 3. CameraSensor and Car write height,
 * distance and angleAdjust from outside.
 */
using UnityEngine;

public class CameraSwingman : MonoBehaviour {
    
	public float distance = 1f;
	public float height = 0.3f;
    public float heightDamping = 3.0f;
    public float rotationDamping = 10.0f;
	public Transform target;
	/// <summary>
	/// Static so Car can set it. A value of 180 puts the camera on the opposite side of the
	/// target's heading when reversing.
	/// </summary>
	public static float angleAdjust = 0;
	public bool tempRise;
    
    void FixedUpdate(){
    	
    	if(MainControl.FAIL && height < 10)
    	{
    		distance = distance + 0.01f;
    		height = height + 0.05f;
    	}
    	
    	if(tempRise && height < 3)
    	{
    		distance = distance + 0.01f;
    		height = height + 0.05f;
    	}
    
    }
    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        float wantedRotationAngle = target.eulerAngles.y + angleAdjust;
        float wantedHeight = target.position.y + height;
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // The lerp fraction is damping times frame time, e.g. 10 × 0.02 = 0.2 of the remaining gap
        // each frame.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        transform.position = target.position;


        // Horizontal placement uses the eased yaw, and the eased height then replaces y.
        transform.position -= currentRotation * Vector3.forward * distance;

        Vector3 tempVector = transform.position;
        tempVector.y = currentHeight;


        transform.position = tempVector;
        transform.LookAt(target);
    }
}
