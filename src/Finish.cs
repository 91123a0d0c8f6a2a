/*
 * Ends the level when the car, or in ball mode the object tagged ball, enters this trigger, by
 * setting MainControl.END and notifying Car and MainControl.
 */
using UnityEngine;

public class Finish : MonoBehaviour {
	
	public Car carScript;
	public MainControl controlScript;
	public bool ball;
	void Start () {
	carScript = MainControl.mc.carScript;
	controlScript = MainControl.mc;
	}
	void OnTriggerEnter(Collider other) {
		// ball decides which tag counts, and the other tag is ignored.
		if(other.gameObject.tag == "CAR" && !ball)
		{
			MainControl.END = true;
			carScript.finishLevel();
			controlScript.Finished();
		}
		if(other.gameObject.tag == "ball" && ball)
		{
			MainControl.END = true;
			carScript.finishLevel();
			controlScript.Finished();
		}
	}
}
