/*
 * Smooths frame time by moving 10% toward each new delta and formats it as ms and fps text, while
 * the on-screen label shows the device's x acceleration.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {

	float deltaTime = 0.0f;
	float msec;
	float fps;
	string text;

	void Start () {
	
	}
	
	
	void Update () {
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	    msec = deltaTime * 1000.0f;
	    fps = 1.0f / deltaTime;
	    text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
	}
	
	void OnGUI(){
		
		GUI.Label(new Rect(10, 10, 100, 20), Input.acceleration.x.ToString());
	}
	
}
