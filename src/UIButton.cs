/*
 * Turns a held on-screen button into a 0..1 input. The value ramps up while pressed and back down
 * when released, and each frame it is written into the GameControl field chosen by inputPos (FW,
 * BW, L or R).
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	public string inputPos;
	public float inputValue;
	public bool buttonPressed;
	public float inputSensitivity = 1.5f;
	public float returnSensitivity = 1.5f;
	
	/// <summary>
	/// Only the L and R buttons take their ramp rates from saved options; FW and BW keep the
	/// inspector values.
	/// </summary>
	public void Start() {
		
		//steering buttons
		if (inputPos == "L" || inputPos == "R") {
			
			if (GameControl.gc.debug) {
				inputSensitivity = 5f;
			}else{
				if (DATA.gd.optSteerRate == 1) inputSensitivity = 1f;
				else if (DATA.gd.optSteerRate == 2) inputSensitivity = 5f;
				else inputSensitivity = 15f;
			}
		}
		if (inputPos == "L" || inputPos == "R") {
			
			if (GameControl.gc.debug) {
				returnSensitivity = 15f;
			}else{
				if (DATA.gd.optSteerReturn == 1) returnSensitivity = 5f;
				else if (DATA.gd.optSteerReturn == 2) returnSensitivity = 15f;
				else returnSensitivity = 20f;
			}
		}
	}
	
	public void OnPointerDown (PointerEventData eventData) {
		buttonPressed = true;
	}
	
	public void OnPointerUp (PointerEventData eventData) {
		buttonPressed = false;
	}
	
	void Update() {
		if (buttonPressed) {
			// Example: at inputSensitivity 5 a held button reaches 1 in 0.2 s, and at
			// returnSensitivity 15 it falls back to 0 in about 0.07 s.
			inputValue += Time.deltaTime * inputSensitivity;
		}else{
			inputValue -= Time.deltaTime * returnSensitivity;
		}
		//clamp
		inputValue = Mathf.Clamp(inputValue, 0f, 1f);
		
		//send to control script
		if (inputPos == "FW") {
			GameControl.gc.IFW = inputValue;
		}
		if (inputPos == "BW") {
			GameControl.gc.IBW = inputValue;
		}
		if (inputPos == "L") {
			GameControl.gc.IL = inputValue;
		}
		if (inputPos == "R") {
			GameControl.gc.IR = inputValue;
		}
	}
}
