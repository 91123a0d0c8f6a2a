/*
 * Starts the Vungle SDK with one placement and registers its event handlers in Awake, then
 * requests that placement's ad in Start. adPlayableEvent records readiness in placements. Update
 * copies that readiness into adPreloaded each frame, which GameControl checks before calling
 * showVGInterstitial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class myVG : MonoBehaviour
{
	public static myVG instance;
	string appID = string.Empty;
	
	private string androidAppID = "YOUR_VUNGLE_APP_ID";
	string placementID = "YOUR_VUNGLE_PLACEMENT_ID";
	public bool adPreloaded;
	
	// We'll use this dictionary to track whether a placement is prepared or not.
	// For simplicity, this sample doesn't handle expiring ads, but the dictionary
	// could be easily modified to track when prepared ads will expire.
	Dictionary<string, bool> placements = new Dictionary<string, bool>() { { "YOUR_VUNGLE_PLACEMENT_ID", false } };
	
	
	void Awake() {
		
		// The Android ID is used on every platform.
		appID = androidAppID;

		//initiate vungle
		string[] placementIds = new string[placements.Keys.Count];
		placements.Keys.CopyTo(placementIds, 0);
		
		Vungle.init(appID, placementIds);
		
		// These event handlers are set in the Awake function because it runs before the
		// first frame, and the SDK may potentially send events from a cached ad before
		// the first frame.
		initializeEventHandlers();
		
		instance = this;
	}
	
	
	void Start () {
		placementID = "YOUR_VUNGLE_PLACEMENT_ID";
		Vungle.loadAd(placementID);
	}
	
	
	void Update () {
		// Here we track the prepared status of our placement so that we know whether or
		// not to enable ad playback if the player requests a video.
		adPreloaded = placements["YOUR_VUNGLE_PLACEMENT_ID"];

	}
	
	public void showVGInterstitial() {
		Vungle.playAd(placementID);
	}
	
	private void initializeEventHandlers() {
		//this raised when an ad start
		Vungle.onAdStartedEvent += (placementID) => {
			DebugLog("Ad " + placementID + " is starting!  Pause your game " +
			         " animation or sound here.");
		};
		
		//this raised when an ad has finish
		Vungle.onAdFinishedEvent += (placementID, args) => {
			DebugLog("Ad finished - placementID " + placementID + ", was call to action clicked:" +
			         args.WasCallToActionClicked + ", is completed view:" +
			         args.IsCompletedView);
		};
		
		//this raised when the ad's playable state has changed.
		Vungle.adPlayableEvent += (placementID, adPlayable) => {
			DebugLog("Ad's playable state has been changed! placementID " +
			         placementID + ". Now: " + adPlayable);
			// Only this handler changes readiness. An unseen placement ID adds a new key instead
			// of throwing.
			placements[placementID] = adPlayable;
		};
		
		// Use this event to set up additional logging on Vungle callbacks - verbose, but can be useful for debugging
		Vungle.onLogEvent += (log) => {
			DebugLog("Log: " + log);
		};
		
		// Use this event to do something once the Vungle SDK initializes
		Vungle.onInitializeEvent += () => {
			DebugLog("SDK initialized");
		};
		
	}

	private void DebugLog(string message) {
		// DateTime.Today carries the date with a midnight time part.
		Debug.Log("VungleUnitySample " + DateTime.Today + ": " + message);
	}
}
