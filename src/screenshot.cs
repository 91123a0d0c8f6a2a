/*
 * Saves a numbered screenshot to the ss folder each time the N key goes down.
 */
using UnityEngine;
using UnityEngine.UI;

public class screenshot : MonoBehaviour {
	
	private int x;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown("n")){
			screenShot();
		}
	}
	
	void screenShot(){
		// Factor 2 saves at twice the screen resolution, and x restarts at zero each run.
		Application.CaptureScreenshot("ss/Screenshot"+x.ToString()+".jpg",2);
		x++;
	}
}
