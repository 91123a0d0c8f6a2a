/*
 * Plays the pickup and thump clips on their own audio sources, and both stay silent once isCrashed
 * is set.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour {
	public AudioClip pickupClip;
	public AudioClip thump;
	public AudioSource channel1;
	public AudioSource channel2;
	public AudioSource channel3;
	public bool isCrashed;
	
	// Use this for initialization
	void Start () {
		isCrashed = false;
	}
	
	public void playPickup(){
		if(!isCrashed){
			// The clip is assigned before Play, so the source always starts that clip from its
			// beginning.
			channel1.audio.clip = pickupClip;
			channel1.audio.Play();
		}
	}
	public void playThump(){
		if(!isCrashed){
			channel2.audio.clip = thump;
			channel2.audio.Play();
		}
	}
}
