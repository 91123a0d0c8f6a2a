/*
 * Mirrors the car's brake state every frame. While brakesOn is true it shows both halo objects and
 * the matOn material; otherwise it hides them and uses matOff.
 */
using UnityEngine;

public class taillight : MonoBehaviour {
	
	public Car carScript;
	public GameObject haloObjL;
	public GameObject haloObjR;
	
	public Material matOn;
	public Material matOff;
	
	// Update is called once per frame
	void Update () {
		if(carScript.brakesOn){
			haloObjL.active = true;
			haloObjR.active = true;
			renderer.material = matOn;
		}else{
			haloObjL.active = false;
			haloObjR.active = false;
			renderer.material = matOff;
		}
	}
}
