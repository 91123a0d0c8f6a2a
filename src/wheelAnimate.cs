/*
 * Spins and places a wheel mesh to match a WheelController; it rests on a downward raycast hit, or
 * hangs at full spring length when nothing is hit.
 */
using UnityEngine;

public class wheelAnimate : MonoBehaviour {

	public WheelController CCollider;
	float Rotate;
	
	void Start () {
		
	}
	
	void Update () {
		
		// The factor 6 turns revolutions per minute into degrees per second (360/60), so 100 rpm
		// adds 600 degrees a second.
		Rotate += CCollider.rpm * 6 * Time.deltaTime;
		
		//Keeps the rotation within -360 - 360;
		if(Rotate > 360){
			Rotate -= 360;
		}else if (Rotate < -360){
			Rotate += 360;
		}
		
		transform.rotation = CCollider.transform.rotation * Quaternion.Euler(Rotate,CCollider.steerAngle,0);
		RaycastHit CWheelHit = new RaycastHit();
		Vector3 CSpringStart = CCollider.transform.position;
		if(Physics.Raycast(CSpringStart, -CCollider.transform.up, out CWheelHit, (CCollider.springLength + CCollider.radius))){
			// Lifting the hit point by the radius puts the wheel's centre one radius above the
			// ground.
			transform.position = CWheelHit.point + (CCollider.transform.up * CCollider.radius);
		}else{
			transform.position = CSpringStart - (CCollider.transform.up * CCollider.springLength);
		}
	}
}
