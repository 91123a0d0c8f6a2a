/*
 * Applies an anti-roll force across a left and right wheel each physics step, pushing down on the
 * more extended side and up on the other. The stiffness comes from speedCalc, which resets it
 * every step from the body's speed.
 */
using UnityEngine;

public class AR_bar : MonoBehaviour {
	public WheelController WheelL;
	public WheelController WheelR;
	private Rigidbody RB;
	public float AntiRoll = 5000f;

	void Start () {
		RB = gameObject.GetComponent<Rigidbody>();
	}
	
	void FixedUpdate () {
		speedCalc();
		
		WheelController.WheelHit hit;
		float travelL = 1.0f;
		float travelR = 1.0f;
		
		bool groundedL = WheelL.GetGroundHit(out hit);
		if(groundedL){
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.springLength;
		}
		bool groundedR = WheelR.GetGroundHit(out hit);            
		if(groundedR){
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.springLength;
		}
		
		// Example: travelL 0.6, travelR 0.4 and AntiRoll 50 give 10, so the left side is pushed
		// down by 10 and the right side up by 10. A wheel off the ground counts as fully extended
		// (1.0).
		var antiRollForce = (travelL - travelR) * AntiRoll;
		
		if(groundedL){
			RB.AddForceAtPosition(WheelL.transform.up * -antiRollForce , WheelL.transform.position);
		}
		if(groundedR){
			RB.AddForceAtPosition(WheelR.transform.up * antiRollForce , WheelR.transform.position);
		}
	}
	
	private void speedCalc(){
		if(RB.velocity.magnitude>5){
			AntiRoll = 50f;
		} else {
			AntiRoll = 0f;
		}
	}
}
