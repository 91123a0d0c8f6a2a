/*
 * Outside the editor it initializes AppLovin and preloads an interstitial, then loads the menu
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameload : MonoBehaviour {

	void Awake(){
		if(!Application.isEditor)
		{
			AppLovin.InitializeSdk();
			AppLovin.PreloadInterstitial();
		}
	}
	
	// Use this for initialization
	void Start () {
		
		Application.LoadLevel("menu");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
