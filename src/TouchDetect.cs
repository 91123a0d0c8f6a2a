/*
 * Turns on-screen touch buttons into driving flags on the Car. Each physics step clears its own
 * flags, sets the ones whose GUITexture a live touch hits, then copies them to carScript.
 */
using UnityEngine;

public class TouchDetect : MonoBehaviour {
	public GUITexture gui_up;
	public GUITexture gui_down;
	public GUITexture gui_left;
	public GUITexture gui_right;
	
	public GUITexture gui_brake;
	
	public Camera MainCamera;
	
	
	public bool FW, BW, TL, TR, BR;
	
	public Car carScript;
	
	// Use this for initialization
	void Start () {
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;
		
		// The car comes from MainControl.mc, so that instance must already exist when this Start
		// runs.
		carScript = MainControl.mc.carScript;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Flags are rebuilt every step, so lifting a finger releases its button.
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;
	
		foreach(Touch touchOne in Input.touches){
        	// Ended and Canceled touches are skipped, which means only fingers still on the screen
        	// count.
        	if(touchOne.phase != TouchPhase.Ended && touchOne.phase != TouchPhase.Canceled){
           		if(gui_up.HitTest(touchOne.position,MainCamera)){
					FW = true;
				}
				if(gui_down.HitTest(touchOne.position,MainCamera)){
					BW = true;
				}
				if(gui_left.HitTest(touchOne.position,MainCamera)){
					TL = true;
				}
				if(gui_right.HitTest(touchOne.position,MainCamera)){
					TR = true;
				}
				if(gui_brake.HitTest(touchOne.position,MainCamera)){
					BR = true;
				}
			}
		}
		// Pressing forward and backward together, or neither, leaves both off.
		if(FW && !BW){
			carScript.BW = false;
			carScript.FW = true;
		}else if (!FW&& BW){
			carScript.FW = false;
			carScript.BW = true;
		}else{
			carScript.FW = false;
			carScript.BW = false;
		}
		
		// Steering follows the same rule, so left plus right means going straight.
		if(TL && !TR){
			carScript.TR = false;
			carScript.TL = true;
		}else if(!TL && TR){
			carScript.TL = false;
			carScript.TR = true;
		}else{
			carScript.TR = false;
			carScript.TL = false;
		}
		
		if(BR){
			carScript.BR = true;
		}else{
			carScript.BR = false;
		}
	}
}
