/*
 * Sets instance in Awake, initializes Unity Ads in Start with test mode off, and shows an ad on
 * request.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class myUAds : MonoBehaviour {
	public static myUAds instance;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);//game id
	}
	public void showInterstitial() {
		Advertisement.Show ();
	}
}
