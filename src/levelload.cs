/*
 * Resets time to normal speed, then loads the scene named by DATA.gd.levelToLoad.
 */
using UnityEngine;

public class levelload : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		Time.timeScale = 1;
		Application.LoadLevel(DATA.gd.levelToLoad);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
